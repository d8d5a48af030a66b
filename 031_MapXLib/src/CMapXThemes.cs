/*
 * Declares the dispatch-only COM collection of themes. Add returns a Theme, _Item looks one up,
 * Remove and RemoveAll delete entries, and the DispId -4 member supports foreach. Every member is
 * invoked by DispId through IDispatch.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MapXLib
{
	[Guid("77306D54-5C82-11CF-8795-00AA00B7EF73")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public partial interface CMapXThemes : IEnumerable
	{
		/// <summary>
		/// All four arguments are optional VARIANTs, and C# sends Type.Missing for each one left
		/// out, so Add() with no arguments still compiles and marshals.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Theme Add([MarshalAs(UnmanagedType.Struct)] [In] [Optional] object Type, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object Field, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object Name, [MarshalAs(UnmanagedType.Struct)] [Optional] [In] object ComputeTheme);

		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(3)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Theme _Item([MarshalAs(UnmanagedType.Struct)] [In] object Index);

		/// <summary>
		/// Index is a VARIANT, as in _Item, so the COM object decides what kind of key it accepts.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(4)]
		void Remove([MarshalAs(UnmanagedType.Struct)] [In] object Index);

		[DispId(5)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void RemoveAll();

		/// <summary>
		/// The custom marshaler turns the IEnumVARIANT from DispId -4 into the IEnumerator that
		/// foreach uses.
		/// </summary>
		[TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		[DispId(-4)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		IEnumerator GetEnumerator();
	}
}
