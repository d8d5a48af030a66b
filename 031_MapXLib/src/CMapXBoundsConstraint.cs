/*
 * Declares a COM dispatch interface with two parameterless methods, each called late-bound through
 * IDispatch::Invoke using its DispId.
 */
#pragma warning disable CS1591

namespace MapXLib
{
    using System.Runtime.InteropServices;

    [GuidAttribute("4ABEC4CB-DFD0-444F-9472-B5192D6F4526")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [ComImportAttribute()]
    public interface CMapXBoundsConstraint
    {
        /// <summary>
        /// DispIds 3 and 4 are what reach the object, so renaming either method leaves the call
        /// unchanged.
        /// </summary>
        [DispIdAttribute(3)]
        void Enable();
        
        [DispIdAttribute(4)]
        void Disable();
    }
}
#pragma warning restore CS1591
