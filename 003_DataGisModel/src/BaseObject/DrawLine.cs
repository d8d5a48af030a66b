/*
 * Defines two drawable line geometries over GPS points: DrawLine holds one ordered TypedCollection
 * of GPSPoint, and DrawMultiLine holds a list of DrawLine objects. DrawLine members that walk or
 * copy Points take LockObject only long enough to snapshot or update the collection, then compute
 * outside the lock. DrawMultiLine answers length, closedness, emptiness and bounds by asking each
 * contained line in turn. Both types convert to the plain LineString and MultiLineString geometry
 * types by copying points into new vertex lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Gis.Model.Utility;
using System.Xml.Serialization;
using System.Xml.Schema;
using Data.Gis.Model.GeoObject.Geometries;


namespace Data.Gis.Model.BaseObject
{
    public class DrawLine : Curve
    {
        /// <summary>
        /// Shared by the members below that walk Points. It is public, so outside code can also
        /// lock on it around changes to Points.
        /// </summary>
        public object LockObject = new object();
        public override string ID { get; set; }
        public override object ID2 { get; set; }
        public override object Style { get; set; }
        /// <summary>
        /// Set only by the constructors: the (ID, TypedCollection) overload keeps the caller's
        /// collection itself, and the IEnumerable overload builds a new one.
        /// </summary>
        public TypedCollection<GPSPoint> Points { get; private set; }
        public bool PointsVisible { get; set; }

        public override string Name { get; set; }

        private List<KeyValuePair<string, object>> _namedProperties1 = new List<KeyValuePair<string, object>>();
        public override List<KeyValuePair<string, object>> NamedProperties
        {
            get { return _namedProperties1; }
            set { _namedProperties1 = value; }
        }
        public override string Label { get; set; }
        public override string Hint { get; set; }
        public override bool Visible { get; set; }

        /// <summary>
        /// Copies the points under the lock and measures the copy outside it, so GeoMath.Distance3
        /// never runs while LockObject is held.
        /// </summary>
        public override double Length { get {
            List<GPSPoint> pts=null;
            lock(LockObject)
            {
                pts=Points.ToList();
            }
            return GeoMath.Distance3(pts);
        } }

        /// <summary>
        /// On an empty Points, LINQ Last here and First in StartPoint throw
        /// InvalidOperationException.
        /// </summary>
        public override Point EndPoint
        {
            get { return Points.Last(); }
        }

        public override Point StartPoint
        {
            get { return Points.First(); }
        }

        /// <summary>
        /// A ring here means closed and with no repeated points apart from the closing one, as
        /// IsSimple counts them.
        /// </summary>
        public override bool IsRing
        {
            get
            {
                return IsClosed && IsSimple();
            }
        }

        /// <summary>
        /// The parameterless form leaves ID null, unlike DrawMultiLine, which generates a GUID.
        /// </summary>
        public DrawLine()
            : this(null, new TypedCollection<GPSPoint>())
        {
        }
        public DrawLine(string ID)
            : this(ID, new TypedCollection<GPSPoint>())
        {
        }
        /// <summary>
        /// Stores the given collection by reference, so later additions by the caller show up in
        /// this line; Visible starts true.
        /// </summary>
        public DrawLine(string ID, TypedCollection<GPSPoint> Points)
        {
            this.ID = ID;
            this.Points = Points;
            Visible = true;
        }
        /// <summary>
        /// Copies the sequence into a fresh TypedCollection, so later changes to the caller's
        /// sequence are not seen here.
        /// </summary>
        public DrawLine(string ID, IEnumerable<GPSPoint> Points)
        {
            this.ID = ID;
            var pts = new TypedCollection<GPSPoint>();
            foreach (var p in Points)
            {
                pts.Add(p);
            }
            this.Points = pts;
            Visible = true;
        }

        public override Point Value(double t)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null rather than an empty LineString when there are no points; otherwise adds
        /// each point of a locked snapshot as a vertex, in order.
        /// </summary>
        public LineString GetLineString()
        {
            if(IsEmpty())
            {
                return null;
            }
            var ls = new LineString();
            lock(LockObject)
            {
                foreach (var pt in Points.ToList())
            {
                ls.Vertices.Add(pt);
            }
            }
            
            return ls;
        }
        /// <summary>
        /// Sets Visible on each GPSPoint while holding the lock, so no other locked reader sees a
        /// half-updated line.
        /// </summary>
        public void SetPointVisble(bool visible)
        {
            lock(LockObject)
            {
                foreach (var p in Points)
                {
                    p.Visible = visible;
                }
            }
            
        }
        /// <summary>
        /// Starts from BoundingBox.Empty and grows it point by point; a null or empty Points
        /// returns Empty without taking the lock.
        /// </summary>
        public override  BoundingBox GetBoundingBox()
        {
            BoundingBox box = BoundingBox.Empty;
            if (Points == null || Points.Count == 0)
            {
                return box;
            }

            lock(LockObject)
            {
                foreach (var pt in Points)
            {
                box.ExpandToInclude(pt);
            }

            }
            
            return box;
        }

        /// <summary>
        /// Copies the points under the lock, keeps the first of each group of equal points, and
        /// compares counts. A closed line may repeat one point: for A, B, C, A with IsClosed true,
        /// 3 distinct equals 4 - 1, so it is simple; A, B, A, C, A gives 3 against 4 and is not.
        /// </summary>
        public override bool IsSimple()
        {
            var noDupes = new List<Point>(Points.Count);
            var _vertices = new List<Point>(Points.Count);
            lock(LockObject)
            {
                foreach (var gp in Points)
                {
                    _vertices.Add(gp);
                }
            }
            for (int i = 0; i < _vertices.Count; i++)
            {
                if (!noDupes.Exists(p => p.Equals(_vertices[i])))
                {
                    noDupes.Add(_vertices[i]);
                }
            }
            return noDupes.Count == _vertices.Count - (this.IsClosed ? 1 : 0);
        }
        public bool Equals(DrawLine Track)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// XORs the point hashes, so the result ignores point order and two points with the same
        /// hash cancel out; an empty line hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;
            lock(LockObject)
            {
                foreach (var gp in Points)
                {
                    hash ^= gp.GetHashCode();
                }
            }
            
            return hash;
        }
        /// <summary>
        /// A null collection counts as empty, the same as one with no points.
        /// </summary>
        public override bool IsEmpty()
        {
            return Points == null || Points.Count == 0;
        }
        public override Geometry Boundary()
        {
            throw new NotImplementedException();
        }

        public override double Distance(Geometry geom)
        {
            throw new NotImplementedException();
        }

        public override Geometry Buffer(double d)
        {
            throw new NotImplementedException();
        }

        public override Geometry ConvexHull()
        {
            throw new NotImplementedException();
        }

        public override Geometry Intersection(Geometry geom)
        {
            throw new NotImplementedException();
        }

        public override Geometry Union(Geometry geom)
        {
            throw new NotImplementedException();
        }

        public override Geometry Difference(Geometry geom)
        {
            throw new NotImplementedException();
        }

        public override Geometry SymDifference(Geometry geom)
        {
            throw new NotImplementedException();
        }

    }

    /// <summary>
    /// Holds its lines in a list created in the constructor; DrawLines returns that list itself, so
    /// callers add lines directly to it.
    /// </summary>
    public class DrawMultiLine : MultiCurve
    {
        List<DrawLine> _drawLines;
        public override string ID { get; set; }
        public override object ID2 { get; set; }
        public override object Style { get; set; }
        public override string Name { get; set; }
        private List<KeyValuePair<string, object>> _namedProperties1 = new List<KeyValuePair<string, object>>();
        public override List<KeyValuePair<string, object>> NamedProperties
        {
            get { return _namedProperties1; }
            set { _namedProperties1 = value; }
        }
        public override string Label { get; set; }
        public override string Hint { get; set; }
        public override bool Visible { get; set; }

        public List<DrawLine> DrawLines
        {
            get { return _drawLines; }
        }

        /// <summary>
        /// True only when every line is closed; with no lines the loop never runs and the answer is
        /// true.
        /// </summary>
        public override bool IsClosed
        {
            get
            {
                foreach (DrawLine line in _drawLines)
                {
                    if (!line.IsClosed)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Sums each line's Length, each of which snapshots its own points under that line's lock.
        /// </summary>
        public override double Length
        {
            get
            {
                double length = 0;
                foreach (DrawLine line in _drawLines)
                {
                    length += line.Length;
                }

                return length;
            }
        }

        public override int NumGeometries
        {
            get
            {
                return _drawLines.Count;
            }
        }
        public object LockObject = new object();
        /// <summary>
        /// Gives a new GUID string as ID and room for 8 lines before the list grows.
        /// </summary>
        public DrawMultiLine()
            : this(Guid.NewGuid().ToString(), 8)
        {
        }

        public DrawMultiLine(string ID)
            : this(ID, 8)
        {
        }
        public DrawMultiLine(string ID, int initialCapacity)
        {
            this.ID = ID;
            _drawLines = new List<DrawLine>(initialCapacity);
        }

        /// <summary>
        /// Geometry(N) and the indexer both use List indexing, so an N outside 0..Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override Geometry Geometry(int N)
        {
            return _drawLines[N];
        }
        public DrawLine this[int index]
        {
            get { return _drawLines[index]; }
        }

        /// <summary>
        /// Empty when there are no lines or when every line has no points; one non-empty line makes
        /// the whole thing non-empty.
        /// </summary>
        public override bool IsEmpty()
        {
            if (_drawLines == null || _drawLines.Count == 0)
            {
                return true;
            }
            else
            {
                foreach (var line in _drawLines)
                {
                    if (!line.IsEmpty()) return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Returns null when IsEmpty holds. Otherwise it holds this object's LockObject, not each
        /// line's own, while copying each line's points into a new LineString; an empty line still
        /// yields an empty LineString, so line count and order match DrawLines.
        /// </summary>
        public MultiLineString GetMultyLineString()
        {
            if (IsEmpty())
            {
                return null;
            }
            var ml = new MultiLineString();
            lock (LockObject)
            {
                foreach (var l in this.DrawLines)
                {
                    var ls = new LineString();
                    foreach (var pt in l.Points.ToList())
                    {
                        ls.Vertices.Add(pt);
                    }
                    ml.LineStrings.Add(ls);
                }
            }
           

            return ml;
        }

        public override bool IsSimple()
        {
            throw new NotImplementedException();
        }

        public override Geometry Boundary()
        {
            throw new NotImplementedException();
        }
        public override double Distance(Geometry geom)
        {
            throw new NotImplementedException();
        }
        public override Geometry Buffer(double d)
        {
            throw new NotImplementedException();
        }
        public override Geometry ConvexHull()
        {
            throw new NotImplementedException();
        }
        public override Geometry Intersection(Geometry geom)
        {
            throw new NotImplementedException();
        }
        public override Geometry Union(Geometry geom)
        {
            throw new NotImplementedException();
        }
        public override Geometry Difference(Geometry geom)
        {
            throw new NotImplementedException();
        }
        public override Geometry SymDifference(Geometry geom)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Merges each line's box; empty lines contribute BoundingBox.Empty.
        /// </summary>
        public override BoundingBox GetBoundingBox()
        {
            BoundingBox box = BoundingBox.Empty;
            if (_drawLines == null || _drawLines.Count == 0)
            {
                return box;
            }

            foreach (var ls in _drawLines)
            {
                box.ExpandToInclude(ls.GetBoundingBox());
            }
            return box;
        }

        /// <summary>
        /// The copy gets a fresh GUID ID from the parameterless constructor and a clone of each
        /// line; Name, Style and the other properties keep their defaults.
        /// </summary>
        public DrawMultiLine Clone()
        {
            var ml = new DrawMultiLine();
            foreach (DrawLine drawline in _drawLines)
            {
                ml.DrawLines.Add((DrawLine)drawline.Clone());
            }
            return ml;
        }

        /// <summary>
        /// Yields the lines in list order, typed as Geometry.
        /// </summary>
        public override IEnumerator<Geometry> GetEnumerator()
        {
            foreach (DrawLine mLine in _drawLines)
            {
                yield return mLine;
            }
        }
    }
}
