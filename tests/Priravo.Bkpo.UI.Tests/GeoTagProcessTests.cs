using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using Data.Gis.Model.BaseObject;
using Priravo.Bkpo.UI.Controls.Photo;
using Xunit;

namespace Priravo.Bkpo.UI.Tests
{
    public class GeoTagProcessTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bkpo-geotag-" + Path.GetRandomFileName());

        public GeoTagProcessTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private string MakePhoto(string name)
        {
            string path = Path.Combine(folder, name);
            using (var bitmap = new Bitmap(32, 24))
            {
                bitmap.Save(path, ImageFormat.Jpeg);
            }
            return path;
        }

        [Fact]
        public void PhotoGetsThePlaceOfTheNearestTrackPointWithinTheInterval()
        {
            // A photo without EXIF has the zero date; the time shift puts it at 10:00:00.
            TimeSpan shift = TimeSpan.FromHours(10);
            var track = new GPSTrack();
            track.TrackPoints.Add(default(DateTime) + shift.Add(TimeSpan.FromSeconds(3)), new GPSPoint(55.5, 37.25, default(DateTime) + shift.Add(TimeSpan.FromSeconds(3))));
            track.TrackPoints.Add(default(DateTime) + shift.Add(TimeSpan.FromMinutes(5)), new GPSPoint(60, 40, default(DateTime) + shift.Add(TimeSpan.FromMinutes(5))));

            string dest = Path.Combine(folder, "out");
            var finished = new ManualResetEvent(false);
            var process = new GeoTagProcess(new List<string> { MakePhoto("a.jpg") }, dest, shift, 10, "Экипаж", false, p => finished.Set())
            {
                Track = track
            };
            process.Start();

            Assert.True(finished.WaitOne(10000));
            Assert.Equal(1, process.CurrentNumberGeoTagPhoto);
            Assert.Equal(1, process.CountGeoTagedPhoto);
            Assert.True(File.Exists(Path.Combine(dest, "a.jpg")));
        }

        [Fact]
        public void PhotoFartherThanTheIntervalFromTheTrackIsNotTagged()
        {
            var track = new GPSTrack();
            track.TrackPoints.Add(default(DateTime).AddMinutes(1), new GPSPoint(55.5, 37.25, default(DateTime).AddMinutes(1)));

            string dest = Path.Combine(folder, "out");
            var finished = new ManualResetEvent(false);
            var process = new GeoTagProcess(new List<string> { MakePhoto("b.jpg") }, dest, TimeSpan.Zero, 30, "Экипаж", false, p => finished.Set())
            {
                Track = track
            };
            process.Start();

            Assert.True(finished.WaitOne(10000));
            Assert.Equal(1, process.CurrentNumberGeoTagPhoto);
            Assert.Equal(0, process.CountGeoTagedPhoto);
            Assert.False(File.Exists(Path.Combine(dest, "b.jpg")));
        }
    }
}
