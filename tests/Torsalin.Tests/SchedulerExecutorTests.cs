using System;
using System.Collections.Generic;
using System.Threading;
using Torsalin.Common.Scheduling;
using Torsalin.Common.Threading;
using Xunit;

namespace Torsalin.Tests
{
    public class SchedulerExecutorTests
    {
        private class Job : IRunnable
        {
            public readonly ManualResetEvent Ran = new ManualResetEvent(false);
            public DateTime RunAt;
            public string Name { get { return "job"; } }
            public TaskState State { get; set; }
            public DateTime PooledTime { get; set; }
            public void Run() { RunAt = DateTime.Now; Ran.Set(); }
        }

        private class BlockingJob : IRunnable
        {
            public readonly ManualResetEvent Started = new ManualResetEvent(false);
            public readonly ManualResetEvent Release = new ManualResetEvent(false);
            public bool Ran;
            public string Name { get { return "blocking"; } }
            public TaskState State { get; set; }
            public DateTime PooledTime { get; set; }
            public void Run() { Ran = true; Started.Set(); Release.WaitOne(5000); }
        }

        [Fact]
        public void QueuedTaskBeyondPoolSizeWaitsAndCanBeCanceled()
        {
            using (var executor = new Executor(1, 10, true))
            {
                executor.Start();
                var first = new BlockingJob();
                var second = new BlockingJob();
                executor.Execute(first);
                Assert.True(first.Started.WaitOne(5000));
                executor.Execute(second);

                // one thread only: the second task stays queued behind the first
                Assert.Equal(1u, executor.ActiveThreadsCount);
                Assert.Equal(TaskState.Pooled, second.State);
                Assert.Throws<ExecutorException>(() => executor.Execute(second));

                Assert.Equal(TaskCancelResult.Success, executor.Cancel(second, 1000));
                Assert.Equal(TaskState.Canceled, second.State);
                Assert.False(executor.IsExecuting(second));

                first.Release.Set();
                for (int i = 0; i < 100 && executor.IsExecuting(first); i++) Thread.Sleep(20);
                Assert.Equal(TaskState.Completed, first.State);
                Assert.False(second.Ran);
                executor.Stop(1000);
            }
        }

        [Fact]
        public void ScheduledTaskRunsAtItsTimeThroughTheExecutor()
        {
            DateTime due = DateTime.Now.AddSeconds(2);
            var schedule = new WeeklySchedule(null, null, due.TimeOfDay, null, 0, true);
            for (int i = 0; i < 7; i++) schedule.Days[i] = true;
            var job = new Job();

            using (var executor = new Executor(2, 10, true))
            {
                IScheduler scheduler = new Scheduler(4, executor);
                scheduler.AddTask(job, new List<ISchedule> { schedule });
                scheduler.Start();

                Assert.True(job.Ran.WaitOne(8000));
                Assert.True(job.RunAt >= due);
                Assert.True(job.PooledTime >= due);

                scheduler.Clear();
                Assert.True(scheduler.WaitExecutingTasks(5000));
                scheduler.Dispose();
            }
        }

        [Fact]
        public void OnStartTaskRunsOnceThroughTheScheduler()
        {
            var job = new Job();
            using (var executor = new Executor(2, 10, true))
            {
                IScheduler scheduler = new Scheduler(4, executor);
                scheduler.AddTask(job, ScheduleParser.ToSchedule("OnStart;;;;;0;Active"));
                scheduler.Start();

                Assert.True(job.Ran.WaitOne(5000));
                Thread.Sleep(300);
                Assert.Null(scheduler.GetSheduledTasks()[0].NextExecutionTime);
                scheduler.Dispose();
            }
        }

        [Fact]
        public void DisposeReturnsWhileTasksStayScheduled()
        {
            var schedule = new WeeklySchedule(null, null, DateTime.Now.AddHours(1).TimeOfDay, null, 0, true);
            schedule.Days[(int)DateTime.Now.AddHours(1).DayOfWeek] = true;
            using (var executor = new Executor(2, 10, true))
            {
                IScheduler scheduler = new Scheduler(4, executor);
                scheduler.AddTask(new Job(), new List<ISchedule> { schedule });
                scheduler.Start();

                var dispose = System.Threading.Tasks.Task.Run(() => scheduler.Dispose());
                Assert.True(dispose.Wait(5000));
            }
        }
    }
}
