/*
 * Represents a GPS track as a curve whose vertices are GPSPoints keyed and kept in timestamp order
 * by a SortedDictionary. Most reads of TrackPoints (Length, GetLineString, GetBoundingBox,
 * IsSimple, GetHashCode) take LockObject, so code that changes the dictionary should hold the same
 * lock. Length, bounding box, simplicity and emptiness are computed from the points. Value,
 * Boundary, Distance, Buffer, ConvexHull and the set operations throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Gis.Model.GeoObject.Geometries;

namespace Data.Gis.Model.BaseObject
{
    public class GPSTrack : Curve
    {
        private List<KeyValuePair<string, object>> _namedProperties1 = new List<KeyValuePair<string, object>>();

        public GPSTrack()
            : this(null, new SortedDictionary<DateTime, GPSPoint>())
        {

        }

        public GPSTrack(string ID)
            : this(ID, new SortedDictionary<DateTime, GPSPoint>())
        {

        }

        /// <summary>
        /// The given dictionary is stored as it is, not copied, so later changes by the caller show
        /// up in the track; the other constructors pass a new empty dictionary.
        /// </summary>
        public GPSTrack(string ID, SortedDictionary<DateTime, GPSPoint> TrackPoints)
        {
            this.ID = ID;
            this.TrackPoints = TrackPoints;
            Visible = true;
        }

        public override string ID { get; set; }

        public override object ID2 { get; set; }

        public override object Style{ get; set; }

        public override string Name{ get; set; }

        public override List<KeyValuePair<string, object>> NamedProperties
        {
            get { return _namedProperties1; }
            set { _namedProperties1 = value; }
        }

        public override string Label{ get; set; }

        public override string Hint
        {
            get; set;
        }

        public override bool Visible{ get; set; }

        /// <summary>
        /// Public lock shared with callers; hold it while adding or removing TrackPoints so that
        /// the locked reads below see a consistent set.
        /// </summary>
        public object LockObject = new object();

        public SortedDictionary<DateTime, GPSPoint> TrackPoints { get; private set; }

        public bool PointsVisible { get; set; }

        /// <summary>
        /// Cache for Length: the point count at the last computation and the distance that was
        /// computed then.
        /// </summary>
        private int lastPointCount = 0;
        private double length = 0;
        public override double Length
        {
            // Recomputes with GeoMath.Distance3 only when the point count differs from the cached
            // count. For example, if a call sees 5 points and the next call also sees 5, the
            // cached distance is returned. Fewer than 2 points gives 0.
            get
            {
                List<GPSPoint> pntList = null;
                lock (LockObject)
                    pntList = TrackPoints.Values.ToList();
                
                if (pntList.Count < 2)
                    return 0;

                if (pntList.Count != lastPointCount)
                    length = GeoMath.Distance3(pntList);

                lastPointCount = pntList.Count;

                return length;
            }
        }

        public override Point Value(double t)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns null for an empty track; otherwise builds a LineString with one vertex per
        /// point, in timestamp order, from a snapshot taken under the lock.
        /// </summary>
        public LineString GetLineString()
        {
            if (IsEmpty())
                return null;
            LineString ls = new LineString();
            lock (LockObject)
            {
                foreach (GPSPoint p in TrackPoints.Values.ToList())
                    ls.Vertices.Add(p);
            }
            return ls;
        }

        public override BoundingBox GetBoundingBox()
        {
            // A null or empty track yields BoundingBox.Empty; otherwise the box is grown to
            // include each point.
            BoundingBox bbox = BoundingBox.Empty;
            if (TrackPoints == null || TrackPoints.Count == 0)
                return bbox;
            lock (LockObject)
            {
                foreach (GPSPoint p in TrackPoints.Values)
                    bbox.ExpandToInclude(p);
            }
            return bbox;
        }

        /// <summary>
        /// Counts distinct vertices with a quadratic Exists scan and compares that count with the
        /// vertex count, less one if the track is closed. For example, a closed A,B,C,A has 3
        /// unique vertices, which equals 4 - 1, so it is simple.
        /// </summary>
        public override bool IsSimple()
        {
            List<Point> uniqueVerts = new List<Point>(TrackPoints.Count);
            List<Point> _vertices = new List<Point>(TrackPoints.Count);
            lock (LockObject)
            {
                foreach (GPSPoint p in TrackPoints.Values)
                    _vertices.Add(p);
            }
            for (Int32 i = 0; i < _vertices.Count; i++)
            {
                if (!uniqueVerts.Exists(delegate(Point p) { return p.Equals(_vertices[i]); })) 
                    uniqueVerts.Add(_vertices[i]);
            }
            return uniqueVerts.Count == (_vertices.Count - (IsClosed ? 1 : 0));
        }

        public override int GetHashCode()
        {
            // XORs the hash of each key/value pair, so the result does not depend on order, and an
            // empty track hashes to 0.
            int hash = 0;
            lock (LockObject)
            {
                foreach (var item in TrackPoints)
                    hash = hash ^ item.GetHashCode();
            }
            return hash;
        }

        public override bool IsEmpty()
        {
            return TrackPoints == null || TrackPoints.Count == 0;
        }
        public override Geometry Boundary()
        {
            throw new NotSupportedException();
        }

        public override double Distance(Geometry geom)
        {
            throw new NotSupportedException();
        }

        public override Geometry Buffer(double d)
        {
            throw new NotSupportedException();
        }

        public override Geometry ConvexHull()
        {
            throw new NotSupportedException();
        }

        public override Geometry Intersection(Geometry geom)
        {
            throw new NotSupportedException();
        }

        public override Geometry Union(Geometry geom)
        {
            throw new NotSupportedException();
        }

        public override Geometry Difference(Geometry geom)
        {
            throw new NotSupportedException();
        }

        public override Geometry SymDifference(Geometry geom)
        {
            throw new NotSupportedException();
        }

        public override Point EndPoint
        {
            // Last point in timestamp order; Enumerable.Last throws InvalidOperationException on
            // an empty track, and StartPoint behaves the same way with First.
            get { return TrackPoints.Values.Last(); }
        }

        public override Point StartPoint
        {
            get { return TrackPoints.Values.First(); }
        }

        public override bool IsRing
        {
            get { return IsClosed && IsSimple(); }
        }
    }
}
