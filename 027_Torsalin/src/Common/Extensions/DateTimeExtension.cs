/*
 * Calendar helpers for DateTime. They cover day-level equality that ignores time of day,
 * Monday-to-Sunday week bounds, calendar quarter bounds, end of day, and fractional year, quarter
 * and month spans between two dates. The quarter bounds build on CurrentQuarter. The three span
 * methods first call DetectBeginEnd, so the earlier date is always treated as the start whatever
 * the argument order. The nullable overloads match two nulls with each other but never a null with
 * a value.
 */
using System;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Extensions
{
    public static class DateTimeExtension
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SafelyCompare(this DateTime date, DateTime dateToCompare)
        {
            // Only the calendar day is compared, so 2015-08-01 09:00 and 2015-08-01 23:59 match;
            // Kind is not looked at.
            return date.Year == dateToCompare.Year && date.Month == dateToCompare.Month && date.Day == dateToCompare.Day;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SafelyCompare(this DateTime? date, DateTime? dateToComare)
        {
            // Two nulls count as the same day, while one null and one value never match.
            return
                !date.HasValue && !dateToComare.HasValue || date.HasValue && dateToComare.HasValue &&
                (date.Value.Year == dateToComare.Value.Year && date.Value.Month == dateToComare.Value.Month &&
                 date.Value.Day == dateToComare.Value.Day);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SafelyCompare(this DateTime date, DateTime? dateToComare)
        {
            // A null second date always gives false, unlike the both-null case of the overload
            // above.
            return dateToComare.HasValue && (date.Year == dateToComare.Value.Year && date.Month == dateToComare.Value.Month &&
                                             date.Day == dateToComare.Value.Day);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SafelyCompare(this DateTime? date, DateTime dateToCompare)
        {
            return date.HasValue && (date.Value.Year == dateToCompare.Year && date.Value.Month == dateToCompare.Month &&
                                     date.Value.Day == dateToCompare.Day);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime FirstDayOfWeek(this DateTime date)
        {
            // Sunday is 0, so a Sunday gives (7 + 0 - 1) % 7 = 6 and steps back to the Monday that
            // began its week, while a Monday gives 0 and returns the date itself with its time of
            // day kept.
            int daysFromFirstDayOfWeek = (7 + (date.DayOfWeek - DayOfWeek.Monday)) % 7;
            return date.AddDays(-daysFromFirstDayOfWeek);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime LastDayOfWeek(this DateTime date)
        {
            // Sunday is 0, so for a Wednesday this gives 4 and steps forward to the Sunday that ends the week.
            int daysFromFirstDayOfWeek = (7 + (DayOfWeek.Sunday - date.DayOfWeek)) % 7;
            return date.AddDays(daysFromFirstDayOfWeek);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime FirstDayOfQuarter(this DateTime date)
        {
            int currentQuarter = date.CurrentQuarter();
            // Quarter 3 gives month 3*3-2 = 7, so July 1 at midnight; the time of day is dropped.
            return new DateTime(date.Year, 3 * currentQuarter - 2, 1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime LastDayOfQuarter(this DateTime date)
        {
            int currentQuarter = date.CurrentQuarter();
            // For quarter 2, June 1 plus one month is July 1 and stepping back a day gives June
            // 30, so no month-length table is needed.
            DateTime quarterDate = new DateTime(date.Year, 3*currentQuarter, 1).AddMonths(1);
            return quarterDate.AddDays(-1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CurrentQuarter(this DateTime date)
        {
            // Integer division maps months 1-3 to 1, 4-6 to 2 and so on; May gives (5+2)/3 = 2.
            return (date.Month + 2) / 3;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime EndOfDay(this DateTime date)
        {
            // The result is 23:59:59.999 on the same date, and ticks below a millisecond stay at
            // zero.
            return date.Date.AddDays(1).AddMilliseconds(-1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetDaysInYear(this DateTime dateTime)
        {
            return DateTime.IsLeapYear(dateTime.Year) ? 366 : 365;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double TotalYearsBetween(this DateTime first, DateTime second)
        {
            DetectBeginEnd(ref first, ref second);

            // Share of the start year still ahead after the start day: July 1 2015 is day 182 of
            // 365, giving 183/365.
            double firstPart = 1.0*(first.GetDaysInYear() - first.DayOfYear)/first.GetDaysInYear();
            double secondPart = 1.0*second.DayOfYear/second.GetDaysInYear();

            // Adds the whole years between to both partial shares. July 1 2015 to July 1 2016
            // gives 0 + 183/365 + 183/366, about 1.001, and a date compared with itself gives -1 +
            // (365-d)/365 + d/365 = 0.
            return second.Year - first.Year - 1 + firstPart + secondPart;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double TotalQuartersBetween(this DateTime first, DateTime second)
        {
            DetectBeginEnd(ref first, ref second);

            // Share of the start quarter still to run, in whole days over the span from the
            // quarter's first to last day. Feb 15 2015 gives 44/89.
            double firstPart = 1.0*(first.LastDayOfQuarter() - first).Days/(first.LastDayOfQuarter() - first.FirstDayOfQuarter()).Days;
            // Share of the end quarter already passed, measured the same way; May 15 2015 gives
            // 44/90.
            double secondPart = 1.0*(second - second.FirstDayOfQuarter()).Days/(second.LastDayOfQuarter() - second.FirstDayOfQuarter()).Days;

            double years = second.Year - first.Year;
            int quarters = second.CurrentQuarter() - first.CurrentQuarter() - 1;
            // Four quarters per year of difference, plus the whole quarters strictly between, plus
            // both shares. Feb 15 to May 15 2015 gives 0 + 0 + 44/89 + 44/90, about 0.98.
            return 4 * years + quarters + firstPart + secondPart;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double TotalMonthsBetween(this DateTime first, DateTime second)
        {
            //We pass a date and expect the number of months between the first day of the month (first) and the last day of month (second)
            // ie. diff (01-08-2015 and 31-09-2015) => 1 month
            //This is the case where we create invoices for contract, we dont change the date until a day has passed (since he accounting does not maintain history entries)
            //So preserving that behavior here.. ( it feels odd.. since the fraction of second is lost )
            if(first.Date == second.Date)
                second = second.AddSeconds(1);
            // After the swap only year and month count, so Jan 31 to Feb 1 gives 1 and a same-day
            // pair still gives 0 despite the added second.
            DetectBeginEnd(ref first, ref second);
            var yearDiff = second.Year - first.Year;
            var monthDiff = second.Month - first.Month;
            return (yearDiff * 12) + monthDiff;
        }

         

        /// <summary>
        /// Swaps the two so begin comes first, comparing year, then month, then day.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DetectBeginEnd(ref DateTime begin, ref DateTime end)
        {
            // The time of day is ignored here, so two moments on the same day keep their given
            // order even if end is earlier in that day.
            if (begin.Date > end.Date)
            {
                DateTime tmp = end;
                end = begin;
                begin = tmp;
            }
        }
    }
}
