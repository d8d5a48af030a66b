/*
 * Wraps a COM collection of RangeCategory objects. The hidden _Item fetches a member by VARIANT
 * index, and GetEnumerator makes the collection usable with foreach through IEnumerable.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections;

namespace MapXLib
{
	[Guid("ECC81861-038E-11D1-9DC6-00AA00A478CB")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class RangeCategoriesClass: 
		CMapXRangeCategoriesCollection, RangeCategories, IEnumerable
	{
		/// <summary>
		/// This is hidden by flag 64. Index travels as a VARIANT to the COM side.
		/// </summary>
		[DispId(2)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual RangeCategory _Item([MarshalAs(UnmanagedType.Struct)] object Index);

		/// <summary>
		/// DispId -4 with the enumerator marshaler gives a .NET IEnumerator over the COM items.
		/// </summary>
		[DispId(-4)]
		[TypeLibFunc(1)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public extern virtual IEnumerator GetEnumerator(); 
	}
}
