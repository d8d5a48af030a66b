using System;
using System.Collections.Generic;
using Torsalin.Common.Threading;

namespace Torsalin.Common.Scheduling
{
    /// <summary>
    /// A scheduler runs scheduled IRunnable tasks through its Executor.
    /// </summary>
    public interface IScheduler : IDisposable
    {
        /// <summary>
        ///  Start scheduler execution
        /// </summary>
        void Start();

        /// <summary>
        ///  Stops scheduler execution
        /// </summary>
        void Stop(int waitTimeout);

        /// <summary>
        /// Adds analysis task into established scheduler.
        /// </summary>
        void AddTask(IRunnable runnable, IList<ISchedule> schedules);

        /// <summary>
        /// Remove whole schedule.
        /// </summary>
        /// <returns>True if task is found and removed</returns>
        bool RemoveTask(IRunnable runnable);

        /// <summary>
        /// Remove whole schedule. Wait all executing tasks to finish
        /// </summary>
        void Clear();

        /// <summary>
        ///  Waits all executing tasks to finish
        /// </summary>
        /// <returns>True if tasks have executed</returns>
        bool WaitExecutingTasks(int waitTimeout);

        /// <summary>
        /// Snapshot of the registered tasks and their schedules.
        /// </summary>
        IList<ScheduledTaskInfo> GetSheduledTasks();

        /// <summary>
        /// Executor that actually runs the tasks.
        /// </summary>
        IExecutor Executor { get; }

        /// <summary>
        /// Upper limit on tasks; unsigned, so it can never be negative.
        /// </summary>
        uint MaxTaskCount { get; set; }
    }
}
