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
        ManyChanges,

        // events the client parts notify and match (each name as its callers write it)
        Add,
        Adding,
        ADDING,
        INITED,
        Insert,
        Inserted,
        New,
        Create,
        Created,
        Creation,
        EntityAdded,
        ObjectAdded,
        NotificationEntityAdd,
        NotificationRaised,
        Update,
        Updating,
        Change,
        Changed,
        ChangeEntity,
        DataChanged,
        ContentUpdated,
        Edit,
        Edited,
        Modified,
        EntityChanged,
        EntityUpdated,
        ObjectUpdated,
        ItemUpdated,
        Property,
        PropertyChanged,
        Save,
        Saved,
        SaveEntity,
        EntitySave,
        Stored,
        Commit,
        Refresh,
        Refreshed,
        EntitiesReloaded,
        Delete,
        ItemRemoved,
        ObjectDeleted,
        Nop
    }
}
