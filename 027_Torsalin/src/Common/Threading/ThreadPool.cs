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
				ThreadPoolTask task = item as ThreadPoolTask;
				return task != null && ReferenceEquals(task.Runnable, runnable);
			}
		}

		public ThreadPool() : this(DefaultMaxPoolSize, DefaultMaxQueueCapacity)
		{
		}

		public ThreadPool(uint maxQueueCapacity) : this(DefaultMaxPoolSize, maxQueueCapacity)
		{
		}

		public ThreadPool(uint maxPoolSize, uint maxQueueCapacity)
		{
			this.maxPoolSize = maxPoolSize;
			this.maxQueueCapacity = maxQueueCapacity;
			taskQueue = new FastSyncQueue(maxQueueCapacity);
			workers = new List<ThreadPoolWorker>();
			stopEvent = new ManualResetEvent(false);
			newTaskEvent = new AutoResetEvent(false);
			workerDoneEvent = new AutoResetEvent(false);
			StartInternalThread();
		}

		// IDisposable
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Set once the pool has been disposed.
		/// </summary>
		private bool disposed;

		private void Dispose(bool disposing)
		{
			if (disposed)
			{
				return;
			}
			if (disposing)
			{
				Shutdown();
				taskQueue.Dispose();
			}
			disposed = true;
		}

		public void Execute(IRunnable runnable, ITaskOwner owner)
		{
			if (runnable == null)
			{
				throw new ArgumentNullException("runnable");
			}
			// A pool that is shut down, or whose queue is full, takes no more tasks.
			if (shutdownFlag)
			{
				throw new ThreadPoolException();
			}
			runnable.State = TaskState.Pooled;
			runnable.PooledTime = DateTime.Now;
			if (!taskQueue.Add(new ThreadPoolTask(this, runnable, owner)))
			{
				throw new ThreadPoolException();
			}
			newTaskEvent.Set();
		}

		public TaskCancelResult Cancel(IRunnable runnable, int waitTimeout)
		{
			TaskComparer comparer = new TaskComparer(runnable);
			// A queued task is taken out and reported as canceled without being run.
			ThreadPoolTask task = (ThreadPoolTask)taskQueue.RemoveWithCondition(comparer.IsRunnableEqual);
			if (task != null)
			{
				runnable.State = TaskState.Canceled;
				task.OnTaskComplete(TaskExecutionResult.Canceled, null);
				return TaskCancelResult.Success;
			}
			// A working task is let finish; its worker stops afterwards.
			ThreadPoolWorker worker;
			lock (workers)
			{
				worker = workers.Find(w => w.Task != null && comparer.IsRunnableEqual(w.Task));
			}
			if (worker == null)
			{
				return TaskCancelResult.TaskNotFound;
			}
			worker.Abort();
			return worker.Join(waitTimeout) ? TaskCancelResult.Success : TaskCancelResult.WaitTimeout;
		}

		public bool Shutdown()
		{
			return Shutdown(true, true, 0);
		}

		public bool Shutdown(int waitTimeout)
		{
			return Shutdown(false, false, waitTimeout);
		}

		/// <summary>
		/// The two flags pick whether running tasks, queued tasks, or both are covered by the
		/// shutdown.
		/// </summary>
		public bool Shutdown(bool includeWorkingTask, bool includeQueuedTask, int waitTimeout)
		{
			shutdownFlag = true;
			if (includeQueuedTask)
			{
				ThreadPoolTask task;
				while ((task = (ThreadPoolTask)taskQueue.Extract()) != null)
				{
					task.Runnable.State = TaskState.Canceled;
					task.OnTaskComplete(TaskExecutionResult.Canceled, null);
				}
			}
			if (includeWorkingTask)
			{
				lock (workers)
				{
					workers.ForEach(w => w.Abort());
				}
			}
			// Waits for the workers to run out the tasks left to them.
			int start = System.Environment.TickCount;
			bool result = true;
			while (true)
			{
				lock (workers)
				{
					if (workers.Count == 0 && taskQueue.IsEmpty())
					{
						break;
					}
				}
				if (waitTimeout != Timeout.Infinite && GetTicksFrom(start) >= waitTimeout)
				{
					result = false;
					break;
				}
				Thread.Sleep(10);
			}
			StopInternalThread(waitTimeout);
			return result;
		}

		public uint Count {
			get {
				return (uint)taskQueue.Count;
			}
		}

		public uint MaxPoolSize {
			get {
				return maxPoolSize;
			}
			set {
				maxPoolSize = value;
				newTaskEvent.Set();
			}
		}

		/// <summary>
		/// Internal so only pool workers in this assembly take tasks from the queue.
		/// </summary>
		internal ThreadPoolTask GetTask()
		{
			lock (workers)
			{
				return (ThreadPoolTask)taskQueue.Extract();
			}
		}

		internal void WorkerDone(ThreadPoolWorker worker)
		{
			lock (workers)
			{
				workers.Remove(worker);
				workersCount = (uint)workers.Count;
			}
			workerDoneEvent.Set();
		}

		private void StartInternalThread()
		{
			workThread = new Thread(new ThreadStart(ThreadProc));
			workThread.IsBackground = true;
			workThread.Start();
		}

		private void StopInternalThread(int waitTimeout)
		{
			if (workThread == null)
			{
				return;
			}
			stopEvent.Set();
			workThread.Join(waitTimeout);
			workThread = null;
		}

		/// <summary>
		/// Starts a worker for each queued task while fewer than maxPoolSize workers run.
		/// </summary>
		private void ThreadProc()
		{
			WaitHandle[] events = new WaitHandle[] { stopEvent, newTaskEvent, workerDoneEvent };
			while (WaitHandle.WaitAny(events) != 0)
			{
				lock (workers)
				{
					while (workers.Count < maxPoolSize && !taskQueue.IsEmpty())
					{
						AddThread((ThreadPoolTask)taskQueue.Extract());
					}
				}
			}
		}

		private void AddThread(ThreadPoolTask task)
		{
			ThreadPoolWorker worker = new ThreadPoolWorker(this, task);
			workers.Add(worker);
			workersCount = (uint)workers.Count;
			worker.Start();
		}

		/// <summary>
		/// Takes a starting tick value t for an elapsed tick calculation.
		/// </summary>
		private int GetTicksFrom(int t)
		{
			return unchecked(System.Environment.TickCount - t);
		}
	}
}
