using System;
using System.Collections.Generic;
using System.IO;
using Data.Gis.Model.GeoObject.Geometries;

namespace Data.Gis.Model.GeoObject.Converters.WellKnownBinary
{
    /// <summary>
    /// Reads geometries from Well-known Binary in either byte order.
    /// </summary>
    public static class GeometryFromWKB
    {
        public static Geometry Parse(byte[] bytes)
        {
            using (var reader = new BinaryReader(new MemoryStream(bytes)))
                return Parse(reader);
        }

        public static Geometry Parse(BinaryReader reader)
        {
            bool bigEndian = reader.ReadByte() == (byte)WkbByteOrder.Xdr;
            var type = (WKBGeometryType)ReadUInt32(reader, bigEndian);
            switch (type)
            {
                case WKBGeometryType.wkbPoint:
                    return ReadPoint(reader, bigEndian);
                case WKBGeometryType.wkbLineString:
                    return new LineString(ReadPoints(reader, bigEndian));
                case WKBGeometryType.wkbPolygon:
                    return ReadPolygon(reader, bigEndian);
                case WKBGeometryType.wkbMultiPoint:
                    var mp = new MultiPoint();
                    foreach (Geometry g in ReadParts(reader, bigEndian)) mp.Points.Add((Point)g);
                    return mp;
                case WKBGeometryType.wkbMultiLineString:
                    var ml = new MultiLineString();
                    foreach (Geometry g in ReadParts(reader, bigEndian)) ml.LineStrings.Add((LineString)g);
                    return ml;
                case WKBGeometryType.wkbMultiPolygon:
                    var mpol = new MultiPolygon();
                    foreach (Geometry g in ReadParts(reader, bigEndian)) mpol.Polygons.Add((Polygon)g);
                    return mpol;
                case WKBGeometryType.wkbGeometryCollection:
                    var gc = new GeometryCollection();
                    foreach (Geometry g in ReadParts(reader, bigEndian)) gc.Collection.Add(g);
                    return gc;
                default:
                    throw new NotSupportedException("Geometry type not supported: " + (uint)type);
            }
        }

        /// <summary>
        /// Each part of a multi geometry is a whole WKB geometry with its own byte order.
        /// </summary>
        private static List<Geometry> ReadParts(BinaryReader reader, bool bigEndian)
        {
            uint count = ReadUInt32(reader, bigEndian);
            var parts = new List<Geometry>();
            for (uint i = 0; i < count; i++)
                parts.Add(Parse(reader));
            return parts;
        }

        private static Polygon ReadPolygon(BinaryReader reader, bool bigEndian)
        {
            uint count = ReadUInt32(reader, bigEndian);
            if (count == 0) return new Polygon();
            var exterior = new LinearRing(ReadPoints(reader, bigEndian));
            var interior = new List<LinearRing>();
            for (uint i = 1; i < count; i++)
                interior.Add(new LinearRing(ReadPoints(reader, bigEndian)));
            return new Polygon(exterior, interior);
        }

        private static List<Point> ReadPoints(BinaryReader reader, bool bigEndian)
        {
            uint count = ReadUInt32(reader, bigEndian);
            var points = new List<Point>();
            for (uint i = 0; i < count; i++)
                points.Add(ReadPoint(reader, bigEndian));
            return points;
        }

        private static Point ReadPoint(BinaryReader reader, bool bigEndian)
        {
            double x = ReadDouble(reader, bigEndian);
            double y = ReadDouble(reader, bigEndian);
            return double.IsNaN(x) && double.IsNaN(y) ? new Point() : new Point(x, y);
        }

        private static uint ReadUInt32(BinaryReader reader, bool bigEndian)
        {
            byte[] b = reader.ReadBytes(4);
            if (bigEndian != !BitConverter.IsLittleEndian) Array.Reverse(b);
            return BitConverter.ToUInt32(b, 0);
        }

        private static double ReadDouble(BinaryReader reader, bool bigEndian)
        {
            byte[] b = reader.ReadBytes(8);
            if (bigEndian != !BitConverter.IsLittleEndian) Array.Reverse(b);
            return BitConverter.ToDouble(b, 0);
        }
    }
}
