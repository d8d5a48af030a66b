/*
 * Taskbar side; values 0–3 match ABE, and Unknown (-1) lies outside them.
 */
namespace Torsalin.UI.Notification.Model
{
    public enum TaskbarPosition
    {
        Unknown = -1,
        Left = 0,
        Top = 1,
        Right = 2,
        Bottom = 3
    }
}
