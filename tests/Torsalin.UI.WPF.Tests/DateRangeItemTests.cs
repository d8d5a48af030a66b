using System;
using Torsalin.MetaData.Configuration.UI.Enums;
using Torsalin.UI.WPF.Controls.ComboDateRange.Model;
using Xunit;

namespace Torsalin.UI.WPF.Tests
{
    public class DateRangeItemTests
    {
        private static DateTime Begin(SelectedIntervalEnum interval, DateTime now)
        {
            var item = new ComboDateRangeItem { Interval = interval };
            return item.DateValidatorTo(item.DateValidatorFrom(now));
        }

        [Fact]
        public void PresetBeginsAtTheStartOfItsIntervalBeforeNow()
        {
            var now = new DateTime(2026, 8, 13, 9, 10, 0); // a Thursday
            Assert.Equal(new DateTime(2026, 8, 10), Begin(SelectedIntervalEnum.CurrentWeek, now));
            Assert.Equal(new DateTime(2026, 7, 1), Begin(SelectedIntervalEnum.CurrentQuarterYear, now));
            Assert.Equal(new DateTime(2025, 1, 1), Begin(SelectedIntervalEnum.PreviousYear, now));
            Assert.Equal(now.AddHours(-4), Begin(SelectedIntervalEnum.FourHours, now));
            Assert.Equal(now, Begin(SelectedIntervalEnum.DateRange, now));
        }

        [Fact]
        public void SundayBelongsToTheWeekThatBeganOnMonday()
        {
            Assert.Equal(new DateTime(2026, 8, 10), Begin(SelectedIntervalEnum.CurrentWeek, new DateTime(2026, 8, 16, 23, 0, 0)));
        }
    }
}
