/*
 * Compares two date values by month and day alone, ignoring the year, for use in sorting.
 */
using System;
using System.Collections;

namespace Priravo.Controls.DictionaryControls
{
    public class MonthDaySortComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            var first = Convert.ToDateTime(x);
            var second = Convert.ToDateTime(y);
            // Year 2000 is a leap year, so 29 February converts without error.
            var firstDay = new DateTime(2000, first.Month, first.Day);
            var secondDay = new DateTime(2000, second.Month, second.Day);
            return Comparer.Default.Compare(firstDay, secondDay);
        }
    }
}
