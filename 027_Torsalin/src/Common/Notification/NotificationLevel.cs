/*
 * Ranks how important a message is, from None (0) to Critical (4).
 */
namespace Torsalin.Common.Notification
{
    /// <summary>
    /// Значимость сообщения
    /// </summary>
    public enum NotificationLevel
    {
        None,
        Info,
        Warning,
        Important,
        Critical
    }
}
