/*
 * Declares integer codes that pick a coordinate-system or projection type, numbered without gaps
 * from 0 through 31, one code per named member.
 */
namespace MapXLib {
  public enum CoordSysTypeConstants {
    /// <summary>
    /// Zero is default(CoordSysTypeConstants), so an unset field of this type reads as miNonEarth.
    /// </summary>
    miNonEarth = 0,
    miLongLat = 1,
    miCylindricalEqualArea = 2,
    miLambertConformalConic = 3,
    miLambertAzimuthalEqualArea = 4,
    miAzimuthalEquidistant = 5,
    miEquidistantConic = 6,
    miHotineObliqueMercator = 7,
    miTransverseMercator = 8,
    miAlbersEqualAreaConic = 9,
    miMercator = 10,
    miMillerCylindrical = 11,
    miRobinson = 12,
    miMollweide = 13,
    miEckertIV = 14,
    miEckertVI = 15,
    miSinusoidal = 16,
    miGall = 17,
    miNewZealandMapGrid = 18,
    miLambertConformalConicBelgium = 19,
    miStereographic = 20,
    miTransverseMercatorDenmarkS34J = 21,
    miTransverseMercatorDenmarkS34S = 22,
    miTransverseMercatorDenmarkS45B = 23,
    miTransverseMercatorFinland = 24,
    miSwissObliqueMercator = 25,
    miMercatorStdParallel = 26,
    miPolyconic = 27,
    miAzimuthalEquidistantOblique = 28,
    miLambertAzimuthalEqualAreaOblique = 29,
    miCassiniSoldner = 30,
    /// <summary>
    /// C# does not range-check enum casts, so casting an int above 31 gives an unnamed value
    /// without error.
    /// </summary>
    miDblStereographic = 31
  }
}
