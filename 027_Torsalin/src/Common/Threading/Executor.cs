/*
 * Executor wraps a thread pool, keeps every runnable it hands over in a task list until the pool
 * reports it finished through the ITaskOwner callbacks, and records each state change as a
 * TaskStateChangeEvent. Records are queued only while at least one listener is registered. After
 * Start, a background notify thread wakes on updateEvent and delivers them to a snapshot of the
 * listeners until Stop sets stopEvent. If the executor built its own pool, Stop shuts that pool
 * down and drops it, and Start builds a new one with the same sizes. Execute throws while the pool
 * is gone. Separate locks guard the task, record and listener lists.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Torsalin.Common.Threading
{
	public class TaskCompleteEvent
	{
		private IRunnable runnable;
		private TaskExecutionResult result;
		private string message;

		public TaskCompleteEvent(IRunnable runnable, TaskExecutionResult result, string message)
		{
			this.runnable = runnable;
			this.result = result;
			this.message = message;
		}

		public IRunnable Runnable {
			get { return runnable; }
		}

		public TaskExecutionResult Result {
			get { return result; }
		}

		public string Message {
			get { return message; }
		}
	}

	public class TaskStateChangeEvent
	{
		private IRunnable runnable;
		private TaskState state;
		private DateTime time;
		private string message;

		public TaskStateChangeEvent(IRunnable runnable, TaskState state, String message)
		{
			this.runnable = runnable;
			this.state = state;
			this.message = message;
			// The time is taken when the change is recorded, not when it is delivered.
			this.time = DateTime.Now;
		}

		public IRunnable Runnable {
			get { return runnable; }
		}

		public TaskState State {
			get { return state; }
		}

		public DateTime Time {
			get { return time; }
		}

		public string Message {
			get { return message; }
		}
	}

	public sealed class Executor : IExecutor, ITaskOwner, IDisposable
	{
		private IThreadPool pool;
		/// <summary>
		/// This is set only by the size-taking constructor, and it decides whether Stop and Dispose
		/// shut down and dispose the pool.
		/// </summary>
		private bool poolOwner;
		private uint maxPoolSize;
		/// <summary>
		/// This is set only for an owned pool, so that Start can rebuild the pool with the same
		/// capacity.
		/// </summary>
		private uint maxQueueCapacity;
		private bool checkUniqueness;
		private List<IRunnable> tasks;
		private List<TaskStateChangeEvent> changeEvents;
		private List<ITaskStateListener> listeners;
		/// <summary>
		/// AddChangeEvent reads this copy of the listener count without taking the listener lock.
		/// </summary>
		private uint listenerCount;
		private Thread notifyThread;
		private bool workingFlag;
		private ManualResetEvent stopEvent;
		private AutoResetEvent updateEvent;
		private bool disposed;

		public Executor(IThreadPool pool, bool checkUniqueness)
		{
			if (pool == null)
			{
				throw new ArgumentNullException("pool");
			}
			this.pool = pool;
			// The size is cached so that a pool rebuilt by Start keeps the current size.
			this.maxPoolSize = pool.MaxPoolSize;
			this.checkUniqueness = checkUniqueness;
			tasks = new List<IRunnable>();
			changeEvents = new List<TaskStateChangeEvent>();
			listeners = new List<ITaskStateListener>();
			stopEvent = new ManualResetEvent(false);
			updateEvent = new AutoResetEvent(false);
		}

		public Executor(uint maxPoolSize, uint maxQueueCapacity, bool checkUniqueness)
			: this(new ThreadPool(maxPoolSize, maxQueueCapacity), checkUniqueness)
		{
			this.poolOwner = true;
			this.maxQueueCapacity = maxQueueCapacity;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (disposed)
			{
				return;
			}
			if (disposing)
			{
				// Stop(0) does not wait, and it does nothing if the executor was never started.
				Stop(0);
				if (poolOwner && pool != null)
				{
					pool.Dispose();
				}
				stopEvent.Close();
				updateEvent.Close();
			}
			disposed = true;
		}

		public void Execute(IRunnable runnable)
		{
			if (runnable == null)
			{
				throw new ArgumentNullException("runnable");
			}
			lock (tasks)
			{
				// With the check on, a runnable that equals one still tracked by List.Contains is
				// rejected until its completion removes it.
				if (checkUniqueness && tasks.Contains(runnable))
				{
					throw new ExecutorException();
				}
				// An owned pool is gone while the executor is stopped.
				if (pool == null)
				{
					throw new ExecutorException();
				}
				// The task is tracked before the pool gets it, so a completion callback that comes
				// at once still finds it to remove.
				tasks.Add(runnable);
			}
			// The Pooled record is added before the hand-off, so it comes before any Started or
			// finished record for the same task.
			AddChangeEvent(runnable, TaskState.Pooled, null);
			try
			{
				pool.Execute(runnable, this);
			}
			catch
			{
				// If the pool refuses the task, for example when shut down or with a full queue,
				// it is untracked and the error is passed on; the Pooled record already queued
				// stays.
				lock (tasks)
				{
					tasks.Remove(runnable);
				}
				throw;
			}
		}

		public TaskCancelResult Cancel(IRunnable runnable, int waitTimeout)
		{
			return pool.Cancel(runnable, waitTimeout);
		}

		public void AddTaskStateListener(ITaskStateListener listener)
		{
			lock (listeners)
			{
				listeners.Add(listener);
				listenerCount = (uint)listeners.Count;
			}
		}

		public void RemoveTaskStateListener(ITaskStateListener listener)
		{
			lock (listeners)
			{
				listeners.Remove(listener);
				listenerCount = (uint)listeners.Count;
			}
		}

		public bool IsExecuting(IRunnable runnable)
		{
			lock (tasks)
			{
				return tasks.Contains(runnable);
			}
		}

		public IList<IRunnable> ExecutingTasks {
			get {
				lock (tasks)
				{
					// A copy is returned so callers can enumerate it without holding the lock.
					return tasks.ToArray();
				}
			}
		}

		/// <summary>
		/// Number of tasks the pool is running at the moment.
		/// </summary>
		/// <summary>
		/// Tasks handed to the pool that have not started yet.
		/// </summary>
		public IList<IRunnable> PendingTasks {
			get {
				lock (tasks)
				{
					return tasks.FindAll(t => t.State == TaskState.Pooled).ToArray();
				}
			}
		}

		public uint ActiveThreadsCount {
			get {
				lock (tasks)
				{
					// This counts tasks marked Started by OnTaskStarted and still tracked, not the
					// pool's live threads.
					return (uint)tasks.FindAll(t => t.State == TaskState.Started).Count;
				}
			}
		}

		/// <summary>
		/// Maximum number of threads of the pool.
		/// </summary>
		public uint MaxTreadsCount {
			get {
				return pool.MaxPoolSize;
			}
			set {
				// The cached value lets a pool rebuilt after Stop keep this size.
				maxPoolSize = value;
				pool.MaxPoolSize = value;
			}
		}

		public void Start()
		{
			if (workingFlag)
			{
				return;
			}
			// An owned pool shut down by Stop is built again.
			if (pool == null)
			{
				pool = new ThreadPool(maxPoolSize, maxQueueCapacity);
			}
			workingFlag = true;
			// Stop left stopEvent set, and without this reset the new notify thread would exit on
			// its first wait.
			stopEvent.Reset();
			notifyThread = new Thread(new ThreadStart(NotifyThreadProc));
			notifyThread.IsBackground = true;
			notifyThread.Start();
		}

		public void Stop(int waitTimeout)
		{
			if (!workingFlag)
			{
				return;
			}
			workingFlag = false;
			if (poolOwner)
			{
				// Shutdown(waitTimeout) keeps queued and running tasks going and waits up to the
				// timeout for the workers to finish.
				pool.Shutdown(waitTimeout);
				pool.Dispose();
				pool = null;
			}
			stopEvent.Set();
			// If the join times out, the old thread may still be delivering records when the field
			// is cleared.
			notifyThread.Join(waitTimeout);
			notifyThread = null;
		}

		void ITaskOwner.OnTaskStarted(IRunnable runnable)
		{
			runnable.State = TaskState.Started;
			AddChangeEvent(runnable, TaskState.Started, null);
		}

		void ITaskOwner.OnTaskCompleted(TaskCompleteEvent completeEvent)
		{
			// Succeeded maps to Completed, Failed maps to Failed, and any other result maps to
			// Canceled.
			TaskState state = completeEvent.Result == TaskExecutionResult.Succeeded ? TaskState.Completed
				: completeEvent.Result == TaskExecutionResult.Failed ? TaskState.Failed : TaskState.Canceled;
			completeEvent.Runnable.State = state;
			lock (tasks)
			{
				// The task is removed before the record is added, so IsExecuting already returns
				// false when listeners are told.
				tasks.Remove(completeEvent.Runnable);
			}
			AddChangeEvent(completeEvent.Runnable, state, completeEvent.Message);
		}

		private void AddChangeEvent(IRunnable runnable, TaskState state, string message)
		{
			// With no listeners, the change is dropped and is not sent to listeners added later.
			if (listenerCount == 0)
			{
				return;
			}
			lock (changeEvents)
			{
				changeEvents.Add(new TaskStateChangeEvent(runnable, state, message));
			}
			// The AutoResetEvent merges several Sets into one wake-up; the notify loop then drains
			// every record queued so far.
			updateEvent.Set();
		}

		public bool CheckUniqueness {
			get {
				return checkUniqueness;
			}
			set {
				checkUniqueness = value;
			}
		}

		private void NotifyThreadProc()
		{
			WaitHandle[] events = new WaitHandle[] { stopEvent, updateEvent };
			// WaitAny returns the lowest signaled index, so a pending stop ends the loop even when
			// updates are also waiting.
			while (WaitHandle.WaitAny(events) != 0)
			{
				TaskStateChangeEvent[] pending;
				ITaskStateListener[] receivers;
				lock (changeEvents)
				{
					// Records are copied and cleared under the lock, so listeners run outside all
					// locks while new records keep queuing.
					pending = changeEvents.ToArray();
					changeEvents.Clear();
				}
				lock (listeners)
				{
					receivers = listeners.ToArray();
				}
				foreach (TaskStateChangeEvent changeEvent in pending)
				{
					foreach (ITaskStateListener listener in receivers)
					{
						// Each record goes to every listener in the snapshot, in the order the
						// records were added.
						listener.OnTaskStateChange(changeEvent);
					}
				}
			}
		}
	}
}
