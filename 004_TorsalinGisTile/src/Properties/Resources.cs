using System.IO;

namespace Torsalin.Gis.Tile.Properties
{
    /// <summary>
    /// Ресурсы сборки: курсоры инструментов приближения и отдаления
    /// </summary>
    internal static class Resources
    {
        internal static byte[] zoomin { get { return Read("zoomin.cur"); } }

        internal static byte[] zoomout { get { return Read("zoomout.cur"); } }

        private static byte[] Read(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream(typeof(Resources).Namespace + "." + name))
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
