namespace Torsalin.Common.Notification
{
    /// <summary>
    /// ManyChanges reports a batch of changes instead of one event for each entity.
    /// </summary>
    public enum EntityMonitorEvent
    {
        Added,
        Updated,
        Deleted,
        ManyChanges
    }
}
