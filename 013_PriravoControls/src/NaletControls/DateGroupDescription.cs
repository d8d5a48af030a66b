/*
 * Groups Xceed DataGrid rows by the calendar date of a property value and sorts the groups in date
 * order. Both constructors install one shared static comparer. GroupNameFromItem turns each item's
 * base group name into a DateTime at midnight, so all items from one day fall into one group.
 */
using System;
using System.Collections;
using System.Globalization;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.NaletControls
{
    public class DateGroupDescription : DataGridGroupDescription
    {
        static DateGroupComparer m_dateGroupComparer = new DateGroupComparer();

        public DateGroupDescription()
        {
            SortComparer = m_dateGroupComparer;
        }

        public DateGroupDescription(string propertyName)
            : base(propertyName)
        {
            SortComparer = m_dateGroupComparer;
        }

        public override object GroupNameFromItem(object item, int level, CultureInfo cultureInfo)
        {
            object obj;
            obj = base.GroupNameFromItem(item, level, cultureInfo);
            // Date zeroes the time of day, so 10:15 and 18:40 on the same day give one key; a
            // value that raises InvalidCastException keeps its base group name.
            try { obj = Convert.ToDateTime(obj).Date; return obj; }
            catch (InvalidCastException) { };
            return obj; ;
        }

        private class DateGroupComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                // Both group names are unboxed as DateTime, so this comparer relies on
                // GroupNameFromItem having produced dates.
                var a = (DateTime)x;
                var b = (DateTime)y;
                if (a < b) return -1;
                if (a > b) return 1;
                return 0;
            }
        }
    }
}
