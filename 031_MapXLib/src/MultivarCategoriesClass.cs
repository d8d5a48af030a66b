/*
 * Wraps a COM collection of MultiVarCategory objects. Items are read through a hidden indexer, and
 * a restricted enumerator is exposed as IEnumerable so C# foreach can walk the collection.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections;

namespace MapXLib
{
	[Guid("ECC81865-038E-11D1-9DC6-00AA00A478CB")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class MultivarCategoriesClass: 
		CMapXMultivarCategoriesCollection, MultivarCategories, IEnumerable
	{
		/// <summary>
		/// This is hidden by flag 64 (FHidden). Index is sent as a VARIANT, so the COM side decides
		/// which index types it accepts.
		/// </summary>
		[DispId(2)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual MultiVarCategory _Item([MarshalAs(UnmanagedType.Struct)] object Index);

		/// <summary>
		/// DispId -4 is the standard new-enumerator id. The custom marshaler turns the COM
		/// enumerator into a .NET IEnumerator, and foreach uses this method.
		/// </summary>
		[DispId(-4)]
		[TypeLibFunc(1)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public extern virtual IEnumerator GetEnumerator(); 
	}
}
