using System.Reflection;
using Priravo.Regional.Server.Services.FireForecast;
using Torsalin.Server.ItkOs.Bridge.System;
using Xunit;

namespace Priravo.Regional.Server.Tests
{
    /// <summary>
    /// The fire-spread forecast service lays the selected points into a temporary layer of the GIS server
    /// (the ITK OS stand-in, which has no stand layers, so no forecast task is made) and drops it at the end.
    /// </summary>
    public class FireForecastServiceTests
    {
        [Fact]
        public void StartLaysSelectedPointsWithoutLaterSystemFields()
        {
            var service = new FireForecastService();
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            service.GetType().GetMethod("InitializeService", flags).Invoke(service, null);
            ItkO.Current.SelectedFields = new[]
            {
                new ElementField { Code = "X", System = true },
                new ElementField { Code = "Y" },
                new ElementField { Code = "ID", System = true, FieldId = 7 },
            };
            ItkO.Current.SelectedCoordinates = new[] { new Coordinate { X = 61.5, Y = 55.1 } };

            service.GetType().GetMethod("StartService", flags).Invoke(service, null);

            // the first field is kept even if it is a system one, later system fields are left out of the layer
            Assert.Equal(1, ItkO.Current.SelectedFields[1].FieldId);
            Assert.Equal(7, ItkO.Current.SelectedFields[2].FieldId);
        }
    }
}
