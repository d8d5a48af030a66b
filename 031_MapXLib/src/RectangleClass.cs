/*
 * Wraps a COM rectangle. It adds one method that sets all four coordinates at once and one that
 * moves the rectangle by a delta.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MapXLib
{
	[Guid("176C3527-CFE1-47B8-BA22-15E7A6EB1C86")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public partial class RectangleClass: 
		CMapXRectangle, Rectangle
	{		
		/// <summary>
		/// All four values go as doubles in a single call.
		/// </summary>
		[DispId(7), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		extern public virtual void Set([In, MarshalAs(UnmanagedType.R8)] double X1, [In, MarshalAs(UnmanagedType.R8)] double Y1, [In, MarshalAs(UnmanagedType.R8)] double X2, [In, MarshalAs(UnmanagedType.R8)] double Y2);
		
        /// <summary>
        /// The two offsets are passed as doubles by value.
        /// </summary>
        [DispId(8), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		extern public virtual void Offset([In, MarshalAs(UnmanagedType.R8)] double deltaX, [In, MarshalAs(UnmanagedType.R8)] double deltaY);
	}
}
