/*
 * Wraps a COM collection whose items are Points objects. Items can be added, removed by VARIANT
 * index, cleared and enumerated. The hidden _Item and restricted GetEnumerator follow the same
 * pattern as the other collection classes in this library.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections;

namespace MapXLib
{
	[Guid("3769CE9E-A19C-442F-B004-329B78FAEA81")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public partial class PartsClass: 
		CMapXParts, Parts, IEnumerable
	{
		/// <summary>
		/// This is hidden by flag 64. It returns the Points object at the VARIANT Index.
		/// </summary>
		[DispId(2)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual Points _Item([MarshalAs(UnmanagedType.Struct)] object Index);

		/// <summary>
		/// Index is sent as a VARIANT, just as in _Item.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public extern virtual void Remove([MarshalAs(UnmanagedType.Struct)] object Index);
		
        /// <summary>
        /// The argument is marshaled as IDispatch, so it must be a COM object exposing that
        /// interface. The result is a Points interface.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual Points Add([MarshalAs(UnmanagedType.IDispatch)] object Points);
		
        /// <summary>
        /// This call takes no arguments and returns nothing.
        /// </summary>
        [DispId(5)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		extern public virtual void RemoveAll();

        /// <summary>
        /// DispId -4 and the enumerator marshaler let foreach walk the items as a .NET IEnumerator.
        /// </summary>
        [DispId(-4), TypeLibFunc(1)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public extern virtual IEnumerator GetEnumerator();
	}
}
