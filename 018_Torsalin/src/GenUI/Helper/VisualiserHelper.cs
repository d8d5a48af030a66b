/*
 * Gives date and year values based on the machine's local clock through the IVisualiserHelper
 * interface. Most date methods start from today's midnight, so their results carry no time of day,
 * while the year methods offset the current moment. GetBeginYear and GetEndYear shift the current
 * time by a range's amount in its time unit to pick the year at either end of that range. Every
 * call reads the clock again, so two calls made around midnight or a month boundary can disagree.
 */
using Torsalin.Common.Data;
using Torsalin.GenUI.Interfaces;
using System;

namespace Torsalin.GenUI.Helper
{
    public class VisualiserHelper : IVisualiserHelper
    {
        public DateTime GetDate()
        {
            return DateTime.Now.Date;
        }

        public DateTime GetDateAddYear(int add)
        {
            return DateTime.Now.Date.AddYears(add);
        }
        public DateTime GetDateAddMonth(int add)
        {
            return DateTime.Now.Date.AddMonths(add);
        }

        public DateTime GetDateAddDay(double add)
        {
            return DateTime.Now.Date.AddDays(add);
        }

        /// <summary>
        /// Hours are added to midnight, not to the current time: an add of 1.5 gives 01:30 today,
        /// and an add of 30 gives 06:00 tomorrow.
        /// </summary>
        public DateTime GetDateAddHour(double add)
        {
            return DateTime.Now.Date.AddHours(add);
        }

        public int GetYear()
        {
            return DateTime.Now.Year;
        }
        public int GetYearAddYear(int add)
        {
            return DateTime.Now.AddYears(add).Year;
        }

        public DateTime GetDateBeginMonth()
        {
            return new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        }

        public DateTime GetDateEndMonth()
        {
            // Taking the first of next month and stepping back one day lands on the last day for
            // any month length, such as the 29th in a leap-year February.
            return new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).AddDays(-1);
        }

        public string GetNumberCurrentMonth()
        {
            // There is no leading zero, so January gives "1".
            return DateTime.Now.Month.ToString();
        }

        public int GetBeginYear(DateTimeRange range)
        {
            var res = DateTime.Today.Year;

            // Only one branch can match a given unit, and any other unit keeps today's year. With
            // Month and an amount of 2, the current time moves 3 months ahead, so in November the
            // result is next year.
            if (range.TimeUnit == TimeUnit.Hour)
            {
                res = DateTime.Now.AddHours(range.TimeUnitAmount + 1).Year;
            }
            if (range.TimeUnit == TimeUnit.Day)
            {
                res = DateTime.Now.AddDays(range.TimeUnitAmount + 1).Year;
            }
            if (range.TimeUnit == TimeUnit.Month)
            {
                res = DateTime.Now.AddMonths(range.TimeUnitAmount + 1).Year;
            }
            if (range.TimeUnit == TimeUnit.Year)
            {
                res = DateTime.Now.AddYears(range.TimeUnitAmount + 1).Year;
            }


            return res;
        }
         

        public int GetBeginPopupYear(DateTimeRange2 range)
        { 
            var res = DateTime.Today.Year;
              

            return res;
        }

        public int GetEndYear(DateTimeRange range)
        {
            var res = DateTime.Today.Year;
           
            // The shift is 1 minus the amount: Day with an amount of 10 moves 9 days back, and
            // Year with an amount of 1 keeps the current year.
            if (range.TimeUnit == TimeUnit.Hour)
            {
                res = DateTime.Now.AddHours(-range.TimeUnitAmount + 1).Year;
            }
            if (range.TimeUnit == TimeUnit.Day)
            {
                res = DateTime.Now.AddDays(-range.TimeUnitAmount + 1).Year;
            }
            if (range.TimeUnit == TimeUnit.Month)
            {
                res = DateTime.Now.AddMonths(-range.TimeUnitAmount + 1).Year;
            }
            if (range.TimeUnit == TimeUnit.Year)
            {
                res = DateTime.Now.AddYears(-range.TimeUnitAmount + 1).Year;
            }

            return res;
        }
    }
}
