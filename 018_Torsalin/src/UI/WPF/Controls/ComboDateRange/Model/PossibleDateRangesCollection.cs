using System;
using System.Collections.Generic;
using Torsalin.MetaData.Configuration.UI.Enums;

namespace Torsalin.UI.WPF.Controls.ComboDateRange.Model
{
    public class ComboDateRangeItem
    {
        public ComboDateRangeItem()
        {
            this.Enabled = true;
            this.DateValidatorFrom = this.BeginOf;
            this.DateValidatorTo = date => date;
            this.ConditionCalculateDateRange = (begin, end) => { };
        }

        /// <summary>
        /// Each entry holds one interval choice that the picker can offer.
        /// </summary>
        public Torsalin.MetaData.Configuration.UI.Enums.SelectedIntervalEnum Value { get; set; }

        /// <summary>
        /// The interval of the entry: the same as Value.
        /// </summary>
        public SelectedIntervalEnum Interval
        {
            get { return this.Value; }
            set { this.Value = value; }
        }

        /// <summary>
        /// Only enabled entries are offered.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// The end of the range is cut to midnight.
        /// </summary>
        public bool ResetTimeTo { get; set; }

        /// <summary>
        /// The begin of the range is cut to midnight.
        /// </summary>
        public bool ResetTimeFrom { get; set; }

        /// <summary>
        /// The begin of the range from the current time; by default the begin of the entry's interval.
        /// </summary>
        public Func<DateTime, DateTime> DateValidatorFrom { get; set; }

        /// <summary>
        /// Applied to the begin after DateValidatorFrom; by default keeps it.
        /// </summary>
        public Func<DateTime, DateTime> DateValidatorTo { get; set; }

        /// <summary>
        /// Called with the range when the entry is the only one offered.
        /// </summary>
        public Action<DateTime, DateTime> ConditionCalculateDateRange { get; set; }

        /// <summary>
        /// The begin of the interval that ends at now: the last quarter hour, the current day,
        /// week (from Monday), month, quarter or year, the previous day or year, and so on.
        /// A date range (chosen by the user) begins now.
        /// </summary>
        public DateTime BeginOf(DateTime now)
        {
            switch (this.Value)
            {
                case SelectedIntervalEnum.QuarterHour: return now.AddMinutes(-15);
                case SelectedIntervalEnum.HalfNHour: return now.AddMinutes(-30);
                case SelectedIntervalEnum.Hour: return now.AddHours(-1);
                case SelectedIntervalEnum.FourHours: return now.AddHours(-4);
                case SelectedIntervalEnum.Today:
                case SelectedIntervalEnum.OneDay: return now.Date;
                case SelectedIntervalEnum.TwentyFourHours: return now.AddDays(-1);
                case SelectedIntervalEnum.CurrentWeek: return now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
                case SelectedIntervalEnum.Week: return now.AddDays(-7);
                case SelectedIntervalEnum.CurrentMonth: return new DateTime(now.Year, now.Month, 1);
                case SelectedIntervalEnum.Month: return now.AddMonths(-1);
                case SelectedIntervalEnum.CurrentQuarterYear: return new DateTime(now.Year, (now.Month - 1) / 3 * 3 + 1, 1);
                case SelectedIntervalEnum.CurrentYear: return new DateTime(now.Year, 1, 1);
                case SelectedIntervalEnum.Year: return now.AddYears(-1);
                case SelectedIntervalEnum.PreviousYear: return new DateTime(now.Year - 1, 1, 1);
                case SelectedIntervalEnum.Yesterday: return now.Date.AddDays(-1);
                case SelectedIntervalEnum.TwoPreviousYears: return new DateTime(now.Year - 2, 1, 1);
                default: return now;
            }
        }
    }

    /// <summary>
    /// A non-generic subclass lets the list be created as an element in XAML, which cannot name a
    /// generic List type directly.
    /// </summary>
    public class PossibleDateRangesCollection : List<ComboDateRangeItem>
    {

    }
}
