using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Services.Converters;
using ImageConverter = Data.Gis.Services.Converters.ImageConverter;
using Data.Gis.Services.Converters.Kml;
using Data.Gis.Services.Filters;
using Data.Gis.Services.Packager;
using Xunit;

namespace Data.Gis.Services.Tests
{
    public class ConverterTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "gis-services-" + Guid.NewGuid().ToString("N"));

        public ConverterTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private static GPSTrack MakeTrack()
        {
            var start = new DateTime(2024, 6, 1, 12, 0, 0, DateTimeKind.Utc);
            var track = new GPSTrack("t1");
            for (int i = 0; i < 3; i++)
            {
                var p = new GPSPoint(55.0 + i * 0.01, 37.0 + i * 0.02, start.AddSeconds(10 * i)) { Altitude = 100 + i };
                track.TrackPoints.Add(p.DateTime, p);
            }
            return track;
        }

        [Fact]
        public void GpxExportThenImportGivesTheSameTrack()
        {
            string path = Path.Combine(_dir, "track.gpx");
            GPX.TracksToGpx(MakeTrack(), path, Color.Red);

            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU"); // the importer reads numbers with a decimal comma
            List<GPSTrack> tracks;
            try { tracks = GPX.GpxToTracks(path); }
            finally { Thread.CurrentThread.CurrentCulture = old; }

            GPSPoint[] pts = tracks.Single().TrackPoints.Values.ToArray();
            Assert.Equal(3, pts.Length);
            Assert.Equal(55.02, pts[2].Latitude, 6);
            Assert.Equal(37.04, pts[2].Longitude, 6);
            Assert.Equal(102, pts[2].Altitude);
        }

        [Fact]
        public void GpxImportReadsDecimalPointsInAnEnglishCulture()
        {
            string path = Path.Combine(_dir, "track-en.gpx");
            GPX.TracksToGpx(MakeTrack(), path, Color.Red);

            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            List<GPSTrack> tracks;
            try { tracks = GPX.GpxToTracks(path); }
            finally { Thread.CurrentThread.CurrentCulture = old; }

            GPSPoint last = tracks.Single().TrackPoints.Values.Last();
            Assert.Equal(55.02, last.Latitude, 6);
            Assert.Equal(37.04, last.Longitude, 6);
        }

        [Fact]
        public void KmlLineKeepsTheGivenColour()
        {
            string kml = KmlToGpsTrack.PointsToXmlString(MakeTrack().TrackPoints.Values.ToList(), Color.Red);

            Assert.Contains("ff0000ff", kml); // KML colours are aabbggrr
            Assert.DoesNotContain("ffff0000", kml);
        }

        [Fact]
        public void ShpTrackExportIsReadBackWithItsName()
        {
            string path = Path.Combine(_dir, "tracks.shp");
            var attrs = new System.Data.DataTable();
            attrs.Columns.Add("Name", typeof(string));
            attrs.Rows.Add("Borodino");
            new SHP().SaveGpsTrackToShapeFile(new List<GPSTrack> { MakeTrack() }, attrs, path);

            Assert.True(File.Exists(Path.ChangeExtension(path, ".shx")) && File.Exists(Path.ChangeExtension(path, ".dbf")));
            GPSTrack read = new SHP().ReadGpsTrackFromShapeFile(path).Single();
            Assert.Equal("Borodino", read.Name);
            GPSPoint[] pts = read.TrackPoints.Values.ToArray();
            Assert.Equal(3, pts.Length);
            Assert.Equal(55.02, pts[2].Latitude, 6);
            Assert.Equal(37.04, pts[2].Longitude, 6);
        }

        [Fact]
        public void ShpPointsAreReadBackByHeaderShapeType()
        {
            string path = Path.Combine(_dir, "points.shp");
            var p = new GPSPoint(56.5, 38.25);
            p.NamedProperties.Add(new KeyValuePair<string, object>("kind", "fire"));
            new SHP().SavePointsToShapeFile(new List<GPSPoint> { p, new GPSPoint(57, 39) }, path);

            var geoms = new SHP().ReadGeometriesFromShapeZipShape(path).Cast<GPSPoint>().ToList();
            Assert.Equal(2, geoms.Count);
            Assert.Equal(56.5, geoms[0].Latitude, 6);
            Assert.Equal(38.25, geoms[0].Longitude, 6);
        }

        [Fact]
        public void QuickMapListSurvivesSavingAndMergeKeepsTheLaterOpening()
        {
            var saver = new Data.Gis.Services.Controllers.QuickMapSaver();
            saver.AddPathToTable(@"C:\maps\region.gst", "Region");
            byte[] saved = saver.SaveBytes();

            var restored = new Data.Gis.Services.Controllers.QuickMapSaver();
            restored.Initialize(saved, false);
            Assert.Equal("Region", restored.QMaps[@"C:\maps\region.gst"].Name);

            var later = new Data.Gis.Services.Controllers.QuickMapSaver();
            later.AddPathToTable(@"C:\maps\region.gst", "Renamed");
            later.Initialize(saved, true); // the older saved opening does not replace the newer one
            Assert.Equal("Renamed", later.QMaps[@"C:\maps\region.gst"].Name);
        }

        [Fact]
        public void KmlExportIsReadBackAsTrackAndGeometries()
        {
            GPSTrack track = MakeTrack();
            string path = Path.Combine(_dir, "points.kml");
            File.WriteAllText(path, KmlToGpsTrack.PointsToXmlString(track.TrackPoints.Values.ToList(), Color.Blue));

            var reader = new KmlFileReader();
            GPSTrack read = reader.ReadTrackFromKmlKmzFile(path);
            List<Geometry> geometries = reader.ReadGeometriesFromKmlFile(path);

            Assert.Equal(new[] { 55.0, 55.01, 55.02 }, read.TrackPoints.Values.Select(p => Math.Round(p.Latitude, 6)));
            var line = Assert.IsType<DrawLine>(geometries.Single());
            Assert.Equal(37.04, line.Points[2].Longitude, 6);
        }

        [Fact]
        public void KmlPolygonIsReadAsDrawPolygon()
        {
            var ring = new List<GPSPoint> { new GPSPoint(1, 2), new GPSPoint(1, 3), new GPSPoint(2, 3), new GPSPoint(1, 2) };
            string path = Path.Combine(_dir, "polygon.kml");
            File.WriteAllText(path, KmlToGpsTrack.PointsToPolygonXmlString(ring, Color.Green));

            var polygon = Assert.IsType<DrawPolygon>(new KmlFileReader().ReadGeometriesFromKmlFile(path).Single());

            Assert.Equal(4, polygon.ExteriorRing.Points.Count);
            Assert.Equal(3, polygon.ExteriorRing.Points[1].Longitude);
        }

        [Fact]
        public void ZalaFlightPlanRoundTrip()
        {
            var plan = new[] { new GPSPoint(55.12345, 37.54321), new GPSPoint(56, 38) };

            string text = ZalaFlightPlanConverter.ConvertToString(plan);
            var points = ZalaFlightPlanConverter.ConvertToPoints(text.Replace(Environment.NewLine, "\r\n"));

            Assert.StartsWith("PG(", text);
            Assert.Equal(2, points.Count);
            Assert.Equal(55.12345, points[0].Latitude, 5);
            Assert.Equal(2, points[1].Number);
        }

        [Fact]
        public void GpsFilterDropsJumpsAndStandingPoints()
        {
            var t = new DateTime(2024, 6, 1, 12, 0, 0);
            GPSFilter.LastPoint = null;

            Assert.True(GPSFilter.CheckDropPoint(new GPSPoint(55, 37, t), 200, 10));
            Assert.False(GPSFilter.CheckDropPoint(new GPSPoint(55.00001, 37, t.AddSeconds(10)), 200, 10)); // about 1 m
            Assert.False(GPSFilter.CheckDropPoint(new GPSPoint(56, 37, t.AddSeconds(20)), 200, 10));      // 111 km in 20 s
            Assert.True(GPSFilter.CheckDropPoint(new GPSPoint(55.001, 37, t.AddSeconds(30)), 200, 10));   // 111 m in 30 s
            Assert.False(GPSFilter.CheckDropPoint(new GPSPoint(0, 37, t.AddSeconds(40)), 200, 10));
        }

        [Fact]
        public void NewPackagerPacketDecodesToTheSamePoints()
        {
            GPSTrack track = MakeTrack();

            List<byte[]> packets = NewPackager.PackTrack(track.TrackPoints, new List<GPSEventBase>(), 1000);
            SortedDictionary<DateTime, GPSPoint> points;
            GPSEventCollection events;
            // the receiver drops the four routing bytes in front of the head byte
            Assert.True(NewPackager.DecodeNaviPacket(packets.Single().Skip(4).ToArray(), out points, out events));

            Assert.Equal(3, points.Count);
            Assert.Equal(55.02, points.Values.Last().Latitude, 4);
            Assert.Equal(37.04, points.Values.Last().Longitude, 4);
            Assert.Equal(track.TrackPoints.Keys.Last(), points.Keys.Last());
        }

        [Fact]
        public void VipPackagerBlockIsParsedBack()
        {
            GPSTrack track = MakeTrack();
            int route = 7, block = 1;

            List<byte[]> blocks = new VIPPackager().PackTrack(track.TrackPoints, 10, 256, ref route, ref block);
            var parsed = new ParsedGPSPackage(blocks.First());
            List<GPSPoint> points = parsed.GetPoints().Where(p => p != null).ToList();

            Assert.Equal(7, parsed.RouteNumber);
            // the packet type is the section marker, whatever the route number
            Assert.True(parsed.ParserPackadge());
            Assert.Equal(104, parsed.PID);
            Assert.Equal(55.0, points.First().Latitude, 3);
            Assert.Equal(37.04, points.Last().Longitude, 3);
        }

        [Fact]
        public void IconIsConvertedToA16ColourBmp()
        {
            string src = Path.Combine(_dir, "in.png"), dst = Path.Combine(_dir, "out.bmp"), bad = Path.Combine(_dir, "bad.png");
            using (var bmp = new Bitmap(32, 32))
            {
                bmp.SetPixel(1, 1, Color.Red);
                bmp.Save(src, System.Drawing.Imaging.ImageFormat.Png);
            }
            using (var bmp = new Bitmap(16, 16))
                bmp.Save(bad, System.Drawing.Imaging.ImageFormat.Png);

            ImageConverter.ConvertTo8bBMP(src, dst);

            using (var result = new Bitmap(dst))
            {
                Assert.Equal(System.Drawing.Imaging.PixelFormat.Format4bppIndexed, result.PixelFormat);
                Assert.Equal(32, result.Width);
            }
            Assert.Throws<InvalidDataException>(() => ImageConverter.ConvertTo8bBMP(bad, dst));
        }

        [Fact]
        public void PointExportWritesCsvAndAnExcelWorkbook()
        {
            var points = MakeTrack().TrackPoints.Values.ToList();
            points[1].Reliability = true;
            var manager = new PointExportManager();

            string csv = manager.ExportPointAndSave(points, ExportFomat.Csv, Path.Combine(_dir, "points"));
            string[] lines = File.ReadAllLines(csv, System.Text.Encoding.Default);
            Assert.Equal(4, lines.Length);
            Assert.Equal("01.06.2024 12:00:10;55,01;37,02;0;0;101;1;", lines[2]);

            Torsalin.ReferenceCollector.RC.Register<Torsalin.Common.Reporting.IExcelManager>(new Torsalin.Common.Reporting.ExcelManager());
            string xlsx = manager.ExportPointAndSave(points, ExportFomat.Excel, Path.Combine(_dir, "points"));
            using (var zip = System.IO.Packaging.Package.Open(xlsx, FileMode.Open, FileAccess.Read))
                Assert.True(zip.PartExists(new Uri("/xl/workbook.xml", UriKind.Relative)));
        }
    }
}
