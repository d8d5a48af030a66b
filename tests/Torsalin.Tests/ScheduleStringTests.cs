using System;
using System.Collections.Generic;
using Torsalin.Common.Scheduling;
using Xunit;

namespace Torsalin.Tests
{
    public class ScheduleStringTests
    {
        private class Job : Torsalin.Common.Threading.IRunnable
        {
            public string Name { get { return "job"; } }
            public Torsalin.Common.Threading.TaskState State { get; set; }
            public DateTime PooledTime { get; set; }
            public void Run() { }
        }

        [Fact]
        public void WeeklyStringRoundTrips()
        {
            var schedule = new WeeklySchedule(new DateTime(2020, 1, 1), null, new TimeSpan(8, 30, 0), null, 60, true);
            schedule.Days[1] = true; // Monday
            schedule.Days[5] = true; // Friday

            string text = ScheduleParser.ToString(schedule);
            Assert.Equal("Weekly;2020.01.01;;08:30;;60;Active;22", text);

            var parsed = (WeeklySchedule)ScheduleParser.ToSchedule(text)[0];
            Assert.True(parsed.Active);
            Assert.Equal(new DateTime(2020, 1, 1), parsed.StartDate);
            Assert.Equal(new TimeSpan(8, 30, 0), parsed.StartTime);
            Assert.Equal(60u, parsed.Interval);
            Assert.True((bool)parsed.Days[1]);
            Assert.True((bool)parsed.Days[5]);
            Assert.False((bool)parsed.Days[0]);
            Assert.Equal(text, parsed.ToString());
        }

        [Fact]
        public void NamedBlocksGiveOneScheduleEach()
        {
            // the form the ISDM import schedule control writes
            var schedules = ScheduleParser.ToSchedule("{Weekly; Days='1,3'; StartTime='09:00:00'}; {Weekly; Days='1,3'; StartTime='18:30:00'}");

            Assert.Equal(2, schedules.Count);
            var second = (WeeklySchedule)schedules[1];
            Assert.Equal(new TimeSpan(18, 30, 0), second.StartTime);
            Assert.True((bool)second.Days[3]);
            Assert.False((bool)second.Days[2]);
        }

        [Fact]
        public void WeeklyNextExecutionIsNextFlaggedDayAtStartTime()
        {
            var schedule = (WeeklySchedule)ScheduleParser.ToSchedule("{Weekly; Days='1'; StartTime='09:00:00'}")[0];

            // 2024-01-01 is a Monday
            Assert.Equal(new DateTime(2024, 1, 1, 9, 0, 0), schedule.NextExecution(new DateTime(2024, 1, 1, 7, 0, 0)));
            Assert.Equal(new DateTime(2024, 1, 8, 9, 0, 0), schedule.NextExecution(new DateTime(2024, 1, 1, 10, 0, 0)));
        }

        [Fact]
        public void ScheduledTaskTakesEarliestRunAndOnStartIsDueAtOnce()
        {
            var weekly = (WeeklySchedule)ScheduleParser.ToSchedule("{Weekly; Days='2'; StartTime='06:00:00'}")[0];
            var onStart = ScheduleParser.ToSchedule("OnStart;;;;;0;Active")[0];
            Assert.IsType<OnStartSchedule>(onStart);

            var task = new ScheduledTask(new Job(), new List<ISchedule> { weekly });
            task.UpdateNextExecutionTime(new DateTime(2024, 1, 1, 12, 0, 0));
            Assert.Equal(new DateTime(2024, 1, 2, 6, 0, 0), task.NextExecutionTime);

            // OnStart is due at once until the scheduler starts it
            var startTask = new ScheduledTask(new Job(), new List<ISchedule> { onStart });
            startTask.UpdateNextExecutionTime(new DateTime(2024, 1, 1));
            Assert.True(startTask.NextExecutionTime < new DateTime(2024, 1, 1));
        }

        [Fact]
        public void DailyStringIsActiveAndDueAtItsStartTime()
        {
            var daily = ScheduleParser.ToSchedule("Daily;;;08%3A00%3A00;")[0];
            Assert.True(daily.Active);

            var task = new ScheduledTask(new Job(), new List<ISchedule> { daily });
            task.UpdateNextExecutionTime(new DateTime(2024, 1, 1, 7, 0, 0));
            Assert.Equal(new DateTime(2024, 1, 1, 8, 0, 0), task.NextExecutionTime);
        }

        [Fact]
        public void DailyStringKeepsIntervalAndActiveFlag()
        {
            var daily = new DailySchedule(null, null, new TimeSpan(8, 0, 0), null, 60, false);

            var parsed = (DailySchedule)ScheduleParser.ToSchedule(ScheduleParser.ToString(daily))[0];
            Assert.Equal(60u, parsed.Interval);
            Assert.False(parsed.Active);
            Assert.Equal(new TimeSpan(8, 0, 0), parsed.StartTime);
        }

        [Fact]
        public void UnknownTypeGivesNoScheduleAndEmptyTextThrows()
        {
            Assert.Empty(ScheduleParser.ToSchedule("Monthly;1"));
            Assert.Throws<ArgumentException>(() => ScheduleParser.ToSchedule(""));
        }

        [Fact]
        public void WeeklyScheduleThatHasNotStartedRunsOnItsFirstFlaggedDayAtStartTimeAndNotPastItsEnd()
        {
            // starts on Wednesday 2024-01-03, runs on Mondays at 09:00
            var weekly = new WeeklySchedule(new DateTime(2024, 1, 3), null, new TimeSpan(9, 0, 0), null, 0, true);
            weekly.Days[1] = true;

            var task = new ScheduledTask(new Job(), new List<ISchedule> { weekly });
            task.UpdateNextExecutionTime(new DateTime(2024, 1, 1, 7, 0, 0));
            Assert.Equal(new DateTime(2024, 1, 8, 9, 0, 0), task.NextExecutionTime);

            // a daily schedule that has not started runs at its start time
            var daily = new DailySchedule(new DateTime(2024, 1, 3), null, new TimeSpan(8, 0, 0), null, 0, true);
            Assert.Equal(new DateTime(2024, 1, 3, 8, 0, 0), daily.NextExecution(new DateTime(2024, 1, 1, 7, 0, 0)));

            // ends on Wednesday 2024-01-03, runs on Fridays: nothing is left after Tuesday
            var ending = new WeeklySchedule(null, new DateTime(2024, 1, 3), new TimeSpan(9, 0, 0), null, 0, true);
            ending.Days[5] = true;
            Assert.Null(ending.NextExecution(new DateTime(2024, 1, 2, 7, 0, 0)));
        }
    }
}
