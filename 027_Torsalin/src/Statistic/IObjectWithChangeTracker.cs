namespace Torsalin.Statistic
{
    /// <summary>
    /// Describes entity object that can track its own changes.
    /// </summary>
    public interface IObjectWithChangeTracker
    {
        /// <summary>
        /// Tracker that holds this entity's own change record.
        /// </summary>
        ObjectChangeTracker ChangeTracker { get; }
    }
}
