/*
 * Declares a COM dispatch interface for a datum with two ways to set it. One takes explicit
 * ellipsoid, shift, rotation, scale and prime meridian values, and the other takes a single list
 * number.
 */
#pragma warning disable CS1591

namespace MapXLib
{
    using System.Runtime.InteropServices;
    
    [GuidAttribute("49EB5384-BFFB-11D0-934C-00AA004603B3")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [ComImportAttribute()]
    public interface CMapXDatum
    {
        /// <summary>
        /// All nine arguments are required and passed by value, so every one must be supplied on
        /// each call.
        /// </summary>
        [DispIdAttribute(14)]
        void Set(
                    short Ellipsoid, 
                    double ShiftX, 
                    double ShiftY, 
                    double ShiftZ, 
                    double RotateX, 
                    double RotateY, 
                    double RotateZ, 
                    double ScaleAdjust, 
                    double PrimeMeridian);
        
        /// <summary>
        /// The list number is a 16-bit short, unlike the double parameters of Set.
        /// </summary>
        [DispIdAttribute(15)]
        void SetFromList(short DatumNum);
    }
}
#pragma warning restore CS1591
