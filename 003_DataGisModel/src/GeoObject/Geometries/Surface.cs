using System;
using System.Collections.Generic;

namespace Data.Gis.Model.GeoObject.Geometries
{
    /// <summary>
    /// A two-dimensional geometry. Area may be set by surfaces that get it from elsewhere.
    /// </summary>
    [Serializable]
    public abstract class Surface : Geometry
    {
        public virtual double Area { get; set; }

        /// <summary>
        /// The centre of the bounding box.
        /// </summary>
        public virtual Point Centroid
        {
            get { return GetBoundingBox().GetCentroid(); }
        }

        /// <summary>
        /// A point guaranteed to lie on the surface.
        /// </summary>
        public abstract Point PointOnSurface { get; }

        public override int Dimension
        {
            get { return 2; }
        }
    }

    /// <summary>
    /// A surface bounded by one exterior ring, with any number of interior rings (holes).
    /// </summary>
    [Serializable]
    public class Polygon : Surface
    {
        private LinearRing _exteriorRing;
        private IList<LinearRing> _interiorRings;

        public Polygon(LinearRing exteriorRing, IList<LinearRing> interiorRings)
        {
            _exteriorRing = exteriorRing;
            _interiorRings = interiorRings ?? new List<LinearRing>();
        }

        public Polygon(LinearRing exteriorRing)
            : this(exteriorRing, null)
        {
        }

        public Polygon()
            : this(new LinearRing())
        {
        }

        public LinearRing ExteriorRing
        {
            get { return _exteriorRing; }
            set { _exteriorRing = value; }
        }

        public IList<LinearRing> InteriorRings
        {
            get { return _interiorRings; }
            set { _interiorRings = value; }
        }

        public int NumInteriorRing
        {
            get { return _interiorRings.Count; }
        }

        public LinearRing InteriorRing(int N)
        {
            return _interiorRings[N];
        }

        /// <summary>
        /// Area of the exterior ring less the holes.
        /// </summary>
        public override double Area
        {
            get
            {
                double area = _exteriorRing.Area;
                foreach (LinearRing ring in _interiorRings)
                    area -= ring.Area;
                return area;
            }
        }

        /// <summary>
        /// The centroid when it lies inside, else the first vertex.
        /// </summary>
        public override Point PointOnSurface
        {
            get
            {
                Point c = Centroid;
                return ContainsPoint(c) ? c : _exteriorRing.StartPoint;
            }
        }

        public override bool IsEmpty()
        {
            return _exteriorRing == null || _exteriorRing.IsEmpty();
        }

        public override bool IsSimple()
        {
            if (!_exteriorRing.IsSimple()) return false;
            foreach (LinearRing ring in _interiorRings)
                if (!ring.IsSimple()) return false;
            return true;
        }

        public override BoundingBox GetBoundingBox()
        {
            return _exteriorRing == null ? BoundingBox.Empty : _exteriorRing.GetBoundingBox();
        }

        /// <summary>
        /// Inside the exterior ring and outside every hole.
        /// </summary>
        protected internal override bool ContainsPoint(Point p)
        {
            if (IsEmpty() || !_exteriorRing.IsPointWithin(p)) return false;
            foreach (LinearRing ring in _interiorRings)
                if (ring.IsPointWithin(p)) return false;
            return true;
        }

        /// <summary>
        /// Same exterior ring and the same holes in the same order.
        /// </summary>
        public override bool Equals(Geometry other)
        {
            var p = other as Polygon;
            if ((object)p == null || p.GetType() != GetType() || !Equals(p.ExteriorRing, _exteriorRing) ||
                p.InteriorRings.Count != _interiorRings.Count) return false;
            for (int i = 0; i < _interiorRings.Count; i++)
                if (!_interiorRings[i].Equals(p.InteriorRings[i])) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = _exteriorRing == null ? 0 : _exteriorRing.GetHashCode();
            foreach (LinearRing ring in _interiorRings)
                hash ^= ring.GetHashCode();
            return hash;
        }

        public override Geometry Clone()
        {
            var copy = (Polygon)MemberwiseClone();
            copy._exteriorRing = (LinearRing)_exteriorRing.Clone();
            copy._interiorRings = new List<LinearRing>();
            foreach (LinearRing ring in _interiorRings)
                copy._interiorRings.Add((LinearRing)ring.Clone());
            return copy;
        }
    }
}
