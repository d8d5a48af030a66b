using System;
using System.Runtime.InteropServices;

namespace MapXLib
{
    // Summary:
    //     The CMapXAffineTransform interface exposes the following members.
    //
    // Methods:
    //     void Set(MapUnitConstants Units, double A, double B, double C, double D, double
    //     E, double F);
    [ComImport]
    [Guid("DE279C62-DCDF-11D0-934C-00AA004603B3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface CMapXAffineTransform
    {
        /// <summary>
        /// The DispId must stay 8, matching AffineTransformClass.Set, which dispatches through this
        /// number.
        /// </summary>
        [DispId(8)]
        void Set(MapUnitConstants Units, double A, double B, double C, double D, double E, double F);
    }
}
