/*
 * One day's cell in a report row: the month date, the day number and the text shown for that day.
 */
using System;

namespace Priravo.Regional.Server.Report
{
    class DaysDataElement
    {
        public DateTime DateMonth { get; set; }
        public int DayNumber { get; set; }
        public string DataInDay { get; set; }
    }
}
