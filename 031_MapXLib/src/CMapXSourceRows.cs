/*
 * Declares the dispatch-only COM collection of source rows, read through the hidden _Item accessor
 * or walked with foreach through the DispId -4 member.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MapXLib
{
	/// <summary>
	/// The Guid is the interface ID that QueryInterface uses when a COM object is cast to this
	/// type, so changing it makes that cast fail.
	/// </summary>
	[Guid("46FF43C0-C9ED-11CF-8796-00AA00B7EF73")]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComImport]
	public interface CMapXSourceRows : IEnumerable
	{
		[DispId(2)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		SourceRow _Item([MarshalAs(UnmanagedType.Struct)] [In] object Index);

		[DispId(-4)]
		[TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		IEnumerator GetEnumerator();
	}
}
