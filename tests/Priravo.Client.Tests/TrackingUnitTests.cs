using System;
using System.Collections.Generic;
using System.Linq;
using Data.Galretia.Model.Old;
using Priravo.Client.Model;
using Xunit;

namespace Priravo.Client.Tests
{
    /// <summary>
    /// A flight's track as the map drawer and the track list build it from the server's points.
    /// </summary>
    public class TrackingUnitTests
    {
        private static gpsPoint Pnt(int minute, string ev = null)
        {
            var p = new gpsPoint { id = "p" + minute, cAbonentID = "ab1", nLat = 55 + minute / 1000.0, nLon = 37, dDate = new DateTime(2024, 7, 1, 10, minute, 0), lGpsAct = true };
            if (ev != null)
                p.gpsEvent.Add(new gpsEvent { id = "e" + minute, cSensorGraphId = ev, cGpsPointId = p.id });
            return p;
        }

        [Fact]
        public void FlyAreasRunFromAreaStartToAreaStopAndAnOpenOneIsCurrent()
        {
            var abonent = new DrawAbonent(new C_Abonent { id = "ab1", cName = "Борт 1" });
            var pnts = new List<gpsPoint> { Pnt(0), Pnt(1, "AreaStart"), Pnt(2), Pnt(3, "AreaStop"), Pnt(4), Pnt(5, "AreaStart"), Pnt(6) };

            var unit = new TrackingUnit(pnts, abonent);

            Assert.Equal(7, unit.Track.TrackPoints.Count);
            Assert.Equal(3, unit.Events.Count);
            Assert.Equal(2, unit.Areas.Count);
            Assert.Equal(new[] { 1, 2, 3 }, unit.Areas[0].TrackFlyArea.TrackPoints.Keys.Select(k => k.Minute));
            Assert.Equal("e3", unit.Areas[0].EndEvent.ID);
            Assert.Same(unit.Areas[1], unit.CurrentFlyArea);
            Assert.Equal(new[] { 5, 6 }, unit.CurrentFlyArea.TrackFlyArea.TrackPoints.Keys.Select(k => k.Minute));

            // a repeated fix (same time) is not stored twice
            Assert.Same(unit.Track.TrackPoints.Values.Last(), unit.AddPoint(Pnt(6), abonent.Abonent));
            Assert.Equal(7, unit.Points.Count);
        }
    }
}
