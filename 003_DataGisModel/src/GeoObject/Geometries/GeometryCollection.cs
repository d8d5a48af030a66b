using System;
using System.Collections;
using System.Collections.Generic;

namespace Data.Gis.Model.GeoObject.Geometries
{
    /// <summary>
    /// A collection of geometries. Subclasses keep their own typed lists and override NumGeometries
    /// and Geometry(N); enumeration, emptiness and the box follow from those two.
    /// </summary>
    [Serializable]
    public class GeometryCollection : Geometry, IEnumerable<Geometry>
    {
        private IList<Geometry> _geometries = new List<Geometry>();

        public IList<Geometry> Collection
        {
            get { return _geometries; }
            set { _geometries = value; }
        }

        public virtual int NumGeometries
        {
            get { return _geometries.Count; }
        }

        /// <summary>
        /// N is zero-based.
        /// </summary>
        public virtual Geometry Geometry(int N)
        {
            return _geometries[N];
        }

        public Geometry this[int N]
        {
            get { return Geometry(N); }
        }

        /// <summary>
        /// The largest dimension of the members, -1 when there are none.
        /// </summary>
        public override int Dimension
        {
            get
            {
                int dim = -1;
                foreach (Geometry g in this)
                    dim = Math.Max(dim, g.Dimension);
                return dim;
            }
        }

        public override bool IsEmpty()
        {
            foreach (Geometry g in this)
                if (!g.IsEmpty()) return false;
            return true;
        }

        public override bool IsSimple()
        {
            foreach (Geometry g in this)
                if (!g.IsSimple()) return false;
            return true;
        }

        public override BoundingBox GetBoundingBox()
        {
            BoundingBox box = BoundingBox.Empty;
            foreach (Geometry g in this)
                if (!g.IsEmpty())
                    box.ExpandToInclude(g.GetBoundingBox());
            return box;
        }

        protected internal override bool ContainsPoint(Point p)
        {
            foreach (Geometry g in this)
                if (g.ContainsPoint(p)) return true;
            return false;
        }

        /// <summary>
        /// Same type and equal members in the same order.
        /// </summary>
        public override bool Equals(Geometry other)
        {
            var gc = other as GeometryCollection;
            if ((object)gc == null || gc.GetType() != GetType() || gc.NumGeometries != NumGeometries) return false;
            for (int i = 0; i < NumGeometries; i++)
                if (!Geometry(i).Equals(gc.Geometry(i))) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 0;
            foreach (Geometry g in this)
                hash = hash * 31 + g.GetHashCode();
            return hash;
        }

        public virtual IEnumerator<Geometry> GetEnumerator()
        {
            for (int i = 0; i < NumGeometries; i++)
                yield return Geometry(i);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    [Serializable]
    public class MultiPoint : GeometryCollection
    {
        private IList<Point> _points;

        public MultiPoint(IList<Point> points)
        {
            _points = points;
        }

        public MultiPoint()
            : this(new List<Point>())
        {
        }

        public IList<Point> Points
        {
            get { return _points; }
            set { _points = value; }
        }

        public override int NumGeometries
        {
            get { return _points.Count; }
        }

        public override Geometry Geometry(int N)
        {
            return _points[N];
        }

        public override int Dimension
        {
            get { return 0; }
        }

        public override Geometry Clone()
        {
            var copy = (MultiPoint)MemberwiseClone();
            copy._points = LineString.CopyVertices(_points);
            return copy;
        }
    }

    /// <summary>
    /// A collection of curves.
    /// </summary>
    [Serializable]
    public abstract class MultiCurve : GeometryCollection
    {
        public abstract bool IsClosed { get; }
        public abstract double Length { get; }

        public override int Dimension
        {
            get { return 1; }
        }
    }

    [Serializable]
    public class MultiLineString : MultiCurve
    {
        private IList<LineString> _lineStrings;

        public MultiLineString(IList<LineString> lineStrings)
        {
            _lineStrings = lineStrings;
        }

        public MultiLineString()
            : this(new List<LineString>())
        {
        }

        public IList<LineString> LineStrings
        {
            get { return _lineStrings; }
            set { _lineStrings = value; }
        }

        public override int NumGeometries
        {
            get { return _lineStrings.Count; }
        }

        public override Geometry Geometry(int N)
        {
            return _lineStrings[N];
        }

        public override bool IsClosed
        {
            get
            {
                foreach (LineString ls in _lineStrings)
                    if (!ls.IsClosed) return false;
                return true;
            }
        }

        public override double Length
        {
            get
            {
                double length = 0;
                foreach (LineString ls in _lineStrings)
                    length += ls.Length;
                return length;
            }
        }

        public override Geometry Clone()
        {
            var copy = (MultiLineString)MemberwiseClone();
            copy._lineStrings = new List<LineString>();
            foreach (LineString ls in _lineStrings)
                copy._lineStrings.Add((LineString)ls.Clone());
            return copy;
        }
    }

    /// <summary>
    /// A collection of surfaces.
    /// </summary>
    [Serializable]
    public abstract class MultiSurface : GeometryCollection
    {
        public abstract double Area { get; }
        public abstract Point Centroid { get; }
        public abstract Point PointOnSurface { get; }

        public override int Dimension
        {
            get { return 2; }
        }
    }

    [Serializable]
    public class MultiPolygon : MultiSurface
    {
        private IList<Polygon> _polygons;

        public MultiPolygon(IList<Polygon> polygons)
        {
            _polygons = polygons;
        }

        public MultiPolygon()
            : this(new List<Polygon>())
        {
        }

        public IList<Polygon> Polygons
        {
            get { return _polygons; }
            set { _polygons = value; }
        }

        public override int NumGeometries
        {
            get { return _polygons.Count; }
        }

        public override Geometry Geometry(int N)
        {
            return _polygons[N];
        }

        public override double Area
        {
            get
            {
                double area = 0;
                foreach (Polygon p in _polygons)
                    area += p.Area;
                return area;
            }
        }

        /// <summary>
        /// The centre of the bounding box of all polygons.
        /// </summary>
        public override Point Centroid
        {
            get { return GetBoundingBox().GetCentroid(); }
        }

        public override Point PointOnSurface
        {
            get { return _polygons.Count == 0 ? null : _polygons[0].PointOnSurface; }
        }

        public override Geometry Clone()
        {
            var copy = (MultiPolygon)MemberwiseClone();
            copy._polygons = new List<Polygon>();
            foreach (Polygon p in _polygons)
                copy._polygons.Add((Polygon)p.Clone());
            return copy;
        }
    }
}
