/*
 * Screen edges numbered 0–3 and backed by uint; TaskbarPosition reuses these numbers.
 */
namespace Torsalin.UI.Notification.Model
{
    public enum ABE : uint
    {
        Left = 0,
        Top = 1,
        Right = 2,
        Bottom = 3
    }
}
