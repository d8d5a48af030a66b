using System;
using System.Runtime.InteropServices;

namespace MapXLib
{
    // Summary:
    //     The BoundsConstraintClass type exposes the following members.
    //
    // Methods:
    //     public virtual void Enable();
    //
    //     public virtual void Disable();
    [Guid("65206DBA-1A3D-4B6B-8A7C-610082024866")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class BoundsConstraintClass : CMapXBoundsConstraint, BoundsConstraint
    {
        /// <summary>
        /// This DispId is 3, not the 2 used in AllFeaturesConstraintClass; each must match its own
        /// interface.
        /// </summary>
        [DispId(3)]
        public virtual extern void Enable();
        [DispId(4)]
        public virtual extern void Disable();
    }
}
