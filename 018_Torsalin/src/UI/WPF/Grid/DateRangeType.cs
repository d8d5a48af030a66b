/*
 * Date range kinds: each unit takes three consecutive values (Left, Right, LeftRight), e.g. Month
 * 4–6 and Week 7–9; None is 0.
 */
namespace Torsalin.UI.WPF.Grid
{
    public enum DateRangeType
    {
        None         = 0,
        DayLeft      = 1,
        DayRight     = 2,
        DayLeftRight = 3,
        MonthLeft      = 4,
        MonthRight     = 5,
        MonthLeftRight = 6,
        WeekLeft      = 7,
        WeekRight     = 8,
        WeekLeftRight = 9,
        YearLeft      = 10,
        YearRight     = 11,
        YearLeftRight = 12,
    }
}
