using System;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Priravo.Calculation.Services;
using Xunit;

namespace Priravo.Calculation.Tests
{
    /// <summary>
    /// The ISDM weather provider against a local server that answers every request with the same day.
    /// </summary>
    public class IsdmWeatherDataProviderTests
    {
        private static readonly DateTime When = new DateTime(2024, 7, 1, 14, 0, 0);

        private static T Ask<T>(string rows, Func<IsdmWeatherDataProvider, T> ask)
        {
            var listener = new HttpListener();
            int port = new Random().Next(20000, 40000);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/meteo/");
            listener.Start();
            var server = Task.Run(() =>
            {
                var body = System.Text.Encoding.UTF8.GetBytes("<result>" + rows + "</result>");
                while (listener.IsListening)
                {
                    try
                    {
                        var ctx = listener.GetContext();
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                        ctx.Response.Close();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            });
            try
            {
                return ask(new IsdmWeatherDataProvider("http://127.0.0.1:" + port + "/meteo/"));
            }
            finally
            {
                listener.Stop();
            }
        }

        private static string Row(string time, string station, string temperature, string wind, string angle)
        {
            return "<meteodata DataTimeValue=\"2024-07-01T" + time + "\" OSN=\"" + station + "\" TemperalureAir=\"" + temperature +
                   "\" DewpointTamperalure=\"9\" Precipitation=\"0\" WindSpeed=\"" + wind + "\" WindDirection=\"" + angle + "\" />";
        }

        [Fact]
        public void TemperatureIsTheRequestedHourThoughEarlierHoursAreInTheWindow()
        {
            string rows = Row("12:00:00", "27612", "15", "1", "0") + Row("13:00:00", "27612", "17", "1", "0") + Row("14:00:00", "27612", "23", "1", "0");

            Assert.Equal(23, Ask(rows, p => p.GetTemperature(When, "ter", "27612")));
        }

        [Fact]
        public void DotDecimalReadingsAreReadUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            try
            {
                Assert.Equal(19.5, Ask(Row("14:00:00", "27612", "19.5", "1", "0"), p => p.GetTemperature(When, "ter", "27612")));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void WindSpeedAndAngleAreTheRequestedStationsHour()
        {
            string rows = Row("10:00:00", "27612", "19", "2", "90") + Row("14:00:00", "26781", "19", "7", "0") + Row("14:00:00", "27612", "19", "3", "180");

            Assert.Equal(3, Ask(rows, p => p.GetWindSpeed(When, "ter", "27612")));
            Assert.Equal(180, Ask(rows, p => p.GetWindAngle(When, "ter", "27612")));
        }
    }
}
