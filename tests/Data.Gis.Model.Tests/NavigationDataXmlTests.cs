using System;
using Data.Gis.Model.Gps;
using Xunit;

namespace Data.Gis.Model.Tests
{
    public class NavigationDataXmlTests
    {
        /// <summary>
        /// The tracking worker sends a fix to the client as NavigationData.GetXml(); with GGA data the
        /// fix quality is written and read back by its contract name.
        /// </summary>
        [Fact]
        public void NavigationDataWithGgaFixGoesToXmlAndBack()
        {
            var data = new NavigationData
            {
                GgaData = new GGA { TimeOfFix = new DateTime(2024, 6, 1, 12, 35, 19), FixQuality = FixQualityEnum.GPSFix, NoOfSats = 8, Position = new Coordinate { Latitude = 55.75, Longitude = 37.61 } },
                RmcData = new RMC { TimeOfFix = new DateTime(2024, 6, 1, 12, 35, 19), Status = StatusEnum.Valid, Position = new Coordinate { Latitude = 55.75, Longitude = 37.61 } }
            };

            var back = NavigationData.CreateNavigationData(data.GetXml());

            Assert.Equal(FixQualityEnum.GPSFix, back.GgaData.FixQuality);
            Assert.Equal(8, back.GgaData.NoOfSats);
            Assert.Equal(55.75, back.RmcData.Position.Latitude);
        }
    }
}
