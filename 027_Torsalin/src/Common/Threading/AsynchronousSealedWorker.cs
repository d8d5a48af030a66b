using System.Threading;

namespace Torsalin.Common.Threading
{
    /// <summary>
    /// The routine a sealed worker runs on each wake; it gets the worker's log.
    /// </summary>
    public delegate void AsynchronousSealedWorkerThreadStart(Torsalin.Common.Logging.Logger log);

	public sealed class AsynchronousSealedWorker : AsynchronousWorker
	{
		private bool disposed;
		private readonly AsynchronousSealedWorkerThreadStart work;

        public AsynchronousSealedWorker(AsynchronousSealedWorkerThreadStart work, int firstWaitTimeout = 0)
            : base(firstWaitTimeout)
		{
			this.disposed = false;
			this.work = work;
		}

		#region IDispose

		protected override void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					// This disposes the base only when called from Dispose(), and the base then
					// stops the thread and releases the events.
					base.Dispose(true);
				}
			}
			this.disposed = true;
		}
		#endregion

		#region Public methods

		public override void AsyncWork()
		{
			base.AsyncWork();

			// A null routine leaves the thread waking with nothing to run. log is passed as the
			// base holds it, and the base never assigns it.
			if (work != null)
				work(this.log);
		}

		public void Start(ThreadPriority threadPriority = ThreadPriority.Normal)
		{
            this.StartInternalThread(threadPriority);
		}

		public void Stop(int stopWaitTimeout)
		{
			this.StopInternalThread(stopWaitTimeout);
		}
		#endregion
	}
}
