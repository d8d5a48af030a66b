/*
 * Declares the dispatch-only COM interface for a theme, called by DispId; DefaultMember names
 * _Name as its default member for late-bound callers.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MapXLib
{
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("77306D56-5C82-11CF-8795-00AA00B7EF73")]
	[DefaultMember("_Name")]
	[ComImport]
	public partial interface CMapXTheme
	{
		/// <summary>
		/// HelpFile and HelpID are optional VARIANTs, and either one may be omitted.
		/// </summary>
		[DispId(8)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		bool ThemeDlg([MarshalAs(UnmanagedType.Struct)] [In] [Optional] object HelpFile, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object HelpID);
	}
}
