namespace Torsalin.Common.Data.ETL
{
    using global::Torsalin.Common.Threading;

    /// <summary>
    /// Runnable task that moves data from Source to Dest.
    /// </summary>
    public interface IETLTask : IRunnable
    {
        IDataSource Source { get; set; }
        IDataSource Dest { get; set; }

        /// <summary>
        /// Difference between the time zones of the source and the destination.
        /// </summary>
        int TimeZoneDelta { get; }
        string Description { get; set; }
    }
}
