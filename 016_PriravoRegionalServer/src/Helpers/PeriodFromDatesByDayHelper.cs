/*
 * Expands a date range into a list of each calendar day from beginDate to endDate inclusive, every
 * entry at midnight. Ranges inside one year are assembled from per-month day loops; ranges
 * spanning years step forward with AddDays. The class holds no state, so calls are independent.
 */
using System;
using System.Collections.Generic;

namespace Priravo.Regional.Server.Helpers
{
    public class PeriodFromDatesByDayHelper
    {
        public List<DateTime> GetPeriodFromDatesByDay(DateTime beginDate, DateTime endDate)
        {
            var result = new List<DateTime>();
            // Ranges within one calendar year are built month by month; ranges spanning years are
            // built day by day, and endDate in an earlier year than beginDate returns an empty list.
            var years = endDate.Year - beginDate.Year;
            if (years == 0)
            {
                // A negative difference (end month earlier in the same year) skips the month loop
                // and yields an empty list.
                var months = endDate.Month - beginDate.Month;
                if (months == 0)
                {
                    // If endDate.Day is below beginDate.Day, this loop never runs and the list
                    // stays empty.
                    for (int day = beginDate.Day; day <= endDate.Day; day++)
                    {
                        var date = new DateTime(beginDate.Year, beginDate.Month, day);
                        result.Add(date);
                    }
                }
                else
                {
                    for (int month = beginDate.Month; month <= endDate.Month; month++)
                    {
                        var days = 0;
                        if (month == beginDate.Month)
                        {
                            // Counts the rest of the first month; beginning on day 28 of a 31-day
                            // month gives 31 - 28 + 1 = 4, so the loop adds days 28 to 31.
                            days = DateTime.DaysInMonth(beginDate.Year, month) - beginDate.Day + 1;
                            for (int day = beginDate.Day; day <= beginDate.Day + days - 1; day++)
                            {
                                var date = new DateTime(beginDate.Year, beginDate.Month, day);
                                result.Add(date);
                            }
                        }
                        else if (month == endDate.Month)
                        {
                            for (int day = 1; day <= endDate.Day; day++)
                            {
                                var date = new DateTime(endDate.Year, endDate.Month, day);
                                result.Add(date);
                            }
                        }
                        else
                        {
                            // Months strictly between the first and last are added whole, using
                            // beginDate.Year because both dates share a year here.
                            days = DateTime.DaysInMonth(beginDate.Year, month);
                            for (int day = 1; day <= days; day++)
                            {
                                var date = new DateTime(beginDate.Year, month, day);
                                result.Add(date);
                            }
                        }
                    }
                }
            }
            else if (years > 0)
            {
                // Using Date on both ends drops the time of day, so endDate's own day is included
                // whatever its time.
                for (var date = beginDate.Date; date <= endDate.Date; date = date.AddDays(1))
                {
                    result.Add(date);
                }
            }
            return result;
        }
    }
}
