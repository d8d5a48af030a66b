// Stand-in for DotSpatial.Topology (DotSpatial library): coordinates, points, lines, rings,
// polygons, multipoints and the geometry factory.
using System.Collections.Generic;
using System.Linq;

namespace DotSpatial.Topology
{
    public class Coordinate
    {
        public Coordinate() { }
        public Coordinate(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public interface IBasicGeometry
    {
        IList<Coordinate> Coordinates { get; }
        int NumGeometries { get; }
        IBasicGeometry GetBasicGeometryN(int index);
    }

    public interface IGeometry : IBasicGeometry { }
    public interface IPoint : IGeometry { double X { get; } double Y { get; } Coordinate Coordinate { get; } }
    public interface ILineString : IGeometry { int NumPoints { get; } IPoint GetPointN(int n); }
    public interface ILinearRing : ILineString { }
    public interface IPolygon : IGeometry { ILinearRing Shell { get; } ILinearRing[] Holes { get; } }
    public interface IMultiPoint : IGeometry { }

    public abstract class Geometry : IGeometry
    {
        public abstract IList<Coordinate> Coordinates { get; }
        public virtual int NumGeometries { get { return 1; } }
        public virtual IBasicGeometry GetBasicGeometryN(int index) { return this; }
        public IGeometry GetGeometryN(int index) { return (IGeometry)GetBasicGeometryN(index); }
    }

    public class Point : Geometry, IPoint
    {
        public Point(Coordinate c) { Coordinate = c; }
        public Point(double x, double y) : this(new Coordinate(x, y)) { }
        public Coordinate Coordinate { get; private set; }
        public double X { get { return Coordinate.X; } }
        public double Y { get { return Coordinate.Y; } }
        public override IList<Coordinate> Coordinates { get { return new List<Coordinate> { Coordinate }; } }
    }

    public class LineString : Geometry, ILineString
    {
        private readonly List<Coordinate> coords;
        public LineString(IEnumerable<Coordinate> coordinates) { coords = coordinates.ToList(); }
        public override IList<Coordinate> Coordinates { get { return coords; } }
        public int NumPoints { get { return coords.Count; } }
        public IPoint GetPointN(int n) { return new Point(coords[n]); }
    }

    /// <summary>
    /// A closed line: the first coordinate is repeated at the end when it is not there yet.
    /// </summary>
    public class LinearRing : LineString, ILinearRing
    {
        public LinearRing(IEnumerable<Coordinate> coordinates) : base(Close(coordinates)) { }

        private static IEnumerable<Coordinate> Close(IEnumerable<Coordinate> coordinates)
        {
            var list = coordinates.ToList();
            if (list.Count > 0 && (list[0].X != list[list.Count - 1].X || list[0].Y != list[list.Count - 1].Y))
                list.Add(new Coordinate(list[0].X, list[0].Y));
            return list;
        }
    }

    public class Polygon : Geometry, IPolygon
    {
        public Polygon(ILinearRing shell) : this(shell, null) { }
        public Polygon(ILinearRing shell, ILinearRing[] holes) { Shell = shell; Holes = holes ?? new ILinearRing[0]; }
        public ILinearRing Shell { get; private set; }
        public ILinearRing[] Holes { get; private set; }
        public ILineString ExteriorRing { get { return Shell; } }
        public int NumHoles { get { return Holes.Length; } }
        public ILineString GetInteriorRingN(int n) { return Holes[n]; }
        public override IList<Coordinate> Coordinates { get { return Shell.Coordinates.Concat(Holes.SelectMany(h => h.Coordinates)).ToList(); } }
    }

    public class MultiPoint : Geometry, IMultiPoint
    {
        private readonly List<Point> points;
        public MultiPoint(IEnumerable<Coordinate> coordinates) { points = coordinates.Select(c => new Point(c)).ToList(); }
        public override IList<Coordinate> Coordinates { get { return points.Select(p => p.Coordinate).ToList(); } }
        public override int NumGeometries { get { return points.Count; } }
        public override IBasicGeometry GetBasicGeometryN(int index) { return points[index]; }
    }

    public interface IGeometryFactory
    {
        IPoint CreatePoint(Coordinate coordinate);
        ILineString CreateLineString(IList<Coordinate> coordinates);
        ILinearRing CreateLinearRing(IList<Coordinate> coordinates);
        IPolygon CreatePolygon(ILinearRing shell, ILinearRing[] holes);
    }

    public class GeometryFactory : IGeometryFactory
    {
        public static readonly IGeometryFactory Default = new GeometryFactory();
        public IPoint CreatePoint(Coordinate coordinate) { return new Point(coordinate); }
        public ILineString CreateLineString(IList<Coordinate> coordinates) { return new LineString(coordinates); }
        public ILinearRing CreateLinearRing(IList<Coordinate> coordinates) { return new LinearRing(coordinates); }
        public IPolygon CreatePolygon(ILinearRing shell, ILinearRing[] holes) { return new Polygon(shell, holes); }
    }
}
