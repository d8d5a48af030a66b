/*
 * Declares the dispatch-only COM interface for a selection of map features. .NET calls each member
 * late-bound through IDispatch using its DispId, so the DispIds, not the declaration order, decide
 * which COM method runs. A selection can be built by point, radius, rectangle or region, as a
 * whole, or by feature ID, and combined with other feature sets through Add, Common, Remove and
 * Replace. Each Select call takes a SelectionTypeConstants flag, and the DispId -4 member lets
 * foreach walk the selection.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MapXLib
{
	[Guid("B0929660-BA3A-11CF-9019-00AA00A53B3C")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public partial interface CMapXSelection : IEnumerable
	{
		/// <summary>
		/// Hidden indexer: Index travels as a VARIANT, so the boxed value reaches the COM object
		/// with its type intact, and that object decides how to look it up.
		/// </summary>
		[DispId(65538)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Feature _Item([MarshalAs(UnmanagedType.Struct)] object Index);

		/// <summary>
		/// Returns a Features collection rather than a selection interface.
		/// </summary>
		[DispId(65539)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Features Clone();

		/// <summary>
		/// Source is marshaled as IDispatch, so it must be a COM object; Common and Replace have
		/// the same rule.
		/// </summary>
		[DispId(65540)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Add([MarshalAs(UnmanagedType.IDispatch)] [In] object Source);

		[DispId(65541)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Common([MarshalAs(UnmanagedType.IDispatch)] [In] object Source);

		/// <summary>
		/// Unlike Add, Common and Replace, Source here is a VARIANT, so values that are not
		/// dispatch objects can also be passed.
		/// </summary>
		[DispId(65542)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Remove([MarshalAs(UnmanagedType.Struct)] [In] object Source);

		[DispId(65543)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Replace([MarshalAs(UnmanagedType.IDispatch)] [In] object Source);

		/// <summary>
		/// FeatureID crosses as a VARIANT in both AddByID and RemoveByID.
		/// </summary>
		[DispId(65545)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void AddByID([MarshalAs(UnmanagedType.Struct)] [In] object FeatureID);

		[DispId(65546)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void RemoveByID([MarshalAs(UnmanagedType.Struct)] [In] object FeatureID);

		/// <summary>
		/// DispId -4 is the standard new-enum ID, and the custom marshaler wraps the returned
		/// IEnumVARIANT as an IEnumerator.
		/// </summary>
		[DispId(-4)]
		[TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		IEnumerator GetEnumerator();

		[DispId(1)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SelectByRegion([MarshalAs(UnmanagedType.IDispatch)] [In] object Layer, [MarshalAs(UnmanagedType.Struct)] [In] object FeatureID, [In] SelectionTypeConstants SelectionFlag);

		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ClearSelection();

		/// <summary>
		/// SearchResultFlags is optional, and C# sends Type.Missing when it is left out.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SelectByPoint(double X, double Y, [In] SelectionTypeConstants SelectionFlag, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object SearchResultFlags);

		[DispId(4)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SelectByRadius(double X, double Y, double radius, [In] SelectionTypeConstants SelectionFlag);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(5)]
		void SelectByRectangle(double X1, double Y1, double X2, double Y2, [In] SelectionTypeConstants SelectionFlag);

		[DispId(6)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		bool SelectAll([In] SelectionTypeConstants SelectionFlag);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(7)]
		void SelectByID([MarshalAs(UnmanagedType.Struct)] [In] object FeatureID, [In] SelectionTypeConstants SelectionFlag);
	}
}
