using System;
using System.Collections.Generic;
using Data.Gis.Model.GeoObject.Converters.WellKnownText;
using Data.Gis.Model.GeoObject.Geometries;
using Priravo.Calculation.Model;
using Priravo.Calculation.Services;
using Xunit;

namespace Priravo.Calculation.Tests
{
    public class CalculationTests
    {
        [Fact]
        public void ManualWeatherIsWhatTheForecastReads()
        {
            IWeatherDataProvider weather = new DefaultWhetherDataProvider
            {
                LastTemperature = 25, LastDewpoint = 8, LastWindSpeed = 4, LastWindAngle = 270
            };
            DateTime when = new DateTime(2024, 7, 1, 14, 0, 0);

            Assert.Equal(25, weather.GetTemperature(when, "ter", "st"));
            Assert.Equal(8, weather.GetDewpoint(when, "ter", "st"));
            Assert.Equal(4, weather.GetWindSpeed(when.AddDays(1), null, null));
            Assert.Equal(270, weather.GetWindAngle(when, "ter", "st"));
            Assert.Equal(0, weather.GetPrecipitation(when, "ter", "st"));
        }

        [Fact]
        public void IsdmProviderReadsTheStationHourFromTheServer()
        {
            var listener = new System.Net.HttpListener();
            int port = new Random().Next(20000, 40000);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/meteo/");
            listener.Start();
            string query = null;
            var server = System.Threading.Tasks.Task.Run(() =>
            {
                var ctx = listener.GetContext();
                query = ctx.Request.Url.Query;
                var body = System.Text.Encoding.UTF8.GetBytes(
                    "<result>" +
                    "<meteodata DataTimeValue=\"2024-07-01T10:00:00\" OSN=\"27612\" TemperalureAir=\"19\" DewpointTamperalure=\"9\" Precipitation=\"0\" WindSpeed=\"2\" WindDirection=\"90\" />" +
                    "<meteodata DataTimeValue=\"2024-07-01T14:00:00\" OSN=\"27612\" TemperalureAir=\"23\" DewpointTamperalure=\"11\" Precipitation=\"0\" WindSpeed=\"3\" WindDirection=\"180\" />" +
                    "</result>");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            });
            try
            {
                var provider = new IsdmWeatherDataProvider("http://127.0.0.1:" + port + "/meteo/");
                DateTime when = new DateTime(2024, 7, 1, 14, 0, 0);

                Assert.Equal(23, provider.GetTemperature(when, "ter", "27612"));
                Assert.Equal(11, provider.GetDewpoint(when, "ter", "27612")); // read from the cached day, no second request
                server.Wait(5000);
                Assert.Contains("USERNAME=ter", query);
                Assert.Contains("FL=3", query); // July is inside the fire season
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void ForestAreaContainsOnlyPointsInsideItsOutline()
        {
            var area = new ApportionmentClass
            {
                Id = "q1",
                Polygon = (Polygon)GeometryFromWKT.Parse("POLYGON ((30 50, 32 50, 32 51, 31 52, 30 51, 30 50))"),
                Composition = new Dictionary<string, int> { { "С", 7 }, { "Б", 3 } }
            };

            Assert.True(area.IsGood());
            Assert.True(area.Contains(new Point(31, 51)));
            Assert.False(area.Contains(new Point(31.9, 51.9))); // inside the box, outside the outline
            Assert.False(area.Contains(new Point(29, 50.5)));
            Assert.Equal(new BoundingBox(30, 50, 32, 52), area.BoundingBox);
        }

        [Fact]
        public void AreaWithoutSpeciesMixIsSkipped()
        {
            var area = new ApportionmentClass { Polygon = (Polygon)GeometryFromWKT.Parse("POLYGON ((0 0, 1 0, 1 1, 0 0))") };

            Assert.False(area.IsGood());
            Assert.False(new ApportionmentClass().IsGood());
        }

        [Fact]
        public void ForecastCardTaxationFillsDefaultsOnlyWhenAsked()
        {
            Assert.Equal(DefaultTaxationDescription.GetDefaultCompleteness(), new DefaultTaxationDescription(true).Completeness);
            Assert.Null(new DefaultTaxationDescription().Completeness);
        }

        [Fact]
        public void FuelTakesItsClassFromTheNumber()
        {
            var pine = new Firewood("Сосна", null, 2);
            var composition = new FirewoodComposition();
            composition.Composition.Add(pine, 10);

            Assert.Equal(FireClass.II, pine.KPO);
            Assert.Equal("II", pine.ShortName);
            Assert.False(string.IsNullOrEmpty(composition.Id));
            Assert.Equal(10, composition.Composition[pine]);
        }
    }
}
