using System;
using System.Collections.Generic;
using Data.Gis.Model.GeoObject.Converters.WellKnownBinary;
using Data.Gis.Model.GeoObject.Converters.WellKnownText;

namespace Data.Gis.Model.GeoObject.Geometries
{
    /// <summary>
    /// What every geometry offers: its dimension, box, emptiness and its WKT and WKB forms.
    /// </summary>
    public interface IGeometry
    {
        int Dimension { get; }
        BoundingBox GetBoundingBox();
        bool IsEmpty();
        string AsText();
        byte[] AsBinary();
    }

    /// <summary>
    /// Base of all geometries. Besides the shape it carries the map attributes of a drawn object
    /// (ID, name, label, hint, style, visibility); drawn classes override them.
    /// </summary>
    [Serializable]
    public abstract class Geometry : IGeometry, IEquatable<Geometry>
    {
        public virtual string ID { get; set; }
        public virtual object ID2 { get; set; }
        public virtual object Style { get; set; }
        public virtual string Name { get; set; }
        public virtual List<KeyValuePair<string, object>> NamedProperties { get; set; }
        public virtual string Label { get; set; }
        public virtual string Hint { get; set; }
        public virtual bool Visible { get; set; }
        public virtual object Tag { get; set; }
        public virtual int DrawPriority { get; set; }

        /// <summary>
        /// 0 for points, 1 for curves, 2 for surfaces.
        /// </summary>
        public abstract int Dimension { get; }
        public abstract BoundingBox GetBoundingBox();
        public abstract bool IsEmpty();
        public abstract bool IsSimple();

        /// <summary>
        /// The bounding box as a closed rectangular polygon.
        /// </summary>
        public Polygon Envelope()
        {
            BoundingBox box = GetBoundingBox();
            var ring = new LinearRing();
            ring.Vertices.Add(new Point(box.Left, box.Bottom));
            ring.Vertices.Add(new Point(box.Right, box.Bottom));
            ring.Vertices.Add(new Point(box.Right, box.Top));
            ring.Vertices.Add(new Point(box.Left, box.Top));
            ring.Vertices.Add(new Point(box.Left, box.Bottom));
            return new Polygon(ring);
        }

        /// <summary>
        /// The vertices of the geometry, in order.
        /// </summary>
        public Point[] Coordinates
        {
            get { return new List<Point>(GetVertices(this)).ToArray(); }
        }

        /// <summary>
        /// The bounding box (same as GetBoundingBox()).
        /// </summary>
        public BoundingBox EnvelopeInternal
        {
            get { return GetBoundingBox(); }
        }

        public string AsText()
        {
            return GeometryToWKT.Write(this);
        }

        public byte[] AsBinary()
        {
            return GeometryToWKB.Write(this);
        }

        public override string ToString()
        {
            return AsText();
        }

        #region Spatial operations (not supported by the simple model)
        public virtual Geometry Boundary() { throw new NotSupportedException(); }
        public virtual double Distance(Geometry geom) { throw new NotSupportedException(); }
        public virtual Geometry Buffer(double d) { throw new NotSupportedException(); }
        public virtual Geometry ConvexHull() { throw new NotSupportedException(); }
        public virtual Geometry Intersection(Geometry geom) { throw new NotSupportedException(); }
        public virtual Geometry Union(Geometry geom) { throw new NotSupportedException(); }
        public virtual Geometry Difference(Geometry geom) { throw new NotSupportedException(); }
        public virtual Geometry SymDifference(Geometry geom) { throw new NotSupportedException(); }
        #endregion

        #region Spatial relations
        /// <summary>
        /// True when every vertex of geom lies in this geometry; surfaces override the point test.
        /// </summary>
        public virtual bool Contains(Geometry geom)
        {
            foreach (Point p in GetVertices(geom))
                if (!ContainsPoint(p)) return false;
            return !geom.IsEmpty();
        }

        public bool Within(Geometry geom)
        {
            return geom.Contains(this);
        }

        /// <summary>
        /// Boxes must overlap and one vertex of either geometry must lie in the other.
        /// </summary>
        public virtual bool Intersects(Geometry geom)
        {
            if (!GetBoundingBox().Intersects(geom.GetBoundingBox())) return false;
            foreach (Point p in GetVertices(geom))
                if (ContainsPoint(p)) return true;
            foreach (Point p in GetVertices(this))
                if (geom.ContainsPoint(p)) return true;
            return false;
        }

        public bool Disjoint(Geometry geom)
        {
            return !Intersects(geom);
        }

        /// <summary>
        /// Point test used by the relations; the base compares with the vertices.
        /// </summary>
        protected internal virtual bool ContainsPoint(Point p)
        {
            foreach (Point v in GetVertices(this))
                if (v.Equals(p)) return true;
            return false;
        }

        internal static IEnumerable<Point> GetVertices(Geometry geom)
        {
            if (geom is Point)
                yield return (Point)geom;
            else if (geom is LineString)
                foreach (Point p in ((LineString)geom).Vertices) yield return p;
            else if (geom is Polygon)
            {
                Polygon pol = (Polygon)geom;
                if (pol.ExteriorRing != null)
                    foreach (Point p in pol.ExteriorRing.Vertices) yield return p;
            }
            else if (geom is GeometryCollection)
                foreach (Geometry g in (GeometryCollection)geom)
                    foreach (Point p in GetVertices(g)) yield return p;
        }
        #endregion

        /// <summary>
        /// Copy of the shape; the map attributes are copied by reference.
        /// </summary>
        public virtual Geometry Clone()
        {
            return (Geometry)MemberwiseClone();
        }

        /// <summary>
        /// The base compares references; the plain geometries compare their coordinates.
        /// </summary>
        public virtual bool Equals(Geometry other)
        {
            return ReferenceEquals(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Geometry);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
