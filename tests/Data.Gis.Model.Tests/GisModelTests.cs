using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.Gps;
using Data.Gis.Model.Style;
using Data.Gis.Model.Utility;
using Xunit;

namespace Data.Gis.Model.Tests
{
    public class GisModelTests
    {
        private static GPSTrack MakeTrack()
        {
            var start = new DateTime(2024, 6, 1, 12, 0, 0);
            var track = new GPSTrack("t1");
            track.TrackPoints.Add(start, new GPSPoint(55.0, 37.0, start));
            track.TrackPoints.Add(start.AddSeconds(1), new GPSPoint(56.0, 37.0, start.AddSeconds(1)));
            return track;
        }

        [Fact]
        public void OneDegreeOfLatitudeIsAbout111Km()
        {
            GPSTrack track = MakeTrack();

            Assert.InRange(track.Length, 110000, 112500);
            Assert.Equal(new DateTime(2024, 6, 1, 12, 0, 0), ((GPSPoint)track.StartPoint).DateTime);
            Assert.False(track.IsClosed);
            Assert.Equal(37.0, track.GetBoundingBox().Left);
            Assert.Equal(56.0, track.GetBoundingBox().Top);
        }

        [Fact]
        public void ClosedRingIsSimpleAndItsLineStringKeepsThePoints()
        {
            var a = new GPSPoint(0, 0);
            var ring = new DrawLinearRing(new[] { a, new GPSPoint(0, 1), new GPSPoint(1, 1), new GPSPoint(0, 0) });

            Assert.True(ring.IsClosed);
            Assert.True(ring.IsSimple());
            Assert.Same(a, ring.GetLineString().Vertices[0]);
        }

        [Fact]
        public void StyleSaverRoundTripsThroughXml()
        {
            var saver = new StyleSaver { ObjectId = "obj1", Name = "fires", MapControllerType = "MapX", Style = "<s/>" };

            StyleSaver loaded = StyleSaver.StyleSaverCreator(saver.GetXml());

            Assert.Equal("obj1", loaded.ObjectId);
            Assert.Equal("fires", loaded.Name);
            Assert.Equal("MapX", loaded.MapControllerType);
        }

        [Fact]
        public void LineStyleIsSavedAndLoadedAsXml()
        {
            var style = new StyleLine { Width = 3, LineDashStyle = LineDashStyle.Dash };

            StyleLine loaded = style.Obj2XmlStr().XmlStr2Obj<StyleLine>();

            Assert.Equal(3, loaded.Width);
            Assert.Equal(LineDashStyle.Dash, loaded.LineDashStyle);
        }

        [Fact]
        public void SatellitesWithSignalCountAsInView()
        {
            var gsv = new GSV();
            gsv.Satellites.Add(new Satellite { PRN = "01", SNR = 30 });
            gsv.Satellites.Add(new Satellite { PRN = "02", SNR = 0 });

            Assert.Equal(1, gsv.GetSatelliteInViewCount());
            Assert.Equal(0, gsv.GetSatelliteByPRN("02").SNR);
            Assert.Null(gsv.GetSatelliteByPRN("03"));
        }

        [Fact]
        public void LayersMakeRoomAndCloseGapsInDrawOrder()
        {
            var layers = new Data.Gis.Model.Layer.LayerCollection();
            layers.AddLayer("base", 0, Data.Gis.Model.MapController.LayerType.Static);
            layers.AddLayer("fires", 1, Data.Gis.Model.MapController.LayerType.User);
            layers.AddLayer("tracks", 0, Data.Gis.Model.MapController.LayerType.User);

            Assert.Equal(new[] { 1, 2, 0 }, layers.Layers.Select(l => l.Order));

            layers.RemoveLayer("tracks");
            layers.GetLayer("fires").Geometries.Add(new GPSPoint("p1", null, 55, 37));

            Assert.Equal(new[] { 0, 1 }, layers.Layers.Select(l => l.Order));
            Assert.Equal(55, layers.GetLayer(1).Extent.Top);
        }

        [Fact]
        public void IsdmFireReadsCoordinatesInAnEnglishCulture()
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml("<fire fire_reg_num='12' dt_last='2024-06-01' lx_id='' dt_reg='2024-05-30' dt_liq='' lat='55.75' lon='37.61' />");

            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            ISDMFire fire;
            try { fire = new ISDMFire("f1", doc.DocumentElement.Attributes, "t", "T", false, ProductType.Priravo, null); }
            finally { Thread.CurrentThread.CurrentCulture = old; }

            Assert.Equal(55.75, fire.Point.Latitude, 6);
            Assert.Equal(37.61, fire.Point.Longitude, 6);
        }

        [Fact]
        public void StyleSetKeepsLineWidthSelectionChangeThroughXml()
        {
            var style = new StyleSet { LineWidthSelectionChange = 2 };

            StyleSet read = style.Obj2XmlStr().XmlStr2Obj<StyleSet>();

            Assert.Equal(2f, read.LineWidthSelectionChange);
        }

        [Fact]
        public void TrackPlayerReplaysUpToTheLastPoint()
        {
            var start = new DateTime(2024, 6, 1, 12, 0, 0);
            var line = new DrawLine("l1", new[] { new GPSPoint(55, 37, start), new GPSPoint(55.001, 37.001, start.AddSeconds(2)) });
            line.Style = new StyleSet();
            var key = new GPSPoint(0, 0);
            var moved = new List<GPSPoint>();
            var done = new ManualResetEventSlim();

            using (var player = new TrackPlayer(new Dictionary<GPSPoint, DrawLine> { { key, line } }, TrackPlayerAcceleration.x60))
            {
                player.OnNeedMove += p => { lock (moved) moved.Add(p); if (p.DateTime == start.AddSeconds(2)) done.Set(); };
                player.Play();
                Assert.True(done.Wait(5000));
                player.Stop();
                Assert.Equal(2, player.TracksForPlay[key].Points.Count);
                Assert.Equal(start, player.CurrentDateTime);
            }
        }

        [Fact]
        public void ClonedStyleSetDrawsLikeTheOriginal()
        {
            var style = new StyleSet();
            style.PointStyle.Radius = 5;
            style.PointStyle.RotateVector = 30;
            style.PointStyle.Enabled = false;
            style.PolygonStyle.Enabled = false;
            style.Label.Enabled = false;

            var copy = (StyleSet)style.Clone();

            Assert.Equal(5, copy.PointStyle.Radius);
            Assert.Equal(30, copy.PointStyle.RotateVector);
            Assert.False(copy.PointStyle.Enabled);
            Assert.False(copy.PolygonStyle.Enabled);
            Assert.False(copy.Label.Enabled);
        }
    }
}
