using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torsalin.Common.Threading
{
	/// <summary>
	/// A public thread class which can be used to run work asynchronosly on a worker thread.
	/// 
	/// Inherit from AsynchronousWorker and override the AsyncWork method to do the work.
	/// </summary>
	public class AsynchronousWorker : IDisposable
	{
		protected Torsalin.Common.Logging.Logger log;
		private bool disposed;
		protected ManualResetEvent stopEvent;
		protected AutoResetEvent newWorkEvent;
		protected AutoResetEvent workerDoneEvent;
		private Thread workThread;
		private int waitTimeout;
		private int waitTimeoutMax;
		protected int firstWaitTimeout;
		private int nextWaitTimeout;
		protected int lastWaitHandleValue;

	    /// <summary>
	    /// Constructor.
	    /// </summary>
	    /// <param name="firstWaitTimeout">The milliseconds to wait before initial invocation of the WorkerMethod</param>
	    public AsynchronousWorker(int firstWaitTimeout = 0)
		{
			this.Description = "<your work description here>";
			this.disposed = false;
			this.stopEvent = new ManualResetEvent(false);
			this.newWorkEvent = new AutoResetEvent(false);
			this.workerDoneEvent = new AutoResetEvent(false);

			this.firstWaitTimeout = firstWaitTimeout;
			//Default values
			this.waitTimeoutMax = 30000;
			this.WaitTimeout = this.waitTimeoutMax;

			this.workThread = null;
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
					// The thread gets at most 100 ms to leave; the events are disposed only once
					// it has left.
					Thread thread = this.workThread;
					this.StopInternalThread(100);
					if (thread == null || !thread.IsAlive)
					{
						stopEvent.Dispose();
						newWorkEvent.Dispose();
						workerDoneEvent.Dispose();
					}
				}
			}
			this.disposed = true;
		}
		#endregion

		#region Public properties

		/// <summary>
		/// These throw until the thread is started and again after a stop, because workThread is
		/// null then.
		/// </summary>
		public ThreadPriority ThreadPriority { get { return this.workThread.Priority; } set { this.workThread.Priority = value; } }

		public ThreadState ThreadState { get { return this.workThread.ThreadState; } }

		public int WaitTimeout { get { return this.waitTimeout; } set { this.waitTimeout = value; } }

		/// <summary>
		/// Set the WaitTimeoutMax milliseconds the timeout will raise to if the WaitTimout method was the cause of the worker thread's AsyncWork being called.
		/// </summary>
		/// <param name="milliseconds">How long the value to set the WaitTimeoutMax to</param>
		public void SetWaitTimeoutMax(int milliseconds)
		{
			// The value only grows: a value at or below the current WaitTimeout is ignored, and an
			// accepted value also replaces WaitTimeout.
			if (milliseconds > this.WaitTimeout)
			{
				this.waitTimeoutMax = milliseconds;
                this.WaitTimeout = milliseconds;
			}
		}

		/// <summary>
		/// The stop event to set when time to stop the worker thread
		/// </summary>
		public ManualResetEvent StopEvent { get { return this.stopEvent; } }

		/// <summary>
		/// The new work event to signal when new work is available in the workers queue for example.
		/// 
		/// NewWorkEvent is used to signal the asynchronous worker thread to wake up and check if work is available.
		/// This is done by calling the Set() method of the AutoResetEvent class.
		/// </summary>
		public AutoResetEvent NewWorkEvent { get { return this.newWorkEvent; } }

		public AutoResetEvent WorkerDoneEvent { get { return this.workerDoneEvent; } }

		public string Description { get; set; }
		#endregion

		#region Public methods

		/// <summary>
		/// Empty virtual method that needs to be overridden in inherited classes to do the work.
		/// </summary>
		public virtual void AsyncWork(){}
		#endregion

		#region Private and protected

		/// <summary>
		/// Creates and starts the worker thread.
		/// </summary>
		protected void StartInternalThread(ThreadPriority threadPriority = ThreadPriority.Normal)
		{
			// A second start is allowed only after StopInternalThread has cleared workThread.
			// stopEvent is reset by StopInternalThread once the previous thread has exited.
			if (workThread != null)
				throw new Exception("Thread is already running.");

			//Create the worker thread
			workThread = new Thread(new ThreadStart(this.ThreadProc));

			//Give the thread a name so it can be found in debug information
			this.workThread.Name = String.Format("AsynchronousWorker_{0}", this.Description);

			//Priority
			this.workThread.Priority = threadPriority;

			//Start the new thread
			this.workThread.Start();

		}


		//This is basically the same as IDisposable.Dispose of course
		protected void StopInternalThread(int stopWaitTimeout)
		{
			//Check arguments
			if (this.workThread == null)
				return;

			//Signal stop event
			this.stopEvent.Set();
			//Wait for thread to stop
			if (this.workThread.Join(stopWaitTimeout))
				this.stopEvent.Reset();

			// The reference is dropped even when Join timed out, so a thread that has not exited
			// is no longer tracked.
			this.workThread = null;
		}

		/// <summary>
		/// The thread sleeps for firstWaitTimeout and then waits up to firstWaitTimeout again on
		/// the first pass, so with 500 the first AsyncWork call without a signal comes after about
		/// 1000 ms. A stop set during the sleep is only seen once the sleep ends.
		/// </summary>
		private void ThreadProc()
		{
            System.Threading.Thread.Sleep(this.firstWaitTimeout);

			List<WaitHandle> waitHandleList = new List<WaitHandle>();
			waitHandleList.Add(stopEvent);
			waitHandleList.Add(newWorkEvent);
			// Index order matters: WaitAny returns 0 for stopEvent and 1 for newWorkEvent, and the
			// loop treats 0 as stop. Stop wins when both are signalled, because WaitAny reports
			// the lowest signalled index.
			WaitHandle[] waitHandles = waitHandleList.ToArray();

			bool firstIteration = true;

			while (true)
			{
				//Wait for something to happen
				this.lastWaitHandleValue = WaitHandle.WaitAny(waitHandles, this.firstWaitTimeout > 0 && firstIteration == true ? this.firstWaitTimeout : this.WaitTimeout);
				if(firstIteration)
					firstIteration = false;

				//Let everyone know the thread is done waiting and processing if so.
				workerDoneEvent.Set();

				//Check if STOP event
				if (this.lastWaitHandleValue == 0)
				{
					//STOP event is set break out of while loop
					break;
				}

				//Let the application inherited from this class know what to do
				this.AsyncWork();
			}

		}

		#endregion

        #region for testing
		private string acf;
		#endregion
	}
}
