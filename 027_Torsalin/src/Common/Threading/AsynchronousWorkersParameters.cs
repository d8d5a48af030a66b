/*
 * Holds the state one AsynchronousWorkers thread loop uses: the routine to run, its own new-work
 * and done events, the timeout for its next wait, and the handle list that pairs the parent's
 * shared stop event with this thread's new-work event. The loop waits on those handles, signals
 * the done event on each wake, and passes this object to the routine.
 */
using System;
using System.Threading;

namespace Torsalin.Common.Threading
{
    public partial class AsynchronousWorkersParameters : IDisposable
    {
        public AsynchronousWorkersParameters(Int32 firstWaitTimeout, System.Threading.Thread workerThread, AsynchronousWorkersThreadStart workerMethod, AsynchronousWorkers parent)
        {
            // The first wait timeout also seeds NextWaitTimeout, so later waits reuse it until the
            // routine changes it.
            this.waitTimeout = firstWaitTimeout;
            this.newWorkEvent = new AutoResetEvent(false);
            this.workerDoneEvent = new AutoResetEvent(false);
            this.workerMethod = workerMethod;
            this.workerThread = workerThread;
            this.parent = parent;
            
            // Order matters: the loop treats a WaitAny result of 0 as stop, so the stop event must
            // be first.
            this.WaitHandleList.Add(parent.stopEvent);
            this.WaitHandleList.Add(newWorkEvent);
        }

        #region IDispose

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Only this object's own events are disposed; the shared stop event belongs to
                    // the parent.
                    newWorkEvent.Dispose();
                    workerDoneEvent.Dispose();
                }
            }
            this.disposed = true;
        }

        #endregion

        private Int32 waitTimeout;

        /// <summary>
        /// The routine can set this, in milliseconds, to change how long the loop waits before
        /// waking again without a signal.
        /// </summary>
        public Int32 NextWaitTimeout { get { return this.waitTimeout; } set { this.waitTimeout = value; } }

        public AutoResetEvent NewWorkEvent { get { return this.newWorkEvent; } }

        public AutoResetEvent WorkerDoneEvent { get { return this.workerDoneEvent; } }

        public AsynchronousWorkersThreadStart WorkerMethod { get { return this.workerMethod; } }

        public Thread WorkerThread { get { return this.workerThread; } }

        public AsynchronousWorkers Parent { get { return this.parent; } }

        private AutoResetEvent newWorkEvent;

        private AutoResetEvent workerDoneEvent;

        private readonly AsynchronousWorkersThreadStart workerMethod;

        private readonly System.Threading.Thread workerThread;

        public readonly AsynchronousWorkers parent;

        private bool disposed;
    }
}
