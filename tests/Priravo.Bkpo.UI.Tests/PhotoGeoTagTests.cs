using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Priravo.Bkpo.UI.Controls.Photo;
using Priravo.Bkpo.UI.Logic;
using Torsalin.Common.Querying;
using Xunit;

namespace Priravo.Bkpo.UI.Tests
{
    public class PhotoGeoTagTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bkpo-photo-" + Path.GetRandomFileName());

        public PhotoGeoTagTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private string MakePhoto()
        {
            string path = Path.Combine(folder, "photo.jpg");
            using (var bitmap = new Bitmap(64, 48))
            {
                using (var g = Graphics.FromImage(bitmap)) g.Clear(Color.ForestGreen);
                bitmap.Save(path, ImageFormat.Jpeg);
            }
            return path;
        }

        [Fact]
        public void GeoTagIsWrittenIntoTheExifOfTheSavedPhoto()
        {
            // libgdiplus under Mono writes no EXIF into the saved file, so the tags are checked in
            // the picture that was saved.
            string tagged = Path.Combine(folder, "tagged.jpg");
            using (var photo = new ImageProperty(MakePhoto()) { Latitude = -61.5, Longitude = 73.25, Author = "Экипаж 2" })
            {
                Assert.True(photo.SaveImageProperties(false, false, tagged));

                Image image = photo.CurrentImage;
                byte[] lat = image.GetPropertyItem(0x0002).Value;
                byte[] lon = image.GetPropertyItem(0x0004).Value;
                Assert.Equal("S\0", System.Text.Encoding.ASCII.GetString(image.GetPropertyItem(0x0001).Value));
                Assert.Equal("E\0", System.Text.Encoding.ASCII.GetString(image.GetPropertyItem(0x0003).Value));
                Assert.Equal(new uint[] { 61, 30, 0 }, new[] { 0, 8, 16 }.Select(i => BitConverter.ToUInt32(lat, i)));
                Assert.Equal(new uint[] { 73, 15, 0 }, new[] { 0, 8, 16 }.Select(i => BitConverter.ToUInt32(lon, i)));
                Assert.Equal("Экипаж 2\0", System.Text.Encoding.UTF8.GetString(image.GetPropertyItem(0x013B).Value));
                Assert.True(File.Exists(tagged));
            }
        }

        [Fact]
        public void PhotoWithoutExifHasNoPlace()
        {
            using (var photo = new ImageProperty(MakePhoto()))
            {
                Assert.Equal(0, photo.Latitude);
                Assert.Equal(0, photo.Longitude);
                Assert.Equal("Неизвестно", photo.Camera);
            }
        }

        [Fact]
        public void PhotoPropertiesAreListedInTheirOrder()
        {
            using (var photo = new ImageProperty(MakePhoto()))
            {
                var names = new PropertySorter().GetProperties(null, photo, null).Cast<PropertyDescriptor>()
                    .Where(p => p.Category == "Файл").Select(p => p.Name).ToArray();

                // Type is declared last but has order 20.
                Assert.Equal(new[] { "Name", "Type", "Size", "FullPath" }, names);
            }
        }

        private class Component : IClientContextDepended
        {
            public int Stops;
            public void Stop() { Stops++; }
            public void Start() { }
        }

        [Fact]
        public void ComponentConfiguredTwiceIsStoppedOnce()
        {
            var context = new GlobalLogicContext();
            var component = new Component();
            context.Configure(component);
            context.Configure(component);

            context.Stop();

            Assert.Equal(1, component.Stops);
        }
    }
}
