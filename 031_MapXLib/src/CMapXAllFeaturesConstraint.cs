using System;
using System.Runtime.InteropServices;

namespace MapXLib
{
    // Summary:
    //     The CMapXAllFeaturesConstraint interface exposes the following members.
    //
    // Methods:
    //     void Enable();
    //
    //     void Disable();
    [ComImport]
    [Guid("806FA9D7-C5D9-43E9-B381-69E30C991E84")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface CMapXAllFeaturesConstraint
    {
        /// <summary>
        /// The dispatch numbers here fix those used by AllFeaturesConstraintClass.
        /// </summary>
        [DispId(2)]
        void Enable();
        [DispId(3)]
        void Disable();
    }
}
