using System;
using System.Collections.Generic;
using System.Threading;
using Torsalin.Common.Collections;

namespace Torsalin.Common.Threading
{
	public class ThreadPool : IThreadPool, IDisposable
	{
		/// <summary>
		/// Used when a pool is built without a size, allowing up to 10 worker threads.
		/// </summary>
		public const uint DefaultMaxPoolSize = 10;
		/// <summary>
		/// Used when a pool is built without a queue capacity, allowing up to 100 waiting tasks.
		/// </summary>
		public const uint DefaultMaxQueueCapacity = 100;

// Synchronized collection of task for executing
		protected FastSyncQueue taskQueue;

// List of internal working threads
		protected List<ThreadPoolWorker> workers;

// Current number of working threads
		private uint workersCount;

// Shows shuting down state of the pool
		protected bool shutdownFlag;

// Maximum allowed working threads quantity
		protected uint maxPoolSize;

// Pool internal queue maximum capacity
		protected uint maxQueueCapacity;

// Worker management thread
		protected Thread workThread;

// Wait event for worker management thread
		protected ManualResetEvent stopEvent;

// Wait event for worker management thread
		protected AutoResetEvent newTaskEvent;

// Wait event for worker management thread
		protected AutoResetEvent workerDoneEvent;

// Internal class used to compare two tasks for equality
		protected class TaskComparer
		{
			private IRunnable runnable;

			public TaskComparer(IRunnable runnable)
			{
				this.runnable = runnable;
			}

			public bool IsRunnableEqual(object item)
			{
				return true;
			}
		}

		public ThreadPool()
		{
		}

		public ThreadPool(uint maxQueueCapacity)
		{
		}

		public ThreadPool(uint maxPoolSize, uint maxQueueCapacity)
		{
		}

		// IDisposable
		public void Dispose()
		{
		}

		/// <summary>
		/// Set once the pool has been disposed.
		/// </summary>
		private bool disposed;

		private void Dispose(bool disposing)
		{
		}

		public void Execute(IRunnable runnable, ITaskOwner owner)
		{
		}

		public TaskCancelResult Cancel(IRunnable runnable, int waitTimeout)
		{
			return default(TaskCancelResult);
		}

		public bool Shutdown()
		{
			return true;
		}

		public bool Shutdown(int waitTimeout)
		{
			return true;
		}

		/// <summary>
		/// The two flags pick whether running tasks, queued tasks, or both are covered by the
		/// shutdown.
		/// </summary>
		public bool Shutdown(bool includeWorkingTask, bool includeQueuedTask, int waitTimeout)
		{
			return true;
		}

		public uint Count {
			get {
				return 0;
			}
		}

		public uint MaxPoolSize {
			get {
				return 0;
			}
			set {
			}
		}

		/// <summary>
		/// Internal so only pool workers in this assembly take tasks from the queue.
		/// </summary>
		internal ThreadPoolTask GetTask()
		{
			return null;
		}

		internal void WorkerDone(ThreadPoolWorker worker)
		{
		}

		private void StartInternalThread()
		{
		}

		private void StopInternalThread(int waitTimeout)
		{
		}

		private void ThreadProc()
		{
		}

		private void AddThread(ThreadPoolTask task)
		{
		}

		/// <summary>
		/// Takes a starting tick value t for an elapsed tick calculation.
		/// </summary>
		private int GetTicksFrom(int t)
		{
			return 0;
		}
	}
}
