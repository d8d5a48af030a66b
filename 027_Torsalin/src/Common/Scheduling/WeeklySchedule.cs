/*
 * Runs at StartTime on each weekday flagged in a seven-entry table keyed 0 (Sunday) to 6.
 * GetNextDate finds the first flagged day after the check time, staying within StartDate and
 * EndDate. ToString and Parse share a positional text form that ends in a hex weekday bit mask,
 * and ToCronSchedule turns the start time and day flags into a cron line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;

namespace Torsalin.Common.Scheduling
{
    [DataContract]
    public class WeeklySchedule : ScheduleBase, ICloneable
    {
        #region Fields

        public const string TypeString = "Weekly";

        #endregion

        #region Fields

        /// <summary>
        /// Maps int keys 0 to 6, numbered as DayOfWeek numbers them, to boxed bools. Every
        /// constructor fills it, with all days false unless it is copied from another schedule.
        /// </summary>
        private Hashtable days;

        #endregion

        #region Constructors

        public WeeklySchedule() : base() { days = CreateDays(); }
        public WeeklySchedule(uint interaval) : base() { Interval = interaval; days = CreateDays(); }
        public WeeklySchedule(DateTime? startDate, DateTime? endDate, TimeSpan? startTime, TimeSpan? endTime,
            uint interaval, bool active) : base(startDate, endDate, startTime, endTime, interaval, active) { days = CreateDays(); }
        /// <summary>
        /// The day table is cloned, so the copy's flags can change without touching the source.
        /// </summary>
        public WeeklySchedule(WeeklySchedule schedule) : base(schedule) { days = (Hashtable)schedule.days.Clone(); }

        #endregion

        #region Methods

        private static Hashtable CreateDays()
        {
            Hashtable result = new Hashtable();

            for (int i = 0; i < 7; i++)
            {
                result[i] = false;
            }

            return result;
        }

        public override object Clone()
        {
            return new WeeklySchedule(this);
        }

        protected override DateTime? GetNextDate(DateTime checkDate)
        {
            if (checkDate < StartDate)
            {
                // Before StartDate the search starts one tick before it, so the first run is the
                // first flagged weekday from StartDate on, at StartTime.
                checkDate = StartDate.Value.AddTicks(-1);
            }

            // The search starts at midnight of the check date and tries at most eight days, so
            // today's weekday is reached again a week later if its start time has passed.
            DateTime nextDate = checkDate.Date;
            // A missing StartTime means runs happen at midnight.
            TimeSpan startTime = StartTime.HasValue ? StartTime.Value : TimeSpan.Zero;

            // With only Monday flagged and StartTime 09:00, a check on Monday at 10:00 skips that
            // Monday's 09:00 and returns the next Monday's 09:00 at i = 7. With no day flagged,
            // the loop ends and returns null.
            for (int i = 0; i < 8; i++)
            {
                // The weekday is cast to int because the table's keys are boxed ints, and a boxed
                // DayOfWeek key would not match them.
                if ((bool)Days[(int)nextDate.DayOfWeek] && nextDate.Add(startTime) > checkDate)
                {
                    // A run past EndDate is not offered.
                    return IsAfterEndDateTime(nextDate.Add(startTime)) ? (DateTime?)null : nextDate.Add(startTime);
                }

                nextDate = nextDate.AddDays(1);
            }

            return null;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("Weekly");
            sb.Append(';');

            if (StartDate.HasValue == true)
            {
                sb.Append(StartDate.Value.ToString("yyyy.MM.dd", CultureInfo.InvariantCulture));
            }

            sb.Append(';');

            if (EndDate.HasValue == true)
            {
                sb.Append(EndDate.Value.ToString("yyyy.MM.dd", CultureInfo.InvariantCulture));
            }

            sb.Append(';');

            if (StartTime.HasValue == true)
            {
                // StartTime and EndTime are written only to the minute here.
                sb.Append(StartTime.Value.ToString(@"hh\:mm"));
            }

            sb.Append(';');

            if (EndTime.HasValue == true)
            {
                sb.Append(EndTime.Value.ToString(@"hh\:mm"));
            }

            sb.Append(';');

            sb.Append(this.Interval);
            sb.Append(';');

            if (Active == true)
            {
                sb.Append("Active");
            }
            else
            {
                sb.Append("Inactive");
            }

            sb.Append(';');

            // Bit i is set for each flagged day i; Monday and Wednesday give bits 1 and 3, which
            // is 0x0A, written as "0A".
            int value = 0;
            for (int i = 0; i < days.Count; i++)
            {
                if ((bool)days[i])
                {
                    value |= 1 << i;
                }
            }

            sb.Append(value.ToString("X2"));

            return sb.ToString();
        }

        /// <summary>
        /// Builds one cron line: minute, hour, any day of month, any month, then the flagged
        /// weekdays. StartTime must be set, since its Value is read. Monday and Wednesday at 08:30
        /// give "30 8 * * 1,3 ".
        /// </summary>
        public override List<string> ToCronSchedule()
        {
            List<string> cronString = new List<string>();

            StringBuilder sb = new StringBuilder();

            sb.Append(this.StartTime.Value.Minutes).Append(' ');
            sb.Append(this.StartTime.Value.Hours).Append(' ');
            sb.Append("* * ");

            if ((bool)this.Days[0])
            {
                sb.Append("0,");
            }
            if ((bool)this.Days[1])
            {
                sb.Append("1,");
            }
            if ((bool)this.Days[2])
            {
                sb.Append("2,");
            }
            if ((bool)this.Days[3])
            {
                sb.Append("3,");
            }
            if ((bool)this.Days[4])
            {
                sb.Append("4,");
            }
            if ((bool)this.Days[5])
            {
                sb.Append("5,");
            }
            if ((bool)this.Days[6])
            {
                sb.Append("6,");
            }

            // Drops the comma after the last listed weekday.
            sb.Remove(sb.Length - 1, 1);
            sb.Append(' ');

            cronString.Add(sb.ToString());

            return cronString;
        }

        public override void Parse(List<string> parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            // Checked before the type name is removed from the caller's list.
            if (parameters.Count < 7)
            {
                throw new ArgumentException(
                    String.Format("The parameters.Count < {0}.", 7), "parameters");
            }

            parameters.RemoveAt(0);

            base.Parse(parameters);

            int numeric = 0;
            NumberStyles style = NumberStyles.HexNumber;
            // Index 6 after the type name is removed (after the six shared fields) is the weekday
            // mask written by ToString.
            string hexNumber = parameters[6];

            // If the mask is not valid hex, TryParse leaves numeric at 0 and every day ends up
            // unflagged.
            Int32.TryParse(hexNumber, style, CultureInfo.CurrentCulture, out numeric);

            for (int i = 0; i < Days.Count; i++)
            {
                // Bit i sets day i, the reverse of ToString; "0A" flags days 1 and 3.
                Days[i] = ((numeric >> i) & 1) == 1;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter replaces the whole table; GetNextDate, ToString and Parse cast its entries to
        /// bool and look them up by int keys 0 to 6.
        /// </summary>
        public Hashtable Days
        {
            get
            {
                return days;
            }
            set
            {
                days = value;
            }
        }

        #endregion
    }
}
