/*
 * A read-only snapshot of one scheduled task: its runnable, its schedules and its next run time.
 * Scheduler.GetSheduledTasks builds these so callers can inspect tasks without holding the
 * scheduler's own ScheduledTask objects.
 */
using System;
using System.Collections.Generic;
using Torsalin.Common.Threading;

namespace Torsalin.Common.Scheduling
{
    public struct ScheduledTaskInfo
    {
        #region Fields

        private IRunnable runnable;
        private IList<ISchedule> schedules;
        private DateTime? nextExecutionTime;

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the values as given, without checks; a default instance has all three unset.
        /// </summary>
        public ScheduledTaskInfo(IRunnable runnable, IList<ISchedule> schedules, DateTime? nextExecutionTime)
        {
            this.runnable = runnable;
            this.schedules = schedules;
            this.nextExecutionTime = nextExecutionTime;
        }

        #endregion

        #region Properties

        public IRunnable Runnable
        {
            get
            {
                return runnable;
            }
        }

        public IList<ISchedule> Schedules
        {
            get
            {
                return schedules;
            }
        }

        public DateTime? NextExecutionTime
        {
            get
            {
                return nextExecutionTime;
            }
        }

        #endregion
    }
}
