namespace Torsalin.Common.Data
{
    using System;

    /// <summary>
    /// Connection string paired with the time zone the source's timestamps are in.
    /// </summary>
    public interface IDataSource
    {
        string ConnectionString { get; set; }
        TimeZoneInfo TimeZone { get; set; }
    }
}
