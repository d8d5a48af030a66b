using Ionic.Zlib;
using Torsalin.Common.Configuration;
using Torsalin.Common.Logging;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;

namespace Torsalin.Common.Threading
{
    [Serializable]
    public class ThreadPoolException : Exception
    {
    }

    /// <summary>
    /// Wrapper class for a task to be executed by a Thread Pool Worker
    /// </summary>
    public class ThreadPoolTask
    {
        #region Private Fields

        /// <summary>
        /// The task to be executed
        /// </summary>
        private IRunnable runnable = null;

        /// <summary>
        /// The <see cref="ThreadPool">ThreadPool</see> that created this task (Thread Pool Owner)
        /// </summary>
        private ITaskOwner owner = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for a ThreadPoolTask
        /// </summary>
        /// <param name="pool">The Thread Pool that will own this task</param>
        /// <param name="runnable">The task to be executed</param>
        /// <param name="owner">The task Owner</param>
        public ThreadPoolTask(ThreadPool pool, IRunnable runnable, ITaskOwner owner)
        {
            // The pool argument is not stored; the owner given here is the one told about start
            // and completion.
            this.runnable = runnable;
            this.owner = owner;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the task to be executed
        /// </summary>
        public IRunnable Runnable
        {
            get { return this.runnable; }
        }

        /// <summary>
        /// Gets the Task Owner
        /// </summary>
        /// <remarks>
        /// The Task Owner is the object that oversees task/subtask completion
        /// </remarks>
        public ITaskOwner Owner
        {
            get { return this.owner; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Callback for when the task starts execution
        /// </summary>
        public void OnTaskStarted()
        {
            // Tell the owner the task has started execution
            if (owner != null)
            {
                // Runs on the worker thread before the runnable; an exception here is not caught
                // and stops the worker thread.
                owner.OnTaskStarted(runnable);
            }
        }

        /// <summary>
        /// Callback for when the task completes to gracefully release locks on task completion
        /// </summary>
        /// <param name="result">The task completion result</param>
        /// <param name="message">The task completion status string</param>
        public void OnTaskComplete(TaskExecutionResult result, string message)
        {
            // Tell the owner the result of the task
            if (owner != null)
            {
                // Called on the worker thread, so the owner must be able to handle completions
                // arriving at the same time from several workers.
                owner.OnTaskCompleted(new TaskCompleteEvent(runnable, result, message));
            }
        }

        #endregion
    }

    /// <summary>
    /// A High Performance Multithreaded Worker
    /// </summary>
    public class ThreadPoolWorker : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// A reference to the spawned thread handle
        /// </summary>
        private Thread thread = null;

        /// <summary>
        /// A reference to the <see cref="ThreadPool">ThreadPool</see> that controls
        /// the lifetime of this <see cref="ThreadPoolWorker">ThreadPoolWorker</see>
        /// </summary>
        private ThreadPool owner = null;

        /// <summary>
        /// The task to be executed
        /// </summary>
        private ThreadPoolTask task = null;

        /// <summary>
        /// Semaphore for controling worker access to critical sections
        /// </summary>
        private ManualResetEvent canWorkEvent = null;

        /// <summary>
        /// Flag for whether the thread has been aborted
        /// </summary>
        private bool aborted = false;

        /// <summary>
        /// Flag for whether the worker has been disposed
        /// </summary>
        private bool disposed = false;

        private static readonly Logger log = Logger.GetLogger(typeof(ThreadPoolWorker).FullName);

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Constructor for a <see cref="ThreadPoolWorker">ThreadPoolWorker</see> object
        /// </summary>
        /// <param name="owner">The <see cref="ThreadPool">ThreadPool</see> that owns this worker</param>
        /// <param name="task">The task assigned to this worker to execute</param>
        public ThreadPoolWorker(ThreadPool owner, ThreadPoolTask task)
        {
            disposed = false;
            this.owner = owner;
            this.task = task;
            canWorkEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Releases the resources used by the worker
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleanup unmanaged resources here
        /// 
        /// The disposing argumment is always true
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            // The flag is set before the disposing check, so a second call does nothing even if
            // the first did no cleanup.
            disposed = true;
            if (!disposing)
            {
                return;
            }

            // Clean up managed resources here
            if (canWorkEvent != null)
            {
                // Closing the event while ThreadProc is still looping can make WaitOne throw on
                // that thread; callers should stop the thread first with Abort and Join.
                canWorkEvent.Close();
                canWorkEvent = null;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Worker thread procedure
        /// </summary>
        private void ThreadProc()
        {
            // The setting is read again on every message, so a change takes effect without
            // restarting the thread.
            if (Config.EnableThreadPoolLogging.Value)
            {
                log.Debug(String.Format("Thread Started"));
            }

            // The loop runs once Start has signalled the event, then takes the pool's next queued
            // task after each one, until the queue is empty or Abort or Dispose sets a flag.
            while (disposed == false && aborted == false && canWorkEvent.WaitOne())
            {
                if (Config.EnableThreadPoolLogging.Value)
                {
                    log.Debug(String.Format("Thread Signalled"));
                }

                // Execute the task
                RunTask();

                task = aborted ? null : owner.GetTask();
                if (task == null)
                {
                    break;
                }
            }
            owner.WorkerDone(this);

            if (Config.EnableThreadPoolLogging.Value)
            {
                log.Debug(String.Format("Thread Stopped"));
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts a worker thread
        /// </summary>
        public void Start()
        {
            // Check that the worker thread hasn't already been started
            if (thread == null)
            {
                if (Config.EnableThreadPoolLogging.Value)
                {
                    log.Debug(String.Format("Starting Worker Thread"));
                }

                // Start the worker thread
                thread = new Thread(new ThreadStart(ThreadProc));
                // The thread is not a background thread, so it keeps the process alive until the
                // loop exits.
                thread.Start();
                canWorkEvent.Set();
            }
        }

        /// <summary>
        /// Waits for the worker thread to finish the specified task
        /// </summary>
        /// <param name="runnable">The task to cancel</param>
        public bool CancelTask(IRunnable runnable)
        {
            if (thread != null)
            {
                // Joins with no timeout, so this blocks until the thread exits; the runnable
                // argument is not used to choose anything.
                return thread.Join(Timeout.Infinite);
            }
            return false;
        }

        /// <summary>
        /// Aborts the worker thread
        /// </summary>
        public void Abort()
        {
            if (thread == null)
            {
                return;
            }

            // Set the abort flag
            aborted = true;

            // Signal the thread 
            if (canWorkEvent != null)
            {
                // Wakes a thread blocked in WaitOne so that it can see the abort flag; the task
                // may still be run one more time before the loop exits.
                canWorkEvent.Set();
            }
        }

        /// <summary>
        /// Blocks the calling thread until a thread terminates, while continuing to perform standard COM/SendMessage pumping
        /// </summary>
        /// <returns>True if the thread terminated. False if the timeout interval elapsed </returns>
        public bool Join(int waitTimeout)
        {
            if (thread == null)
            {
                // A worker that was never started counts as already finished.
                return true;
            }

            return thread.Join(waitTimeout);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the task assigned to this worker
        /// </summary>
        public ThreadPoolTask Task
        {
            get { return task; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs/Executes the assigned task
        /// </summary>
        private void RunTask()
        {
            if (task != null)
            {
                // Tell the Task it has ownership of this thread
                task.OnTaskStarted();
                
                // Both the normal and the exception path call OnTaskComplete, so the owner always
                // gets exactly one completion report for each run that gets this far.
                try
                {
                    // Stays Succeeded when the task holds no runnable, and that value is what gets
                    // reported to the owner.
                    TaskExecutionResult result = TaskExecutionResult.Succeeded;

                    // Check if pool is aborted before attempting to run task
                    if (aborted == false)
                    {
                        // Execute the task
                        if (task.Runnable != null)
                        {
                            task.Runnable.Run();
                        }
                    }
                    else
                    {
                        // Reached when Abort is called between the wait returning and the task
                        // starting; the runnable is not run but the owner is still told the
                        // result.
                        result = TaskExecutionResult.Canceled;
                    }

                    // Callback to the task when it has completed to let it
                    // release owner locks and usurpships
                    task.OnTaskComplete(result, null);
                }
                catch (Exception ex)
                {
                    // Any exception from Run or from the owner's started/completed callbacks lands
                    // here, and the full text is passed on as the completion message.
                    log.Error(ex.ToString());

                    // Callback to the task when it has completed to let it
                    // release owner locks and usurpships
                    task.OnTaskComplete(TaskExecutionResult.Failed, ex.ToString());
                }
            }
        }

        #endregion
    }
}
