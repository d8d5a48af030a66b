using System;
using System.Collections.Generic;
using System.Linq;
using Data.Galretia.Model.Old;
using Priravo.Bkpo.Tracking;
using Xunit;

namespace Priravo.Bkpo.Tracking.Tests
{
    public class TrackingFilterTests
    {
        private static gpsPoint Point(string id, double lat, int second)
        {
            return new gpsPoint { id = id, nLat = lat, nLon = 37.0, dDate = new DateTime(2020, 7, 1, 12, 0, 0).AddSeconds(second) };
        }

        [Fact]
        public void TrackKeepsFarPointsDropsJitterAndEndsWithLastPoint()
        {
            var points = new List<gpsPoint>
            {
                Point("start", 55.0, 0),
                Point("jitter", 55.00001, 10),   // about 1 m away: under MinFixDistance
                Point("far", 55.045, 20),        // about 5 km straight on: over MaxFixDistance
                Point("last", 55.0459, 30)       // about 100 m on: kept only as the last point
            };

            List<gpsPoint> kept = new TrackingFilter().FilterPoints(points);

            Assert.Equal(new[] { "start", "far", "last" }, kept.Select(p => p.id).ToArray());
        }

        [Fact]
        public void UnsortedInputStillEndsWithTheLatestPoint()
        {
            var points = new List<gpsPoint>
            {
                Point("last", 55.0459, 30),
                Point("start", 55.0, 0),
                Point("far", 55.045, 20)
            };

            List<gpsPoint> kept = new TrackingFilter().FilterPoints(points);

            Assert.Equal(new[] { "start", "far", "last" }, kept.Select(p => p.id).ToArray());
        }
    }
}
