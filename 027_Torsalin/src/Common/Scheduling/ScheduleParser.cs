using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Torsalin.Common.Scheduling
{
    /// <summary>
    /// Converts schedules to and from their ';'-separated text form, whose first field names the
    /// type.
    /// </summary>
    public class ScheduleParser
    {
        #region Static methods

        public static string ToString(ISchedule schedule)
        {
            if (schedule == null)
            {
                throw new ArgumentNullException("schedule");
            }

            return schedule.ToString();
        }

        public static List<ISchedule> ToSchedule(string scheduleString)
        {
            if (scheduleString == null)
            {
                throw new ArgumentNullException("scheduleString");
            }

            List<ISchedule> schedules = new List<ISchedule>();

            if (scheduleString.Length == 0)
            {
                throw new ArgumentException(string.Format(
                    "The parameter \"scheduleString\" length must be > {0}.", 0), "scheduleString");
            }

            // The text holds one schedule, or several each in braces, e.g.
            // "{Weekly; Days='1,3'; StartTime='09:00:00'}; {Weekly; Days='1,3'; StartTime='18:30:00'}".
            // A schedule is either the positional form its ToString writes
            // ("Weekly;2020.01.01;;08:30;;0;Active;22") or named fields in quotes. Text that names
            // no known type gives no schedule rather than an exception.
            MatchCollection blocks = Regex.Matches(scheduleString, @"\{([^}]*)\}");
            IEnumerable<string> texts = blocks.Count > 0
                ? blocks.Cast<Match>().Select(m => m.Groups[1].Value)
                : new[] { scheduleString };

            foreach (string text in texts)
            {
                List<string> parameters = new List<string>(text.Split(';'));
                string type = parameters[0].Trim();

                ScheduleBase schedule;
                if (type == WeeklySchedule.TypeString)
                    schedule = new WeeklySchedule();
                else if (type == OnStartSchedule.TypeString)
                    schedule = new OnStartSchedule();
                else if (type == DailySchedule.TypeString)
                    schedule = new DailySchedule();
                else
                    continue;

                if (parameters.Skip(1).Any(p => p.Contains("=")))
                {
                    parameters = ToPositional(type, parameters);
                }

                schedule.Parse(parameters);
                schedules.Add(schedule);
            }

            return schedules;
        }

        /// <summary>
        /// Turns named fields (StartDate, EndDate, StartTime, EndTime, Interval, Active, Days as a
        /// list of weekday numbers, 0 = Sunday) into the positional form. Without an Active field
        /// the schedule is active.
        /// </summary>
        private static List<string> ToPositional(string type, List<string> parameters)
        {
            Dictionary<string, string> named = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string parameter in parameters.Skip(1))
            {
                int idx = parameter.IndexOf('=');
                if (idx > 0)
                {
                    named[parameter.Substring(0, idx).Trim()] = parameter.Substring(idx + 1).Trim().Trim('\'', '"');
                }
            }

            Func<string, string> get = key => named.ContainsKey(key) ? named[key] : string.Empty;

            List<string> result = new List<string> { type, get("StartDate"), get("EndDate"), get("StartTime"), get("EndTime"), get("Interval") };
            result.Add(named.ContainsKey("Active") && !bool.Parse(named["Active"]) ? "Inactive" : "Active");

            int mask = 0;
            foreach (string day in get("Days").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                mask |= 1 << int.Parse(day.Trim());
            }
            result.Add(mask.ToString("X2"));

            return result;
        }

        #endregion
    }
}
