namespace Torsalin.Common.Data
{
    using System;

    /// <summary>
    /// Date range with a begin and two end values, DateEnd and DateEnd2.
    /// </summary>
    public interface IDateTimeRange
    {
        DateTime DateBegin { get; }
        DateTime DateEnd { get; }
        DateTime DateEnd2 { get; }
    }
}
