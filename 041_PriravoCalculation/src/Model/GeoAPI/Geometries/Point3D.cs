using System;
using System.Runtime.CompilerServices;

namespace Priravo.Calculation.Model.GeoAPI.Geometries
{

    /// <summary>
    /// Basic implementation of <c>P3</c> - a coordinate including Z ordinate.
    /// </summary>
    /// <remarks>
    /// <c>Coordinates</c> are two-dimensional points with an additional z-ordinate.
    /// </remarks>
    [Serializable]
    public class Point3D : Point
    {
        private static readonly Point3D _empty = new Point3D();
        private double _z;

        #region Constructors
        /// <summary> 
        /// Initializes a new instance of <c>Coordinate</c>.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Point3D(Double x, Double y, double z) : base(x, y)
        {
            _z = z;
        }

        /// <summary> 
        /// Initializes a new instance of <c>Coordinate</c>.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Point3D(Point p, double z) : base(p.X, p.Y)
        {
            // Only X and Y are taken from p, which must not be null; a Z already on p is replaced
            // by z.
            _z = z;
        }
        
        /// <summary> 
        /// Initializes a new instance of <c>Coordinate</c>.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Point3D() : this(0.0, 0.0, 0.0) { }
        #endregion

        /// <summary> 
        /// Gets or sets the Z-ordinate of the <c>Coordinate</c>.
        /// </summary>
        public double Z
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _z; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _z = value; }
        }

        public override double this[uint index]
        {
            #region Get
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // An index other than X, Y or Z yields NaN rather than throwing.
                switch (index)
                {
                    case Ordinates.X:
                        return X;
                    case Ordinates.Y:
                        return Y;
                    case Ordinates.Z:
                        return Z;
                    default:
                        return double.NaN;
                }
            }
            #endregion

            #region Set
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // An index other than X, Y or Z is ignored without error.
                switch (index)
                {
                    case Ordinates.X:
                        X = value;
                        break;
                    case Ordinates.Y:
                        Y = value;
                        break;
                    case Ordinates.Z:
                        Z = value;
                        break;
                }

            }
            #endregion
        }

        /// <summary>
        /// Gets the number of ordinates of this point.
        /// </summary>
        public override int NumOrdinates
        {
            // Always 3, matching the X, Y and Z indices the indexer accepts.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 3; }
        }

        #region Implementation of Geometry

        #region Operators
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Point3D operator +(Point3D v1, Point3D v2)
        {
            // Operators act on all three ordinates, unlike Distance; (1,2,3) * 2 gives (2,4,6).
            return new Point3D(v1.X + v2.X, v1.Y + v2.Y, v1.Z + v2.Z);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Point3D operator -(Point3D v1, Point3D v2)
        {
            return new Point3D(v1.X - v2.X, v1.Y - v2.Y, v1.Z - v2.Z);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Point3D operator *(Point3D m, double d)
        {
            return new Point3D(m.X * d, m.Y * d, m.Z * d);
        }
        #endregion

        /// <summary>
        /// Determines whether the current and specified instances have the same value. 
        /// </summary>
        /// <param name="p">The coordinate to compare this coordinate value to. </param>
        /// <returns>
        /// <c>true</c> if the values of the two coordinate are equal, 
        /// otherwise <c>false</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(Point3D p)
        {
            if (p == null)
                return false;
            // Emptiness is tested first so two empty points match even though their Z is NaN,
            // which never equals itself.
            if (IsEmpty)
                return p.IsEmpty;
            return X == p.X && Y == p.Y && Z == p.Z;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            int result = GetType().GetHashCode();
            // Z is hashed along with X and Y, matching Equals, which also compares all three.
            result = GeometryHasher.Instance.Hash(result, _z);
            result = GeometryHasher.Instance.Hash(result, X);
            result = GeometryHasher.Instance.Hash(result, Y);
            return result;
        }
        /// <summary>
        /// Calculates the 2-dimensional distance between two <c>Point3D</c>.
        /// </summary>
        /// <param name="geom">The geometry (must also be <c>Point3D</c>) to use
        /// in the distance calculation.</param>
        /// <returns>A double representing the distance between the geometries.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override double Distance(Geometry geom)
        {
            // Checked before the type test, so an empty geometry of any type gets this message; a
            // null geom throws before either check.
            if (geom.IsEmpty)
                throw new ArgumentException("Cannot compute the distance to an empty point.");

            Point3D p = geom as Point3D;
            if (p == null)
                throw new ArgumentException("Object is not a Point3D");

            // Planar only: Z is left out, so (0,0,5) to (3,4,-2) gives 5.
            return Math.Sqrt(Math.Pow(p.X - X, 2) + Math.Pow(p.Y - Y, 2));
        }
        #endregion

        #region Implementation of ICloneable

        /// <summary>
        /// Returns a deep copy of this instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Point3D Clone()
        {
            // Builds a new point from the three ordinates, so later changes to the copy do not
            // reach this one.
            return new Point3D(this.X, this.Y, Z);
        }
        #endregion

        #region Implementation of IEqualityComparer<Coordinate>
        /// <summary>
        /// Returns a value indicating whether two instances of <c>Coordinate</c> are equal.
        /// </summary>
        /// <param name="p1">The first instance of <c>Coordinate</c>.</param>
        /// <param name="p2">The second instance of <c>Coordinate</c>.</param>
        /// <returns>True if the coordinates are equal, otherwise false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(Point3D p1, Point3D p2)
        {
            if (p1 == null)
            {
                // Two nulls count as equal; a null and a non-null do not.
                return p2 == null;
            }
            return p1.Equals(p2);
        }
        #endregion

        #region Implementation of IComparer<Coordinate>
        /// <summary>
        /// Returns an integer which represents the relative positions of two instances 
        /// of <c>CoordinateZ</c> in a sorted list.
        /// </summary>
        /// <remarks>
        /// The method returns a positive integer if the <paramref name="other"/> coordinate is larger, 
        /// zero if they are equal, and a negative integer if the <paramref name="other"/> 
        /// coordinate is smaller.
        /// </remarks>
        /// <param name="other">An instance of <c>Coordinate</c> to perform the comparison for.</param>
        /// <returns>An <see cref="int"/> indicating the result of the comparison.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int CompareTo(Point3D other)
        {
            // Orders by X, then Y, both descending, since other is compared to this; Z is ignored,
            // so points differing only in Z compare as 0 while Equals calls them unequal.
            if (other.X.CompareTo(this.X) != 0)
                return other.X.CompareTo(this.X);

            return other.Y.CompareTo(this.Y);
        }
        #endregion

        // override SetEmpty here to ensure the correct ordinates are tagged
        // as empty
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void SetEmpty()
        {
            base.SetEmpty();
            // Z is tagged empty alongside the ordinates base.SetEmpty handles.
            _z = double.NaN;
        }
        
    }
}
