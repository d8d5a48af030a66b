/*
 * Two error severities: a critical error and a lesser one.
 */
namespace ELNOVIK.Common.Notifications
{
    public enum ErrorType
    {
        CriticalError,
        LittleError
    }
}
