/*
 * Marks a task to run once, when the scheduler first reaches it, rather than at computed dates. It
 * carries the shared ScheduleBase fields, copies itself through the copy constructor, writes those
 * fields as semicolon-separated text and reads them back through ScheduleBase.Parse. GetNextDate
 * yields no date, so ScheduledTask checks for this type first and handles its timing itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;

namespace Torsalin.Common.Scheduling
{
    [DataContract]
    public class OnStartSchedule : ScheduleBase, ICloneable
    {
        #region Fields

        /// <summary>
        /// ScheduleParser matches this against the first field of schedule text to pick this type,
        /// and ToString writes the same word first.
        /// </summary>
        public const string TypeString = "OnStart";

        #endregion

        #region Constructors

        public OnStartSchedule() : base() { }
        public OnStartSchedule(OnStartSchedule schedule) : base(schedule) { }

        #endregion

        #region Methods

        public override object Clone()
        {
            return new OnStartSchedule(this);
        }

         /// <summary>
         /// Yields no date of its own, so all timing for this kind comes from the special case in
         /// ScheduledTask.
         /// </summary>
         protected override DateTime? GetNextDate(DateTime checkDate)
        {
            return null;
        }

         /// <summary>
         /// Writes the type, then StartDate, EndDate, StartTime, EndTime, Interval and Active in
         /// that order, leaving an unset field empty between its semicolons. With no dates,
         /// StartTime 08:30, Interval 0 and active, the result is "OnStart;;;08:30:00;;0;Active".
         /// </summary>
         public override string ToString()
         {
             StringBuilder sb = new StringBuilder();

             sb.Append("OnStart");
             sb.Append(';');

             if (this.StartDate.HasValue == true)
             {
                 sb.Append(StartDate.Value.ToString("yyyy.MM.dd", CultureInfo.InvariantCulture));
             }

             sb.Append(';');

             if (this.EndDate.HasValue == true)
             {
                 sb.Append(EndDate.Value.ToString("yyyy.MM.dd", CultureInfo.InvariantCulture));
             }

             sb.Append(';');

             if (this.StartTime.HasValue == true)
             {
                 sb.Append(StartTime.Value.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture));
             }

             sb.Append(';');

             if (this.EndTime.HasValue == true)
             {
                 sb.Append(EndTime.Value.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture));
             }

             sb.Append(';');

             sb.Append(this.Interval);
             sb.Append(';');

             if (this.Active == true)
             {
                 sb.Append("Active");
             }
             else
             {
                 sb.Append("Inactive");
             }

             return sb.ToString();
         }

        public override void Parse(List<string> parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            if (parameters.Count < 6)
            {
                throw new ArgumentException(
                    String.Format("The parameters.Count < {0}.", 6), "parameters");
            }

            // Removes the type name from the caller's own list, so the base parser sees the shared
            // fields starting at index 0.
            parameters.RemoveAt(0);

            base.Parse(parameters);
        }

        #endregion
    }
}
