using System.Threading;

namespace Torsalin.Common.Threading
{
    /// <summary>
    /// The routine a sealed worker runs on each wake; it gets the worker itself.
    /// </summary>
    public delegate void AsynchronousSealedWorkerThreadStart(AsynchronousSealedWorker worker);

	public sealed class AsynchronousSealedWorker : AsynchronousWorker
	{
		private bool disposed;
		private AsynchronousSealedWorkerThreadStart work;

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

			// A null routine leaves the thread waking with nothing to run.
			if (work != null)
				work(this);
		}

		public void Start(ThreadPriority threadPriority = ThreadPriority.Normal)
		{
            this.StartInternalThread(threadPriority);
		}

		public void Stop(int stopWaitTimeout)
		{
			this.StopInternalThread(stopWaitTimeout);
		}

		/// <summary>
		/// False once a stop was asked for; a routine that loops by itself checks it.
		/// </summary>
		public bool CanWork
		{
			get { return !this.stopEvent.WaitOne(0); }
		}

		/// <summary>
		/// Starts the thread with the given routine and runs it at once.
		/// </summary>
		public void RunAsynchronousWork(AsynchronousSealedWorkerThreadStart routine)
		{
			this.work = routine;
			this.Start();
			this.newWorkEvent.Set();
		}

		public void StopWork(int stopWaitTimeout)
		{
			this.Stop(stopWaitTimeout);
		}
		#endregion
	}
}
