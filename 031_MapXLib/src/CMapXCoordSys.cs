/*
 * Declares the COM dispatch interface for a coordinate system object. It has a setter that takes a
 * required type plus thirteen optional VARIANT parameters, a picker call that returns a boolean,
 * and a call that returns a CoordSys. All three methods are invoked late-bound by DispId. Every
 * optional argument is sent as a VARIANT, so its type is not checked by the C# compiler.
 */
#pragma warning disable CS1591

namespace MapXLib
{
    using System.Runtime.InteropServices;
    
    [GuidAttribute("49EB5382-BFFB-11D0-934C-00AA004603B3")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [ComImportAttribute()]
    public interface CMapXCoordSys
    {
        /// <summary>
        /// An omitted optional argument reaches the object as a missing VARIANT, not as a default
        /// value, so callers can pass Type and only the leading parameters they need. The arguments
        /// are positional, so skipping a middle one needs Type.Missing or a named argument.
        /// </summary>
        [DispIdAttribute(15)]
        void Set(
                    CoordSysTypeConstants Type, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Datum, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Units, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object OriginLongitude, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object OriginLatitude, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object StandardParallelOne, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object StandardParallelTwo, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Azimuth, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object ScaleFactor, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object FalseEasting, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object FalseNorthing, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Range, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Bounds, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object AffineTransform);
        
        /// <summary>
        /// Both help arguments are optional VARIANTs, and the VARIANT_BOOL result is marshaled to a
        /// C# bool.
        /// </summary>
        [DispIdAttribute(16)]
        bool PickCoordSys(
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object HelpFile, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object HelpID);
        
        /// <summary>
        /// The result is marshaled as a COM interface pointer and exposed as CoordSys rather than
        /// CMapXCoordSys.
        /// </summary>
        [DispIdAttribute(17)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CoordSys Clone();
    }
}
#pragma warning restore CS1591
