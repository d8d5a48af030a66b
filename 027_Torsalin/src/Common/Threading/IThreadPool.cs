using System;


namespace Torsalin.Common.Threading
{
    /// <summary>
    /// Pool of worker threads; Dispose releases it.
    /// </summary>
    public interface IThreadPool : IDisposable
    {

        /// <summary>
        /// Tasks count in queue
        /// </summary>
        uint Count { get; }

        /// <summary>
        /// Считает работу завршенной по истичению waitTimeout
        /// </summary>
        bool Shutdown(int waitTimeout);

        /// <summary>
        /// Stops execution in the ThreadPool.
        /// </summary>
        /// <param name="includeWorkingTask">if true cancel working tasks</param>
        /// <param name="includeQueuedTask">if true cancel queued tasks</param>
        /// <returns>true if all tasks were cancelled</returns>
        bool Shutdown(bool includeWorkingTask, bool includeQueuedTask,int waitTimeout);

        /// <summary>
        /// forces to stop all tasks in thread pool.
        /// </summary>
        /// <returns></returns>
        bool Shutdown();

        /// <summary>
        /// Maximum number of threads in the pool
        /// </summary>
        uint MaxPoolSize { get; set; }

        /// <summary>
        /// The owner gets OnTaskStarted before the work runs and OnTaskCompleted with the result
        /// after it.
        /// </summary>
        void Execute(IRunnable runnable, ITaskOwner owner);

        /// <summary>
        /// Attempts to take out specified runnable from queue.
        /// </summary>
        /// <returns>Result of operation</returns>
        TaskCancelResult Cancel(IRunnable runnable, int waitTimeout);
    }
}
