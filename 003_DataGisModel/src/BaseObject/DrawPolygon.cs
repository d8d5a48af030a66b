/*
 * Represents a drawable polygon as one exterior DrawLinearRing plus a list of interior rings.
 * Constructors all funnel into the (ID, exterior, interiors) form, which sets Visible and
 * ShowPoints true; the constructors without an ID parameter supply a new GUID string. Area,
 * centroid, bounds and emptiness are worked out from the exterior ring alone. GetPolygon and Clone
 * build new objects from the rings, the first as plain Polygon and LinearRing geometry, the second
 * as new DrawLinearRing copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Gis.Model.Utility;
using System.Xml.Serialization;
using Data.Gis.Model.GeoObject.Geometries;


namespace Data.Gis.Model.BaseObject
{
    public class DrawPolygon : Surface
    {
        /// <summary>
        /// Taken only by Area while copying the exterior points.
        /// </summary>
        public object LockObject=new object();
        
        public override string ID { get; set; }

        public override object ID2 { get; set; }
        [XmlIgnore]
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

        /// <summary>
        /// May be replaced through ExteriorRing; the parameterless constructor starts with an empty
        /// ring.
        /// </summary>
        DrawLinearRing _exteriorRing;
        private List<DrawLinearRing> _interiorRings = new List<DrawLinearRing>();

        /// <summary>
        /// Keeps the given exterior ring and adds the interior rings to this polygon's own list; a
        /// null interiorRings leaves the list empty.
        /// </summary>
        public DrawPolygon(string ID, DrawLinearRing exteriorRing, IEnumerable<DrawLinearRing> interiorRings)
        {
            this.ID = ID;
            Visible = true;
            ShowPoints = true;
            _exteriorRing = exteriorRing;
            if (interiorRings != null)
            {
                _interiorRings.AddRange(interiorRings);
            }
        }

        public DrawPolygon(string ID, DrawLinearRing exteriorRing)
            : this(ID, exteriorRing, null)
        {
        }

        public DrawPolygon(DrawLinearRing exteriorRing, IEnumerable<DrawLinearRing> interiorRings)
            : this(Guid.NewGuid().ToString(), exteriorRing, interiorRings)
        {
        }

        public DrawPolygon(DrawLinearRing exteriorRing)
            : this(exteriorRing, null)
        {
        }

        public DrawPolygon()
            : this(new DrawLinearRing())
        {
        }

        public DrawLinearRing ExteriorRing
        {
            get { return _exteriorRing; }
            set { _exteriorRing = value; }
        }

        public List<DrawLinearRing> InteriorRings
        {
            get { return _interiorRings; }
            set { _interiorRings = value; }
        }

        public DrawLinearRing InteriorRing(int N)
        {
            return _interiorRings[N];
        }

        public int NumInteriorRing
        {
            get { return _interiorRings.Count; }
        }

        /// <summary>
        /// Compares against the plain Polygon type: the exterior rings must be Equal and the
        /// interior rings must match one by one in the same order, so the same holes listed in
        /// another order count as unequal.
        /// </summary>
        public bool Equals(Polygon p)
        {
            if ((object)p == null)
            {
                return false;
            }
            if (!p.ExteriorRing.Equals(this.ExteriorRing))
            {
                return false;
            }

            if (p.InteriorRings.Count != this.InteriorRings.Count)
            {
                return false;
            }

            for (int i = 0; i < p.InteriorRings.Count; i++)
            {
                if (!p.InteriorRings[i].Equals(this.InteriorRings[i]))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Combines ring hashes with XOR, so interior ring order does not change the hash;
        /// ExteriorRing must not be null.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = ExteriorRing.GetHashCode();
            for (int i = 0; i < InteriorRings.Count; i++)
            {
                hash ^= InteriorRings[i].GetHashCode();
            }
            return hash;
        }
        /// <summary>
        /// Looks only at the exterior ring; interior rings have no effect on emptiness.
        /// </summary>
        public override bool IsEmpty()
        {
            return ExteriorRing == null || ExteriorRing.Points.Count == 0;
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
        /// Snapshots the exterior points under LockObject and hands them to
        /// GeoMath.GetPolygonFullSquare; interior rings are not passed, and any exception from the
        /// calculation gives 0.
        /// </summary>
        public override double Area
        {
            get { 
                List<GPSPoint> pts = null;
                lock (LockObject)
                {
                    pts = ExteriorRing.Points.ToList();
                }
                try
                {
                    return GeoMath.GetPolygonFullSquare(pts);
                }
                catch 
                {
                    return 0;
                
                }
            }
        }
        /// <summary>
        /// Centre of the exterior ring's bounding box, not the area-weighted centroid, so for an
        /// L-shaped outline it can fall outside the polygon.
        /// </summary>
        public override Point Centroid
        {
            get
            {
                return ExteriorRing.GetBoundingBox().GetCentroid();
            }
        }
        public override Point PointOnSurface
        {
            get { throw new NotImplementedException(); }
        }
        /// <summary>
        /// Grows BoundingBox.Empty over the exterior points only; no lock is taken here.
        /// </summary>
        public override BoundingBox GetBoundingBox()
        {
            BoundingBox box = BoundingBox.Empty;
            if (_exteriorRing == null || _exteriorRing.Points.Count == 0)
            {
                return box;
            }

            foreach (var pt in ExteriorRing.Points)
            {
                box.ExpandToInclude(pt);
            }
            return box;
        }

        /// <summary>
        /// Returns null when IsEmpty holds; otherwise it turns each ring's GetLineString vertices
        /// into a LinearRing, exterior first, then interior rings in list order.
        /// </summary>
        public Polygon GetPolygon()
        {
            if(!IsEmpty())
            {
                 var pol = new Polygon(new LinearRing(ExteriorRing.GetLineString().Vertices));
                foreach (DrawLinearRing dlr in InteriorRings)
                {
                    pol.InteriorRings.Add(new LinearRing(dlr.GetLineString().Vertices));
                }
                 return pol;
            }
           
            return null;
        }
        public bool ShowPoints { get; set; }


        /// <summary>
        /// The copy starts from the parameterless constructor, so it gets a new GUID ID with
        /// Visible and ShowPoints true; its rings are clones of this polygon's rings, and other
        /// properties are not copied.
        /// </summary>
        public DrawPolygon Clone()
        {
            var pol = new DrawPolygon();
            pol.ExteriorRing = this.ExteriorRing.Clone();
            foreach (DrawLinearRing dlr in this.InteriorRings)
            {
                pol.InteriorRings.Add(dlr.Clone());
            }

            return pol;
        }
    }
}
