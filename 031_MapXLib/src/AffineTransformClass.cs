using System;
using System.Runtime.InteropServices;

namespace MapXLib
{
    //
    // Summary:
    //     The AffineTransformClass type exposes the following members.
    //
    // Methods:
    //     public virtual void Set(MapUnitConstants Units, double A, double B, double C, double D, double E, double F);
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("3BA114C2-47AB-4101-913E-0F7324DA86BB")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AffineTransformClass : CMapXAffineTransform, AffineTransform
    {
        /// <summary>
        /// The DispId must match CMapXAffineTransform.Set, since late-bound calls dispatch by this
        /// number rather than by name.
        /// </summary>
        [DispId(8)]
        public virtual extern void Set(MapUnitConstants Units, double A, double B, double C, double D, double E, double F);
    }
}
