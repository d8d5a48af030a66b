/*
 * Base for long-running work that reports its state and progress to a client through an optional
 * IProgressTaskSender. A subclass supplies RunTask, and Run moves TaskState from Pooled to
 * Started, to Canceled when IsCancelling is set, then disposes. The SendToClient methods forward a
 * state, a percent, a message or a result to the sender. They do nothing when no sender is set, so
 * such a task runs without reporting. Cancelling is cooperative: IsCancelling is only a flag, read
 * by Run after RunTask returns.
 */
using System;
using System.Runtime.Remoting;
using Torsalin.Common;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Common.Threading;

namespace Torsalin.Server.Services.Processing.Progress
{
    public abstract class ProgressTask : IDisposable, IRunnable
    {
        private bool disposed;
        /// <summary>
        /// A new task starts Pooled; Run only begins work from Pooled or Started.
        /// </summary>
        private TaskState state = TaskState.Pooled;
        private DateTime pooledTime = DateTime.Now;

        private IProgressTaskSender progressTaskSender;

        private Logger log = Logger.GetLogger(typeof(ProgressTask));
        /// <summary>
        /// -1 means no progress reported yet; SendToClientProgress overwrites it and
        /// SendToClientTaskState sends it as it is.
        /// </summary>
        private int percentProgress = -1;
        private Guid classGuid = Guid.Empty;
        private string jobName;
        private string friendlyName;
        private DataMessageHeader headerForClient;
        private string clientId;
        private TypedObject messageData;

        private bool isProgressing;
        private bool isCancelling;

        protected bool IsSilentStart = false;

        /// <summary>
        /// Called at most once per Run, only while State is Started; Run reads IsCancelling after
        /// it returns, so a flag set before or during the work ends the run as Canceled.
        /// </summary>
        public abstract void RunTask();

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes every call after the first do nothing in this class, since both
        /// Run and Dispose() can reach it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                }

                disposed = true;
            }
        }

        [Obsolete("Use JobName")]
        public string Name
        {
            get;
        }

        public TaskState State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }

        public DateTime PooledTime
        {
            get
            {
                return pooledTime;
            }
            set
            {
                pooledTime = value;
            }
        }

        /// <summary>
        /// Moves Pooled to Started, runs the work, and turns a cancel requested (IsCancelling)
        /// during RunTask into Canceled; a task in any other state skips RunTask.
        /// </summary>
        public void Run()
        {
            // Example: a new task goes Pooled to Started here and runs; one already Completed or
            // Canceled skips both blocks and is only disposed.
            if (State == TaskState.Pooled)
            {
                State = TaskState.Started;
            }

            if (State == TaskState.Started)
            {
                RunTask();

                // Completed is never set here; a run that is not cancelled leaves State as RunTask
                // left it, which is still Started unless the subclass changes it.
                if (IsCancelling)
                {
                    State = TaskState.Canceled;
                }
            }

            // A task still in Pooled here (state changed elsewhere) is not disposed; every other
            // path disposes after the run attempt.
            if (State != TaskState.Pooled)
            {
                // Exceptions from Dispose are logged, not thrown, so Run does not fail after the
                // work has finished.
                try
                {
                    Dispose(true);
                }
                catch (Exception exception)
                {
                    Log.Error(exception.Message, exception);
                }
            }
        }

        public IProgressTaskSender ProgressTaskSender
        {
            get
            {
                return progressTaskSender;
            }
            set
            {
                progressTaskSender = value;
            }
        }

        protected Logger Log
        {
            get
            {
                return log;
            }
            private set
            {
                log = value;
            }
        }

        protected int PercentProgress
        {
            get
            {
                return percentProgress;
            }
            set
            {
                percentProgress = value;
            }
        }

        public Guid ClassGuid
        {
            get
            {
                return classGuid;
            }
            private set
            {
                classGuid = value;
            }
        }

        public string JobName
        {
            get
            {
                return jobName;
            }
            set
            {
                jobName = value;
            }
        }

        public string FriendlyName
        {
            get
            {
                return friendlyName;
            }
            set
            {
                friendlyName = value;
            }
        }

        public DataMessageHeader HeaderForClient
        {
            get
            {
                return headerForClient;
            }
            set
            {
                headerForClient = value;
            }
        }

        public string ClientId
        {
            get
            {
                return clientId;
            }
            set
            {
                clientId = value;
            }
        }

        public TypedObject MessageData
        {
            get
            {
                return messageData;
            }
            set
            {
                messageData = value;
            }
        }

        public bool IsProgressing
        {
            get
            {
                return isProgressing;
            }
            set
            {
                isProgressing = value;
            }
        }

        public bool IsCancelling
        {
            get
            {
                return isCancelling;
            }
            set
            {
                isCancelling = value;
            }
        }

        public virtual bool UseCustomProgressTaskReciver
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Passes allowDecrease as true, while SendToClientProgress defaults to false; the percent
        /// sent is the stored one, -1 before any progress.
        /// </summary>
        public virtual void SendToClientTaskState(MessageDrivenDictionary taskInfo)
        {
            if (ProgressTaskSender != null)
            {
                ProgressTaskSender.SendToClient(state: State, percent: percentProgress, taskInfo: taskInfo, allowDecrease: true);
            }
        }

        /// <summary>
        /// Reports Started at 0% whatever State currently holds.
        /// </summary>
        public virtual void SendToClientTaskAsStarted()
        {
            if (ProgressTaskSender != null)
            {
                // PercentProgress keeps its stored value; only the message carries 0.
                ProgressTaskSender.SendToClient(state: TaskState.Started, percent: 0);
            }
        }

        /// <summary>
        /// Sends nothing unless the task has actually reached Canceled, so a call while still
        /// cancelling is silent.
        /// </summary>
        public virtual void SendToClientTaskAsCanceled()
        {
            if (state == TaskState.Canceled)
            {
                if (ProgressTaskSender != null)
                {
                    ProgressTaskSender.SendToClient(state: TaskState.Canceled, percent: 0);
                }
            }
        }

        /// <summary>
        /// Stores the value even with no sender, so a later SendToClientTaskState repeats it:
        /// SendToClientProgress(40) then SendToClientTaskState(info) sends 40 twice.
        /// </summary>
        public virtual void SendToClientProgress(int progress, bool allowDecrease = false)
        {
            PercentProgress = progress;

            if (ProgressTaskSender != null)
            {
                ProgressTaskSender.SendToClient(state: State, percent: progress, allowDecrease: allowDecrease);
            }
        }

        public virtual void SendToClientResult(object response)
        {
            SendToClientResult(response, null, false);
        }

        /// <summary>
        /// Reports Completed without changing State, so sending a result has no effect on the state
        /// Run ends with.
        /// </summary>
        public virtual void SendToClientResult(object response, string subText, bool isCriticalSubText)
        {
            if (ProgressTaskSender != null)
            {
                ProgressTaskSender.SendToClient(state: TaskState.Completed, subText: subText, isCriticalSubText: isCriticalSubText, response: response);
            }
        }

        public virtual void SendToClientMessage(string subText, bool isCriticalSubText)
        {
            SendToClientMessage(subText, isCriticalSubText, false);
        }

        /// <summary>
        /// Uses the current State, so a message sent before Run starts reports Pooled.
        /// </summary>
        public virtual void SendToClientMessage(string subText, bool isCriticalSubText, bool isShowMsgBox)
        {
            if (ProgressTaskSender != null)
            {
                ProgressTaskSender.SendToClient(state: State, subText: subText, isCriticalSubText: isCriticalSubText, isShowMsgBox: isShowMsgBox);
            }
        }
    }
}
