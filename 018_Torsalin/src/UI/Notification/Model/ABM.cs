/*
 * Message codes backed by uint and numbered 0x0 through 0xA, one per operation.
 */
namespace Torsalin.UI.Notification.Model
{
    public enum ABM : uint
    {
        /// <summary>
        /// The values are explicit, so reordering members leaves their numbers unchanged.
        /// </summary>
        New = 0x00000000,
        Remove = 0x00000001,
        QueryPos = 0x00000002,
        SetPos = 0x00000003,
        GetState = 0x00000004,
        GetTaskbarPos = 0x00000005,
        Activate = 0x00000006,
        GetAutoHideBar = 0x00000007,
        SetAutoHideBar = 0x00000008,
        WindowPosChanged = 0x00000009,
        SetState = 0x0000000a,
    }
}
