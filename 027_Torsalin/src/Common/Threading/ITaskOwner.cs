using Torsalin.Common.Threading;

namespace Torsalin.Common.Threading
{
    /// <summary>
    /// Owner of runnable task.
    /// Notifies about state and result of task's execution.
    /// </summary>
    public interface ITaskOwner
    {
        /// <summary>
        /// Task execution from thread pool is invoked.
        /// </summary>
        void OnTaskStarted(IRunnable runnable);

        /// <summary>
        /// Task execution has done by the pool.
        /// </summary>
        void OnTaskCompleted(TaskCompleteEvent completeEvent);
    }
}
