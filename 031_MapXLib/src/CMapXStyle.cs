/*
 * Declares the dispatch-only COM interface for a drawing style, with every call dispatched by its
 * DispId. The four Pick methods take no arguments and report only a bool. Each Draw*Sample call
 * takes a device-context handle and a rectangle object. Each Export*Sample call takes a
 * destination string, an ExportFormatConstants format, a width, a height and an optional
 * background colour. Text samples also need a SampleText string in both the draw and export forms,
 * and Clone returns a Style.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MapXLib
{
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("1C1EE340-C439-11CF-9BEE-00AA00A478CB")]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public partial interface CMapXStyle
	{
		[DispId(25)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		bool PickRegion();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(26)]
		bool PickLine();

		[DispId(27)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		bool PickText();

		[DispId(28)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		bool PickSymbol();

		/// <summary>
		/// hDC is a 32-bit int aliased as OLE_HANDLE, so an IntPtr handle must be converted with
		/// ToInt32 before the call. Rectangle is marshaled as IDispatch, so it must be a COM
		/// object, not a .NET struct.
		/// </summary>
		[DispId(29)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void DrawTextSample([ComAliasName("stdole.OLE_HANDLE")] [In] int hDC, [MarshalAs(UnmanagedType.IDispatch)] [In] object Rectangle, [MarshalAs(UnmanagedType.BStr)] [In] string SampleText);

		/// <summary>
		/// DrawRegionSample and DrawLineSample follow the same handle and rectangle rules as this
		/// method.
		/// </summary>
		[DispId(30)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void DrawSymbolSample([ComAliasName("stdole.OLE_HANDLE")] [In] int hDC, [MarshalAs(UnmanagedType.IDispatch)] [In] object Rectangle);

		[DispId(31)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void DrawRegionSample([ComAliasName("stdole.OLE_HANDLE")] [In] int hDC, [MarshalAs(UnmanagedType.IDispatch)] [In] object Rectangle);

		[DispId(32)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void DrawLineSample([ComAliasName("stdole.OLE_HANDLE")] [In] int hDC, [MarshalAs(UnmanagedType.IDispatch)] [In] object Rectangle);

		/// <summary>
		/// The result arrives as an interface pointer typed Style.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(41)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Style Clone();

		/// <summary>
		/// BackgroundColor is an optional VARIANT; if it is left out, Type.Missing is sent to
		/// signal an omitted argument.
		/// </summary>
		[DispId(49)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ExportSymbolSample([MarshalAs(UnmanagedType.BStr)] [In] string Destination, [In] ExportFormatConstants Format, [In] double Width, [In] double Height, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object BackgroundColor);

		[DispId(50)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ExportRegionSample([MarshalAs(UnmanagedType.BStr)] [In] string Destination, [In] ExportFormatConstants Format, [In] double Width, [In] double Height, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object BackgroundColor);

		[DispId(51)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ExportLineSample([MarshalAs(UnmanagedType.BStr)] [In] string Destination, [In] ExportFormatConstants Format, [In] double Width, [In] double Height, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object BackgroundColor);

		/// <summary>
		/// SampleText comes before the optional BackgroundColor, so positional arguments line up
		/// differently here than in the other three Export methods.
		/// </summary>
		[DispId(52)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ExportTextSample([MarshalAs(UnmanagedType.BStr)] [In] string Destination, [In] ExportFormatConstants Format, [In] double Width, [In] double Height, [MarshalAs(UnmanagedType.BStr)] [In] string SampleText, [MarshalAs(UnmanagedType.Struct)] [Optional] [In] object BackgroundColor);
	}
}
