using Data.Gis.Model.GeoObject.Geometries;

namespace Data.Gis.Model.GeoObject.CoordinateSystems
{
    /// <summary>
    /// Name and authority of a coordinate system object.
    /// </summary>
    public interface IInfo
    {
        string Name { get; }
        string Authority { get; }
        long AuthorityCode { get; }

        /// <summary>
        /// True when obj describes the same object, whatever its name.
        /// </summary>
        bool EqualParams(object obj);
    }

    public interface IUnit : IInfo
    {
    }

    public interface IDatum : IInfo
    {
        DatumType DatumType { get; set; }
    }

    public abstract class Info : IInfo
    {
        public string Name { get; set; }
        public string Authority { get; set; }
        public long AuthorityCode { get; set; }

        public abstract bool EqualParams(object obj);
    }

    /// <summary>
    /// Name and direction of one axis.
    /// </summary>
    public class AxisInfo
    {
        public AxisInfo(string name, AxisOrientationEnum orientation)
        {
            Name = name;
            Orientation = orientation;
        }

        public string Name { get; set; }
        public AxisOrientationEnum Orientation { get; set; }
    }

    public abstract class CoordinateSystem : Info, ICoordinateSystem
    {
        public abstract int Dimension { get; }
        public abstract AxisInfo GetAxis(int dimension);
        public abstract IUnit GetUnits(int dimension);
        public BoundingBox DefaultEnvelope { get; set; }
    }
}
