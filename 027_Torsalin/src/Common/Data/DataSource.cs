/*
 * Plain holder pairing a connection string with a time zone, exposed through IDataSource.
 */
namespace Torsalin.Common.Data
{
    using System;

    public class DataSource : IDataSource
    {
        public string ConnectionString { get; set; }

        public TimeZoneInfo TimeZone { get; set; }
    }
}
