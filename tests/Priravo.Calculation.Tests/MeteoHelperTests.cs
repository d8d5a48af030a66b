using Data.Galretia.Model.Old;
using Xunit;

namespace Priravo.Calculation.Tests
{
    /// <summary>
    /// The weather card's automatic fire danger classes (MeteoCardViewModel calls these on save).
    /// </summary>
    public class MeteoHelperTests
    {
        [Fact]
        public void NesterovClassIsDryOnlyWithSpreadAndLittleRain()
        {
            // spread 5 > 2, rain 0.5 <= 1: dry (0); after a class of 2 or more it is raised to 1
            Assert.Equal(0, MeteoHelper.KppoNesterov(0.5m, 20, 15, 0));
            Assert.Equal(1, MeteoHelper.KppoNesterov(0.5m, 20, 15, 3));
            // rain over 1 mm or a small spread: wet (3)
            Assert.Equal(3, MeteoHelper.KppoNesterov(2m, 20, 15, 0));
            Assert.Equal(3, MeteoHelper.KppoNesterov(0m, 20, 19, 0));
        }

        [Fact]
        public void Pv1ClassTakesThePreviousDaysSpread()
        {
            // the previous day's temperature/dew point decide, today's rain still counts
            Assert.Equal(0, MeteoHelper.KppoPv1(0m, 25, 10, null));
            Assert.Equal(3, MeteoHelper.KppoPv1(0m, 10, 9, null));
            Assert.Equal(1, MeteoHelper.KppoPv1(0m, 25, 10, 2m));
        }

        [Fact]
        public void DangerIndexIsTheScaleValueOfTheClass()
        {
            var scale = new Meteoscale { KPO1 = 1, KPO2 = 2, KPO3 = 4, KPO4 = 5 };

            Assert.Equal(1, MeteoHelper.Kpo(scale, 0m));
            Assert.Equal(5, MeteoHelper.Kpo(scale, 3m));
            Assert.Null(MeteoHelper.Kpo(scale, 7m));
            Assert.Null(MeteoHelper.Kpo(null, 1m));
            Assert.Null(MeteoHelper.Kpo(scale, null));
        }

        [Fact]
        public void AverageClassWithoutMeteoscalesIsTheMethodsClass()
        {
            var day = new System.DateTime(2024, 7, 1);
            var records = new System.Collections.Generic.List<Meteo> { new Meteo { Date = day, Precipitation = 2m, Temperature = 20, DewPoint = 15 } };

            // Nesterov: over 1 mm of rain is wet (3); with no records the class is 2
            Assert.Equal(3, records.GetAvgKpo(null, false, 3, day));
            Assert.Equal(2, new System.Collections.Generic.List<Meteo>().GetAvgKpo(null, false, 3, day));
        }
    }
}
