/*
 * Wraps a single COM point. It adds two methods to the Point interface: one replaces both
 * coordinates, and one moves them by a delta.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MapXLib
{
	[Guid("02539DF4-39DB-4CBA-AD4F-5CE17D26DBC5")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public partial class PointClass: 
		CMapXPoint, Point
	{		
		/// <summary>
		/// Both coordinates are passed by value as 8-byte doubles.
		/// </summary>
		[DispId(3), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		extern public virtual void Set([In, MarshalAs(UnmanagedType.R8)] double X, [In, MarshalAs(UnmanagedType.R8)] double Y);

		/// <summary>
		/// The two offsets are separate doubles and are passed by value.
		/// </summary>
		[DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		extern public virtual void Offset([In, MarshalAs(UnmanagedType.R8)] double deltaX, [In, MarshalAs(UnmanagedType.R8)] double deltaY);
	}
}
