/*
 * Runs registered runnables at the times their schedules yield, using one background worker thread
 * that hands due tasks to an IExecutor. AddTask, RemoveTask and Clear change taskList under a lock
 * and signal eventUpdate to wake the worker. The worker then finds due tasks, executes copies of
 * them, recomputes every next time and sleeps until the nearest one. A one-second timer samples
 * the system clock and keeps an effective time, systemTime plus systemTimeDelta, that does not
 * move backwards when the clock is set back; due checks use that effective time. Nothing runs
 * until Start is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torsalin.Common.Threading;

namespace Torsalin.Common.Scheduling
{
    public sealed class Scheduler : IScheduler, IDisposable
    {
        #region Fields

        private Thread workThread;
        private List<ScheduledTask> taskList;
        internal IExecutor executor;
        private uint maxTaskCount;

        /// <summary>
        /// Stays signalled while the worker should keep running and is reset to stop it; ThreadProc
        /// tests it without blocking at the top of each pass.
        /// </summary>
        private ManualResetEvent eventStop;
        /// <summary>
        /// Wakes the worker early from its wait whenever the task list changes or Stop is called.
        /// </summary>
        private AutoResetEvent eventUpdate;
        private ManualResetEvent eventWaiting;
        private Timer timer;

        /// <summary>
        /// The last clock reading taken by the timer. Added to systemTimeDelta, it gives the
        /// effective time; both are written on the timer's thread and read by the worker.
        /// </summary>
        private DateTime systemTime;
        private TimeSpan systemTimeDelta;

        private bool disposed;
        /// <summary>
        /// Set by the timer when the effective time jumped, so the worker recomputes all next times
        /// before its next due check.
        /// </summary>
        private bool needCheckSystemTime; 

        #endregion

        #region Constructors

        /// <summary>
        /// Rejects a zero limit. The executor receives the same thread limit and is started at
        /// once, while the worker thread starts only with Start.
        /// </summary>
        public Scheduler(uint maxTaskCount, IExecutor executor)
        {
            if (maxTaskCount == 0)
            {
                throw new ArgumentException("The maxTaskCount must be > 0.", "maxTaskCount");
            }
            if (executor == null)
            {
                throw new ArgumentNullException("executor");
            }

            this.maxTaskCount = maxTaskCount;
            this.executor = executor;

            taskList = new List<ScheduledTask>();
            eventStop = new ManualResetEvent(false);
            eventUpdate = new AutoResetEvent(false);
            eventWaiting = new ManualResetEvent(false);
            // Ticks first after one second and then every second to sample the system clock.
            timer = new Timer(new TimerCallback(CheckSystemTime), null, 1000, 1000);
            systemTime = DateTime.Now;

            executor.MaxTreadsCount = maxTaskCount;
            executor.Start();
        }

        #endregion

        #region Dispose methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs its cleanup only once. The worker is stopped and running tasks are drained before
        /// the wait handles close, because the worker waits on those handles.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed == true)
            {
                return;
            }

            if (disposing == true)
            {
                ((IScheduler)this).Stop(Timeout.Infinite);
                ((IScheduler)this).WaitExecutingTasks(Timeout.Infinite);
                eventStop.Close();
                eventUpdate.Close();
                eventWaiting.Close();
                timer.Dispose();
            }

            disposed = true;
        }

        #endregion

        #region IScheduler implementation

        void IScheduler.Start()
        {
            // A second Start while a worker exists does nothing.
            if (workThread != null)
            {
                return;
            }

            // Signalled before the thread starts, so its loop condition is already true on the
            // first pass.
            eventStop.Set();
            workThread = new Thread(new ThreadStart(ThreadProc));

            workThread.Name = typeof(Scheduler).AssemblyQualifiedName;
            // A background thread does not keep the process alive by itself.
            workThread.IsBackground = true;
            workThread.Priority = ThreadPriority.AboveNormal;

            workThread.Start();
        }

        void IScheduler.Stop(int waitTimeout)
        {
            if (workThread == null)
            {
                return;
            }

            // Resetting ends the loop at its next check, and setting eventUpdate cuts short any
            // current wait so that check comes soon.
            eventStop.Reset();
            eventUpdate.Set();

            // A zero timeout aborts at once; otherwise the worker gets up to waitTimeout to leave
            // its loop before Abort is called.
            if (waitTimeout != 0)
            {
                try
                {
                    workThread.Join(waitTimeout);
                    workThread.Abort();
                }
                catch (ThreadAbortException)
                {
                }
            }
            else
            {
                workThread.Abort();
            }

            // Clearing the field lets a later Start create a new worker.
            workThread = null;
        }

        void IScheduler.AddTask(IRunnable runnable, IList<ISchedule> schedules)
        {
            if (runnable == null)
            {
                throw new ArgumentNullException("runnable");
            }
            if (schedules == null)
            {
                throw new ArgumentNullException("schedules");
            }

            // The capacity check, the reference-equality duplicate check and the add all happen
            // under one lock, so two callers cannot both pass the checks.
            lock (taskList)
            {
                if (taskList.Count >= maxTaskCount)
                {
                    throw new SchedulerException("The maximum quantity of tasks is exceeded.");
                }
                for (int i = 0; i < taskList.Count; i++)
                {
                    if (ReferenceEquals(taskList[i].Runnable, runnable) == true)
                    {
                        throw new SchedulerException(
                            "The task being added is already contained in the queue.");
                    }
                }

                // The constructor rejects an empty schedule list. The first next time is computed
                // from the effective clock before the worker can see the task, and eventUpdate
                // wakes the worker so it takes the new time into account.
                ScheduledTask task = new ScheduledTask(runnable, schedules);
                task.UpdateNextExecutionTime(systemTime.Add(systemTimeDelta));
                taskList.Add(task);
                eventUpdate.Set();
            }
        }

        bool IScheduler.RemoveTask(IRunnable runnable)
        {
            if (runnable == null)
            {
                throw new ArgumentNullException("runnable");
            }

            lock (taskList)
            {
                for (int i = 0; i < taskList.Count; i++)
                {
                    // Removes only the first entry holding this same runnable instance and touches
                    // nothing but taskList; false means no entry matched.
                    if (ReferenceEquals(taskList[i].Runnable, runnable) == true)
                    {
                        taskList.RemoveAt(i);
                        eventUpdate.Set();
                        return true;
                    }
                }
            }

            return false;
        }

        void IScheduler.Clear()
        {
            lock (taskList)
            {
                taskList.Clear();
                eventUpdate.Set();
            }
        }

        bool IScheduler.WaitExecutingTasks(int waitTimeout)
        {
            // Waits until the executor holds none of the tasks, so that it returns once they end
            // even while tasks stay scheduled.
            DateTime until = DateTime.Now.AddMilliseconds(waitTimeout);
            // Polls every 10 ms. With Timeout.Infinite the deadline is ignored; with 500 it
            // returns false once about 500 ms pass with tasks still executing.
            while (executor.ExecutingTasks.Count > 0)
            {
                if (waitTimeout != Timeout.Infinite && DateTime.Now >= until) return false;
                Thread.Sleep(10);
            }
            return true;
        }

        IList<ScheduledTaskInfo> IScheduler.GetSheduledTasks()
        {
            List<ScheduledTaskInfo> resultList;

            lock (taskList)
            {
                // Each task is copied into a ScheduledTaskInfo under the lock, so the result is a
                // consistent snapshot; its Schedules entry is the task's own list object.
                resultList = new List<ScheduledTaskInfo>(taskList.Count);
                for (int i = 0; i < taskList.Count; i++)
                {
                    resultList.Add(new ScheduledTaskInfo(
                        taskList[i].Runnable,
                        taskList[i].Schedules,
                        taskList[i].NextExecutionTime));
                }
            }

            // An array is returned, so callers cannot add or remove entries through the IList.
            return resultList.ToArray();
        }

        IExecutor IScheduler.Executor
        {
            get
            {
                return executor;
            }
        }
        
        uint IScheduler.MaxTaskCount
        {
            get
            {
                return maxTaskCount;
            }
            set
            {
                // A new limit may not fall below the number of registered tasks or the executor's
                // active thread count; the check runs under the task lock so the count cannot
                // change meanwhile.
                lock (taskList)
                {
                    if (value < taskList.Count)
                    {
                        throw new ArgumentException(
                            "The value must be >= Scheduler.TaskCount.", "value");
                    }
                    if (value < executor.ActiveThreadsCount)
                    {
                        throw new ArgumentException(
                            "The value must be >= Scheduler.Executor.ActiveThreadsCount.", "value");
                    }

                    maxTaskCount = value;
                }
            }
        }

        #endregion

        #region Private methods

        private void ThreadProc()
        {
            int waitInterval;

            // WaitOne(0) only tests the signal, so the loop runs until Stop resets eventStop.
            while (eventStop.WaitOne(0, false))
            {
                // A clock change is handled before the due check, so next times already reflect
                // the new effective time.
                if (needCheckSystemTime == true)
                {
                    OnSystemTimeChanged();
                }

                DateTime checkTime = systemTime.Add(systemTimeDelta);
                // Each pass reads the effective time once and uses it for both the due check and
                // the wait.
                IList<ScheduledTask> executionTasks = GetTasksForExecution(checkTime);

                for (int i = 0; i < executionTasks.Count; i++)
                {
                    // The executor marks the runnable pooled, with the time, as it takes it.
                    executor.Execute(executionTasks[i].Runnable);
                }

                // Moves the tasks just started on to their next time; done after the due check,
                // since a schedule's next time always lies after the time it is computed from.
                UpdateNextExecutionTimes();

                waitInterval = GetWaitInterval(checkTime);
                // A zero interval means a task is already due, so the loop goes straight round.
                // Otherwise it sleeps until the nearest time or until eventUpdate is signalled.
                if (waitInterval != 0)
                {
                    eventUpdate.WaitOne(waitInterval,false);
                }
            }
        }

        private void UpdateNextExecutionTimes()
        {
            // eventWaiting is signalled while no tasks are registered and reset while any are.
            lock (taskList)
            {
                if (taskList.Count == 0)
                {
                    eventWaiting.Set();
                }
                else
                {
                    eventWaiting.Reset();
                }

                for (int i = 0; i < taskList.Count; i++)
                {
                    // Tasks marked started in this pass are recomputed here, which is what sets an
                    // OnStart task's next time to null after its single run.
                    taskList[i].UpdateNextExecutionTime(systemTime.Add(systemTimeDelta));
                }
            }
        }

        private IList<ScheduledTask> GetTasksForExecution(DateTime checkTime)
        {
            List<ScheduledTask> executionList = new List<ScheduledTask>();

            lock (taskList)
            {
                for (int i = 0; i < taskList.Count; i++)
                {
                    // Only times strictly earlier than checkTime count as due. An OnStart task
                    // holds DateTime.MinValue, so it is due on the first pass.
                    if (taskList[i].NextExecutionTime != null &&
                        taskList[i].NextExecutionTime.Value < checkTime)
                    {
                        // The executor receives a copy that shares the runnable but holds its own
                        // schedule list, and the listed task is marked started.
                        executionList.Add(new ScheduledTask(taskList[i]));
                        taskList[i].started = true;
                    }
                }
            }

            return executionList;
        }

        private int GetWaitInterval(DateTime checkTime)
        {
            // Because the search starts from DateTime.MaxValue, a list with no task times gives a
            // wait of Int32.MaxValue milliseconds, which eventUpdate cuts short.
            DateTime? minExecutionTime = DateTime.MaxValue;

            lock (taskList)
            {
                for (int i = 0; i < taskList.Count; i++)
                {
                    if (taskList[i].NextExecutionTime == null)
                    {
                        continue;
                    }

                    if (taskList[i].NextExecutionTime < minExecutionTime)
                    {
                        minExecutionTime = taskList[i].NextExecutionTime;
                    }
                }
            }

            if (minExecutionTime == null)
            {
                return Timeout.Infinite;
            }

            // For example, a nearest time 1.5 s after checkTime gives 1500. A past time gives 0,
            // and anything beyond Int32.MaxValue ms (about 24.8 days) is capped.
            double minInterval = (minExecutionTime.Value - checkTime).TotalMilliseconds;

            if (minInterval <= 0.0)
            {
                return 0;
            }
            else if (minInterval < Int32.MaxValue)
            {
                return (int)minInterval;
            }

            return Int32.MaxValue;
        }

        private void CheckSystemTime(object stateInfo)
        {
            // The effective time as of the previous tick, which the new reading is compared with.
            DateTime previousSystemTime = systemTime + systemTimeDelta;

            systemTime = DateTime.Now;

            if (systemTime > previousSystemTime)
            {
                // A jump of more than a minute past the effective time counts as a clock change.
                // The delta is dropped so the effective time follows the clock again.
                if ((systemTime - previousSystemTime).TotalMinutes > 1.0)
                {
                    systemTimeDelta = new TimeSpan(0);
                    needCheckSystemTime = true;
                }
            }
            else
            {
                // When the clock reads at or behind the effective time, the delta holds the
                // effective time at its previous value. If the clock is set back from 10:00:05 to
                // 09:00:00, the delta becomes 1:00:05 and the effective time stays 10:00:05 until
                // the clock passes it.
                systemTimeDelta = previousSystemTime - systemTime;
                needCheckSystemTime = true;
            }
        }

        private void OnSystemTimeChanged()
        {
            // Copied once, so every task is recomputed from the same delta even if the timer
            // changes the field meanwhile.
            TimeSpan timeDeltaCopy = systemTimeDelta;

            lock (taskList)
            {
                for (int i = 0; i < taskList.Count; i++)
                {
                    taskList[i].UpdateNextExecutionTime(systemTime.Add(timeDeltaCopy));
                }
            }

            needCheckSystemTime = false;
        } 

        #endregion
    }
}
