using Data.Gis.Model.GeoObject.Geometries;

namespace Data.Gis.Model.GeoObject.CoordinateSystems
{
    /// <summary>
    /// Identifies the orientation of an axis.
    /// </summary>
    /// <remarks>This enumeration is used to maintain a current version of the OGC WKT and EPSG code tables.</remarks>
    public enum AxisOrientationEnum : short
    {
        /// <summary>Not one of the standard values.</summary>
        Other = 0,

        /// <summary>Used in engineering and cartographic coordinate systems. Points to North.</summary>
        North = 1,

        /// <summary>Used in engineering and cartographic coordinate systems. Points to South.</summary>
        South = 2,

        /// <summary>Used in engineering and cartographic coordinate systems. Points to East.</summary>
        East = 3,

        /// <summary>Used in engineering and cartographic coordinate systems. Points to West.</summary>
        West = 4,

        /// <summary>Vertical axis. Points up.</summary>
        Up = 5,

        /// <summary>Vertical axis. Points down.</summary>
        Down = 6
    }

    /// <summary>
    /// Indicates the type of datum for a <c>VerticalDatum</c>.
    /// </summary>
    /// <remarks>
    /// <para>This data type is based on the OpenGIS datum type as specified in the OpenGIS
    /// Coordinate Transformation Implementation Specification located at http://www.opengeospatial.org/standards/ct</para>
    /// <para>The values Min and Max follow a convention for reserving ranges of enumeration
    /// constants as published by OpenGIS on their website at http://www.opengeospatial.org/resources/?page=specifications&amp;view=specDetails&amp;nav=%2Fclassifications%2Fenums_constants</para>
    /// </remarks>
    public enum DatumType
    {
        /// <summary>Range minimum reserved for horizontal datums.</summary>
        HD_Min = 1000,

        /// <summary>Used in the horizontal context. Other reserved constants can be used for datum types which are not covered by the following list.</summary>
        HD_Other = HD_Min,

        /// <summary>Used in the horizontal context. Specification parameter soon to be defined by an upcoming revision of the WKT specification.</summary>
        HD_Classic = HD_Min + 1,

        /// <summary>Used in the horizontal context. Specification parameter soon to be defined by an upcoming revision of the WKT specification.</summary>
        HD_Geocentric = HD_Min + 2,

        /// <summary>Range minimum reserved for horizontal datums.</summary>
        HD_Max = 1999,

        /// <summary>Range minimum for vertical datums.</summary>
        VD_Min = 2000,

        /// <summary>Used in the vertical context. Other reserved constants can be used for
        /// datum types which are not covered by the following list.</summary>
        VD_Other = VD_Min,

        /// <summary>Used in the vertical context for heights measured in the direction of the
        /// plumb-bob (gravity).</summary>
        VD_Orthometric = VD_Min + 1,

        /// <summary>Used in the vertical context for heights measured in the direction
        /// perpendicular to the reference ellipsoid.</summary>
        VD_Ellipsoidal = VD_Min + 2,

        /// <summary>Used in the vertical context for elevations measured by a device, such as
        /// an altimeter using air pressure.</summary>
        /// <remarks>The datum provides the minimum height level, which may be negative.</remarks>
        VD_AltitudeBarometric = VD_Min + 3,

        /// <summary>Used in the vertical context for the normal-zero reference.</summary>
        /// <remarks>This is used to describe gravity-influenced heights used mainly in 
        /// Europe. Normals are generated from tidal records, while orthometric heights use
        ///   barometric surveys</remarks>
        VD_Normal = VD_Min + 4,

        /// <summary>Used in the vertical context. Quote: &quot;orthometric heights completed
        /// by ellipsoidal heights and Geoid models&quot; (Guidelines for vertical datum 
        /// transformations v1.3).</summary>
        VD_GeoidModelDerived = VD_Min + 5,

        /// <summary>Used in the vertical context for depths below a local reference level
        /// or a laterally varying geoidal datum.</summary>
        VD_Depth = VD_Min + 6,

        /// <summary>Range minimum reserved for vertical datums.</summary>
        VD_Max = 2999,

        /// <summary>Range minimum reserved for local datums.</summary>
        LD_Min = 10000,

        /// <summary>Range max reserved for local datums.</summary>
        LD_Max = 32767
    }
}

namespace Data.Gis.Model.GeoObject.CoordinateSystems
{
    /// <summary>
    /// An angular unit.
    /// </summary>
    /// <remarks>
    /// <para>OpenGIS abstract specification defines an angular unit as:</para>
    /// <para>
    /// 	<i>UnitOfAngle</i> is an identifiable unit of measure used to quantify angles.
    /// This consists of a textual name, an optional list of one or more identifiers, and the conversion factor to radians.
    /// </para>
    /// </remarks>
    public interface IAngularUnit : IUnit, IInfo
    {
        /// <summary>
        /// The factor that turns a value in this unit into radians. For degrees it is π/180, about
        /// 0.0174533, so 90 degrees × 0.0174533 gives about 1.5708 radians.
        /// </summary>
        double RadiansPerUnit { get; set; }
    }
}
namespace Data.Gis.Model.GeoObject.CoordinateSystems
{
    /// <summary>
    /// Coordinate system for Well-known Text conversion support.
    /// </summary>
    public interface ICompoundCoordinateSystem : ICoordinateSystem, IInfo
    {
        /// <summary>
        /// Gets the coordinate system which holds the head coordinates of the combined coordinate <see cref="CoordinateSystem"/> object.
        /// </summary>
        /// <value>The head <see cref="CoordinateSystem"/> object if such since the <see cref="CoordinateSystem"/> object is not empty; otherwise, <b>null</b>.</value>
        CoordinateSystem HeadCS { get; }

        /// <summary>
        /// Gets the coordinate system which holds the tail coordinates of the combined coordinate <see cref="CoordinateSystem"/> object.
        /// </summary>
        /// <value>The tail <see cref="CoordinateSystem"/> object if such since the <see cref="CoordinateSystem"/> object has more than one dimension; otherwise, <b>null</b>.</value>
        CoordinateSystem TailCS { get; }
    }
}
namespace Data.Gis.Model.GeoObject.CoordinateSystems
{
    /// <summary>
    /// A coordinate system.
    /// </summary>
    /// <remarks>
    /// <para>OpenGIS specifies the coordinate system hierarchy as:</para>
    /// <para>CoordinateSystem</para>
    /// <para>   Projected CoordinateSystem </para>
    /// <para>   Local CoordinateSystem</para>
    /// <para>   Geocentric CoordinateSystem</para>
    /// <para>   Geographic CoordinateSystem</para>
    /// <para>   Vertical CoordinateSystem</para>
    /// <para>   Compound CoordinateSystem</para>
    /// </remarks>
    public interface ICoordinateSystem : IInfo
    {
        /// <summary>
        /// The number of ordinates per point in this system.
        /// </summary>
        int Dimension { get; }

        /// <summary>
        /// Axis description for one dimension of this system.
        /// </summary>
        AxisInfo GetAxis(int dimension);

        /// <summary>
        /// Unit of measure for one dimension of this system.
        /// </summary>
        IUnit GetUnits(int dimension);

        /// <summary>
        /// The extent in which coordinates of this system are expected to lie.
        /// </summary>
        Data.Gis.Model.GeoObject.Geometries.BoundingBox DefaultEnvelope{get;}
    }
}
