using Data.Galretia.Model.Old;
using Priravo.Common.Model.Adjustments;
using Priravo.Common.ViewModel;
using Torsalin.Enums;
using Xunit;

namespace Priravo.Common.Tests
{
    public class FireViewModelTests
    {
        // The server's reports build fire view models under Mono, where WPF is missing: the type must load without it.
        [Fact]
        public void ReportNumberFollowsTheChosenFireNumberFormat()
        {
            var fire = new Fires { nNumber = 34, nNumberLes = 12 };

            Assert.Equal("12 (34)", new FireViewModel(fire, CoordinatesFormatEnum.DecimalForm, FireNumberOutput.LesvoAndAviaBase).ToString());
            Assert.Equal("34 (12)", new FireViewModel(fire, CoordinatesFormatEnum.DecimalForm, FireNumberOutput.AviaBaseAndLesvo).reportNumber);
            Assert.Equal("12", new FireViewModel(fire).reportNumber);
        }

        [Fact]
        public void FilterWithNoMatchingFireGivesAnEmptyList()
        {
            var fires = new[] { new FireViewModel(new Fires { nNumber = 1 }) };

            Assert.Empty(fires.SelectFiresActiveForDate(new System.DateTime(2020, 7, 1)));
        }

        // liquidated on a date: the fire's last report up to that date is in state 7
        [Fact]
        public void LiquidatedForDateTakesTheLastReportUpToThatDate()
        {
            var fire = new Fires { nNumber = 1 };
            fire.Dinamika.Add(new Dinamika { tDateTime = new System.DateTime(2020, 7, 1), kod = 1m });
            fire.Dinamika.Add(new Dinamika { tDateTime = new System.DateTime(2020, 7, 5), kod = 7m });
            var fires = new[] { new FireViewModel(fire) };

            Assert.Empty(fires.SelectFiresLikvidForDate(new System.DateTime(2020, 7, 3)));
            Assert.Single(fires.SelectFiresLikvidForDate(new System.DateTime(2020, 7, 6)));
        }
    }
}
