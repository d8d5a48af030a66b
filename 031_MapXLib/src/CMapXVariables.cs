/*
 * Declares the dispatch-only COM collection of named variables, with each member called by DispId.
 * Add pairs a BStr name with a VARIANT value and returns the Variable, while _Item and Remove find
 * entries by a VARIANT index. RemoveAll empties the collection, Clone returns a Variables object,
 * and the DispId -4 member supports foreach.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MapXLib
{
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("9A5D5583-EFB8-11D3-9C33-0050049DA682")]
	[ComImport]
	public interface CMapXVariables : IEnumerable
	{
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Variable _Item([MarshalAs(UnmanagedType.Struct)] [In] object Index);

		[DispId(3)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Remove([MarshalAs(UnmanagedType.Struct)] [In] object Index);

		/// <summary>
		/// Name crosses as a BStr and Value as a VARIANT, so Value must be a type the interop layer
		/// can place in a VARIANT.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(4)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Variable Add([MarshalAs(UnmanagedType.BStr)] [In] string Name, [MarshalAs(UnmanagedType.Struct)] [In] object Value);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(5)]
		void RemoveAll();

		[DispId(6)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Variables Clone();

		/// <summary>
		/// The enumerator is wrapped by the custom marshaler so that foreach works over the
		/// collection.
		/// </summary>
		[DispId(-4)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		IEnumerator GetEnumerator();
	}
}
