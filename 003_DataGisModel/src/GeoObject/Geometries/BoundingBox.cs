using System;
using System.Globalization;

namespace Data.Gis.Model.GeoObject.Geometries
{
    /// <summary>
    /// An axis-aligned rectangle. Empty is a box with min above max, so it joins and expands to
    /// exactly what is added to it; two boxes are equal (==) when their corners are, and any two
    /// empty boxes are equal.
    /// </summary>
    [Serializable]
    public class BoundingBox : IEquatable<BoundingBox>
    {
        private Point _min;
        private Point _max;

        /// <summary>
        /// Swaps the ordinates when min and max are given the wrong way round.
        /// </summary>
        public BoundingBox(double minX, double minY, double maxX, double maxY)
        {
            _min = new Point(Math.Min(minX, maxX), Math.Min(minY, maxY));
            _max = new Point(Math.Max(minX, maxX), Math.Max(minY, maxY));
        }

        public BoundingBox(Point lowerLeft, Point upperRight)
            : this(lowerLeft.X, lowerLeft.Y, upperRight.X, upperRight.Y)
        {
        }

        /// <summary>
        /// A new empty box each time, so it may be expanded in place.
        /// </summary>
        public static BoundingBox Empty
        {
            get
            {
                var box = new BoundingBox(0, 0, 0, 0);
                box._min = new Point(double.PositiveInfinity, double.PositiveInfinity);
                box._max = new Point(double.NegativeInfinity, double.NegativeInfinity);
                return box;
            }
        }

        public bool IsEmpty
        {
            get { return !(_min.X <= _max.X && _min.Y <= _max.Y); }
        }

        public Point Min
        {
            get { return _min; }
            set { _min = value; }
        }

        public Point Max
        {
            get { return _max; }
            set { _max = value; }
        }

        public double Left { get { return _min.X; } }
        public double Right { get { return _max.X; } }
        public double Top { get { return _max.Y; } }
        public double Bottom { get { return _min.Y; } }

        public Point TopLeft { get { return new Point(Left, Top); } }
        public Point TopRight { get { return new Point(Right, Top); } }
        public Point BottomLeft { get { return new Point(Left, Bottom); } }
        public Point BottomRight { get { return new Point(Right, Bottom); } }

        public double Width { get { return IsEmpty ? 0 : Right - Left; } }
        public double Height { get { return IsEmpty ? 0 : Top - Bottom; } }

        public Point Center
        {
            get { return GetCentroid(); }
        }

        public Point GetCentroid()
        {
            return new Point((_min.X + _max.X) / 2, (_min.Y + _max.Y) / 2);
        }

        /// <summary>
        /// A new box covering both; an empty box adds nothing.
        /// </summary>
        public BoundingBox Join(BoundingBox box)
        {
            BoundingBox result = Clone();
            if (box != null)
                result.ExpandToInclude(box);
            return result;
        }

        public void ExpandToInclude(Point p)
        {
            if (p == null || p.IsEmpty()) return;
            _min = new Point(Math.Min(_min.X, p.X), Math.Min(_min.Y, p.Y));
            _max = new Point(Math.Max(_max.X, p.X), Math.Max(_max.Y, p.Y));
        }

        public void ExpandToInclude(BoundingBox box)
        {
            if ((object)box == null || box.IsEmpty) return;
            ExpandToInclude(box.Min);
            ExpandToInclude(box.Max);
        }

        /// <summary>
        /// A new box widened by amount on every side.
        /// </summary>
        public BoundingBox Grow(double amount)
        {
            return new BoundingBox(Left - amount, Bottom - amount, Right + amount, Top + amount);
        }

        public bool Contains(Point p)
        {
            return !IsEmpty && p.X >= Left && p.X <= Right && p.Y >= Bottom && p.Y <= Top;
        }

        public bool Contains(BoundingBox box)
        {
            return !IsEmpty && !box.IsEmpty && box.Left >= Left && box.Right <= Right &&
                   box.Bottom >= Bottom && box.Top <= Top;
        }

        public bool Contains(Geometry geom)
        {
            return Contains(geom.GetBoundingBox());
        }

        public bool Intersects(BoundingBox box)
        {
            return !IsEmpty && !box.IsEmpty && box.Left <= Right && box.Right >= Left &&
                   box.Bottom <= Top && box.Top >= Bottom;
        }

        /// <summary>
        /// True when the boxes share at least one point, edges included.
        /// </summary>
        public bool Touches(BoundingBox box)
        {
            return Intersects(box);
        }

        public BoundingBox Clone()
        {
            var box = Empty;
            box._min = new Point(_min.X, _min.Y);
            box._max = new Point(_max.X, _max.Y);
            return box;
        }

        public bool Equals(BoundingBox other)
        {
            if ((object)other == null) return false;
            if (IsEmpty || other.IsEmpty) return IsEmpty == other.IsEmpty;
            return Left == other.Left && Right == other.Right && Top == other.Top && Bottom == other.Bottom;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BoundingBox);
        }

        public override int GetHashCode()
        {
            return IsEmpty ? 0 : Left.GetHashCode() ^ Right.GetHashCode() ^ Top.GetHashCode() ^ Bottom.GetHashCode();
        }

        public static bool operator ==(BoundingBox a, BoundingBox b)
        {
            return (object)a == null ? (object)b == null : a.Equals(b);
        }

        public static bool operator !=(BoundingBox a, BoundingBox b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}, {2} {3}", Left, Bottom, Right, Top);
        }
    }
}
