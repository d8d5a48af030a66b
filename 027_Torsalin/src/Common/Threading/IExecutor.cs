using System.Collections.Generic;

namespace Torsalin.Common.Threading
{
    /// <summary>
    /// Runs IRunnable tasks and reports state changes to registered listeners.
    /// </summary>
    public interface IExecutor
    {
        /// <summary>
        /// List of executing tasks.
        /// </summary>
        IList<IRunnable> ExecutingTasks { get; }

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
        void Execute(IRunnable runnable);

        /// <summary>
        /// Attempts to take out specified runnable from executing queue.
        /// </summary>
        /// <returns>Result of operation</returns>
        TaskCancelResult Cancel(IRunnable runnable, int waitTimeout);

        /// <summary>
        /// Listeners receive a TaskStateChangeEvent on every state change.
        /// </summary>
        void AddTaskStateListener(ITaskStateListener callback);

        /// <summary>
        /// Removes a listener added with AddTaskStateListener.
        /// </summary>
        void RemoveTaskStateListener(ITaskStateListener callback);

        /// <summary>
        /// True while the runnable is in the executing list.
        /// </summary>
        bool IsExecuting(IRunnable runnable);

        /// <summary>
        /// Maximum number of threads that run tasks at once.
        /// </summary>
        uint MaxTreadsCount { get; set; }

        /// <summary>
        /// Number of tasks running at the moment.
        /// </summary>
        uint ActiveThreadsCount { get; }
    }
}
