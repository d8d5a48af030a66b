using Data.Gis.Model.GeoObject.Geometries;

namespace Data.Gis.Model.GeoObject.Converters.WellKnownBinary
{
    /// <summary>
    /// The values are the OGC Simple Features WKB geometry type codes and must not change. The uint
    /// base matches the four-byte type field in a WKB stream.
    /// </summary>
    internal enum WKBGeometryType : uint
    {
        wkbPoint = 1,
        wkbLineString = 2,
        wkbPolygon = 3,
        wkbMultiPoint = 4,
        wkbMultiLineString = 5,
        wkbMultiPolygon = 6,
        wkbGeometryCollection = 7,
    }
}


namespace Data.Gis.Model.GeoObject.Converters.WellKnownBinary
{
    /// <summary>
    /// The byte order for Well-known Binary encoded byte streams.
    /// </summary>
    public enum WkbByteOrder : byte
    {
        /// <summary>
        /// Big endian.
        /// </summary>
        /// <remarks>
        /// Named after X Data Representation, the external component byte ordering system for X Window System graphics primitives.
        /// </remarks>
        Xdr = 0,
        /// <summary>
        /// Little endian.
        /// </summary>
        /// <remarks>
        /// Named after Native Data Representation, the native byte ordering system for X Window System graphics primitives.
        /// </remarks>
        Ndr = 1
    }
}
