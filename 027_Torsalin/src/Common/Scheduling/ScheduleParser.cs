using System;
using System.Collections.Generic;
using System.Linq;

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

            // Looks for the type name anywhere in the text, and "Weekly" is tested first. Text
            // that matches neither type gives an empty list rather than an exception.
            if(scheduleString.Contains("Weekly") == true)
            {
                List<string> parameters = new List<string>(scheduleString.Split(';'));

                WeeklySchedule schedule = new WeeklySchedule();
                schedule.Parse(parameters);
                schedules.Add(schedule);   
            }
            else if (scheduleString.Contains("OnStart") == true)
            {
                List<string> parameters = new List<string>(scheduleString.Split(';'));

                OnStartSchedule schedule = new OnStartSchedule();
                schedule.Parse(parameters);
                schedules.Add(schedule);
            }

            return schedules;
        }

        #endregion
    }
}
