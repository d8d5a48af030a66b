/*
 * Wraps an ordered COM collection of Point objects. Points are added either as objects or as raw X
 * and Y pairs. Coordinates can be read by integer index without creating a Point, either through
 * GetXY or through get_X and get_Y. The collection enumerates through the restricted
 * new-enumerator method.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections;

namespace MapXLib
{
	[Guid("AEE36CF9-09DC-40C7-8A35-E133C78E4318")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public partial class PointsClass: 
		CMapXPoints, Points, IEnumerable
	{
		/// <summary>
		/// This is hidden by flag 64, and the index is passed as a VARIANT.
		/// </summary>
		[DispId(2)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual Point _Item([MarshalAs(UnmanagedType.Struct)] object Index);

		[DispId(3)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public extern virtual void Remove([MarshalAs(UnmanagedType.Struct)] object Index);

        /// <summary>
        /// Point is marshaled as IDispatch. Position is an optional VARIANT, and a C# caller that
        /// leaves it out sends Type.Missing.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual Point Add([MarshalAs(UnmanagedType.IDispatch)] object Point, [Optional, MarshalAs(UnmanagedType.Struct)] object Position);
		
        /// <summary>
        /// AddXY takes the coordinates directly as doubles, so the caller doesn't build a Point
        /// first. Position is optional, as in Add.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual Point AddXY([In, MarshalAs(UnmanagedType.R8)] double X, [In, MarshalAs(UnmanagedType.R8)] double Y, [Optional, MarshalAs(UnmanagedType.Struct)] object Position);
		
        [DispId(6)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public extern virtual void RemoveAll();

        /// <summary>
        /// Unlike _Item, Index here is a plain 32-bit int. X and Y are written back through the
        /// refs.
        /// </summary>
        [DispId(8), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        extern public virtual void GetXY([In] int Index, [In, Out, MarshalAs(UnmanagedType.R8)] ref double X, [In, Out, MarshalAs(UnmanagedType.R8)] ref double Y);

        /// <summary>
        /// This is the VARIANT form of GetXY. The index is still a 32-bit int.
        /// </summary>
        [DispId(11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        extern public virtual void GetXYV([In] int Index, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object X, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object Y);

        /// <summary>
        /// get_X and get_Y are separate methods under DispIds 9 and 10, each taking an int index
        /// and returning one double.
        /// </summary>
        [DispId(9), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public extern virtual double get_X([In] int Index);
        
        [DispId(10), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public extern virtual double get_Y([In] int Index);

        /// <summary>
        /// DispId -4 plus the enumerator marshaler expose the COM enumerator to foreach.
        /// </summary>
        [DispId(-4), TypeLibFunc(1)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public extern virtual IEnumerator GetEnumerator();
	}
}
