/*
 * Enumerations that classify GPS events: the kind of drawn area, the event category, and the
 * logical event codes, each with explicit numeric values.
 */
namespace Data.Gis.Model.BaseObject
{
    public enum GPSGraphEventAreaEnum
    {
        None = 0,
        Rectangle = 1,
        Circle = 2,
        Polygon = 3,
        Line = 4
    } 
}
namespace Data.Gis.Model.BaseObject
{
    /// <summary>
    /// Event category; the numeric values are explicit and run from Logical = 1 to Sensor = 3,
    /// listed in reverse order.
    /// </summary>
    public enum GPSEventTypeEnum
    {
        Sensor = 3,
        Graphics = 2,
        Logical = 1
    } 
}
namespace Data.Gis.Model.BaseObject
{
    /// <summary>
    /// Logical event codes are not contiguous: 4 and 5 are unused, and the codes from
    /// SystemSpecific = 128 upward form a separate range.
    /// </summary>
    public enum GPSLogicalEventType
    {
        RouteStart = 1,
        RouteStop = 2,
        RouteAutoStart = 3,
        GPSLost = 6,
        GPSGot = 7,
        Battery20 = 8,
        Battery10 = 9,
        Battery5 = 10,
        UnExpDown = 11,
        SpecPoint1 = 12,
        SpecPoint2 = 13,
        SpecPoint3 = 14,
        SpecPoint4 = 15,
        Mark = 16,
        SystemSpecific = 128,
        AreaStart = 129,
        AreaStop = 130,
        FireFix = 131
    } 
}
