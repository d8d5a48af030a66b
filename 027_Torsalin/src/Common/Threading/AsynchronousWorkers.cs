using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torsalin.Common.Threading
{
    /// <summary>
    /// The routine one of the workers runs on each wake, with its own parameters.
    /// </summary>
    public delegate void AsynchronousWorkersThreadStart(AsynchronousWorkersParameters parameters);

	/// <summary>
	/// Runs one background thread per supplied routine. All threads share one stopEvent, and each
	/// has its own new-work and done events.
	/// </summary>
	public class AsynchronousWorkers : IDisposable
	{
		protected Torsalin.Common.Logging.Logger log;
		private bool disposed;
		protected internal ManualResetEvent stopEvent;

        private readonly Dictionary<System.Threading.Thread, AsynchronousWorkersParameters> workThreads;

		protected List<AsynchronousWorkersThreadStart> workers;

		protected int firstWaitTimeout;

        public AsynchronousWorkers(List<AsynchronousWorkersThreadStart> workers, int firstWaitTimeout = 0)
		{
			this.disposed = false;
			this.stopEvent = new ManualResetEvent(false);
			this.workers = workers;
			this.firstWaitTimeout = firstWaitTimeout;

            this.workThreads = new Dictionary<System.Threading.Thread, AsynchronousWorkersParameters>();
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
					this.StopInternalThreads(100);
					stopEvent.Dispose();
				}
			}
			this.disposed = true;
		}
		#endregion

		#region Public

		public void Start()
		{
			this.StartInternalThreads();
		}

		public void Stop(int stopWaitTimeout = 100)
		{
			this.StopInternalThreads(stopWaitTimeout);
		}
		#endregion

		#region Private and protected

		protected void StartInternalThreads()
		{
            this.stopEvent.Reset();
            Int32 i = 1;
            foreach (var worker in this.workers)
            {
                // IsBackground lets the process exit even if a worker ignores the stop and its
                // Join times out.
                System.Threading.Thread thread = new Thread(new ParameterizedThreadStart(this.ThreadProc));

                //Name
                thread.Name = String.Format("worker_{0}", i);

                //Parameters
                thread.IsBackground = true;

                AsynchronousWorkersParameters param = new AsynchronousWorkersParameters(this.firstWaitTimeout, thread, worker, this);

                // Calling Start twice adds a second set of threads to the same dictionary, and the
                // first set keeps running.
                this.workThreads.Add(thread, param);

                thread.Start(param);
                i++;
            }
		}


		//This is basically the same as IDisposable.Dispose of course
		protected void StopInternalThreads(int stopWaitTimeout)
		{
            // The stop event is manual reset, so one Set reaches every thread. Each Join waits up
            // to stopWaitTimeout, so with N threads the total wait can be up to N times that
            // value.
            this.stopEvent.Set();

			foreach(var thread in this.workThreads)
			{
                thread.Key.Join(stopWaitTimeout);
			}
		}

        /// <summary>
        /// Any exception, including one thrown by a worker routine, ends only that thread; one
        /// raised in the work loop is written to the trace output.
        /// </summary>
        private void ThreadProc(Object asyncWorkObject)
		{
            try
            {
                Threading.AsynchronousWorkersParameters asyncWork = asyncWorkObject as Threading.AsynchronousWorkersParameters;

                System.Threading.Thread.Sleep(this.firstWaitTimeout);

                bool firstIteration = true;

                try
                {
                    while (true)
                    {
                        //Wait for something to happen
                        Int32 lastWaitHandleValue = WaitHandle.WaitAny(asyncWork.WaitHandles, this.firstWaitTimeout > 0 && firstIteration == true ? this.firstWaitTimeout : (int)asyncWork.NextWaitTimeout);
                        if (firstIteration)
                            firstIteration = false;

                        //Let everyone know the thread is done waiting and processing if so.
                        asyncWork.WorkerDoneEvent.Set();

                        //Check if STOP event
                        if (lastWaitHandleValue == 0)
                        {
                            //STOP event is set break out of while loop
                            break;
                        }

                        //Let the application inherited from this class know what to do
                        if (asyncWork.WorkerMethod != null)
                            asyncWork.WorkerMethod(asyncWork);

                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError("{0}: {1}", System.Threading.Thread.CurrentThread.Name, ex);
                }


            }
            catch (Exception)
            {
            }

		}

		#endregion
	}
}
