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
			// The reference is kept as passed; no copy of the runnable is made here.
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
			// The time is taken from the local clock when the event is built, not when a listener
			// reads it.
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

	/// <summary>
	/// Implements ITaskOwner so the pool can report task start and completion back to this
	/// executor.
	/// </summary>
	public sealed class Executor : IExecutor, ITaskOwner, IDisposable
	{
		private IThreadPool pool;
		/// <summary>
		/// Records whether this executor owns the pool it was given or built.
		/// </summary>
		private bool poolOwner;
		private uint maxPoolSize;
		private uint maxQueueCapacity;
		private bool checkUniqueness;
		private List<IRunnable> tasks;
		private List<TaskStateChangeEvent> changeEvents;
		private List<ITaskStateListener> listeners;
		/// <summary>
		/// Kept beside the listener list as a separate count of registered listeners.
		/// </summary>
		private uint listenerCount;
		private Thread notifyThread;
		private bool workingFlag;
		private ManualResetEvent stopEvent;
		/// <summary>
		/// An AutoResetEvent releases one waiting thread per Set and then resets itself.
		/// </summary>
		private AutoResetEvent updateEvent;
		private bool disposed;

		/// <summary>
		/// Uses a pool supplied by the caller instead of building one from sizes.
		/// </summary>
		public Executor(IThreadPool pool, bool checkUniqueness)
		{
		}

		public Executor(uint maxPoolSize, uint maxQueueCapacity, bool checkUniqueness)
		{
		}

		public void Dispose()
		{
		}

		private void Dispose(bool disposing)
		{
		}

		public void Execute(IRunnable runnable)
		{
		}

		public TaskCancelResult Cancel(IRunnable runnable, int waitTimeout)
		{
			return default(TaskCancelResult);
		}

		public void AddTaskStateListener(ITaskStateListener listener)
		{
		}

		public void RemoveTaskStateListener(ITaskStateListener listener)
		{
		}

		public bool IsExecuting(IRunnable runnable)
		{
			return true;
		}

		public IList<IRunnable> ExecutingTasks {
			get {
				return null;
			}
		}

		public void Start()
		{
		}

		public void Stop(int waitTimeout)
		{
		}

		void ITaskOwner.OnTaskStarted(IRunnable runnable)
		{
		}

		void ITaskOwner.OnTaskCompleted(TaskCompleteEvent completeEvent)
		{
		}

		/// <summary>
		/// Controls whether the executor checks for duplicate runnables.
		/// </summary>
		public bool CheckUniqueness {
			get {
				return true;
			}
			set {
			}
		}

		/// <summary>
		/// Body of the notification thread, which delivers queued state change events to listeners.
		/// </summary>
		private void NotifyThreadProc()
		{
		}
	}
}
