/*
 * Creatable COM class: new CollectionClass() creates the COM object registered under its Guid, and
 * ClassInterface None exposes it only through the interfaces it lists.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MapXLib
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("3AAB5862-6166-11CF-8795-00AA00B7EF73")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FHidden)]
	[ComImport]
	public class CollectionClass : CMapXCollection, Collection, IEnumerable
	{
		/// <summary>
		/// The custom marshaler turns the IEnumVARIANT returned here into an IEnumerator, which is
		/// what lets foreach work.
		/// </summary>
		[DispId(-4)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public virtual extern IEnumerator GetEnumerator();
	}
}
