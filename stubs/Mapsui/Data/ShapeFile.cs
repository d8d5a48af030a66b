// Stand-in for Mapsui.Data.Providers.ShapeFile (Mapsui 1.x): reads the geometries of an ESRI shapefile
// (.shp; points, multipoints, polylines and polygons, Z and M values left aside).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mapsui.Geometries;
using Mapsui.Providers;

namespace Mapsui.Data.Providers
{
    public enum ShapeType
    {
        Null = 0,
        Point = 1,
        PolyLine = 3,
        Polygon = 5,
        Multipoint = 8,
        PointZ = 11,
        PolyLineZ = 13,
        PolygonZ = 15,
        MultiPointZ = 18,
        PointM = 21,
        PolyLineM = 23,
        PolygonM = 25,
        MultiPointM = 28,
        MultiPatch = 31
    }

    public class ShapeFile : IProvider
    {
        private readonly BoundingBox envelope;

        public ShapeFile(string filename, bool fileBasedIndex = false)
        {
            Filename = filename;
            using (var reader = new BinaryReader(File.OpenRead(filename)))
            {
                reader.BaseStream.Seek(0, SeekOrigin.Begin);
                if (ReadBigEndianInt(reader) != 9994) throw new ApplicationException("Invalid Shapefile (.shp)");
                reader.BaseStream.Seek(32, SeekOrigin.Begin);
                ShapeType = (ShapeType)reader.ReadInt32();
                envelope = new BoundingBox(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
            }
        }

        public string Filename { get; private set; }
        public ShapeType ShapeType { get; private set; }
        public string CRS { get; set; }

        public BoundingBox GetExtents() { return envelope; }

        public IEnumerable<IFeature> GetFeaturesInView(BoundingBox box, double resolution)
        {
            var res = new List<IFeature>();
            using (var reader = new BinaryReader(File.OpenRead(Filename)))
            {
                reader.BaseStream.Seek(100, SeekOrigin.Begin);
                uint oid = 0;
                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                {
                    reader.BaseStream.Seek(4, SeekOrigin.Current);
                    long next = reader.BaseStream.Position + 4 + 2L * ReadBigEndianInt(reader);
                    var geometry = ReadGeometry(reader);
                    reader.BaseStream.Seek(next, SeekOrigin.Begin);
                    if (geometry != null && geometry.GetBoundingBox().Intersects(box))
                        res.Add(new Feature { Geometry = geometry, ["Oid"] = oid });
                    oid++;
                }
            }
            return res;
        }

        private static Geometry ReadGeometry(BinaryReader reader)
        {
            var type = (ShapeType)reader.ReadInt32();
            switch (type)
            {
                case ShapeType.Point:
                case ShapeType.PointZ:
                case ShapeType.PointM:
                    return new Point(reader.ReadDouble(), reader.ReadDouble());
                case ShapeType.Multipoint:
                case ShapeType.MultiPointZ:
                case ShapeType.MultiPointM:
                {
                    reader.BaseStream.Seek(32, SeekOrigin.Current);
                    var mp = new MultiPoint();
                    for (int i = reader.ReadInt32(); i > 0; i--) mp.Points.Add(new Point(reader.ReadDouble(), reader.ReadDouble()));
                    return mp;
                }
                case ShapeType.PolyLine:
                case ShapeType.PolyLineZ:
                case ShapeType.PolyLineM:
                case ShapeType.Polygon:
                case ShapeType.PolygonZ:
                case ShapeType.PolygonM:
                {
                    reader.BaseStream.Seek(32, SeekOrigin.Current);
                    int parts = reader.ReadInt32(), points = reader.ReadInt32();
                    var starts = Enumerable.Range(0, parts).Select(i => reader.ReadInt32()).Concat(new[] { points }).ToArray();
                    var all = Enumerable.Range(0, points).Select(i => new Point(reader.ReadDouble(), reader.ReadDouble())).ToArray();
                    var pieces = Enumerable.Range(0, parts).Select(i => all.Skip(starts[i]).Take(starts[i + 1] - starts[i])).ToList();
                    bool polygon = type == ShapeType.Polygon || type == ShapeType.PolygonZ || type == ShapeType.PolygonM;
                    if (!polygon)
                    {
                        if (parts == 1) return new LineString(pieces[0]);
                        var ml = new MultiLineString();
                        foreach (var piece in pieces) ml.LineStrings.Add(new LineString(piece));
                        return ml;
                    }
                    var poly = new Polygon(new LinearRing(pieces[0]));
                    foreach (var piece in pieces.Skip(1)) poly.InteriorRings.Add(new LinearRing(piece));
                    return poly;
                }
                default:
                    return null;
            }
        }

        private static int ReadBigEndianInt(BinaryReader reader)
        {
            var b = reader.ReadBytes(4);
            return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
        }
    }
}
