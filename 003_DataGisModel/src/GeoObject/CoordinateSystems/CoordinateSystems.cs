namespace Data.Gis.Model.GeoObject.CoordinateSystems
{
    /// <summary>
    /// Горизонтальный датум (например, WGS 84)
    /// </summary>
    public class HorizontalDatum : Info, IDatum
    {
        public DatumType DatumType { get; set; }

        public override bool EqualParams(object obj)
        {
            var d = obj as HorizontalDatum;
            return d != null && d.DatumType == DatumType && d.Name == Name;
        }
    }

    /// <summary>
    /// Плоская система координат с двумя осями
    /// </summary>
    public abstract class HorizontalCoordinateSystem : CoordinateSystem
    {
        public HorizontalDatum HorizontalDatum { get; set; }

        public override int Dimension { get { return 2; } }

        public override IUnit GetUnits(int dimension) { return null; }

        public override bool EqualParams(object obj)
        {
            var cs = obj as HorizontalCoordinateSystem;
            return cs != null && cs.GetType() == GetType() && cs.HorizontalDatum != null && cs.HorizontalDatum.EqualParams(HorizontalDatum);
        }
    }

    /// <summary>
    /// Географическая система координат (долгота, широта)
    /// </summary>
    public class GeographicCoordinateSystem : HorizontalCoordinateSystem
    {
        public override AxisInfo GetAxis(int dimension)
        {
            return dimension == 0 ? new AxisInfo("Lon", AxisOrientationEnum.East) : new AxisInfo("Lat", AxisOrientationEnum.North);
        }
    }

    /// <summary>
    /// Проекция географической системы координат на плоскость
    /// </summary>
    public class ProjectedCoordinateSystem : HorizontalCoordinateSystem
    {
        public GeographicCoordinateSystem GeographicCoordinateSystem { get; set; }

        public string Projection { get; set; }

        public override AxisInfo GetAxis(int dimension)
        {
            return dimension == 0 ? new AxisInfo("X", AxisOrientationEnum.East) : new AxisInfo("Y", AxisOrientationEnum.North);
        }
    }
}
