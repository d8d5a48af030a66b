using System;
using System.Collections.Generic;
using System.IO;
using Data.Gis.Model.GeoObject.Geometries;

namespace Data.Gis.Model.GeoObject.Converters.WellKnownBinary
{
    /// <summary>
    /// Writes geometries as Well-known Binary, little endian (Ndr) unless asked otherwise.
    /// </summary>
    public static class GeometryToWKB
    {
        public static byte[] Write(Geometry geometry)
        {
            return Write(geometry, WkbByteOrder.Ndr);
        }

        public static byte[] Write(Geometry geometry, WkbByteOrder byteOrder)
        {
            using (var ms = new MemoryStream())
            using (var writer = new BinaryWriter(ms))
            {
                Write(writer, geometry, byteOrder == WkbByteOrder.Xdr);
                writer.Flush();
                return ms.ToArray();
            }
        }

        private static void Write(BinaryWriter writer, Geometry g, bool bigEndian)
        {
            writer.Write(bigEndian ? (byte)WkbByteOrder.Xdr : (byte)WkbByteOrder.Ndr);
            if (g is Point)
            {
                WriteUInt32(writer, (uint)WKBGeometryType.wkbPoint, bigEndian);
                var p = (Point)g;
                WritePoint(writer, p.IsEmpty() ? new Point(double.NaN, double.NaN) : p, bigEndian);
            }
            else if (g is LineString)
            {
                WriteUInt32(writer, (uint)WKBGeometryType.wkbLineString, bigEndian);
                WritePoints(writer, ((LineString)g).Vertices, bigEndian);
            }
            else if (g is Polygon)
            {
                WriteUInt32(writer, (uint)WKBGeometryType.wkbPolygon, bigEndian);
                var pol = (Polygon)g;
                if (pol.IsEmpty())
                {
                    WriteUInt32(writer, 0, bigEndian);
                    return;
                }
                WriteUInt32(writer, (uint)(pol.InteriorRings.Count + 1), bigEndian);
                WritePoints(writer, pol.ExteriorRing.Vertices, bigEndian);
                foreach (LinearRing ring in pol.InteriorRings)
                    WritePoints(writer, ring.Vertices, bigEndian);
            }
            else if (g is GeometryCollection)
            {
                WKBGeometryType type = g is MultiPoint ? WKBGeometryType.wkbMultiPoint
                    : g is MultiLineString ? WKBGeometryType.wkbMultiLineString
                    : g is MultiPolygon ? WKBGeometryType.wkbMultiPolygon
                    : WKBGeometryType.wkbGeometryCollection;
                var gc = (GeometryCollection)g;
                WriteUInt32(writer, (uint)type, bigEndian);
                WriteUInt32(writer, (uint)gc.NumGeometries, bigEndian);
                foreach (Geometry part in gc)
                    Write(writer, part, bigEndian);
            }
            else
                throw new NotSupportedException("Geometry type not supported: " + g.GetType().Name);
        }

        private static void WritePoints(BinaryWriter writer, IList<Point> points, bool bigEndian)
        {
            WriteUInt32(writer, (uint)points.Count, bigEndian);
            foreach (Point p in points)
                WritePoint(writer, p, bigEndian);
        }

        private static void WritePoint(BinaryWriter writer, Point p, bool bigEndian)
        {
            WriteBytes(writer, BitConverter.GetBytes(p.X), bigEndian);
            WriteBytes(writer, BitConverter.GetBytes(p.Y), bigEndian);
        }

        private static void WriteUInt32(BinaryWriter writer, uint value, bool bigEndian)
        {
            WriteBytes(writer, BitConverter.GetBytes(value), bigEndian);
        }

        private static void WriteBytes(BinaryWriter writer, byte[] b, bool bigEndian)
        {
            if (bigEndian != !BitConverter.IsLittleEndian) Array.Reverse(b);
            writer.Write(b);
        }
    }
}
