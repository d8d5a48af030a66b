using System;

namespace Data.Gis.Model.GeoObject.Geometries
{
    /// <summary>
    /// A position with X (longitude) and Y (latitude). A point made with no coordinates is empty
    /// until X or Y is set.
    /// </summary>
    [Serializable]
    public class Point : Geometry, IComparable<Point>
    {
        private double _x;
        private double _y;
        private bool _isEmpty;

        public Point(double x, double y)
        {
            _x = x;
            _y = y;
        }

        public Point()
            : this(0, 0)
        {
            _isEmpty = true;
        }

        public virtual double X
        {
            get { return _x; }
            set { _x = value; _isEmpty = false; }
        }

        public virtual double Y
        {
            get { return _y; }
            set { _y = value; _isEmpty = false; }
        }

        /// <summary>
        /// Ordinate by index: 0 is X, 1 is Y.
        /// </summary>
        public virtual double this[uint index]
        {
            get
            {
                if (index == 0) return X;
                if (index == 1) return Y;
                throw new ArgumentOutOfRangeException("index");
            }
            set
            {
                if (index == 0) X = value;
                else if (index == 1) Y = value;
                else throw new ArgumentOutOfRangeException("index");
            }
        }

        public virtual int NumOrdinates
        {
            get { return 2; }
        }

        public double[] ToArray()
        {
            return new[] { X, Y };
        }

        public static Point operator +(Point v1, Point v2)
        {
            return new Point(v1.X + v2.X, v1.Y + v2.Y);
        }

        public static Point operator -(Point v1, Point v2)
        {
            return new Point(v1.X - v2.X, v1.Y - v2.Y);
        }

        public static Point operator *(Point m, double d)
        {
            return new Point(m.X * d, m.Y * d);
        }

        public override int Dimension
        {
            get { return 0; }
        }

        public override BoundingBox GetBoundingBox()
        {
            return new BoundingBox(X, Y, X, Y);
        }

        public override bool IsEmpty()
        {
            return _isEmpty;
        }

        public override bool IsSimple()
        {
            return true;
        }

        /// <summary>
        /// Planar distance to a point, or to the nearest vertex of another geometry.
        /// </summary>
        public override double Distance(Geometry geom)
        {
            double min = double.MaxValue;
            foreach (Point p in GetVertices(geom))
                min = Math.Min(min, Math.Sqrt((p.X - X) * (p.X - X) + (p.Y - Y) * (p.Y - Y)));
            return min;
        }

        public override Geometry Clone()
        {
            return new Point(X, Y);
        }

        public bool Equals(Point p)
        {
            if ((object)p == null) return false;
            if (IsEmpty() || p.IsEmpty()) return IsEmpty() == p.IsEmpty();
            return X == p.X && Y == p.Y;
        }

        public override bool Equals(Geometry other)
        {
            return Equals(other as Point);
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode();
        }

        /// <summary>
        /// Orders by X, then by Y.
        /// </summary>
        public int CompareTo(Point other)
        {
            int c = X.CompareTo(other.X);
            return c != 0 ? c : Y.CompareTo(other.Y);
        }
    }

    /// <summary>
    /// A point with a Z ordinate (height); index 2 of the indexer is Z.
    /// </summary>
    [Serializable]
    public class Point3D : Point
    {
        public Point3D(double x, double y, double z)
            : base(x, y)
        {
            Z = z;
        }

        public Point3D(Point p, double z)
            : this(p.X, p.Y, z)
        {
        }

        public Point3D()
            : this(0, 0, 0)
        {
        }

        public double Z { get; set; }

        public override double this[uint index]
        {
            get { return index == 2 ? Z : base[index]; }
            set
            {
                if (index == 2) Z = value;
                else base[index] = value;
            }
        }

        public override int NumOrdinates
        {
            get { return 3; }
        }

        public override Geometry Clone()
        {
            return new Point3D(X, Y, Z);
        }

        public bool Equals(Point3D p)
        {
            return base.Equals(p) && Z == p.Z;
        }

        public override bool Equals(Geometry other)
        {
            return Equals(other as Point3D);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ Z.GetHashCode();
        }
    }
}
