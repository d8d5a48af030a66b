// Stand-in for Mapsui.Geometries (Mapsui 1.x): points, lines, polygons, their bounding boxes and WKB form.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mapsui.Geometries
{
    public interface IGeometry
    {
        BoundingBox GetBoundingBox();
        byte[] AsBinary();
    }

    public abstract class Geometry : IGeometry
    {
        public abstract BoundingBox GetBoundingBox();

        public byte[] AsBinary()
        {
            return Converters.WellKnownBinary.GeometryToWKB.Write(this);
        }

        protected static BoundingBox Join(IEnumerable<BoundingBox> boxes)
        {
            BoundingBox res = null;
            foreach (var b in boxes.Where(b => b != null))
                res = res == null ? b.Clone() : new BoundingBox(Math.Min(res.MinX, b.MinX), Math.Min(res.MinY, b.MinY), Math.Max(res.MaxX, b.MaxX), Math.Max(res.MaxY, b.MaxY));
            return res;
        }
    }

    public class Point : Geometry
    {
        public Point() { }
        public Point(double x, double y) { X = x; Y = y; }

        public double X { get; set; }
        public double Y { get; set; }

        public override BoundingBox GetBoundingBox() { return new BoundingBox(X, Y, X, Y); }
        public Point Clone() { return new Point(X, Y); }
        public static Point operator +(Point a, Point b) { return new Point(a.X + b.X, a.Y + b.Y); }
        public static Point operator -(Point a, Point b) { return new Point(a.X - b.X, a.Y - b.Y); }

        public override bool Equals(object obj)
        {
            var p = obj as Point;
            return p != null && p.X == X && p.Y == Y;
        }

        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode(); }
    }

    public class LineString : Geometry
    {
        public LineString() { Vertices = new List<Point>(); }
        public LineString(IEnumerable<Point> vertices) { Vertices = vertices.ToList(); }

        public IList<Point> Vertices { get; set; }

        public override BoundingBox GetBoundingBox() { return Join(Vertices.Select(v => v.GetBoundingBox())); }
    }

    public class LinearRing : LineString
    {
        public LinearRing() { }
        public LinearRing(IEnumerable<Point> vertices) : base(vertices) { }
    }

    public class Polygon : Geometry
    {
        public Polygon() : this(new LinearRing()) { }
        public Polygon(LinearRing exteriorRing) : this(exteriorRing, new List<LinearRing>()) { }
        public Polygon(LinearRing exteriorRing, IList<LinearRing> interiorRings)
        {
            ExteriorRing = exteriorRing;
            InteriorRings = interiorRings;
        }

        public LinearRing ExteriorRing { get; set; }
        public IList<LinearRing> InteriorRings { get; set; }

        public override BoundingBox GetBoundingBox() { return ExteriorRing.GetBoundingBox(); }
    }

    public class MultiPoint : Geometry
    {
        public MultiPoint() { Points = new List<Point>(); }
        public IList<Point> Points { get; set; }
        public override BoundingBox GetBoundingBox() { return Join(Points.Select(p => p.GetBoundingBox())); }
    }

    public class MultiLineString : Geometry
    {
        public MultiLineString() { LineStrings = new List<LineString>(); }
        public IList<LineString> LineStrings { get; set; }
        public override BoundingBox GetBoundingBox() { return Join(LineStrings.Select(l => l.GetBoundingBox())); }
    }

    public class MultiPolygon : Geometry
    {
        public MultiPolygon() { Polygons = new List<Polygon>(); }
        public IList<Polygon> Polygons { get; set; }
        public override BoundingBox GetBoundingBox() { return Join(Polygons.Select(p => p.GetBoundingBox())); }

        public MultiPolygon Clone()
        {
            var clone = new MultiPolygon();
            foreach (var p in Polygons)
                clone.Polygons.Add(new Polygon(new LinearRing(p.ExteriorRing.Vertices.Select(v => v.Clone())),
                    p.InteriorRings.Select(r => new LinearRing(r.Vertices.Select(v => v.Clone()))).ToList()));
            return clone;
        }
    }

    public class BoundingBox
    {
        public BoundingBox(double minX, double minY, double maxX, double maxY)
        {
            MinX = Math.Min(minX, maxX); MaxX = Math.Max(minX, maxX);
            MinY = Math.Min(minY, maxY); MaxY = Math.Max(minY, maxY);
        }

        public BoundingBox(Point lowerLeft, Point upperRight) : this(lowerLeft.X, lowerLeft.Y, upperRight.X, upperRight.Y) { }

        public double MinX { get; set; }
        public double MinY { get; set; }
        public double MaxX { get; set; }
        public double MaxY { get; set; }
        public double Left { get { return MinX; } }
        public double Right { get { return MaxX; } }
        public double Top { get { return MaxY; } }
        public double Bottom { get { return MinY; } }
        public double Width { get { return MaxX - MinX; } }
        public double Height { get { return MaxY - MinY; } }
        public Point Centroid { get { return new Point((MinX + MaxX) / 2, (MinY + MaxY) / 2); } }
        public Point Min { get { return new Point(MinX, MinY); } }
        public Point Max { get { return new Point(MaxX, MaxY); } }

        public BoundingBox Clone() { return new BoundingBox(MinX, MinY, MaxX, MaxY); }
        public Point BottomLeft { get { return new Point(MinX, MinY); } }
        public Point TopRight { get { return new Point(MaxX, MaxY); } }
        public Point GetCentroid() { return Centroid; }

        public BoundingBox Join(BoundingBox box)
        {
            if (box == null) return Clone();
            return new BoundingBox(Math.Min(MinX, box.MinX), Math.Min(MinY, box.MinY), Math.Max(MaxX, box.MaxX), Math.Max(MaxY, box.MaxY));
        }

        public bool Intersects(BoundingBox box)
        {
            return !(box.MinX > MaxX || box.MaxX < MinX || box.MinY > MaxY || box.MaxY < MinY);
        }

        public bool Contains(Point p) { return p.X >= MinX && p.X <= MaxX && p.Y >= MinY && p.Y <= MaxY; }
    }
}
