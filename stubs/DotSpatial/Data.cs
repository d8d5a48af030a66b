// Stand-in for DotSpatial.Data (DotSpatial library): point, line, polygon and multipoint
// shapefiles with a dBase attribute table, written to and read from .shp/.shx/.dbf/.prj files.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using DotSpatial.Projections;
using DotSpatial.Topology;

namespace DotSpatial.Data
{
    public enum ShapeType
    {
        NullShape = 0, Point = 1, PolyLine = 3, Polygon = 5, MultiPoint = 8,
        PointZ = 11, PolyLineZ = 13, PolygonZ = 15, MultiPointZ = 18,
        PointM = 21, PolyLineM = 23, PolygonM = 25, MultiPointM = 28, MultiPatch = 31
    }

    public interface IFeature
    {
        IBasicGeometry BasicGeometry { get; }
        DataRow DataRow { get; set; }
        int Fid { get; }
    }

    public class Feature : IFeature
    {
        public Feature(IBasicGeometry geometry, DataRow row, int fid) { BasicGeometry = geometry; DataRow = row; Fid = fid; }
        public IBasicGeometry BasicGeometry { get; private set; }
        public DataRow DataRow { get; set; }
        public int Fid { get; private set; }
    }

    public class AttributeTable
    {
        public AttributeTable() { Table = new DataTable(); }
        public DataTable Table { get; set; }
    }

    /// <summary>
    /// The main header of a .shp file: its shape type.
    /// </summary>
    public class ShapefileHeader
    {
        public ShapefileHeader(string fileName)
        {
            using (var r = new BinaryReader(File.OpenRead(fileName)))
            {
                r.BaseStream.Seek(32, SeekOrigin.Begin);
                ShapeType = (ShapeType)r.ReadInt32();
            }
        }
        public ShapeType ShapeType { get; private set; }
    }

    public abstract class Shapefile : IDisposable
    {
        private readonly ShapeType shapeType;

        protected Shapefile(ShapeType type)
        {
            shapeType = type;
            Attributes = new AttributeTable();
            Features = new List<IFeature>();
        }

        protected Shapefile(ShapeType type, string fileName) : this(type)
        {
            Read(fileName);
        }

        public IGeometryFactory FeatureGeometryFactory { get; set; }
        public ProjectionInfo Projection { get; set; }
        public AttributeTable Attributes { get; set; }
        public List<IFeature> Features { get; private set; }
        public string Filename { get; private set; }

        public IFeature AddFeature(IBasicGeometry geometry)
        {
            var row = Attributes.Table.NewRow();
            Attributes.Table.Rows.Add(row);
            var feature = new Feature(geometry, row, Features.Count);
            Features.Add(feature);
            return feature;
        }

        public void UpdateExtent() { }

        public void SaveAs(string fileName, bool overwrite)
        {
            if (!overwrite && File.Exists(fileName))
                throw new IOException("File exists: " + fileName);
            Filename = fileName;
            var records = Features.Select(f => WriteShape(f.BasicGeometry)).ToList();
            var all = Features.SelectMany(f => f.BasicGeometry.Coordinates).ToList();
            using (var shp = new BinaryWriter(File.Create(fileName)))
            using (var shx = new BinaryWriter(File.Create(Path.ChangeExtension(fileName, ".shx"))))
            {
                WriteHeader(shp, 50 + records.Sum(r => 4 + r.Length / 2), all);
                WriteHeader(shx, 50 + 4 * records.Count, all);
                int offset = 50;
                for (int i = 0; i < records.Count; i++)
                {
                    WriteBig(shp, i + 1);
                    WriteBig(shp, records[i].Length / 2);
                    shp.Write(records[i]);
                    WriteBig(shx, offset);
                    WriteBig(shx, records[i].Length / 2);
                    offset += 4 + records[i].Length / 2;
                }
            }
            WriteDbf(Path.ChangeExtension(fileName, ".dbf"));
            if (Projection != null)
                File.WriteAllText(Path.ChangeExtension(fileName, ".prj"), Projection.ToEsriString());
        }

        public void Dispose() { }

        private static void WriteBig(BinaryWriter w, int value)
        {
            w.Write(BitConverter.GetBytes(value).Reverse().ToArray());
        }

        private void WriteHeader(BinaryWriter w, int lengthInWords, List<Coordinate> all)
        {
            WriteBig(w, 9994);
            for (int i = 0; i < 5; i++) WriteBig(w, 0);
            WriteBig(w, lengthInWords);
            w.Write(1000);
            w.Write((int)shapeType);
            WriteBox(w, all);
            for (int i = 0; i < 4; i++) w.Write(0.0);
        }

        private static void WriteBox(BinaryWriter w, IList<Coordinate> c)
        {
            w.Write(c.Count == 0 ? 0 : c.Min(p => p.X));
            w.Write(c.Count == 0 ? 0 : c.Min(p => p.Y));
            w.Write(c.Count == 0 ? 0 : c.Max(p => p.X));
            w.Write(c.Count == 0 ? 0 : c.Max(p => p.Y));
        }

        private byte[] WriteShape(IBasicGeometry g)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write((int)shapeType);
            var coords = g.Coordinates;
            if (shapeType == ShapeType.Point)
            {
                w.Write(coords[0].X);
                w.Write(coords[0].Y);
            }
            else
            {
                WriteBox(w, coords);
                var parts = new List<IList<Coordinate>>();
                var poly = g as IPolygon;
                if (poly != null)
                {
                    parts.Add(poly.Shell.Coordinates);
                    parts.AddRange(poly.Holes.Select(h => h.Coordinates));
                }
                else parts.Add(coords);
                if (shapeType != ShapeType.MultiPoint)
                    w.Write(parts.Count);
                w.Write(coords.Count);
                if (shapeType != ShapeType.MultiPoint)
                {
                    int start = 0;
                    foreach (var part in parts) { w.Write(start); start += part.Count; }
                }
                foreach (var c in parts.SelectMany(p => p)) { w.Write(c.X); w.Write(c.Y); }
            }
            w.Flush();
            return ms.ToArray();
        }

        private static bool IsNumber(Type t)
        {
            return t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(double)
                || t == typeof(float) || t == typeof(decimal) || t == typeof(byte);
        }

        private void WriteDbf(string fileName)
        {
            var table = Attributes.Table;
            var columns = table.Columns.Cast<DataColumn>().ToList();
            // A table without columns gets the feature number, as dBase needs at least one field.
            bool fidOnly = columns.Count == 0;
            var names = fidOnly ? new List<string> { "FID" } : columns.Select(c => c.ColumnName).ToList();
            var types = fidOnly ? new List<char> { 'N' } : columns.Select(c => IsNumber(c.DataType) ? 'N' : 'C').ToList();
            var enc = Encoding.Default;
            var values = Features.Select(f => fidOnly
                ? new[] { f.Fid.ToString(System.Globalization.CultureInfo.InvariantCulture) }
                : columns.Select(c => f.DataRow[c] == DBNull.Value ? "" : Convert.ToString(f.DataRow[c], System.Globalization.CultureInfo.InvariantCulture)).ToArray()).ToList();
            var lengths = names.Select((n, i) => Math.Min(254, Math.Max(types[i] == 'N' ? 18 : 1, values.Count == 0 ? 1 : values.Max(v => enc.GetByteCount(v[i]))))).ToList();
            using (var w = new BinaryWriter(File.Create(fileName)))
            {
                var now = DateTime.Now;
                w.Write((byte)3);
                w.Write((byte)(now.Year - 1900)); w.Write((byte)now.Month); w.Write((byte)now.Day);
                w.Write(values.Count);
                w.Write((short)(33 + 32 * names.Count));
                w.Write((short)(1 + lengths.Sum()));
                w.Write(new byte[20]);
                for (int i = 0; i < names.Count; i++)
                {
                    var name = new byte[11];
                    var nb = Encoding.ASCII.GetBytes(names[i]);
                    Array.Copy(nb, name, Math.Min(10, nb.Length));
                    w.Write(name);
                    w.Write((byte)types[i]);
                    w.Write(new byte[4]);
                    w.Write((byte)lengths[i]);
                    w.Write((byte)(types[i] == 'N' && !fidOnly && (columns[i].DataType == typeof(double) || columns[i].DataType == typeof(float) || columns[i].DataType == typeof(decimal)) ? 8 : 0));
                    w.Write(new byte[14]);
                }
                w.Write((byte)0x0D);
                foreach (var row in values)
                {
                    w.Write((byte)' ');
                    for (int i = 0; i < names.Count; i++)
                    {
                        var b = enc.GetBytes(row[i]);
                        var field = Enumerable.Repeat((byte)' ', lengths[i]).ToArray();
                        if (types[i] == 'N') Array.Copy(b, 0, field, Math.Max(0, lengths[i] - b.Length), Math.Min(b.Length, lengths[i]));
                        else Array.Copy(b, field, Math.Min(b.Length, lengths[i]));
                        w.Write(field);
                    }
                }
                w.Write((byte)0x1A);
            }
        }

        private void Read(string fileName)
        {
            Filename = fileName;
            ReadDbf(Path.ChangeExtension(fileName, ".dbf"));
            var bytes = File.ReadAllBytes(fileName);
            int pos = 100, index = 0;
            while (pos + 8 <= bytes.Length)
            {
                int len = BitConverter.ToInt32(bytes.Skip(pos + 4).Take(4).Reverse().ToArray(), 0) * 2;
                var g = ReadShape(bytes, pos + 8);
                if (g != null)
                {
                    var row = index < Attributes.Table.Rows.Count ? Attributes.Table.Rows[index] : Attributes.Table.Rows.Add();
                    Features.Add(new Feature(g, row, index));
                }
                index++;
                pos += 8 + len;
            }
        }

        private static IBasicGeometry ReadShape(byte[] b, int p)
        {
            var type = (ShapeType)BitConverter.ToInt32(b, p);
            Func<int, Coordinate> at = o => new Coordinate(BitConverter.ToDouble(b, o), BitConverter.ToDouble(b, o + 8));
            switch (type)
            {
                case ShapeType.Point: case ShapeType.PointM: case ShapeType.PointZ:
                    return new Point(at(p + 4));
                case ShapeType.MultiPoint: case ShapeType.MultiPointM: case ShapeType.MultiPointZ:
                    {
                        int n = BitConverter.ToInt32(b, p + 36);
                        return new MultiPoint(Enumerable.Range(0, n).Select(i => at(p + 40 + 16 * i)));
                    }
                case ShapeType.PolyLine: case ShapeType.PolyLineM: case ShapeType.PolyLineZ:
                case ShapeType.Polygon: case ShapeType.PolygonM: case ShapeType.PolygonZ:
                    {
                        int parts = BitConverter.ToInt32(b, p + 36), n = BitConverter.ToInt32(b, p + 40);
                        var starts = Enumerable.Range(0, parts).Select(i => BitConverter.ToInt32(b, p + 44 + 4 * i)).Concat(new[] { n }).ToList();
                        int pts = p + 44 + 4 * parts;
                        var rings = Enumerable.Range(0, parts).Select(i => Enumerable.Range(starts[i], starts[i + 1] - starts[i]).Select(k => at(pts + 16 * k)).ToList()).ToList();
                        if (type == ShapeType.PolyLine || type == ShapeType.PolyLineM || type == ShapeType.PolyLineZ)
                            return new LineString(rings.SelectMany(r => r));
                        return new Polygon(new LinearRing(rings[0]), rings.Skip(1).Select(r => (ILinearRing)new LinearRing(r)).ToArray());
                    }
                default:
                    return null;
            }
        }

        private void ReadDbf(string fileName)
        {
            var table = new DataTable();
            Attributes = new AttributeTable { Table = table };
            if (!File.Exists(fileName)) return;
            var b = File.ReadAllBytes(fileName);
            int count = BitConverter.ToInt32(b, 4), headerLen = BitConverter.ToInt16(b, 8), recLen = BitConverter.ToInt16(b, 10);
            var lengths = new List<int>();
            var types = new List<char>();
            for (int p = 32; b[p] != 0x0D; p += 32)
            {
                var name = Encoding.ASCII.GetString(b, p, 11).TrimEnd('\0');
                types.Add((char)b[p + 11]);
                lengths.Add(b[p + 16]);
                table.Columns.Add(name, types.Last() == 'N' || types.Last() == 'F' ? (b[p + 17] == 0 ? typeof(long) : typeof(double)) : typeof(string));
            }
            for (int r = 0; r < count; r++)
            {
                int p = headerLen + r * recLen + 1;
                var row = table.NewRow();
                for (int i = 0; i < lengths.Count; i++)
                {
                    var s = Encoding.Default.GetString(b, p, lengths[i]).Trim();
                    p += lengths[i];
                    if (table.Columns[i].DataType == typeof(string)) row[i] = s;
                    else if (s.Length > 0) row[i] = Convert.ChangeType(s, table.Columns[i].DataType, System.Globalization.CultureInfo.InvariantCulture);
                }
                table.Rows.Add(row);
            }
        }
    }

    public class PointShapefile : Shapefile
    {
        public PointShapefile() : base(ShapeType.Point) { }
        public PointShapefile(string fileName) : base(ShapeType.Point, fileName) { }
    }

    public class LineShapefile : Shapefile
    {
        public LineShapefile() : base(ShapeType.PolyLine) { }
        public LineShapefile(string fileName) : base(ShapeType.PolyLine, fileName) { }
    }

    public class PolygonShapefile : Shapefile
    {
        public PolygonShapefile() : base(ShapeType.Polygon) { }
        public PolygonShapefile(string fileName) : base(ShapeType.Polygon, fileName) { }
    }

    public class MultiPointShapefile : Shapefile
    {
        public MultiPointShapefile() : base(ShapeType.MultiPoint) { }
        public MultiPointShapefile(string fileName) : base(ShapeType.MultiPoint, fileName) { }
    }
}
