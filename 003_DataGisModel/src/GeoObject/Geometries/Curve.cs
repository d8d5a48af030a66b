using System;
using System.Collections.Generic;

namespace Data.Gis.Model.GeoObject.Geometries
{
    /// <summary>
    /// A one-dimensional geometry. Subclasses supply length, endpoints, point lookup by position
    /// and the ring test.
    /// </summary>
    [Serializable]
    public abstract class Curve : Geometry
    {
        public abstract double Length { get; }
        public abstract Point StartPoint { get; }
        public abstract Point EndPoint { get; }

        /// <summary>
        /// Each subclass fixes the valid range of t.
        /// </summary>
        public abstract Point Value(double t);
        public abstract bool IsRing { get; }

        /// <summary>
        /// A curve is closed when it ends where it starts.
        /// </summary>
        public virtual bool IsClosed
        {
            get { return StartPoint.Equals(EndPoint); }
        }

        public override int Dimension
        {
            get { return 1; }
        }
    }

    /// <summary>
    /// A curve through a list of vertices joined by straight segments.
    /// </summary>
    [Serializable]
    public class LineString : Curve
    {
        private IList<Point> _vertices;

        public LineString(IList<Point> vertices)
        {
            _vertices = vertices;
        }

        public LineString()
            : this(new List<Point>())
        {
        }

        public IList<Point> Vertices
        {
            get { return _vertices; }
            set { _vertices = value; }
        }

        public int NumPoints
        {
            get { return _vertices.Count; }
        }

        public Point Point(int N)
        {
            return _vertices[N];
        }

        /// <summary>
        /// Planar length, the sum of the segment lengths.
        /// </summary>
        public override double Length
        {
            get
            {
                double length = 0;
                for (int i = 1; i < _vertices.Count; i++)
                    length += Segment(i);
                return length;
            }
        }

        private double Segment(int i)
        {
            double dx = _vertices[i].X - _vertices[i - 1].X;
            double dy = _vertices[i].Y - _vertices[i - 1].Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public override Point StartPoint
        {
            get
            {
                if (_vertices.Count == 0) throw new InvalidOperationException("The line has no vertices");
                return _vertices[0];
            }
        }

        public override Point EndPoint
        {
            get
            {
                if (_vertices.Count == 0) throw new InvalidOperationException("The line has no vertices");
                return _vertices[_vertices.Count - 1];
            }
        }

        /// <summary>
        /// The point at distance t from the start along the line, t from 0 to Length.
        /// </summary>
        public override Point Value(double t)
        {
            if (t < 0 || t > Length) throw new ArgumentOutOfRangeException("t");
            for (int i = 1; i < _vertices.Count; i++)
            {
                double seg = Segment(i);
                if (t <= seg)
                {
                    double k = seg == 0 ? 0 : t / seg;
                    return new Point(_vertices[i - 1].X + (_vertices[i].X - _vertices[i - 1].X) * k,
                                     _vertices[i - 1].Y + (_vertices[i].Y - _vertices[i - 1].Y) * k);
                }
                t -= seg;
            }
            return new Point(StartPoint.X, StartPoint.Y);
        }

        public override bool IsRing
        {
            get { return IsClosed && IsSimple(); }
        }

        public override bool IsEmpty()
        {
            return _vertices == null || _vertices.Count == 0;
        }

        /// <summary>
        /// Simple when no vertex repeats, apart from the end that closes a closed line.
        /// </summary>
        public override bool IsSimple()
        {
            var unique = new List<Point>(_vertices.Count);
            foreach (Point p in _vertices)
                if (!unique.Exists(u => u.Equals(p)))
                    unique.Add(p);
            return unique.Count == _vertices.Count - (IsClosed ? 1 : 0);
        }

        public override BoundingBox GetBoundingBox()
        {
            BoundingBox box = BoundingBox.Empty;
            foreach (Point p in _vertices)
                box.ExpandToInclude(p);
            return box;
        }

        /// <summary>
        /// Planar distance to the nearest vertex of geom.
        /// </summary>
        public override double Distance(Geometry geom)
        {
            double min = double.MaxValue;
            foreach (Point p in _vertices)
                min = Math.Min(min, p.Distance(geom));
            return min;
        }

        /// <summary>
        /// Same type and the same vertices in the same order.
        /// </summary>
        public override bool Equals(Geometry other)
        {
            var ls = other as LineString;
            if ((object)ls == null || ls.GetType() != GetType() || ls.Vertices.Count != _vertices.Count) return false;
            for (int i = 0; i < _vertices.Count; i++)
                if (!_vertices[i].Equals(ls.Vertices[i])) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 0;
            foreach (Point p in _vertices)
                hash = hash * 31 + p.GetHashCode();
            return hash;
        }

        public override Geometry Clone()
        {
            var copy = (LineString)MemberwiseClone();
            copy._vertices = CopyVertices(_vertices);
            return copy;
        }

        internal static List<Point> CopyVertices(IEnumerable<Point> vertices)
        {
            var list = new List<Point>();
            foreach (Point p in vertices)
                list.Add((Point)p.Clone());
            return list;
        }
    }

    /// <summary>
    /// A closed line string: the first vertex is repeated as the last.
    /// </summary>
    [Serializable]
    public class LinearRing : LineString
    {
        public LinearRing(IList<Point> vertices)
            : base(vertices)
        {
        }

        public LinearRing()
        {
        }

        /// <summary>
        /// Planar area enclosed by the ring (shoelace formula), whatever its direction.
        /// </summary>
        public double Area
        {
            get { return Math.Abs(SignedArea()); }
        }

        /// <summary>
        /// True when the vertices run counter-clockwise.
        /// </summary>
        public bool IsCCW()
        {
            return SignedArea() > 0;
        }

        private double SignedArea()
        {
            double sum = 0;
            for (int i = 0; i < Vertices.Count; i++)
            {
                Point a = Vertices[i];
                Point b = Vertices[(i + 1) % Vertices.Count];
                sum += a.X * b.Y - b.X * a.Y;
            }
            return sum / 2;
        }

        /// <summary>
        /// Ray casting: true when p lies inside the ring.
        /// </summary>
        public bool IsPointWithin(Point p)
        {
            bool inside = false;
            for (int i = 0, j = Vertices.Count - 1; i < Vertices.Count; j = i++)
            {
                Point a = Vertices[i], b = Vertices[j];
                if ((a.Y > p.Y) != (b.Y > p.Y) &&
                    p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }
    }
}
