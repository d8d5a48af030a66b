using System;
using System.Collections.Generic;
using Torsalin.Common.Threading;

namespace Torsalin.Common.Scheduling
{
    /// <summary>
    /// Pairs a runnable with its schedules and caches the earliest time at which it is due next.
    /// </summary>
    public class ScheduledTask
    {
        #region Fields

        private IRunnable runnable;
        private IList<ISchedule> schedules;
        private DateTime? nextExecutionTime;
        /// <summary>
        /// Set by the Scheduler once it has handed the task to the executor.
        /// </summary>
        internal bool started;

        #endregion

        #region Constructors

        public ScheduledTask(IRunnable runnable, IList<ISchedule> schedules)
        {
            if (runnable == null)
            {
                throw new ArgumentNullException("runnable");
            }
            if (schedules == null)
            {
                throw new ArgumentNullException("schedules");
            }
            if (schedules.Count == 0)
            {
                throw new ArgumentException("The schedules.Count must be > 0.", "schedules");
            }

            this.runnable = runnable;
            // Copies the list so that later changes to the caller's list do not change this task.
            this.schedules = new List<ISchedule>(schedules);
        }

        /// <summary>
        /// Makes a snapshot with the same runnable and schedules but with nextExecutionTime left
        /// null.
        /// </summary>
        internal ScheduledTask(ScheduledTask task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            this.runnable = task.runnable;
            this.schedules = new List<ISchedule>(task.schedules);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets nextExecutionTime from checkTime. When the first schedule is OnStart, an active task
        /// is due at once until the scheduler has started it, and never after.
        /// </summary>
        public void UpdateNextExecutionTime(DateTime checkTime)
        {
            DateTime? result = null;

            if (schedules[0] is OnStartSchedule)
            {
                nextExecutionTime = started || !schedules[0].Active ? (DateTime?)null : DateTime.MinValue;
                return;
            }

            foreach (ISchedule schedule in schedules)
            {
                if (schedule.Active == false)
                {
                    continue;
                }

                // A schedule without a StartDate has started. One that has not started yet offers its first run from StartDate on, and the earliest such
                // date is kept. This value can later be replaced by the first started schedule
                // that yields a date, which stops the loop.
                bool isStarted = (schedule.StartDate.HasValue == false || schedule.StartDate <= checkTime);
                if (isStarted == false)
                {
                    DateTime? firstDate = schedule.NextExecution(checkTime);
                    if (result.HasValue == false || firstDate < result)
                    {
                        result = firstDate;
                    }
                    continue;
                }

                if (schedule.EndDate.HasValue == true && schedule.EndDate < checkTime)
                {
                    continue;
                }

                DateTime? nextDate = schedule.NextExecution(checkTime);
                if (nextDate.HasValue == true)
                {
                    result = nextDate;
                    break;
                }
            }

            nextExecutionTime = result;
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
