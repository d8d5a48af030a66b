/*
 * Weekday arithmetic on DayOfWeek. AddDays wraps any positive or negative count around the
 * seven-day cycle, and Offset uses it to move a weekday by at most one day, chosen by the
 * whole-day part of a TimeSpan.
 */
using System;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Extensions
{
    public static class DayOfWeekExtension
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DayOfWeek AddDays(this DayOfWeek dayOfWeek, int days)
        {
            int daysOfWeek = (int) DayOfWeek.Saturday + 1;
            // The inner modulo brings days into -6..6, and adding 7 before the next modulo keeps a
            // negative remainder away from the cast. Sunday with -1 gives 6, Saturday.
            int newDayOfWeek = ((int) dayOfWeek + (days%daysOfWeek + daysOfWeek)%daysOfWeek)%daysOfWeek;
            return (DayOfWeek) newDayOfWeek;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DayOfWeek Offset(this DayOfWeek dayOfWeek, TimeSpan offset, TimeSpan startTime)
        {
            DayOfWeek result = dayOfWeek; //default case

            // The cast truncates, so 1.9 days selects case 1; counts outside 1-5 leave the day
            // unchanged.
            switch ((int) offset.TotalDays)
            {
                case 1:
                    result = dayOfWeek.AddDays(-1);
                    break;
                case 2:
                    if (startTime < offset) result = dayOfWeek.AddDays(-1);
                    break;
                case 3:
                    result = dayOfWeek.AddDays(-1);
                    break;
                case 4:
                    result = dayOfWeek.AddDays(1);
                    break;
                case 5:
                    result = dayOfWeek.AddDays(1);
                    break;
            }

            return result;
        }
    }
}
