// Stand-in for Mapsui.Converters.WellKnownBinary (Mapsui 1.x): reads and writes 2D WKB
// (point, line string, polygon and their multi forms, either byte order; written little-endian).
using System;
using System.IO;
using System.Linq;
using Mapsui.Geometries;

namespace Mapsui.Converters.WellKnownBinary
{
    public static class GeometryFromWKB
    {
        public static Geometry Parse(byte[] bytes)
        {
            using (var reader = new BinaryReader(new MemoryStream(bytes)))
                return Parse(reader);
        }

        public static Geometry Parse(BinaryReader reader)
        {
            bool little = reader.ReadByte() == 1;
            uint type = ReadUInt(reader, little) % 1000;
            switch (type)
            {
                case 1: return ReadPoint(reader, little);
                case 2: return new LineString(ReadPoints(reader, little));
                case 3: return ReadPolygon(reader, little);
                case 4:
                    var mp = new MultiPoint();
                    for (uint i = ReadUInt(reader, little); i > 0; i--) mp.Points.Add((Point)Parse(reader));
                    return mp;
                case 5:
                    var ml = new MultiLineString();
                    for (uint i = ReadUInt(reader, little); i > 0; i--) ml.LineStrings.Add((LineString)Parse(reader));
                    return ml;
                case 6:
                    var mpl = new MultiPolygon();
                    for (uint i = ReadUInt(reader, little); i > 0; i--) mpl.Polygons.Add((Polygon)Parse(reader));
                    return mpl;
                default:
                    throw new ArgumentException("Geometry type not recognized: " + type);
            }
        }

        private static Polygon ReadPolygon(BinaryReader reader, bool little)
        {
            uint rings = ReadUInt(reader, little);
            if (rings == 0) return new Polygon();
            var polygon = new Polygon(new LinearRing(ReadPoints(reader, little)));
            for (uint i = 1; i < rings; i++) polygon.InteriorRings.Add(new LinearRing(ReadPoints(reader, little)));
            return polygon;
        }

        private static Point[] ReadPoints(BinaryReader reader, bool little)
        {
            var res = new Point[ReadUInt(reader, little)];
            for (int i = 0; i < res.Length; i++) res[i] = ReadPoint(reader, little);
            return res;
        }

        private static Point ReadPoint(BinaryReader reader, bool little)
        {
            return new Point(ReadDouble(reader, little), ReadDouble(reader, little));
        }

        private static uint ReadUInt(BinaryReader reader, bool little)
        {
            var b = reader.ReadBytes(4);
            if (little != BitConverter.IsLittleEndian) Array.Reverse(b);
            return BitConverter.ToUInt32(b, 0);
        }

        private static double ReadDouble(BinaryReader reader, bool little)
        {
            var b = reader.ReadBytes(8);
            if (little != BitConverter.IsLittleEndian) Array.Reverse(b);
            return BitConverter.ToDouble(b, 0);
        }
    }

    public static class GeometryToWKB
    {
        public static byte[] Write(IGeometry geometry)
        {
            var ms = new MemoryStream();
            using (var writer = new BinaryWriter(ms))
                Write(geometry, writer);
            return ms.ToArray();
        }

        private static void Write(IGeometry g, BinaryWriter w)
        {
            w.Write((byte)1);
            if (g is Point) { w.Write(1u); WritePoint((Point)g, w); }
            else if (g is LineString) { w.Write(2u); WritePoints(((LineString)g).Vertices.ToArray(), w); }
            else if (g is Polygon)
            {
                var p = (Polygon)g;
                w.Write(3u);
                w.Write((uint)(1 + p.InteriorRings.Count));
                WritePoints(p.ExteriorRing.Vertices.ToArray(), w);
                foreach (var r in p.InteriorRings) WritePoints(r.Vertices.ToArray(), w);
            }
            else if (g is MultiPoint) { w.Write(4u); w.Write((uint)((MultiPoint)g).Points.Count); foreach (var p in ((MultiPoint)g).Points) Write(p, w); }
            else if (g is MultiLineString) { w.Write(5u); w.Write((uint)((MultiLineString)g).LineStrings.Count); foreach (var l in ((MultiLineString)g).LineStrings) Write(l, w); }
            else if (g is MultiPolygon) { w.Write(6u); w.Write((uint)((MultiPolygon)g).Polygons.Count); foreach (var p in ((MultiPolygon)g).Polygons) Write(p, w); }
            else throw new ArgumentException("Geometry type not supported: " + g.GetType().Name);
        }

        private static void WritePoints(Point[] points, BinaryWriter w)
        {
            w.Write((uint)points.Length);
            foreach (var p in points) WritePoint(p, w);
        }

        private static void WritePoint(Point p, BinaryWriter w)
        {
            w.Write(p.X);
            w.Write(p.Y);
        }
    }
}
