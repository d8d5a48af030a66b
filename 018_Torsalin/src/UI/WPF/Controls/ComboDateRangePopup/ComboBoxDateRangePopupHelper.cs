/*
 * Static helpers with no instance state. Each date lookup returns null, and GetDatesByRange leaves
 * both ref dates exactly as the caller passed them.
 */
using Torsalin.Common.Data;
using System;

namespace Torsalin.UI.WPF.Controls.ComboDateRangePopup
{
    public class ComboBoxDateRangePopupHelper
    {
        public static Tuple<DateTime, DateTime> GetQuarterDates(DateTime datefrom, int quarterNumber)
        {
            return null;
        }

        public static Tuple<DateTime, DateTime> GetMonthDates(DateTime datefrom, int monthNumber)
        {
            return null;
        }

        /// <summary>
        /// After this call, the caller's frDate and toDate still hold their incoming values.
        /// </summary>
        public static void GetDatesByRange(Torsalin.MetaData.Configuration.UI.Enums.DateTimeRangeType val, ref DateTime frDate, ref DateTime toDate)
        {
        }


        public static DateTimeRange2 GetComboDateRangePopupObject(Torsalin.MetaData.Configuration.UI.Enums.DateTimeRangeType range)
        {
            return null;
        }
    }
}
