namespace Torsalin.UI.WPF
{
    /// <summary>
    /// Length of the period a date range control starts with, counted back from now.
    /// </summary>
    public enum DateRangeType
    {
        OneDay,
        ThreeDay,
        OneWeek,
        OneMonth
    }
}
