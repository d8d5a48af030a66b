/*
 * Creatable COM class for a coordinate system: new CoordSysClass() creates the COM object
 * registered under its Guid, and ClassInterface None limits it to the listed interfaces. Set
 * configures it from a CoordSysTypeConstants type and optional parameters, PickCoordSys returns a
 * bool, and Clone returns a CoordSys.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MapXLib
{
	[Guid("FAAF04D9-B22A-4694-908A-7BC2685AF140")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	public class CoordSysClass : CMapXCoordSys, CoordSys
	{
		/// <summary>
		/// Only Type is required. The other thirteen parameters are optional VARIANTs, and C# sends
		/// Type.Missing for each one left out, so named arguments can set just a few of them, for
		/// example Datum and Units.
		/// </summary>
		[DispId(15)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void Set([In] CoordSysTypeConstants Type, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object Datum, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object Units, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object OriginLongitude, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object OriginLatitude, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object StandardParallelOne, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object StandardParallelTwo, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object Azimuth, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object ScaleFactor, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object FalseEasting, [In] [MarshalAs(UnmanagedType.Struct)] [Optional] object FalseNorthing, [Optional] [MarshalAs(UnmanagedType.Struct)] [In] object Range, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] object Bounds, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object AffineTransform);

		/// <summary>
		/// Both help arguments are optional VARIANTs.
		/// </summary>
		[DispId(16)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern bool PickCoordSys([Optional] [In] [MarshalAs(UnmanagedType.Struct)] object HelpFile, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object HelpID);

		[DispId(17)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern CoordSys Clone();
	}
}
