/*
 * Three notification kinds: a plain message, a warning and an error.
 */
namespace ELNOVIK.Common.Notifications
{
    public enum NotificationType
    {
        Message,
        Warning,
        Error
    }
}
