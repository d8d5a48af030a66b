using System;
using System.Runtime.InteropServices;

namespace MapXLib
{
    // Summary:
    //     The AllFeaturesConstraintClass type exposes the following members.
    //
    // Methods:
    //     public virtual void Enable();
    //
    //     public virtual void Disable();
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("A9A394A0-F335-47C8-9877-C984224B4740")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AllFeaturesConstraintClass : CMapXAllFeaturesConstraint, AllFeaturesConstraint
    {
        /// <summary>
        /// DispIds 2 and 3 must match CMapXAllFeaturesConstraint; the extern methods are bound by
        /// dispatch number.
        /// </summary>
        [DispId(2)]
        public virtual extern void Enable();
        [DispId(3)]
        public virtual extern void Disable();
    }
}
