/*
 * Provides static geodesy and planar-geometry helpers over latitude/longitude points: distances by
 * several formulas, azimuths, destination points, segment intersections, point-in-polygon tests
 * and polygon areas. The main area path runs GetPolygonFullSquare on a worker thread with a time
 * limit. It first splits a self-crossing ring into simple rings with
 * GetPolygonsWithoutSelfCrossingsRecursive, then ear-clips each ring in GetPolygonSquare and sums
 * triangle areas from GetTriangleSquare, using a spherical or planar formula chosen from the
 * ring's extent. Most planar tests treat longitude as x and latitude as y.
 * GetLinesByPolygonIntersection combines PointInPolygon, LineIntersection, Distance2 and
 * GetMiddleOfTrack to cut a line at polygon borders. No static fields are shared; the parallel
 * loops keep running sums in locals and merge them under a lock.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

using Data.Gis.Model.BaseObject;

#endregion

namespace Data.Gis.Model
{
    /// <summary>
    /// Класс GeoMath предназначен для расчета площадей и расстояний
    /// </summary>
    public sealed class GeoMath
    {
        #region Constants

        /// <summary>
        /// Максимальный радиус земли (км)
        /// </summary>
        public const double EarthRadiusMax = 6378.137;

        /// <summary>
        /// Минимальный радиус земли (км)
        /// </summary>
        public const double EarthRadiusMin = 6356.777;

        /// <summary>
        /// Средний радиус земли (км)
        /// </summary>
        public const double EarthRadiusAverage = 6371.3;

        /// <summary>
        /// Средний радиус земли (метры)
        /// </summary>
        public const double EarthRadiusAverageInMeters = 6371210;
        #endregion

        #region public Distance

        /// <summary>
        /// Расчет расстояния между двумя точками 1 способ
        /// </summary>
        /// <param name="pnt1"></param>
        /// <param name="pnt2"></param>
        /// <returns></returns>
        public static double Distance1(GPSPoint pnt1, GPSPoint pnt2)
        {
            // The factor is π/180, turning degrees into radians. Both longitudes are negated, but
            // only the difference x1 − x2 is used, inside a squared sine, so the sign flip has no
            // effect on the result.
            double x1 = 0.017453292519943295 * -pnt1.Longitude; // 0.0174532925 * долгота  
            double y1 = 0.017453292519943295 * pnt1.Latitude; // 0.0174532925 * широта 
            double x2 = 0.017453292519943295 * -pnt2.Longitude; // 0.0174532925 * долгота 
            double y2 = 0.017453292519943295 * pnt2.Latitude; // 0.0174532925 * широта 

            // Haversine central angle in radians: 2·asin(sqrt(sin²(Δlat/2) + cos lat1·cos
            // lat2·sin²(Δlon/2))). Identical points give 0, and antipodal points give π.
            double s =
                2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin((y1 - y2)/2), 2) + (Math.Cos(y1)*Math.Cos(y2))*Math.Pow(Math.Sin((x1 - x2)/2), 2)));

            // Dividing by the same factor turns the angle back into degrees, and each degree is
            // scaled by 111120. Example: two equator points 1° apart give s ≈ 0.0174533, so the
            // result is 111120.
            double rasst = 111120 * s / 0.017453292519943295;

            return rasst;
        }

        /// <summary>
        /// Расчет расстояния между двумя точками 2 способ
        /// </summary>
        /// <param name="lat1"></param>
        /// <param name="lon1"></param>
        /// <param name="lat2"></param>
        /// <param name="lon2"></param>
        /// <returns></returns>
        public static double Distance2(double lat1, double lon1, double lat2, double lon2)
        {
            // Each point is converted to Earth-centred Cartesian coordinates on the ellipsoid
            // given by a and al. nu is the prime-vertical radius at that latitude, z is shortened
            // by (1 − e21), and l is the straight chord between the two points.
            double pi = 3.14159265358979,
                   a = 6378137.0000000000, //Большая полуось WGS-84
                   al = 0.0033528106647474805, //1/298.257223563	//Сжатие WGS-84
                   e21 = 2*al - al*al, //Квадрат эксцентриситета для WGS-84
                   sinb1 = Math.Sin((lat1*pi/180)),
                   cosb1 = Math.Cos((lat1*pi/180)),
                   sinl1 = Math.Sin((lon1*pi/180)),
                   cosl1 = Math.Cos((lon1*pi/180)),
                   nu1 = a/Math.Sqrt(1 - e21*sinb1*sinb1),
                   x1 = nu1*cosb1*cosl1,
                   y1 = nu1*cosb1*sinl1,
                   z1 = (1 - e21)*nu1*sinb1,
                   sinb2 = Math.Sin((lat2*pi/180)),
                   cosb2 = Math.Cos((lat2*pi/180)),
                   sinl2 = Math.Sin((lon2*pi/180)),
                   cosl2 = Math.Cos((lon2*pi/180)),
                   nu2 = a/Math.Sqrt(1 - e21*sinb2*sinb2),
                   x2 = nu2*cosb2*cosl2,
                   y2 = nu2*cosb2*sinl2,
                   z2 = (1 - e21)*nu2*sinb2,
                   l = Math.Sqrt(Math.Pow((x1 - x2), 2) + Math.Pow((y1 - y2), 2) + Math.Pow((z1 - z2), 2));

            // длина дуги по хорде между точками
            double rasst = 2*nu1*Math.Asin(0.5*l/nu1);

            // The chord is turned into an arc on a sphere of radius nu1, the first point's
            // prime-vertical radius, so swapping the two points can change the result slightly.
            // Because a is in metres, the value is in metres, and equal points give l = 0 and a
            // distance of 0.
            return rasst;
        }

        /// <summary>
        /// Расчет расстояния между двумя точками 2 способ
        /// </summary>
        /// <param name="lat1"></param>
        /// <param name="lon1"></param>
        /// <param name="lat2"></param>
        /// <param name="lon2"></param>
        /// <returns></returns>
        public static decimal Distance2(decimal lat1, decimal lon1, decimal lat2, decimal lon2)
        {
            // Decimal wrapper: it converts to double, calls the double overload and casts back, so
            // the precision is that of double, not decimal.
            return (decimal)Distance2((double)lat1, (double)lon1, (double)lat2, (double)lon2);
        }

        /// <summary>
        /// Reads each point's Y as latitude and X as longitude, in that order, and returns metres
        /// like the double overload.
        /// </summary>
        public static double Distance2(Data.Gis.Model.GeoObject.Geometries.Point pnt1, Data.Gis.Model.GeoObject.Geometries.Point pnt2)
        {
            return Distance2(pnt1.Y, pnt1.X, pnt2.Y, pnt2.X);
        }

        /// <summary>
        /// Расчет расстояния между двумя точками 2 способ
        /// </summary>
        /// <param name="pnt1"></param>
        /// <param name="pnt2"></param>
        /// <returns></returns>
        public static double Distance2(GPSPoint pnt1, GPSPoint pnt2)
        {
            // Passes Latitude before Longitude for each point, matching the (lat1, lon1, lat2,
            // lon2) order of the double overload.
            return Distance2(pnt1.Latitude, pnt1.Longitude, pnt2.Latitude, pnt2.Longitude);
        }

        /// <summary>
        /// Расчет разницы углов между двумя точками сферы
        /// </summary>
        /// <param name="GPSPoint1"></param>
        /// <param name="GPSPoint2"></param>
        /// <returns></returns>
        private static double CalcAngleDelta(GPSPoint GPSPoint1, GPSPoint GPSPoint2)
        {
            // The locals are filled in argument order: lat1 holds point 1's longitude, lat2 its
            // latitude, lon2 point 2's longitude and lon3 its latitude, each in radians. The
            // formula below uses them in exactly those roles.
            var lat1 = DegToRad(GPSPoint1.Longitude);
            var lat2 = DegToRad(GPSPoint1.Latitude);
            var lon2 = DegToRad(GPSPoint2.Longitude);
            var lon3 = DegToRad(GPSPoint2.Latitude);
            var cosLat2 = Math.Cos(lat2);
            var cosLat3 = Math.Cos(lon3);
            var sinLat2 = Math.Sin(lat2);
            var sinLat3 = Math.Sin(lon3);
            // The absolute value does not change the angle, because dLonSin only appears squared
            // and cosine is even.
            var dLon = Math.Abs(lon2 - lat1);
            var dLonSin = Math.Sin(dLon);
            var dLonCos = Math.Cos(dLon);

            // Central angle in the atan2 form. The numerator is the length of the cross product of
            // the two unit vectors and the denominator is their dot product, which keeps precision
            // for both very close and nearly antipodal points; the result lies in [0, π]. Example:
            // two equator points 90° of longitude apart give atan2(1, 0) = π/2.
            var angle = Math.Atan2(
                Math.Sqrt(Math.Pow(cosLat3*dLonSin, 2) +
                          Math.Pow((cosLat2*sinLat3) - (sinLat2*cosLat3*dLonCos), 2))
                ,
                ((sinLat2*sinLat3) + (cosLat2*cosLat3*dLonCos)));

            // Radians; Distance3 multiplies this by the Earth radius, and CalcAngleSphereTriangle
            // uses it as a side of a spherical triangle.
            return angle;
        }

        #endregion

        /// <summary>
        /// Расчет азимута линии на основании координат двух точек
        /// </summary>        
        public static double CalculateAzimuth(double firstLatitude, double firstLongitude, double secondLatitude, double secondLongitude)
        {
            // Planar calculation on raw degree differences, with longitude as x and latitude as y.
            // Both deltas point from the second point back to the first.
            double deltaLongitude = firstLongitude - secondLongitude;
            double deltaLatitude = firstLatitude - secondLatitude;

            // расстояние между точками
            double d = Math.Sqrt(deltaLongitude * deltaLongitude + deltaLatitude * deltaLatitude);
            // Coincident points leave d at 0, so the method returns 0 instead of dividing by zero.
            double azimuth = 0.0d;

            // Если 0 то ошибка
            if (d > 0)
            {
                // riad - угол
                // 57.29578 - коэффициент
                double riad = Math.Acos(Math.Abs(deltaLongitude) / d) * 180 / Math.PI;

                // Определяем в какой четверти находится точка
                if (deltaLongitude > 0)
                {
                    // riad is the angle between the segment and the x axis, 0–90°, and the
                    // branches turn it into an azimuth measured clockwise from north. This branch
                    // covers a second point west of the first. Example: due west (deltaLongitude =
                    // 1, deltaLatitude = 0) gives riad = 0 and 270.
                    if (deltaLatitude < 0)
                        azimuth = (270.0 + riad);
                    else
                        azimuth = (270.0 - riad);

                }
                else
                {
                    // Second point east of the first or straight north or south of it. Example:
                    // due north (deltaLongitude = 0, deltaLatitude = −1) gives riad = 90 and 90 −
                    // 90 = 0; due east (deltaLongitude = −1, deltaLatitude = 0) gives riad = 0 and
                    // 90.
                    if (deltaLatitude < 0)
                        azimuth = (90.0 - riad);
                    else
                        azimuth = (90.0 + riad);
                }
            }

            // The four branches cover [0, 360): 270 + riad stays below 360 because riad reaches 90
            // only when deltaLongitude is 0, which uses the other branch.
            return azimuth;
        }

        #region Расчет угла между сферическими треугольниками (дельты)
        
        /// <summary>
        /// Multiplies by π/180 without wrapping, so 370 maps to a value above 2π.
        /// </summary>
        public static double DegToRad(double Deg)
        {
            return Math.PI * Deg / 180;
        }

        /// <summary>
        /// Inverse of DegToRad, also without normalising the angle.
        /// </summary>
        public static double RadToDeg(double Rad)
        {
            return Rad * 180 / Math.PI;
        }

        /// <summary>
        /// Returns the angle at GPSPoint2, the vertex shared by side fi1 (points 1–2) and side fi2
        /// (points 2–3), using the spherical law of cosines with fi3 (points 1–3) as the opposite
        /// side. Example: GPSPoint2 at (0,0), GPSPoint1 at (lat 0, lon 90) and GPSPoint3 at the
        /// pole make every side π/2, giving acos(0) = π/2.
        /// </summary>
        public static double CalcAngleSphereTriangle(GPSPoint GPSPoint1, GPSPoint GPSPoint2, GPSPoint GPSPoint3, RadianOrDegree RoD)
        {
            double fi1 = CalcAngleDelta(GPSPoint1, GPSPoint2);
            double fi3 = CalcAngleDelta(GPSPoint1, GPSPoint3);
            double fi2 = CalcAngleDelta(GPSPoint2, GPSPoint3);
            // All three sides are central angles in radians from CalcAngleDelta. If GPSPoint2
            // coincides with a neighbour, sin(fi1)·sin(fi2) is 0 and Math.Acos returns NaN. The
            // same happens if rounding pushes the ratio slightly beyond ±1.
            double Angle = Math.Acos((Math.Cos(fi3) - (Math.Cos(fi1) * Math.Cos(fi2))) / (Math.Sin(fi1) * Math.Sin(fi2)));
            // Only Degree converts the value; any other enum value returns radians.
            if (RoD == RadianOrDegree.Degree)
            {
                return RadToDeg(Angle);
            }
            return Angle;
        }

        #endregion

        /// <summary>
        /// Расчет расстояния между двумя точками (в Метрах)
        /// </summary>
        public static double Distance3(GPSPoint pnt1, GPSPoint pnt2)
        {
            // CalcAngleDelta returns radians. Multiplying by EarthRadiusAverage, which is in
            // kilometres, and by 1000 gives metres. Example: 1° of arc (0.0174533 rad) gives about
            // 6371.3 × 0.0174533 × 1000 ≈ 111,200 m.
            double angle = CalcAngleDelta(pnt1, pnt2);
            double s = EarthRadiusAverage * angle * 1000;
            return s;
        }

        /// <summary>
        /// Расчет расстояния между двумя точками (в Метрах)
        /// </summary>
        public static double Distance3(double lat1, double lon1, double lat2, double lon2)
        {
            double angle = CalcAngleDelta(new GPSPoint(lat1, lon1), new GPSPoint(lat2, lon2));
            double s = EarthRadiusAverage * angle * 1000;
            return s;
        }

        /// <summary>
        /// Расчет расстояния между двумя точками (в Метрах)
        /// </summary>
        public static double Distance3(double lat1, double lon1, decimal lat2, decimal lon2)
        {
            double angle = CalcAngleDelta(new GPSPoint(lat1, lon1), new GPSPoint(Convert.ToDouble(lat2), Convert.ToDouble(lon2)));
            double s = EarthRadiusAverage * angle * 1000;
            return s;
        }

        /// <summary>
        /// Расчет расстояния между точками (в Метрах)
        /// </summary>
        public static double Distance3(GPSPoint[] GPSPoints)
        {
            // Path length: only consecutive legs are summed, with no closing leg back to the first
            // point. An empty or one-element array skips the loop and returns 0, and a null array
            // throws on Length.
            double sum = 0.0;
            for (int i = 0; i < GPSPoints.Length - 1; i++)
                sum += Distance3(GPSPoints[i], GPSPoints[i + 1]);
            return sum;
        }

        /// <summary>
        /// Расчет расстояния между точками (в Метрах)
        /// </summary>
        public static double Distance3(List<GPSPoint> GPSPoints)
        {
            // Copies the list into an array and reuses the array overload, so a null list throws
            // here.
            return Distance3(GPSPoints.ToArray());
        }

        /// <summary>
        /// Расчет расстояния между точками (в Метрах)
        /// </summary>
        public static double Distance3(List<PointF> Points)
        {
            // Each PointF is read with Y as latitude and X as longitude before the legs are summed
            // in metres.
            List<GPSPoint> gpsPoints = new List<GPSPoint>();
            foreach (PointF t in Points)
                gpsPoints.Add(new GPSPoint(t.Y, t.X));
            return Distance3(gpsPoints.ToArray());
        }

        /// <summary>
        /// Расчет расстояния между двумя точками (в Метрах)
        /// </summary>
        public static double Distance3(PointF Point1, PointF Point2)
        {
            // Uses the same mapping as the list overload: Y is latitude and X is longitude.
            return Distance3(new GPSPoint(Point1.Y, Point1.X), new GPSPoint(Point2.Y, Point2.X));
        }

        /// <summary>
        /// Расчет координат точки
        /// </summary>
        public static GPSPoint GetPointByAzimuthAndDistance(GPSPoint basePoint, double dist, double angle, bool normalizeLongitude = true)
        {
            // Iterative direct geodesic on the ellipsoid given by majorAxis, minorAxis and
            // flattening. From a start point, an initial azimuth in degrees clockwise from north
            // and a distance in kilometres, it finds the end point.
            var majorAxis = 6378137.0;
            var minorAxis = 6356752.314200;
            var flattening = 0.0033528106647474805;

            // convert kilometers to meter
            var distance = dist * 1000;
            // Multiplying by 1000 turns kilometres into metres so the distance matches the axis
            // lengths. The azimuth is converted to radians once, and its sine and cosine are
            // reused.
            var alpha1 = DegToRad(angle);

            // calculate these values only once and save the results
            var sinAlpha1 = Math.Sin(alpha1);
            var cosAlpha1 = Math.Cos(alpha1);

            // Reduced latitude on the auxiliary sphere: tan U1 = (1 − f)·tan φ1. Its cosine and
            // sine are derived from the tangent without another trig call, and this keeps cosU1
            // positive.
            var tanU1 = (1 - flattening) * Math.Tan(DegToRad(basePoint.Latitude));
            var cosU1 = 1 / Math.Sqrt(1 + tanU1 * tanU1);
            var sinU1 = tanU1 * cosU1;
            //sigma1 =  angular distance on the sphere from the equator to startPoint (P1) 
            var sigmaAlpha = Math.Atan2(tanU1, cosAlpha1);
            // sinAlpha is the sine of the geodesic's azimuth where it crosses the equator.
            // cosSqAlpha, uSq, A and B depend only on it, so they stay constant during the
            // iteration.
            var sinAlpha = cosU1 * sinAlpha1;

            //sqr(alpha) 
            var cosSqAlpha = 1 - sinAlpha * sinAlpha;
            //UU2 
            var uSq = cosSqAlpha * (majorAxis * majorAxis - minorAxis * minorAxis) / (minorAxis * minorAxis);
            //A 
            var A = 1 + (uSq / 16384) * (4096 + uSq * (-768 + uSq * (320 - 175 * uSq)));
            //B 
            var B = (uSq / 1024) * (256 + uSq * (-128 + uSq * (74 - 47 * uSq)));


            // The first guess treats the distance as an arc on a sphere of radius minorAxis·A.
            // sigmaP starts at 2π so the loop body runs at least once for realistic distances.
            var sigma = distance / (minorAxis * A);
            var sigmaP = 2 * Math.PI;
            var cos2SigmaM = 0.0;
            var sinSigma = 0.0;
            var cosSigma = 0.0;
            var deltaSigma = 0.0;

            // Fixed-point iteration: each pass computes deltaSigma from the current sigma and
            // stops once two successive estimates differ by at most 1e-12 radians. Zero distance
            // settles after one pass, because sinSigma and therefore deltaSigma are 0.
            while (Math.Abs(sigma - sigmaP) > 1e-12)
            {
                // cos2SigmaM is the cosine of 2σm = 2σ1 + σ, twice the angular distance of the
                // arc's midpoint from the equator.
                cos2SigmaM = Math.Cos(2 * sigmaAlpha + sigma);
                sinSigma = Math.Sin(sigma);
                cosSigma = Math.Cos(sigma);
                deltaSigma = B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM) - B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));
                // sigmaP keeps the previous estimate so the loop condition can compare successive
                // values.
                sigmaP = sigma;
                sigma = distance / (minorAxis * A) + deltaSigma;
            }

            // tmp also appears in the latitude denominator. atan2 returns lat in radians, already
            // within [−π/2, π/2] because that denominator is non-negative.
            var tmp = sinU1 * sinSigma - cosU1 * cosSigma * cosAlpha1;
            var lat = Math.Atan2(sinU1 * cosSigma + cosU1 * sinSigma * cosAlpha1,
                (1 - flattening) * Math.Sqrt(sinAlpha * sinAlpha + tmp * tmp));
            // lambda is the longitude difference on the auxiliary sphere. L applies the C
            // correction to turn it into the ellipsoidal difference.
            var lambda = Math.Atan2(sinSigma * sinAlpha1, cosU1 * cosSigma - sinU1 * sinSigma * cosAlpha1);

            var C = flattening / 16 * cosSqAlpha * (4 + flattening * (4 - 3 * cosSqAlpha));

            var L = lambda - (1 - C) * flattening * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));

            // normalize to -180...+180
            var newLongitude = normalizeLongitude == true ? (((DegToRad(basePoint.Longitude) + L + 3 * Math.PI) % (2 * Math.PI)) - Math.PI) : DegToRad(basePoint.Longitude) + L;

            // create the new coordinate
            var lat1 = RadToDeg(lat);
            // newLongitude is in radians. With normalisation, (λ1 + L + 3π) mod 2π − π maps it
            // into [−π, π). Example: starting at 179° with L worth 2° gives 181°, and (181 + 540)
            // mod 360 − 180 = −179°. Without normalisation the sum can leave ±180°. newLat
            // receives this longitude in degrees.
            var newLat = RadToDeg(newLongitude);
            // lat1 (latitude in degrees) goes first and newLat (longitude in degrees) second to
            // the GPSPoint constructor.
            return new GPSPoint(lat1, newLat);
        }

        /// <summary>
        /// Расчет координат точки
        /// </summary>
        /// <param name="basePoint">Базовая точка</param>
        /// <param name="dist">Дистанция</param>
        /// <param name="angle">Угол</param>
        /// <returns>Координаты</returns>
        public static Data.Gis.Model.GeoObject.Geometries.Point GetPointByAzimuthAndDistance(Data.Gis.Model.GeoObject.Geometries.Point basePoint, double dist, double angle)
        {
            // The input's Y becomes Latitude and X becomes Longitude, and normalisation keeps its
            // default. dist is in kilometres and angle in degrees, as in the GPSPoint overload;
            // the result is built from lloc.X and lloc.Y.
            GPSPoint lloc = GetPointByAzimuthAndDistance(new GPSPoint { Latitude = basePoint.Y, Longitude = basePoint.X }, dist, angle); // результат

            return new Data.Gis.Model.GeoObject.Geometries.Point(lloc.X, lloc.Y);
        }

        /// <summary>
        /// Получение точки пересечения с заданной точностью
        /// </summary>
        /// <param name="a1">Первая точка первой линии</param>
        /// <param name="a2">Вторая точка первой линии</param>
        /// <param name="b1">Первая точка второй линии</param>
        /// <param name="b2">Вторая точка второй линии</param>
        /// <param name="epsilon">Окрестность точности при вычислениях</param>
        /// <returns></returns>
        public static GPSPoint GetIntersection(GPSPoint a1, GPSPoint a2, GPSPoint b1, GPSPoint b2, double epsilon)
        {
            // Segment intersection in the plane with longitude as x and latitude as y. div is the
            // cross product of the two direction vectors, and t and d1 are the numerators of the
            // parameters along a1→a2 and along b1→b2.
            var div = ((a1.Longitude - a2.Longitude) * (b2.Latitude - b1.Latitude)) - ((a1.Latitude - a2.Latitude) * (b2.Longitude - b1.Longitude));
            var t = ((a1.Longitude - b1.Longitude) * (b2.Latitude - b1.Latitude)) - ((a1.Latitude - b1.Latitude) * (b2.Longitude - b1.Longitude));
            var d1 = (a1.Longitude - a2.Longitude) * (a1.Latitude - b1.Latitude) - (a1.Latitude - a2.Latitude) * (a1.Longitude - b1.Longitude);

            // Parallel or nearly parallel segments return null, including collinear overlapping
            // ones. epsilon is an absolute threshold on the cross product in squared degrees.
            if (Math.Abs(div) < epsilon)
                return null;

            var tt = t / div;
            var ttt = d1 / div;

            // Both parameters must lie in [0, 1], endpoints included, so segments that only touch
            // at an end still count as crossing. Example: a1 (0,0)–a2 (2,2) against b1 (lat 2, lon
            // 0)–b2 (lat 0, lon 2) gives div = 8, t = 4, d1 = 4, both parameters 0.5 and the point
            // (1, 1).
            if (0 <= tt && tt <= 1 && 0 <= ttt && ttt <= 1) //Intersection
            {
                // The point is always a new GPSPoint built from tt along a1→a2, never one of the
                // input objects.
                return new GPSPoint(a1.Latitude + tt * (a2.Latitude - a1.Latitude), a1.Longitude + tt * (a2.Longitude - a1.Longitude));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Получение массива многоугольников из многоугольника с невыпуклыми гранями
        /// </summary>
        /// <param name="vertices">вершины изначального многоугольника</param>
        /// <param name="epsilon">Окрестность точности при вычислениях</param>
        /// <returns>возвращает массив многоугольников</returns>
        public static List<List<GPSPoint>> GetPolygonsWithoutSelfCrossingsRecursive(List<GPSPoint> vertices, double epsilon)
        {
            // Если vertices == null значит входной полигон изначально не валидный
            if (vertices == null)
                return null;

            // The ring is treated as closed: edge i runs from vertices[i] to vertices[i + 1], and
            // the last edge runs from the final vertex back to vertices[0].
            var polygons = new List<List<GPSPoint>>();

            #region Перебираем грани и ищем пересечения

            // A–B is the current edge and C–D the candidate edge. intersection keeps the crossing
            // found, and the split below uses it.
            GPSPoint A = null, B = null, C = null, D = null;
            GPSPoint intersection = null;
            bool foundSelfCrossing;

            // Перебираем все грани
            for (int i = 0; i < vertices.Count; i++)
            {
                // грань от последней точки к первой
                if (i == vertices.Count - 1)
                {
                    A = vertices[vertices.Count - 1];
                    B = vertices[0];
                }
                else
                {
                    A = vertices[i];
                    B = vertices[i + 1];
                }

                foundSelfCrossing = false;

                // ищем пересечения с последующими гранями
                for (int j = i + 1; j < vertices.Count; j++)
                {
                    // Only edges after i are tested, so each pair is checked once. The closing
                    // edge (last, first) is met here as a candidate for earlier edges.
                    if (j == vertices.Count - 1)
                    {
                        C = vertices[vertices.Count - 1];
                        D = vertices[0];
                    }
                    else
                    {
                        C = vertices[j];
                        D = vertices[j + 1];
                    }

                    // смежные грани не проверяем
                    if (C == A || C == B || D == A || D == B)
                        continue;

                    // проверка на пересечение
                    // http://e-maxx.ru/algo/segments_intersection_checking
                    // Пересекающихся отрезков нет, если их описанные прямоугольники не пересекаются
                    if (
                        ((A.Longitude < C.Longitude) && (A.Longitude < D.Longitude) && (B.Longitude < C.Longitude) && (B.Longitude < D.Longitude)) ||
                        ((A.Longitude > C.Longitude) && (A.Longitude > D.Longitude) && (B.Longitude > C.Longitude) && (B.Longitude > D.Longitude)) ||
                        ((A.Latitude < C.Latitude) && (A.Latitude < D.Latitude) && (B.Latitude < C.Latitude) && (B.Latitude < D.Latitude)) ||
                        ((A.Latitude > C.Latitude) && (A.Latitude > D.Latitude) && (B.Latitude > C.Latitude) && (B.Latitude > D.Latitude))
                        )
                        continue;

                    // The box test above drops only pairs whose coordinate ranges are strictly
                    // separated. Survivors go to GetIntersection. Adjacent edges were skipped
                    // earlier because they always meet at their shared vertex, and the
                    // endpoint-inclusive test would report that as a crossing.
                    intersection = GetIntersection(A, B, C, D, epsilon);

                    // найдена грань на пересечении, выходим и обрабатываем
                    if (intersection != null)
                    {
                        // Processing stops at the first crossing; any further crossings are found
                        // when the two resulting pieces are processed recursively.
                        foundSelfCrossing = true;
                        break;
                    }
                }

                // обработка уже с найденными пересечениями
                if (foundSelfCrossing)
                {
                    // есть пересечение
                    // выделяем два полигона
                    var startPoint = new List<GPSPoint>();
                    // Both pieces are built from fresh GPSPoint copies. The input list is left as
                    // it is, and the recursive calls compare vertices of the new lists.
                    var endPoint = new List<GPSPoint>();

                    var k = 0;

                    // Ищем начальную точку
                    var suspend = false;
                    // A single k runs through the list across three loops. This one copies
                    // vertices up to and including A into startPoint and adds the crossing after
                    // A. The for-increment still runs after suspend is set, so k ends just past A.
                    for (; k < vertices.Count && !suspend; k++)
                    {
                        startPoint.Add(new GPSPoint(vertices[k].Latitude, vertices[k].Longitude));
                        if (vertices[k] == A)
                        {
                            // нашли начало
                            if (intersection != A && intersection != B)
                                startPoint.Add(new GPSPoint(intersection.Latitude, intersection.Longitude));
                            suspend = true;
                        }
                    }

                    // Ищем конец
                    suspend = false;
                    // Vertices after A up to C go to endPoint, and the crossing closes that piece.
                    // Example: the bow-tie V0 (0,0), V1 (2,2), V2 (lat 2, lon 0), V3 (lat 0, lon
                    // 2) has edge V0–V1 crossing V2–V3 at X (1,1), so startPoint so far is [V0, X]
                    // and endPoint is [V1, V2, X].
                    for (; k < vertices.Count && !suspend; k++)
                    {
                        endPoint.Add(new GPSPoint(vertices[k].Latitude, vertices[k].Longitude));
                        if (vertices[k] == C)
                        {
                            // нашли конец
                            if (intersection != C && intersection != D)
                                endPoint.Add(new GPSPoint(intersection.Latitude, intersection.Longitude));
                            suspend = true;
                        }
                    }

                    // добавление в список оставшейся части
                    for (; k < vertices.Count; k++)
                    {
                        // Vertices after C complete startPoint. In the bow-tie example V3 is
                        // added, giving [V0, X, V3], so both pieces are triangles.
                        startPoint.Add(new GPSPoint(vertices[k].Latitude, vertices[k].Longitude));
                    }

                    // рекурсия на новые полигоны
                    List<List<GPSPoint>> res1 = GetPolygonsWithoutSelfCrossingsRecursive(startPoint, epsilon);
                    // Each piece is split again until none has a crossing. The recursive calls
                    // always receive non-null lists, so their results are never null here.
                    List<List<GPSPoint>> res2 = GetPolygonsWithoutSelfCrossingsRecursive(endPoint, epsilon);
                    if (res1 != null)
                    {
                        polygons.AddRange(res1);
                    }
                    if (res2 != null)
                    {
                        polygons.AddRange(res2);
                    }

                    // Returning from inside the edge loop means the remaining edges of this ring
                    // are not examined at this level.
                    return polygons;
                }
            } // Конец перебора граней

            // если самопересечений не найдено, возвращаем как есть
            if (polygons.Count == 0)
                polygons.Add(vertices);

            #endregion
            // A ring with no crossing comes back as a one-element list holding the same input list
            // instance. An empty input returns a list that holds that empty list.
            return polygons;
        }

        /// <summary>
        /// Получение массива многоугольников из многоугольника с невыпуклыми гранями (старый способ)
        /// </summary>
        public static List<List<GPSPoint>> GetPolygonsWithoutSelfCrossingsRecursiveOld(List<GPSPoint> vertices, double epsilon)
        {
            // Если vertices == null значит входной полигон изначально не валидный
            if (vertices == null)
                return null;

            // Variant of GetPolygonsWithoutSelfCrossingsRecursive with the same split. Candidate
            // edges are searched over the whole ring starting at j = 0, so each unordered pair is
            // tested from both sides, and there is no bounding-box filter before GetIntersection.
            var polygons = new List<List<GPSPoint>>();

            #region Перебираем грани и ищем пересечения

            GPSPoint A = null, B = null, C = null, D = null;
            GPSPoint intersection = null;
            bool foundSelfCrossing;

            // Перебираем все грани
            for (int i = 0; i < vertices.Count; i++)
            {
                // грань от последней точки к первой
                if (i == vertices.Count - 1)
                {
                    A = vertices[vertices.Count - 1];
                    B = vertices[0];
                }
                else
                {
                    A = vertices[i];
                    B = vertices[i + 1];
                }
                foundSelfCrossing = false;

                // ищется по всей фигуре
                for (var j = 0; j < vertices.Count; j++)
                {
                    if (j == vertices.Count - 1)
                    {
                        C = vertices[vertices.Count - 1];
                        D = vertices[0];
                    }
                    else
                    {
                        C = vertices[j];
                        D = vertices[j + 1];
                    }

                    // смежные грани не проверяем
                    if (C == A || C == B || D == A || D == B)
                        continue;

                    // Every non-adjacent pair costs one GetIntersection call, because there is no
                    // coordinate-range shortcut.
                    intersection = GetIntersection(A, B, C, D, epsilon);

                    // найдена грань на пересечении, выходим и обрабатываем
                    if (intersection != null)
                    {
                        foundSelfCrossing = true;
                        break;
                    }
                }

                // обработка уже с найденными пересечениями
                if (foundSelfCrossing)
                {
                    // есть пересечение
                    // выделяем два полигона
                    var startPoint = new List<GPSPoint>();
                    var endPoint = new List<GPSPoint>();

                    var k = 0;

                    // Ищем начальную точку
                    var suspend = false;
                    for (; k < vertices.Count && !suspend; k++)
                    {
                        startPoint.Add(new GPSPoint(vertices[k].Latitude, vertices[k].Longitude));
                        if (vertices[k] == A)
                        {
                            // нашли начало
                            if (intersection != null && intersection != A && intersection != B)
                                startPoint.Add(new GPSPoint(intersection.Latitude, intersection.Longitude));
                            suspend = true;
                        }
                    }

                    // Ищем конец
                    suspend = false;
                    for (; k < vertices.Count && !suspend; k++)
                    {
                        endPoint.Add(new GPSPoint(vertices[k].Latitude, vertices[k].Longitude));
                        if (vertices[k] == C)
                        {
                            // нашли конец
                            if (intersection != null && intersection != C && intersection != D)
                                endPoint.Add(new GPSPoint(intersection.Latitude, intersection.Longitude));
                            suspend = true;
                        }
                    }

                    // добавление в список оставшейся части
                    for (; k < vertices.Count; k++)
                    {
                        startPoint.Add(new GPSPoint(vertices[k].Latitude, vertices[k].Longitude));
                    }

                    // рекурсия на новые полигоны
                    List<List<GPSPoint>> res1 = GetPolygonsWithoutSelfCrossingsRecursiveOld(startPoint, epsilon);
                    // The recursion stays within this variant, so every piece is split with the
                    // same whole-ring search.
                    List<List<GPSPoint>> res2 = GetPolygonsWithoutSelfCrossingsRecursiveOld(endPoint, epsilon);
                    if (res1 != null)
                    {
                        polygons.AddRange(res1);
                    }
                    if (res2 != null)
                    {
                        polygons.AddRange(res2);
                    }

                    return polygons;
                }
            } // Конец перебора граней

            // если самопересечений не найдено, возвращаем как есть
            if (polygons.Count == 0)
                polygons.Add(vertices);

            #endregion
            return polygons;
        }

        /// <summary>
        /// Расчет площади
        /// </summary>
        /// <param name="vertices">Координаты точек</param>
        /// <returns>Площадь, Метр</returns>
        private static double GetPolygonSquare2Parallel(List<GPSPoint> vertices)
        {
            // Planar shoelace area on degree coordinates, computed in parallel. Each partition
            // range sums its own terms and adds them to s once, inside lock(lockSObject), so only
            // one thread at a time updates the shared sum.
            object lockSObject = new Object();
            double s = 0;
            var n = vertices.Count;

            Parallel.ForEach(
                Partitioner.Create(0, vertices.Count),
                (range, loopState) =>
                {
                    double localS = 0.0;
                    for (int i = range.Item1; i < range.Item2; i++)
                    {
                        // The term for vertex i is x_i·(y_{i−1} − y_{i+1}), with longitude as x
                        // and latitude as y and wrapping at both ends. The total is twice the
                        // signed area. At least two vertices are needed; with one, index 1 is out
                        // of range.
                        if (i == 0)
                            localS += vertices[i].Longitude * (vertices[n - 1].Latitude - vertices[(i + 1)].Latitude);
                        else if (i == n - 1)
                            localS += vertices[i].Longitude * (vertices[i - 1].Latitude - vertices[0].Latitude);
                        else
                            localS += vertices[i].Longitude * (vertices[i - 1].Latitude - vertices[(i + 1)].Latitude);
                    }
                    lock (lockSObject)
                    {
                        s += localS;
                    }
                }
            );

            // Square degrees become area as follows. Longitude extent is shrunk by |cos| of the
            // first vertex's latitude, and each degree becomes π·EarthRadiusAverage/180 km, which
            // gives km²; that is multiplied by 100. Example: a 1°×1° square on the equator has
            // |s/2| = 1 and yields about 111.2² × 100 ≈ 1,236,555.
            return ((Math.Abs((Math.Cos(Convert.ToDouble(DegToRad(vertices[0].Latitude))))) *
                     (Math.Abs(s/2))*Math.PI*EarthRadiusAverage/180*Math.PI*EarthRadiusAverage/180*100));
        }

        /// <summary>
        /// Sequential counterpart of GetPolygonSquare2Parallel with the same terms and scaling.
        /// GetPolygonFullSquare2 uses it for rings of ten vertices or fewer.
        /// </summary>
        private static double GetPolygonSquare2(List<GPSPoint> vertices)
        {
            double s = 0;
            var n = vertices.Count;
            for (int i = 0; i < n; i++)
            {
                if (i == 0)
                    s += vertices[i].Longitude*(vertices[n - 1].Latitude - vertices[(i + 1)].Latitude);
                else if (i == n - 1)
                    s += vertices[i].Longitude*(vertices[i - 1].Latitude - vertices[0].Latitude);
                else
                    s += vertices[i].Longitude*(vertices[i - 1].Latitude - vertices[(i + 1)].Latitude);
            }

            return ((Math.Abs((Math.Cos(Convert.ToDouble(DegToRad(vertices[0].Latitude))))) *
                     (Math.Abs(s / 2)) * Math.PI * EarthRadiusAverage / 180 * Math.PI * EarthRadiusAverage / 180 * 100));
        }

        private static double GetPolygonSquare(List<GPSPoint> Vertices)
        {
            // Ear clipping: the loop repeatedly cuts off a convex corner whose triangle contains
            // no other vertex, collects these triangles, and then sums their areas. Fewer than
            // three vertices give 0.
            if (Vertices.Count < 3)
                return 0.0;
            // Начинаем суммировать от третьей точки
            var triangles = new List<List<GPSPoint>>();
            bool isClockwise;
            // Works on a copy, so removing ears leaves the caller's list intact. The original
            // Vertices is still needed for the extent test after clipping.
            var tempVertices = Vertices.ToList();
            var square = 0.0;
            var squareLockObject = new Object();
            GPSPoint pointA;
            GPSPoint pointC;

            var collapsed = 0; //мера того, что мы зациклились

            while (tempVertices.Count > 3)
            {
                // произошло уменьшение числа вершин
                if (collapsed == tempVertices.Count)
                    // не можем найти полигон - вырожденый случай
                    break;

                // The count is recorded before each pass. A pass that clips an ear lowers Count,
                // so an equal count at the top of the next pass means no ear was found, and the
                // remaining polygon is handled as degenerate.
                collapsed = tempVertices.Count;

                // Orientation is recomputed on every pass because clipping may remove the
                // lowest-latitude vertex that IsClockwisePolygon inspects.
                isClockwise = IsClockwisePolygon(tempVertices);

                for (int t = 0; t < tempVertices.Count; t++)
                {
                    // Neighbours wrap around: vertex 0 pairs with the last vertex and vertex 1,
                    // and the last vertex pairs with its predecessor and vertex 0.
                    if (t == 0)
                    {
                        pointA = tempVertices[tempVertices.Count - 1];
                        pointC = tempVertices[1];
                    }
                    else if (t == tempVertices.Count - 1)
                    {
                        pointA = tempVertices[t - 1];
                        pointC = tempVertices[0];
                    }
                    else
                    {
                        pointA = tempVertices[t - 1];
                        pointC = tempVertices[t + 1];
                    }

                    //проверяем угол образованный первой и второй и второй и третьей точкой
                    var alfaC = CalcAngleSphereTriangle(pointA, tempVertices[t], pointC, RadianOrDegree.Radian);
                    //смотрим нужно ли использовать дополнительный угол
                    if ((isClockwise && IsPositiveCrossProduct(pointA, tempVertices[t], pointC)) || // До дополнения
                        (!isClockwise && !IsPositiveCrossProduct(pointA, tempVertices[t], pointC)))
                        alfaC = (Math.PI * 2) - alfaC;

                    // после дополнения
                    //проверяем: образуют ли три точки острый угол
                    if (alfaC < Math.PI)
                    {
                        //проверяем не попадает ли какая-либо другая вершина в строящийся треугольник
                        bool inTriangle1 = false;

                        // alfaC starts as the spherical angle at tempVertices[t], which lies in
                        // [0, π]. A corner that turns against the ring's winding is replaced by 2π
                        // − alfaC, so only corners below π are ear candidates. The loop then looks
                        // for any other vertex inside the candidate triangle.
                        foreach (GPSPoint v in tempVertices)
                        {
                            //пропускаем проверку точек треугольника
                            if (v != pointA && v != pointC && v != tempVertices[t])
                            {
                                // точки вне описанного прямоугольника не проверяем
                                if ((v.Longitude > pointA.Longitude && v.Longitude > tempVertices[t].Longitude && v.Longitude > pointC.Longitude) ||
                                    (v.Longitude < pointA.Longitude && v.Longitude < tempVertices[t].Longitude && v.Longitude < pointC.Longitude) ||
                                    (v.Latitude > pointA.Latitude && v.Latitude > tempVertices[t].Latitude && v.Latitude > pointC.Latitude) ||
                                    (v.Latitude < pointA.Latitude && v.Latitude < tempVertices[t].Latitude && v.Latitude < pointC.Latitude))
                                    continue;

                                // WherePoint gives the side of v relative to each edge of A→t→C.
                                // All signs agreeing, with zeros allowed, means v is inside or on
                                // the triangle. A zero for wt2 makes both products 0, so a vertex
                                // on the line through t and C also blocks the ear. The
                                // coordinate-range test above skips vertices that are clearly
                                // outside.
                                var wt1 = WherePoint(v, pointA, tempVertices[t]);
                                var wt2 = WherePoint(v, tempVertices[t], pointC);
                                var wt3 = WherePoint(v, pointC, pointA);

                                if (wt1*wt2 >= 0 && wt2*wt3 >= 0)
                                {
                                    inTriangle1 = true;
                                    break;
                                }
                            }
                        }

                        // если в треугольнике  нет вершин, это храм!. Если есть - пропускаем и ищем новый треугольник
                        if (inTriangle1 == false)
                        {
                            // Сохраняем треугольник
                            triangles.Add(new List<GPSPoint>());
                            // The ear is stored as (A, C, t). Order does not matter to
                            // GetTriangleSquare, which sums all three angles or all three sides.
                            triangles[triangles.Count - 1].Add(pointA);
                            triangles[triangles.Count - 1].Add(pointC);
                            triangles[triangles.Count - 1].Add(tempVertices[t]);

                            // удаляем вершину
                            tempVertices.Remove(tempVertices[t]);
                            // Leaving the for loop restarts the scan at vertex 0 with the smaller
                            // ring, so each pass clips at most one ear.
                            break;
                        }
                    }
                }
            } // пока вершин >3

            // The remaining three vertices form the final triangle. If clipping stopped on a
            // degenerate polygon, only the first three leftover vertices are used. The input had
            // at least three vertices, so indices 0–2 exist.
            triangles.Add(new List<GPSPoint>());
            triangles[triangles.Count - 1].Add(tempVertices[0]);
            triangles[triangles.Count - 1].Add(tempVertices[1]);
            triangles[triangles.Count - 1].Add(tempVertices[2]);

            bool isShereTriangle = true;
            double minLat, maxLat, minLon, maxLon;
            // minLat/maxLat and minLon/maxLon hold the coordinates with the smallest and largest
            // absolute value, not the signed extremes. Because of the else-if, each vertex updates
            // at most one member of each pair.
            minLat = maxLat = Vertices[0].Latitude;
            minLon = maxLon = Vertices[0].Longitude;
            foreach (var v in Vertices)
            {
                if (Math.Abs(v.Latitude) < Math.Abs(minLat))
                    minLat = v.Latitude;
                else if (Math.Abs(v.Latitude) > Math.Abs(maxLat))
                    maxLat = v.Latitude;

                if (Math.Abs(v.Longitude) < Math.Abs(minLon))
                    minLon = v.Longitude;
                else if (Math.Abs(v.Longitude) > Math.Abs(maxLon))
                    maxLon = v.Longitude;
            }

            // Extent test: the east-west distance at minLat times the north-south distance at
            // minLon, turned from m² into km² by dividing by 1e6, is compared with
            // 1e-6·π·EarthRadiusAverage³ ≈ 812,500. Smaller rings get planar Heron triangles
            // (isShereTriangle false), and larger ones get spherical excess.
            var squareToCheck = Math.PI*Math.Pow(EarthRadiusAverage, 3);
            if ((Distance3(new GPSPoint(minLat, minLon), new GPSPoint(minLat, maxLon))*
                 Distance3(new GPSPoint(minLat, minLon), new GPSPoint(maxLat, minLon)))/1000000/squareToCheck < 1e-6)
                isShereTriangle = false;


            // Triangle areas are summed in parallel. Each partition range accumulates locally and
            // adds its total to square once under squareLockObject.
            Parallel.ForEach(
                Partitioner.Create(0, triangles.Count),
                (range, loopState) =>
                {
                    var localSLS = 0.0;

                    for (int i = range.Item1; i < range.Item2; i++)
                        localSLS += GetTriangleSquare(triangles[i], isShereTriangle);

                    lock (squareLockObject)
                    {
                        square += localSLS;
                    }
                }
            );

            // Both branches produce hectares. Spherical excess in radians times R² gives km², and
            // multiplying by 100 turns that into hectares. Heron's m² divided by 10000 is also
            // hectares. Math.Abs is applied only to the spherical sum.
            if (isShereTriangle)
                square = Math.Abs(square)*EarthRadiusAverage*EarthRadiusAverage*100;
            else
                square = square/10000; // переводим в квадратные метры

            return square;
        }


        private static double GetPolygonSquareOld(List<GPSPoint> Vertices)
        {
            // Variant of GetPolygonSquare with the same ear clipping, extent test and unit
            // scaling. It copies the vertices in a loop, tests every remaining vertex against each
            // candidate ear with no coordinate-range shortcut, and sums the triangle areas
            // sequentially.
            if (Vertices.Count < 3)
                return 0.0;
            // Начинаем суммировать от третьей точки
            bool isClockwise;
            var triangles = new List<List<GPSPoint>>();
            var tempVertices = new List<GPSPoint>();

            foreach (var x in Vertices)
                tempVertices.Add(x);
            GPSPoint pointA;
            GPSPoint pointC;
            var collapsed = 0; //мера того, что мы зациклились
            var square = 0.0; //суммарная площадь

            while (tempVertices.Count > 3)
            {
                // произошло уменьшение числа вершин
                if (collapsed == tempVertices.Count)
                    // не можем найти полигон - вырожденый случай
                    break;

                collapsed = tempVertices.Count;

                isClockwise = IsClockwisePolygon(tempVertices);

                for (int t = 0; t < tempVertices.Count; t++)
                {
                    if (t == 0)
                    {
                        pointA = tempVertices[tempVertices.Count - 1];
                        pointC = tempVertices[1];
                    }
                    else if (t == tempVertices.Count - 1)
                    {
                        pointA = tempVertices[t - 1];
                        pointC = tempVertices[0];
                    }
                    else
                    {
                        pointA = tempVertices[t - 1];
                        pointC = tempVertices[t + 1];
                    }

                    //проверяем угол образованный первой и второй и второй и третьей точкой
                    var alfaC = CalcAngleSphereTriangle(pointA, tempVertices[t], pointC, RadianOrDegree.Radian);
                    //смотрим нужно ли использовать дополнительный угол
                    if ((isClockwise && IsPositiveCrossProduct(pointA, tempVertices[t], pointC)) || // До дополнения
                        (!isClockwise && !IsPositiveCrossProduct(pointA, tempVertices[t], pointC)))
                        alfaC = 2*Math.PI - alfaC;
                    // после дополнения
                    //проверяем: образуют ли три точки острый угол
                    if (alfaC < Math.PI)
                    {
                        //проверяем не попадает ли какая-либо другая вершина в строящийся треугольник
                        bool inTriangle1 = false;
                        foreach (var v in tempVertices)
                        {
                            if (
                                //пропускаем проверку точек треугольника
                                v != pointA && v != pointC && v != tempVertices[t]
                                )
                            {
                                // Without a coordinate-range filter, every other remaining vertex
                                // gets all three WherePoint calls for each candidate ear.
                                var wt1 = WherePoint(v, pointA, tempVertices[t]);
                                var wt2 = WherePoint(v, tempVertices[t], pointC);
                                var wt3 = WherePoint(v, pointC, pointA);

                                if (wt1*wt2 >= 0 && wt2*wt3 >= 0)
                                {
                                    inTriangle1 = true;
                                    break;
                                }
                            }
                        }

                        // если в треугольнике  нет вершин, это храм!. Если есть - пропускаем и ищем новый треугольник
                        if (inTriangle1 == false)
                        {
                            // Сохраняем треугольник
                            triangles.Add(new List<GPSPoint>());
                            triangles[triangles.Count - 1].Add(pointA);
                            triangles[triangles.Count - 1].Add(pointC);
                            triangles[triangles.Count - 1].Add(tempVertices[t]);

                            // удаляем вершину
                            tempVertices.Remove(tempVertices[t]);
                            break;
                        }
                    }
                }
            } // пока вершин >3

            triangles.Add(new List<GPSPoint>());
            triangles[triangles.Count - 1].Add(tempVertices[0]);
            triangles[triangles.Count - 1].Add(tempVertices[1]);
            triangles[triangles.Count - 1].Add(tempVertices[2]);

            bool isShereTriangle = true;
            double minLat, maxLat, minLon, maxLon;
            minLat = maxLat = Vertices[0].Latitude;
            minLon = maxLon = Vertices[0].Longitude;
            foreach (var v in Vertices)
            {
                if (Math.Abs(v.Latitude) < Math.Abs(minLat))
                    minLat = v.Latitude;
                else if (Math.Abs(v.Latitude) > Math.Abs(maxLat))
                    maxLat = v.Latitude;

                if (Math.Abs(v.Longitude) < Math.Abs(minLon))
                    minLon = v.Longitude;
                else if (Math.Abs(v.Longitude) > Math.Abs(maxLon))
                    maxLon = v.Longitude;
            }

            var squareToCheck = Math.PI*Math.Pow(EarthRadiusAverage, 3);
            if (
                (Distance3(new GPSPoint(minLat, minLon), new GPSPoint(minLat, maxLon))*
                 Distance3(new GPSPoint(minLat, minLon), new GPSPoint(maxLat, minLon)))/1000000/squareToCheck < 1e-6)
                isShereTriangle = false;

            // Sequential sum; the scaling below matches GetPolygonSquare, so both return the same
            // unit.
            foreach (var t in triangles)
                square += GetTriangleSquare(t, isShereTriangle);

            if (isShereTriangle)
                square = Math.Abs(square)*EarthRadiusAverage*EarthRadiusAverage*100;
            else
                square = square/10000; // переводим в квадратные метры

            return square;
        }

        /// <summary>
        /// Расчет площади полигона с ограничением времени выполнения (1000 мс).
        /// При превышении времени вычисления прерываются и выбрасывается TimeoutException.
        /// </summary>
        /// <param name="vertices"></param>
        /// <returns></returns>
        public static double GetPolygonFullSquare(List<Data.Gis.Model.GeoObject.Geometries.Point> vertices)
        {
            // The work runs on a separate thread so it can be cut off after a fixed time. result
            // is written by the worker and read here only after Join reports that the worker
            // finished.
            var result = 0.0;
            var t1 = new System.Threading.Thread(() =>
            {
                var gVert = new List<GPSPoint>();
                // Y becomes Latitude and X becomes Longitude. Each piece from the self-crossing
                // split (epsilon 1e-11) is measured by GetPolygonSquare, and the areas are added.
                vertices.ForEach(x => gVert.Add(new GPSPoint { Latitude = x.Y, Longitude = x.X }));
                var polygons = GetPolygonsWithoutSelfCrossingsRecursive(gVert, 1e-11);
                result = polygons.Aggregate(0.0, (current, polygon) => current + GetPolygonSquare(polygon));
            });
            t1.Start();
            // Waits at most 1000 ms. On timeout the worker is aborted and a TimeoutException is
            // thrown, so a partial sum is never returned.
            if (!t1.Join(1000))
            {
                t1.Abort();
                throw new TimeoutException(string.Format("Ошибка вычисления площащи полигона. Превышение времени '{0}' мс.", 1000));
            }

            return result;
        }

        /// <summary>
        /// Расчет площади полигона с ограничением времени выполнения (10000 мс).
        /// При превышении времени вычисления прерываются и выбрасывается TimeoutException.
        /// </summary>
        /// <param name="Vertices"></param>
        /// <returns></returns>
        public static double GetPolygonFullSquare(List<GPSPoint> Vertices)
        {
            // Same pattern as the Point overload, but with a 10000 ms limit and the GPSPoint list
            // used as given.
            var result = 0.0;
            var t1 = new System.Threading.Thread(() =>
            {
                // A null Vertices makes the split return null, and the foreach then throws inside
                // the worker thread rather than in the caller.
                var polygons = GetPolygonsWithoutSelfCrossingsRecursive(Vertices, 1e-11);
                double fs = 0.0;
                foreach (var polygon in polygons)
                    fs += GetPolygonSquare(polygon);
                result = fs;
            });
            t1.Start();
            if (!t1.Join(10000))
            {
                t1.Abort();
                throw new TimeoutException(string.Format("Ошибка вычисления площащи полигона. Превышение времени {0}", 10000));
            }

            return result;
        }

        /// <summary>
        /// Расчет площади полигона (старый способ)
        /// </summary>
        /// <param name="Vertices"></param>
        /// <returns></returns>
        public static double GetPolygonFullSquareOld(List<GPSPoint> Vertices)
        {
            // Pipeline built from GetPolygonsWithoutSelfCrossingsRecursiveOld and
            // GetPolygonSquareOld, with the same 10000 ms limit.
            var result = 0.0;
            var t1 = new System.Threading.Thread(() =>
            {
                var polygons = GetPolygonsWithoutSelfCrossingsRecursiveOld(Vertices, 1e-11);
                double fs = 0.0;
                foreach (var polygon in polygons)
                    fs += GetPolygonSquareOld(polygon);
                result = fs;
            });

            t1.Start();
            if (!t1.Join(10000))
            {
                t1.Abort();
                throw new TimeoutException(string.Format("Ошибка вычисления площащи полигона. Превышение времени {0}", 10000));
            }

            return result;
        }

        public static double GetPolygonFullSquare2(List<Data.Gis.Model.BaseObject.GPSPoint> Vertices)
        {
            // Shoelace-based pipeline: rings with more than ten vertices go to
            // GetPolygonSquare2Parallel, and the rest go to GetPolygonSquare2.
            var result = 0.0;
            var t1 = new System.Threading.Thread(() =>
            {
                // Any exception in the worker is caught before result is assigned, so failures
                // such as a ring with fewer than two points make the method return 0.0. Only the
                // timeout produces an exception for the caller.
                try
                {
                    var polygons = GetPolygonsWithoutSelfCrossingsRecursive(Vertices, 1e-11);
                    double fs = 0.0;
                    foreach (var polygon in polygons)
                    {
                        if (polygon.Count > 10)
                        {
                            fs += GetPolygonSquare2Parallel(polygon);
                        }
                        else
                        {
                            fs += GetPolygonSquare2(polygon);
                        }
                    }
                    result = fs;
                }
                catch
                {
                }
            });
            t1.Start();
            if (!t1.Join(10000))
            {
                t1.Abort();
                throw new TimeoutException(string.Format("Ошибка вычисления площащи полигона. Превышение времени {0}", 10000));
            }

            return result;
        }


        /// <summary>
        /// Возвращает площадь вершин полигона 
        /// </summary>
        /// <param name="Vertices"></param>
        /// <returns></returns>
        public static double GetPolygonFullSquare(List<PointF> Vertices)
        {
            // Y becomes latitude and X longitude, and the 10000 ms GPSPoint overload does the
            // work.
            var vertices = new List<GPSPoint>();
            foreach (var v in Vertices)
                vertices.Add(new GPSPoint( v.Y, v.X));
            return GetPolygonFullSquare(vertices);
        }

        /// <summary>
        /// Расчет площади треугольника
        /// </summary>
        /// <param name="Vertices">Координаты точек</param>
        /// <param name="isSphereTriangle"></param>
        /// <returns>Площадь, Метр</returns>
        private static double GetTriangleSquare(List<GPSPoint> Vertices, bool isSphereTriangle)
        {
            // Fewer than three points give 0, and points after the third are ignored.
            if (Vertices.Count < 3)
                return 0.0;

            // Spherical case: the result is the angle excess in radians, that is, area on a unit
            // sphere. Each CalcAngleSphereTriangle call returns the angle at its middle argument,
            // so the three calls cover vertices 1, 2 and 0. Example: corners on the equator at 0°
            // and 90° longitude plus the pole give three right angles and 3π/2 − π = π/2.
            if (isSphereTriangle)
                return (CalcAngleSphereTriangle(Vertices[0], Vertices[1], Vertices[2], RadianOrDegree.Radian) +
                        CalcAngleSphereTriangle(Vertices[1], Vertices[2], Vertices[0], RadianOrDegree.Radian) +
                        CalcAngleSphereTriangle(Vertices[2], Vertices[0], Vertices[1], RadianOrDegree.Radian)) - Math.PI;
            // Planar case: Heron's formula on the three Distance3 side lengths in metres, giving
            // m². Example: sides of 3, 4 and 5 m give p = 6 and sqrt(6·3·2·1) = 6 m².
            double p1 = Distance3(Vertices[0], Vertices[1]);
            double p2 = Distance3(Vertices[1], Vertices[2]);
            double p3 = Distance3(Vertices[2], Vertices[0]);

            var p = (p1 + p2 + p3) / 2;
            return Math.Sqrt(p*(p - p1)*(p - p2)*(p - p3));//!area in m
        }

        /// <summary>
        /// Где находится точка относительно прямой
        /// </summary>
        /// <param name="pnt">точка</param>
        /// <param name="Vert1">Вершина 1</param>
        /// <param name="Vert2">Вершина 2</param>
        /// <returns>-1, 0, 1 </returns>
        private static int WherePoint(GPSPoint pnt, GPSPoint Vert1, GPSPoint Vert2)
        {
            // Sign of the cross product of Vert1→pnt and Vert1→Vert2, with longitude as x and
            // latitude as y. The result is 1 when pnt is to the right of the directed edge, −1 to
            // the left and 0 on its line. Example: Vert1 (0,0), Vert2 (lat 0, lon 1) heading east
            // and pnt (lat 1, lon 0) to the north give val = 0·0 − 1·1 = −1.
            var val = (Vert2.Latitude - Vert1.Latitude) * (pnt.Longitude - Vert1.Longitude) - (Vert2.Longitude - Vert1.Longitude) * (pnt.Latitude - Vert1.Latitude);
            if (val > 0)
            { return 1; }
            if (val < 0)
            { return -1; }
            return 0;
        }

        /// <summary>
        /// Finds the ring's winding from one corner. The vertex with the lowest latitude, the first
        /// one on ties, is a convex corner of a simple ring, so the turn there has the ring's
        /// orientation.
        /// </summary>
        private static bool IsClockwisePolygon(List<GPSPoint> Vertices)
        {
            GPSPoint p, pCenter, pNext;
            int k;

            //Ищем вершину с минимальной широтой
            var mincoord = Vertices[0].Latitude;
            k = 0;
            for (int i = 1; i < Vertices.Count; i++)
            {
                if (Vertices[i].Latitude < mincoord)
                {
                    mincoord = Vertices[i].Latitude;
                    k = i;
                }
            }

            pCenter = Vertices[k];

            //Соседние вершины
            if (k == 0)
            {
                p = Vertices[Vertices.Count - 1];
                pNext = Vertices[1];
            }
            else if (k == Vertices.Count - 1)
            {
                p = Vertices[k - 1];
                pNext = Vertices[0];
            }
            else
            {
                p = Vertices[k - 1];
                pNext = Vertices[k + 1];
            }



            // A positive cross product, which is a left turn with longitude as x, means
            // counter-clockwise, so the method returns false. Zero, as with collinear neighbours
            // at that vertex, counts as clockwise. Example: (0,0), (lat 0, lon 1), (1,1), (lat 1,
            // lon 0) picks vertex 0, gets 1 and returns false.
            if (IsPositiveCrossProduct(p, pCenter, pNext))
            {
                return false;
            }
            else return true;
        }

        /// <summary>
        /// Строим вектор PO, вектор OP1, берём их псевдопроизведение, смотрим на его знак: если оно отрицательное, значит
        ///поворот по часовой стрелке, если положительное — против.
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <param name="C"></param>
        /// <returns></returns>
        public static bool IsPositiveCrossProduct(GPSPoint A, GPSPoint B, GPSPoint C)
        {
            // z component of (B − A) × (C − B), with longitude as x and latitude as y. Only a
            // strictly positive value, a left turn, returns true, so collinear points return
            // false. Example: A (0,0), B (lat 0, lon 1), C (lat 1, lon 1) gives 1·1 − 0·0 = 1, so
            // true.
            var ox = (B.Longitude - A.Longitude);
            var oy = (B.Latitude - A.Latitude);
            var x = (C.Longitude - B.Longitude);
            var y = (C.Latitude - B.Latitude);

            var result = ox * y - oy * x;

            if (result > 0)
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Строим вектор PO, вектор OP1, берём их псевдопроизведение, смотрим на его знак: если оно отрицательное, значит
        ///поворот по часовой стрелке, если положительное — против.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsPositiveCrossProduct(Data.Gis.Model.GeoObject.Geometries.Point a, Data.Gis.Model.GeoObject.Geometries.Point b, Data.Gis.Model.GeoObject.Geometries.Point c)
        {
            // For all three points, Y maps to Latitude and X maps to Longitude.
            return IsPositiveCrossProduct(new GPSPoint { Latitude = a.Y, Longitude = a.X },
                new GPSPoint { Latitude = b.Y, Longitude = b.X },
                new GPSPoint { Latitude = c.Y, Longitude = c.X });
        }

        /// <summary>
        /// Расчет азимута 
        /// </summary>
        public static double GetAzim(GPSPoint pnt1, GPSPoint pnt2)
        {
            double a2;
            double lat1 = DegToRad(pnt1.Latitude);
            double lat2 = DegToRad(pnt2.Latitude);
            double lon1 = DegToRad(pnt1.Longitude);
            double lon2 = DegToRad(pnt2.Longitude);

            // sin(lon1 − lon2) flips the sign of the usual initial-bearing numerator, so atan2
            // yields −θ for the bearing θ from pnt1 to pnt2, and a2 = 2π + θ.
            a2 = (2*Math.PI) - Math.Atan2(
                Math.Sin(lon1 - lon2)*
                Math.Cos(lat2),
                Math.Cos(lat1)*Math.Sin(lat2) - Math.Sin(lat1)*Math.Cos(lat2)*Math.Cos(lon1 - lon2));

            // Values above 2π lose whole turns: Convert.ToInt32 rounds a2/2π to the nearest
            // integer, and a negative result then gets 2π added. Due east: 2.5π, ratio 1.25,
            // rounds to 1, giving π/2, or 90. Due west stays 1.5π, or 270. Due north is exactly
            // 2π, which is not above 2π, so it returns 360 rather than 0.
            if (Math.Abs(a2) > 2*Math.PI)
                a2 -= 2*Math.PI*(Convert.ToInt32(a2/(2*Math.PI)));

            if (a2 < 0)
                a2 += 2*Math.PI;


            return RadToDeg(a2);
        }

        /// <summary>
        /// Расчет азимута
        /// </summary>
        public static double GetAzim(PointF Point1, PointF Point2)
        {
            // Y is read as latitude and X as longitude for both points.
            return GetAzim(new GPSPoint(Point1.Y, Point1.X), new GPSPoint(Point2.Y, Point2.X));
        }

        /// <summary>
        /// Возвращает координаты точки, отстоящей на заданном расстоянии в заданном направлении
        /// </summary>
        public static GPSPoint GetNextPoint(GPSPoint pnt1, double distance, double direct)
        {
            GPSPoint Point;
            double lat1 = DegToRad(pnt1.Latitude);
            double lon1 = DegToRad(pnt1.Longitude);
            double lat2, lon2, a2;
            // Angular distance on a sphere of radius EarthRadiusAverage, so distance must be in
            // kilometres. direct is the bearing in degrees from north.
            double ang = distance/EarthRadiusAverage;

            // Spherical destination formula: lat2 follows from the law of cosines, and the
            // longitude offset a2 comes from atan2. lon2 is not wrapped, so crossing ±180° leaves
            // it outside that range. Example: from (0,0) with direct 90 and 111.2 km, ang ≈
            // 0.01745 rad, so lat2 is 0 and lon2 is about 1°.
            lat2 = Math.Asin(Math.Sin(lat1)*Math.Cos(ang) + Math.Cos(lat1)*Math.Sin(ang)*Math.Cos(DegToRad(direct)));
            a2 = Math.Atan2(Math.Sin(DegToRad(direct))*Math.Sin(ang)*Math.Cos(lat1), Math.Cos(ang) - Math.Sin(lat1)*Math.Sin(lat2));
            lon2 = lon1 + a2;

            Point = new GPSPoint(RadToDeg(lat2),RadToDeg(lon2));

            // WE and NS are set from the signs of the radian values, and exactly 0 counts as E and
            // N.
            if (lon2 < 0)
                Point.WE = 'W';
            else
                Point.WE = 'E';
            if (lat2 < 0)
                Point.NS = 'S';
            else
                Point.NS = 'N';

            return Point;
        }

        /// <summary>
        /// Возвращает координаты точки c учетом скорости, отстоящей на расстоянии к 
        /// определенным направлениям за определенное время
        /// </summary>
        public static GPSPoint GetNextPoint(GPSPoint pnt1, double speed, double time, double direct)
        {
            // speed·time must come out in kilometres. Example: 60 km/h for 0.5 h gives 30.
            var distance = (speed*time);
            var res = GetNextPoint(pnt1, distance, direct);
            return res;
        }

        /// <summary>
        /// Пересекаются ли линии, кроме конечных точек
        /// `http://www.cyberforum.ru/cpp-beginners/thread261860.html`
        /// </summary>
        public static bool LineIntersection(PointF start1, PointF end1, PointF start2, PointF end2)
        {
            // line 1
            var u1 = new PointF(end1.X - start1.X, end1.Y - start1.Y);

            // line 2
            var u2 = new PointF(end2.X - start2.X, end2.Y - start2.Y);

            var nA1 = -u1.Y;
            var nB1 = u1.X;

            var nC1 = -(nA1*start1.X + nB1*start1.Y);

            var nA2 = -u2.Y;
            var nB2 = u2.X;
            var nC2 = -(nA2*start2.X + nB2*start2.Y);

            var sa1 = nA2*start1.X + nB2*start1.Y + nC2;
            var sa2 = nA2*end1.X + nB2*end1.Y + nC2;
            var sa3 = nA1*start2.X + nB1*start2.Y + nC1;
            var sa4 = nA1*end2.X + nB1*end2.Y + nC1;

            // This test is strict: each segment must straddle the other's line with opposite
            // signs. A zero product, meaning an endpoint on the other line, a shared endpoint or
            // collinear segments, returns false. Example: (0,0)–(2,2) against (0,2)–(2,0) gives
            // sa1 = −4, sa2 = 4, sa3 = 4, sa4 = −4, so true.
            if ((sa1*sa2) >= 0 || (sa3*sa4) >= 0)
                return false;

            return true;
        }

        /// <summary>
        /// Пересекаются ли линии, кроме конечных точек, возвращает точку пересечения
        /// `http://www.cyberforum.ru/cpp-beginners/thread261860.html`
        /// </summary>
        public static bool LineIntersection(PointF start1, PointF end1, PointF start2, PointF end2,
            out PointF outIntersection)
        {
            // outIntersection starts as (0,0) and keeps that value whenever false is returned.
            outIntersection = new PointF();

            // line 1
            var u1 = new PointF(end1.X - start1.X, end1.Y - start1.Y);

            // line 2
            var u2 = new PointF(end2.X - start2.X, end2.Y - start2.Y);

            var nA1 = -u1.Y;
            var nB1 = u1.X;

            var nC1 = -(nA1 * start1.X + nB1 * start1.Y);

            var nA2 = -u2.Y;
            var nB2 = u2.X;
            var nC2 = -(nA2 * start2.X + nB2 * start2.Y);

            var sa1 = nA2 * start1.X + nB2 * start1.Y + nC2;
            var sa2 = nA2 * end1.X + nB2 * end1.Y + nC2;
            var sa3 = nA1 * start2.X + nB1 * start2.Y + nC1;
            var sa4 = nA1 * end2.X + nB1 * end2.Y + nC1;

            if ((sa1 * sa2) >= 0 || (sa3 * sa4) >= 0)
                return false;

            // sa1/(sa1 − sa2) is the fraction along start1→end1 where the signed value passes
            // zero. In the example above it is −4/(−4 − 4) = 0.5, which gives (1, 1).
            var denom = sa1/(sa1 - sa2);
            outIntersection.X = start1.X + denom*u1.X;
            outIntersection.Y = start1.Y + denom*u1.Y;

            return true;
        }

        /// <summary>
        /// Пересекаются ли линии (DrawLines, GPSPoly, Beam), кроме конечных точек, возвращает точку пересечения
        /// `http://www.cyberforum.ru/cpp-beginners/thread261860.html`
        /// </summary>
        public static bool LineIntersection(Data.Gis.Model.GeoObject.Geometries.Point start1, Data.Gis.Model.GeoObject.Geometries.Point end1, 
            Data.Gis.Model.GeoObject.Geometries.Point start2, Data.Gis.Model.GeoObject.Geometries.Point end2,
            out Data.Gis.Model.GeoObject.Geometries.Point outIntersection)
        {
            outIntersection = new Data.Gis.Model.GeoObject.Geometries.Point();

            // Same line equations in double precision, with A = −u.Y and B = u.X for each segment.
            var A1 = (-(end1.Y) + (start1.Y));
            var B1 = ( (end1.X) - (start1.X));
            var C1 = -(A1 * start1.X + B1 * start1.Y);

            var A2 = (-(end2.Y) + (start2.Y));
            var B2 = ( (end2.X) - (start2.X));
            var C2 = -(A2 * start2.X + B2 * start2.Y);

            var Delta1 = A2 * start1.X + B2 * start1.Y + C2;
            var Delta2 = A2 * end1.X + B2 * end1.Y + C2;
            var Delta3 = A1 * start2.X + B1 * start2.Y + C1;
            var Delta4 = A1 * end2.X + B1 * end2.Y + C1;

            // When any side value is exactly 0 in double, the coordinates are converted to decimal
            // and the test is repeated in decimal arithmetic. An endpoint that truly lies on the
            // other line still gives a zero product there, and the method returns false.
            if (Delta1 == 0 || Delta2 == 0 || Delta3 == 0 || Delta4 == 0)
            {
                var A11 = (-(decimal)end1.Y + (decimal)start1.Y);
                var B11 = ((decimal)end1.X - (decimal)start1.X);
                var C11 = -(A11 * (decimal)start1.X + B11 * (decimal)start1.Y);

                var A21 = (-(decimal)end2.Y + (decimal)start2.Y);
                var B21 = ((decimal)end2.X - (decimal)start2.X);
                var C21 = -(A21 * (decimal)start2.X + B21 * (decimal)start2.Y);

                var Delta11 = A21 * (decimal)start1.X + B21 * (decimal)start1.Y + C21;
                var Delta21 = A21 * (decimal)end1.X + B21 * (decimal)end1.Y + C21;
                var Delta31 = A11 * (decimal)start2.X + B11 * (decimal)start2.Y + C11;
                var Delta41 = A11 * (decimal)end2.X + B11 * (decimal)end2.Y + C11;

                if (Delta11 * Delta21 >= 0 || Delta31 * Delta41 >= 0)
                    return false;

                var denom1 = Delta11 / (Delta11 - Delta21);
                // B11 equals u1.X and −A11 equals u1.Y, so the point is start1 + denom1·u1, the
                // same construction as the PointF overload.
                outIntersection = new Data.Gis.Model.GeoObject.Geometries.Point((double)((decimal)start1.X + B11 * denom1), (double)((decimal)start1.Y - A11 * denom1));

                return true;
            }
            else
            {
                if (Delta1 * Delta2 >= 0 || Delta3 * Delta4 >= 0)
                    return false;

                var denom = Delta1 / (Delta1 - Delta2);
                outIntersection = new Data.Gis.Model.GeoObject.Geometries.Point((start1.X + B1 * denom), (start1.Y - A1 * denom));

                return true;
            }
        }

        /// <summary>
        /// Определяет входит ли точка в полигон
        /// </summary>        
        public static bool PointInPolygon(List<PointF> V, PointF p, bool repeatCall = false)
        {
            // Ray-casting parity test on planar coordinates. The final answer is inside only when
            // two different rays both report inside.
            var result = false;
            int b = 0;
            PointF p2;
            //Если данный метод вызван впервые, то двигаемся от исходной точки вправо
            if (repeatCall == false)
                p2 = new PointF(p.X + 1000, p.Y);
            //Если данный метод вызван повторно (это значит что вектор пересекает стороны фигуры, то идем тогда налево)
            else
                p2 = new PointF(0, p.Y);

            //Проверяем мой вектор с каждой из сторон фигуры.
            bool check;
            // Counts the edges crossed by the ray from p through p2, including the closing edge
            // V[last]–V[0]. The ray extends beyond p2, because Intersection only rejects crossings
            // behind p.
            for (int i = 0; i < V.Count; i++)
            {
                if (i == V.Count - 1)
                {
                    check = Intersection(p, p2, V[i], V[0]);
                }
                else
                {
                    check = Intersection(p, p2, V[i], V[i + 1]);
                }
                if (check == true)
                    b++;
            }

            // A vertex lying on the ray is counted by both edges that meet there, since
            // Intersection includes segment ends. Subtracting 1 for each such vertex leaves it
            // counted once: a vertex where the ring passes through the ray's line adds 2 − 1 = 1.
            foreach (var v in V)
            {
                if (PointOnBeam(v, p, p2))
                    b--;
            }

            //Если вектор имеет НЕЧЕТНОЕ пересечение со сторонами фигуры - то точка находится ВНУТРИ
            if (((b / 2.0) - (b / 2)) != 0)
                result = true;

            //Если данный метод вызван НЕ из рекурсии - то вызываем дополнительно проверку со смещением влево.
            //Это сделано на тот случай если исходный вектор проходит через одну из вершин фигуры под углом 45'
            //т.к. тогда может возникнуть НЕЧЕТНОЕ кол-во пересечений, даже если точка снаружи.
            //Две проверки разных векторов снижает вероятность встретить вершину фигуры под углом 45'
            if (repeatCall == false)
                if (PointInPolygon(V, p, true) & result) return true;
                else return false;
            // Parity: (b / 2.0) − (b / 2) is non-zero exactly when b is odd, negative b included;
            // b = 3 gives 1.5 − 1 = 0.5. The first call combines both results with a
            // non-short-circuit &, so the second ray is always cast.
            return result;
        }

        //Функция проверки факта пересечения векторов
        private static bool Intersection(PointF P0, PointF P, PointF P1, PointF P2)
        {
            // A is the position of the crossing along edge P1→P2 (0 at P1, 1 at P2) with the line
            // through P0 and P, and values outside [0, 1] miss the edge. Parallel lines make the
            // denominator 0, which with float operands gives infinity or NaN instead of an
            // exception.
            double A = (((P1.Y - P0.Y) * (P.X - P0.X)) - ((P1.X - P0.X) * (P.Y - P0.Y))) / (((P2.X - P1.X) * (P.Y - P0.Y)) - ((P.X - P0.X) * (P2.Y - P1.Y)));
            if ((A < 0) || (A > 1))
            {
                return false;
            }

            //Проверка того - пересекает ли наш вектор сторону фигуры в отрицательном направлении или нет...
            if (((A * (P2.X - P1.X) - P0.X + P1.X) / (P.X - P0.X)) < 0)
            {
                return false;
            }

            // The condition above divides the crossing's offset from P0.X by P.X − P0.X, giving
            // its fraction along P0→P; a negative fraction lies behind P0. Example: p (0,0), p2
            // (1000,0) and edge (5,−1)–(5,1) give A = 0.5 and a fraction of 0.005, so the edge
            // counts.
            return true;
        }

        //Проверка того, попадает ли точка в сторону фигуры
        private static bool PointOnBeam(PointF Point, PointF P0, PointF P)
        {
            //Ситуация когда сторона фигуры вертикальная и точка точно по ней (одна координата равна Х крайних точек стороны)
            if ((P0.X == P.X) && (P.X == Point.X))
            {
                // Vertical beam: Point shares the beam's x and lies strictly on the same side of
                // P0 as P. A point level with P0 is not counted.
                if (((P.Y > P0.Y) && (Point.Y > P0.Y)) || ((P.Y < P0.Y) && (Point.Y < P0.Y)))
                {
                    return true;
                }
            }
            //Ситуация когда сторона фигуры горизонтальная и точка точно по ней (одна координата равна У крайних точек стороны)
            else if ((P0.Y == P.Y) && (P.Y == Point.Y))
            {
                // Horizontal beam, the case PointInPolygon produces: a vertex at the ray's y
                // strictly beyond p, in the ray's direction, counts. One exactly at p does not.
                // Example: p (0,0), p2 (1000,0) and vertex (3,0) give true.
                if (((P.X > P0.X) && (Point.X > P0.X)) || ((P.X < P0.X) && (Point.X < P0.X)))
                {
                    return true;
                }
            }
            //Во всех иных случаях
            else
            {
                // Other directions: Point is on the ray when its x and y fractions along P0→P are
                // exactly equal and not negative. The comparison is exact, with no tolerance.
                var A1 = (Point.X - P0.X) / (P.X - P0.X);
                var A2 = (Point.Y - P0.Y) / (P.Y - P0.Y);
                if ((A1 == A2) && (A1 >= 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Метод проверяет находится ли любая из вершин, пересекается ли любой из сегментов obj с координатами прямоугольника
        /// </summary>
        /// <param name="geom"></param>
        /// <param name="rect"></param>
        /// <returns></returns>
        public static bool ContainsObject(Data.Gis.Model.GeoObject.Geometries.Geometry geom, RectangleF rect)
        {
            // Dispatches on the runtime type. Geometries not matched by any branch return false.
            if (geom is Data.Gis.Model.BaseObject.GPSPoint)
            {
                var gpsPointGeom = (geom as Data.Gis.Model.BaseObject.GPSPoint);
                // RectangleF.Contains includes the left and top edges but excludes the right and
                // bottom ones. Longitude is x and latitude y, both narrowed to float.
                if (rect.Contains(new PointF((float) gpsPointGeom.Longitude, (float) gpsPointGeom.Latitude)))
                    return true;
                return false;
            }
            // Если линия, трек или мультилиния проверяем каждый сегмент
            else if (geom is Data.Gis.Model.BaseObject.DrawLine || geom is Data.Gis.Model.BaseObject.GPSTrack ||
                     geom is Data.Gis.Model.BaseObject.DrawMultiLine)
            {
                var listToCheck = new List<List<Data.Gis.Model.BaseObject.GPSPoint>>();

                if (geom is Data.Gis.Model.BaseObject.DrawLine)
                {
                    var line = (List<Data.Gis.Model.BaseObject.GPSPoint>)null;
                    // The points are copied while holding the object's LockObject, so the tests
                    // below iterate over a snapshot instead of the live collection.
                    lock ((geom as Data.Gis.Model.BaseObject.DrawLine).LockObject)
                    {
                        line = (geom as Data.Gis.Model.BaseObject.DrawLine).Points.ToList();
                    }
                    listToCheck.Add(line);
                }
                else if (geom is Data.Gis.Model.BaseObject.GPSTrack)
                {
                    var line = (List<Data.Gis.Model.BaseObject.GPSPoint>)null;
                    lock ((geom as Data.Gis.Model.BaseObject.GPSTrack).LockObject)
                    {
                        line = (geom as Data.Gis.Model.BaseObject.GPSTrack).TrackPoints.Values.ToList(); 
                    }
                    listToCheck.Add(line);
                }
                else if (geom is Data.Gis.Model.BaseObject.DrawMultiLine)
                {
                    // Each line of the multiline is locked and copied separately, so the snapshot
                    // is per line, not one view of the whole multiline.
                    foreach (var drawLine in (geom as Data.Gis.Model.BaseObject.DrawMultiLine).DrawLines)
                    {
                        var line = new List<Data.Gis.Model.BaseObject.GPSPoint>();
                        lock (drawLine.LockObject)
                        {
                            line = drawLine.Points.ToList();
                        }
                        listToCheck.Add(line);
                    }
                }

                for (int k = 0; k < listToCheck.Count; k++)
                {
                    //для каждой линии
                    var points = new PointF[listToCheck[k].Count];

                    // преобразовываем вершины в массив
                    for (int m = 0; m < listToCheck[k].Count; m++)
                    {
                        points[m] = new PointF((float) listToCheck[k][m].Longitude, (float) listToCheck[k][m].Latitude);
                        // Any vertex inside the rectangle is enough, and the scan returns on the
                        // first hit.
                        if (rect.Contains(points[m]))
                            return true;
                    }

                    // для каждого сегмента линии проверяем пересечение со сторонами прямоугольника
                    for (int i = 0; i < points.Length - 1; i++)
                    {
                        // A segment can pass through the rectangle with no vertex inside, so each
                        // segment is also tested against the four sides. LineIntersection is
                        // strict, so a segment that only touches a side or corner is not reported
                        // by this step.
                        if (LineIntersection(points[i], points[i + 1], rect.Location, new PointF(rect.Right, rect.Y)))
                            return true;

                        if (LineIntersection(points[i], points[i + 1], rect.Location, new PointF(rect.X, rect.Bottom)))
                            return true;

                        if (LineIntersection(points[i], points[i + 1], new PointF(rect.Right, rect.Y),
                            new PointF(rect.Right, rect.Bottom)))
                            return true;

                        if (LineIntersection(points[i], points[i + 1], new PointF(rect.X, rect.Bottom), 
                            new PointF(rect.Right, rect.Bottom)))
                            return true;
                    }
                }
            }
            else if (geom is Data.Gis.Model.BaseObject.DrawPolygon || geom is Data.Gis.Model.GeoObject.Geometries.Polygon)
            {
                // проверить, находится ли угол прямоугольника в полигоне
                var gpsPolyPoints = new List<PointF>();

                // Если полигон
                if (geom is Data.Gis.Model.BaseObject.DrawPolygon)
                {
                    var allpPoints = (List<Data.Gis.Model.BaseObject.GPSPoint>) null;
                    lock ((geom as Data.Gis.Model.BaseObject.DrawPolygon).LockObject)
                    {
                        // Only the exterior ring is read, so holes have no effect on the result.
                        allpPoints = (geom as Data.Gis.Model.BaseObject.DrawPolygon).ExteriorRing.Points.ToList();
                    }

                    for (int k = 0; k < allpPoints.Count; k++)
                        gpsPolyPoints.Add(new PointF((float)allpPoints[k].Longitude, (float)allpPoints[k].Latitude));
                }
                // Если через GPSPoly
                else if (geom is Data.Gis.Model.GeoObject.Geometries.Polygon)
                {
                    var allpPoints = (List<Data.Gis.Model.GeoObject.Geometries.Point>)null;
                    
                    // The Polygon ring's vertices are copied without taking a lock, with X used as
                    // x and Y as y.
                    allpPoints = (geom as Data.Gis.Model.GeoObject.Geometries.Polygon).ExteriorRing.Vertices.ToList();

                    for (int k = 0; k < allpPoints.Count; k++)
                        gpsPolyPoints.Add(new PointF((float)allpPoints[k].X, (float)allpPoints[k].Y));
                }

                // Polygon vertices are tested against the rectangle, then the four rectangle corners against the polygon.
                if (gpsPolyPoints.Any(pt => rect.Contains(pt)))
                    return true;

                // Corners are tested only when no polygon vertex lies in the rectangle. This is
                // how a rectangle lying wholly inside the polygon is detected.
                if (PointInPolygon(gpsPolyPoints, rect.Location, false))
                    return true;

                if (PointInPolygon(gpsPolyPoints, new PointF(rect.Right, rect.Y), false))
                    return true;

                if (PointInPolygon(gpsPolyPoints, new PointF(rect.X, rect.Bottom), false))
                    return true;

                if (PointInPolygon(gpsPolyPoints, new PointF(rect.Right, rect.Bottom), false))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Рассчет высоты между Координатой точки относительно другой точки
        /// </summary>
        /// <param name="pointA"></param>
        /// <param name="pointB"></param>
        /// <param name="pointC"></param>
        /// <returns></returns>
        public static GPSPoint GetHeightCoordinate(GPSPoint pointA, GPSPoint pointB, GPSPoint pointC)
        {
            // h and b are the lengths A–B and B–C from the GPSPoint instance method Distance1.
            // height is the distance from A to line B–C, built from the same method, so all three
            // share one unit.
            var h = pointA.Distance1(pointB);
            var b = pointB.Distance1(pointC);
            var height = GetHeightTriangle(pointA, pointB, pointC);
            // Pythagoras on the right triangle formed by A, the foot of the height and B gives the
            // distance from B to that foot. Example: h = 5 and height = 3 give 4, and with b = 8
            // the point sits halfway from B toward C.
            var height_coord = Math.Sqrt((h*h) - (height*height));
            // The foot is placed by moving from B toward C by the fraction height_coord / b of the
            // X and Y differences.
            var new_coordX = (pointC.X - pointB.X) * height_coord / b + pointB.X;
            var new_coordY = (pointC.Y - pointB.Y) * height_coord / b + pointB.Y;


            // new_coordY is passed as the first constructor argument and new_coordX as the second.
            return new GPSPoint(new_coordY, new_coordX);
        }

        /// <summary>
        /// Рассчет высоты треугольника (от первой точки к второй)
        /// </summary>
        /// <returns></returns>
        public static double GetHeightTriangle(GPSPoint pointA, GPSPoint pointB, GPSPoint pointC)
        {
            // Heron's formula gives the area s from the three Distance1 sides, and 2·s / b is the
            // height from A onto side B–C. Example: AB = 3, BC = 5 and CA = 4 give p = 6, s = 6
            // and a height of 2.4. If B and C coincide, b is 0 and the division yields infinity or
            // NaN.
            var a = pointA.Distance1(pointB);
            var b = pointB.Distance1(pointC);
            var c = pointC.Distance1(pointA);


            var p = (a + b + c) / 2;
            var s = Math.Sqrt(p * (p - a) * (p - b) * (p - c));

            return 2 * s / b;
        }

        public static decimal GetHeightTriangle2(GPSPoint pointA, GPSPoint pointB, GPSPoint pointC)
        {
            // Casts the double to decimal. NaN or infinity from a degenerate triangle makes this
            // cast throw OverflowException.
            return (decimal)GetHeightTriangle(pointA, pointB, pointC);
        }

        /// <summary>
        /// Лежит ли точка t на отрезке p1,p2
        /// </summary>
        public static bool PointInSegment(GPSPoint t, GPSPoint p1, GPSPoint p2)
        {
            // The line through p1 and p2 is a·x + b·y + c = 0 with a = Δy and b = −Δx. The
            // residual for t is not divided by the segment length, so the 1e-8 tolerance
            // effectively scales with it. Points close enough to the line go on to the box test.
            double eps = 1e-8;
            double a = p2.Y - p1.Y;
            double b = p1.X - p2.X;
            double c = -a * p1.X - b * p1.Y;
            if (Math.Abs(a * t.X + b * t.Y + c) > eps) return false;
            return point_in_box(t, p1, p2);
        }

        /// <summary>
        /// Rejects t only when it lies beyond the box's minimum or maximum on an axis by more than
        /// 5e-7, so points just outside the endpoints still pass. If p1 equals p2 the box is that
        /// single point plus the tolerance.
        /// </summary>
        private static bool point_in_box(GPSPoint t, GPSPoint p1, GPSPoint p2)
        {
            double eps = 5e-7;
            //определим, что данная точка находится внутри прямоугольника, образованного двумя другими точками
            if (Math.Abs(t.X - Math.Min(p1.X, p2.X)) > eps && Math.Min(p1.X, p2.X) > t.X) return false;
            //for corner cases
            if (Math.Abs(Math.Max(p1.X, p2.X) - t.X) > eps && Math.Max(p1.X, p2.X) < t.X) return false;
            if (Math.Abs(t.Y - Math.Min(p1.Y, p2.Y)) > eps && Math.Min(p1.Y, p2.Y) > t.Y) return false;
            //for corner cases
            if (Math.Abs(Math.Max(p1.Y, p2.Y) - t.Y) > eps && Math.Max(p1.Y, p2.Y) < t.Y) return false;
            return true;
        }

        /// <summary>
        /// Функция определяет координату X конечной точки отрезка
        /// </summary>
        /// <param name="X">Координата X начала отрезка</param>
        /// <param name="azimut">Азимут в градусах</param>
        /// <param name="udal">Удаление в метрах</param>
        /// <returns>Координата X конца отрезка</returns>
        public static double ConvAzimutAndUdalToX(Double X, int azimut, Double udal)
        {
            // Moves X by sin(azimuth)·udal·0.01, so azimuth 0 points along +Y and 90 along +X.
            // Example: X = 10, azimut = 90 and udal = 100 give 10 + 100·0.01 = 11.
            Double kof = 0.01745329252;
            return X + Math.Sin((azimut * kof)) * udal * 0.01;
        }

        /// <summary>
        /// Функция определяет координату Y конечной точки отрезка
        /// </summary>
        /// <param name="Y">Координата Y начала отрезка</param>
        /// <param name="azimut">Азимут в градусах</param>
        /// <param name="udal">Удаление в метрах</param>
        /// <returns>Координата Y конца отрезка</returns>
        public static double ConvAzimutAndUdalToY(Double Y, int azimut, Double udal)
        {
            // Cosine counterpart of the X function. Example: Y = 5, azimut = 180 and udal = 200
            // give 5 − 2 = 3, while azimut 90 changes Y by almost nothing.
            Double kof = 0.01745329252;
            return Y + Math.Cos((azimut * kof)) * udal * 0.01;
        }

        /// <summary>
        /// Получить полигон по заданной площади
        /// </summary>
        /// <param name="centerPoint"></param>
        /// <param name="square"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public static List<Data.Gis.Model.GeoObject.Geometries.Point> GetPolygonByCenterPointAndSquare(Data.Gis.Model.GeoObject.Geometries.Point centerPoint, double square, int n = 8)
        {
            // A null centre or fewer than three sides returns null instead of a list.
            if (centerPoint == null)
                return null;
            if (n < 3)
                return null;

            var points = new List<Data.Gis.Model.GeoObject.Geometries.Point>();
            // фи
            double angle = 0.0;

            // искомая длина радиуса, градусов
            double r = Math.Sqrt(square / 100 / (n * Math.Sin((n - 2) * Math.PI / (2 * n)) * Math.Sin(Math.PI / n))) / 111.3;

            // координата x при рассчетах длинна для широты
            var k = Math.Cos(DegToRad(centerPoint.Y));

            // фи + делта фи
            double angleTriangle = 2 * Math.PI / n;


            // The radius comes from the denominator n·sin((n − 2)π/(2n))·sin(π/n), which equals
            // (n/2)·sin(2π/n), the area of a regular n-gon with circumradius 1. The square root
            // therefore gives the circumradius for an area of square/100, and that value is
            // divided by 111.3. Example: n = 4 makes the factor 2, so square = 200 gives 1/111.3 ≈
            // 0.00898.
            for (var i = 1; i <= n; i++)
            {
                // Vertices start at angle 0, along +X, and advance counter-clockwise by 2π/n. X
                // offsets are divided by k, the cosine of the centre's latitude, which widens the
                // east-west spread away from the equator; k is 0 at the poles.
                var x = centerPoint.X + r * (Math.Cos(angle)) / k;
                var y = centerPoint.Y + r * Math.Sin(angle);

                points.Add(new Data.Gis.Model.GeoObject.Geometries.Point(x, y));
                angle += angleTriangle;
            }
            // Замыкаем полигон
            points.Add(new Data.Gis.Model.GeoObject.Geometries.Point(points.First().X, points.First().Y));
            // The list holds n + 1 points because the first vertex is repeated at the end to close
            // the ring.
            return points;
        }

        /// <summary>
        /// Разделение линии на входящие только в определенные полигоны 
        /// </summary>
        /// <param name="line">Линия для разделения</param>
        /// <param name="polygons">Полигон для проверки попадания</param>
        /// <returns></returns>
        public static Data.Gis.Model.BaseObject.DrawMultiLine GetLinesByPolygonIntersection(DrawLine line, IEnumerable<DrawPolygon> polygons)
        {
            // Cuts the line into consecutive pieces at polygon borders and tags each piece with
            // the NamedProperties of the polygons containing its middle. Every polygon gets one
            // fresh Guid key, and polygon sets are compared by these keys throughout.
            var result = new Data.Gis.Model.BaseObject.DrawMultiLine(Guid.NewGuid().ToString());
            // Координаты проверки
            var toCheckPolygons = polygons.ToDictionary(k=> Guid.NewGuid(), v=>v);

            Func<Dictionary<Guid, Data.Gis.Model.BaseObject.DrawPolygon>, Data.Gis.Model.BaseObject.GPSPoint, Dictionary<Guid, Data.Gis.Model.BaseObject.DrawPolygon>> check = (checkPolygons, checkPoint) => 
            {
                // Значение смещения
                var cp = GeoMath.GetPointByAzimuthAndDistance(checkPoint, 0.05, 135);
                // Points 0.05 km from checkPoint toward 135° and 270° widen its bounding box. Only
                // polygons whose boxes Touch that widened box get the exact test below.
                var dp = GeoMath.GetPointByAzimuthAndDistance(checkPoint, 0.05, 270);
                var extendedBbox = checkPoint.GetBoundingBox();
                extendedBbox.ExpandToInclude(cp);
                extendedBbox.ExpandToInclude(dp);

                // Оптимизация отбор полигонов по BBox
                var polygonsToCheck = checkPolygons.Where(f => f.Value.GetBoundingBox().Touches(extendedBbox));

                var containingPolygons = new Dictionary<Guid, Data.Gis.Model.BaseObject.DrawPolygon>();
                    
                // Для каждого полигона проверяет входит ли в него точка, если входит - добавляет
                var checkPointF = new PointF((float) checkPoint.X, (float) checkPoint.Y);
                foreach (var polygon in polygonsToCheck)
                {
                    var polygonValue = polygon.Value;
                    // обрабатываем outer ring;
                    var outerRing = polygonValue.ExteriorRing.Points.Select(s => new PointF((float)s.X, (float)s.Y)).ToList();
                    
                    // и inner
                    var innerRings = polygonValue.InteriorRings.Select(s => s.Points.Select(ss => new PointF((float)ss.X, (float)ss.Y)).ToList()).ToList();

                    // A point belongs to a polygon when it is inside the exterior ring and inside
                    // none of the interior rings. Coordinates are narrowed to float for
                    // PointInPolygon.
                    if (PointInPolygon(outerRing, checkPointF, false))
                    {
                        if (!innerRings.Any(a => PointInPolygon(a, checkPointF, false)))
                        {
                            containingPolygons.Add(polygon.Key, polygon.Value);
                        }
                    }  
                }
                            
                // The result keeps the Guid keys from toCheckPolygons, which
                // checkFittPolygonsChange depends on.
                return containingPolygons;
            };

            Func<double, double, Data.Gis.Model.GeoObject.Geometries.Point> mkPnt = (double x, double y) =>
            {
                return new Data.Gis.Model.GeoObject.Geometries.Point(x, y);
            };

            // cross finds where the step fromPoint→toPoint crosses a polygon edge. It gathers
            // every exterior-ring segment that strictly crosses the step, then keeps the crossing
            // nearest fromPoint among those at least distanceLimit metres away. It returns that
            // point with the owning polygon's key, or null.
            Func<Data.Gis.Model.BaseObject.GPSPoint, Data.Gis.Model.BaseObject.GPSPoint, Dictionary<Guid, Data.Gis.Model.BaseObject.DrawPolygon>, double, Tuple<Data.Gis.Model.BaseObject.GPSPoint, Guid>> cross =
                (Data.Gis.Model.BaseObject.GPSPoint fromPoint, Data.Gis.Model.BaseObject.GPSPoint toPoint, Dictionary<Guid, Data.Gis.Model.BaseObject.DrawPolygon> fitPolygons, double distanceLimit ) =>
            {

                var pointFrom = new PointF((float)fromPoint.X, (float)fromPoint.Y);
                var pointTo = new PointF((float)toPoint.X, (float)toPoint.Y);

                // Все линии текущих полигонов
                var allLines = (from s in fitPolygons
                                select new
                                {
                                        PolygonId = s.Key,
                                        Lines = s.Value.ExteriorRing.Points.Aggregate(new List<Tuple<PointF?, PointF>>(), (prev, cur) =>
                                        {                                                    
                                            // Aggregate pairs each ring point with the point added
                                            // before it. The first pair has no start and is
                                            // dropped by the null filter. Segments join only
                                            // consecutive stored points, with no extra segment
                                            // from the last point back to the first.
                                            prev.Add(new Tuple<PointF?, PointF>(prev.LastOrDefault()?.Item2, new PointF((float)cur.X, (float)cur.Y)));
                                            return prev;
                                        }) 
                                } into sm
                                from segment in sm.Lines
                                select new
                                {
                                    PolygonId = sm.PolygonId,
                                    Line = segment

                                } into ss
                                where (ss.Line.Item1 != null) &&
                                        LineIntersection(ss.Line.Item1.Value, ss.Line.Item2, pointFrom, pointTo)
                                select ss).ToList();

                // Если пересечений нет, то возвращаем
                if (!allLines.Any())
                {
                    return null;
                }

                // newStartPoint and newEndPoint never change inside the loop, so every distance is
                // measured from fromPoint.
                var newStartPoint = pointFrom;
                var newEndPoint = pointTo;
                var newDist = double.MaxValue;

                PointF tmpIntersectionPoint = new PointF();
                Guid idFittPolygon = Guid.Empty;
                foreach (var ll in allLines)
                {
                    // Точка пересечения линии
                    var tmpPoint = new PointF();

                    var lineToCheck = ll.Line;

                    LineIntersection(lineToCheck.Item1.Value, lineToCheck.Item2, newStartPoint, newEndPoint, out tmpPoint);
                    // tmpPoint stays (0,0) when LineIntersection reports no crossing, and the
                    // IsEmpty check filters that case out.
                    if (!tmpPoint.IsEmpty)
                    {
                        // Обработаем пересечение
                        var distToFittPolygonEdge = Data.Gis.Model.GeoMath.Distance2(mkPnt(newStartPoint.X, newStartPoint.Y), mkPnt(tmpPoint.X, tmpPoint.Y));

                        // Если расстояние удовлетворяет условию, 
                        if (distToFittPolygonEdge >= distanceLimit)
                        {
                            // если оно меньше нового и
                            if (distToFittPolygonEdge < newDist)
                            {
                                // сохраняем
                                newDist = distToFittPolygonEdge;
                                // Keeps the smallest qualifying distance. Crossings closer than
                                // distanceLimit are skipped, so a crossing that was just used as
                                // the new start is not found again.
                                tmpIntersectionPoint = tmpPoint;
                                idFittPolygon = ll.PolygonId;
                            }
                        }
                    }
                }

                // Если нашли полигон на пересечении возвращаем новую точку и константный полигон для тестирования
                if (!tmpIntersectionPoint.IsEmpty)
                {
                    // The GPSPoint is built from the PointF's Y and then X, so its precision is
                    // limited to float.
                    return new Tuple<Data.Gis.Model.BaseObject.GPSPoint, Guid>(new Data.Gis.Model.BaseObject.GPSPoint((double) tmpIntersectionPoint.Y, (double) tmpIntersectionPoint.X), idFittPolygon);
                }

                return null;
            };

            Func<Dictionary<Guid, Data.Gis.Model.BaseObject.DrawPolygon>, Dictionary<Guid, Data.Gis.Model.BaseObject.DrawPolygon>, bool> checkFittPolygonsChange =
                (polygons1, polygons2) =>
                {
                    // True when the key sets differ in either direction, that is, when they are
                    // not the same set. Example: {a} against {a, b} is true, {a, b} against {b, a}
                    // is false, and two empty sets are false.
                    var intersection = polygons1.Keys.Any(a => polygons2.Keys.All(aa => a != aa)) || polygons2.Keys.Any(a => polygons1.Keys.All(aa => a != aa));
                    return intersection;
                };

            // Closes a piece: it copies the NamedProperties of every fitting polygon onto the
            // piece, appends the piece to the result and returns a fresh empty DrawLine. The
            // caller must continue with that returned line.
            var funcCreateLineAndAddToResult = new Func<DrawMultiLine, DrawLine, Dictionary<Guid, DrawPolygon>, DrawLine>( (resultToAdd, finishedPart, finaleFitPolygons) =>
            {
                // привязка к полигонам входящим в данную линию
                finishedPart.NamedProperties.AddRange(finaleFitPolygons.Select(s => s.Value).SelectMany(fitPolygon => fitPolygon.NamedProperties));

                // Добавляем часть 
                resultToAdd.DrawLines.Add(finishedPart);

                // новая линия
                var newLine = new DrawLine();
                
                return newLine;
            });

            // prevLineFittPolygons is null only before the first point; after that it holds the
            // polygon set of the piece being built. currLineFittPolygons carries a point's set
            // across a re-run of the same index, so check is not called twice for it.
            Dictionary<Guid, DrawPolygon> prevLineFittPolygons = null;
            Dictionary<Guid, DrawPolygon> currLineFittPolygons = null;
            GPSPoint prevPoint = null;
            var newCreatedLine = new DrawLine();
            // Обрабатываем каждую точку во входящей линии
            for (int i = 0; i < line.Points.Count; i++)
            {
                var currentPoint = line.Points[i];

                // Проверка текущей точки
                var currentFittPolygons = currLineFittPolygons ?? check(toCheckPolygons, currentPoint);
                // A cached set is used for one iteration only.
                currLineFittPolygons = null;
                

                // Первая точка линии
                if (prevLineFittPolygons == null)
                {
                    // The first point opens the first piece and sets the piece's starting polygon
                    // set.
                    prevLineFittPolygons = currentFittPolygons;

                    // добавляем точку и сохраняем старую
                    newCreatedLine.Points.Add(currentPoint);
                    prevPoint = currentPoint;
                }
                // создание линии разделенной по полигонам
                else
                {

                    // distanceLimit is a tenth of the step length in metres, capped at 50.
                    // Example: a 200 m step gives 20, and a 1 km step gives 100, which is capped
                    // to 50.
                    var distanceLimit = Data.Gis.Model.GeoMath.Distance2(prevPoint, currentPoint) / 10;  
                    if (distanceLimit > 50)
                    {
                        distanceLimit = 50.0;
                    }
                    // одна и та же точка может входить в 2-3 полигона, поэтому сравниваем наборы полигонов целиком
                    if (checkFittPolygonsChange(prevLineFittPolygons, currentFittPolygons))
                    {
                        // поскольку точки разделены границей, находим искомое пересечение по границе начальных обрабатываемых точек
                        var crossing = cross(prevPoint, currentPoint, toCheckPolygons, distanceLimit);
                        
                        // Если не найдено пересечение из-за слишком маленького расстояния границы полигонов близким к точкам линии
                        if (crossing == null)
                        {      
                            // The sets differ, but no crossing qualifies: the point joins the
                            // current piece and its set is adopted without a split.
                            newCreatedLine.Points.Add(currentPoint);
                            prevPoint = currentPoint;
                            prevLineFittPolygons = currentFittPolygons;
                        }
                        else
                        {
                            // есть пересечение добавляем его в конец предыдущей линии
                            newCreatedLine.Points.Add(crossing.Item1);

                            // Определяем полигоны в которые входит данная линия
                            var middleOfNewLine = GetMiddleOfTrack(newCreatedLine);

                            // The piece now ends on the border. Its set is measured at the piece's
                            // middle rather than at an endpoint lying on a border.
                            prevLineFittPolygons = check(toCheckPolygons, middleOfNewLine);

                            newCreatedLine = funcCreateLineAndAddToResult(result, newCreatedLine, prevLineFittPolygons);

                            // Точка от которой будем проверять и считать расстояние от первого пересечения границы
                            prevPoint = crossing.Item1;

                            // Добавляем это пересечение по границе
                            newCreatedLine.Points.Add(prevPoint);

                            // уменьшаем счетчик назад, что бы отработала еще раз
                            i--;
                            // i-- makes the loop revisit the same point, now starting from the
                            // crossing, and the cached set avoids calling check again. The
                            // crossing just used lies at distance 0 from the new start, so the
                            // distanceLimit filter skips it.
                            currLineFittPolygons = currentFittPolygons;
                        }
                    }
                    else
                    {
                        // Even with the same set at both ends, the step can leave and re-enter
                        // polygons between its points, so crossings are searched anyway.
                        var crossing = cross(prevPoint, currentPoint, toCheckPolygons, distanceLimit);
                        // если есть пересечение
                        if (crossing != null)
                        {
                            // Caches the current point's set for the revisit that i-- triggers
                            // below.
                            currLineFittPolygons = currentFittPolygons;                            

                            // добавляем точку пересечения
                            prevPoint = crossing.Item1;
                            newCreatedLine.Points.Add(prevPoint);

                            // определяем в какие полигоны попадает линия
                            var middleOfNewLine = GetMiddleOfTrack(newCreatedLine);

                            prevLineFittPolygons = check(toCheckPolygons, middleOfNewLine);

                            // добавление линии в результат
                            newCreatedLine = funcCreateLineAndAddToResult(result, newCreatedLine, prevLineFittPolygons);

                            newCreatedLine.Points.Add(prevPoint);                             

                            // уменьшаем счетчик назад, что бы отработала еще раз
                            i--;
                        }
                        else
                        {
                            // No crossing: the point simply extends the current piece.
                            newCreatedLine.Points.Add(currentPoint);
                            prevPoint = currentPoint;
                        }
                    }
                }
            }
             
            // After the last point, the open piece is closed with the set currently held, not with
            // one measured at its middle. An empty input line leaves prevLineFittPolygons null and
            // returns a multiline with no pieces.
            if (prevLineFittPolygons != null)
            {
                // В отчет добавляем новый результат в множество линий
                if (newCreatedLine.Points.Any())
                {
                    funcCreateLineAndAddToResult(result, newCreatedLine, prevLineFittPolygons);
                }  
            } 

            return result;
        }

        /// <summary>
        /// Расчет середины трека
        /// </summary>
        /// <returns></returns>
        public static GPSPoint GetMiddleOfTrack(DrawLine track)
        {
            // Расчет середины трека
            var lengthToMiddle = track.Length / 2;
            
            // Walks the track, summing Distance2 legs in metres until half of track.Length is
            // passed, so Length must be in the same unit.
            GPSPoint startPoint = null;
            GPSPoint endPoint = null;

            GPSPoint prevPoint = null;
            double sum = 0.0;

            // Проходимся от начала трека по точкам
            foreach (var tmpPoint in track.Points)
            {
                if (prevPoint == null)
                {
                    prevPoint = tmpPoint;
                    continue;
                }
              
                // Each leg adds its Distance2 length in metres to sum, the distance from the first
                // point to tmpPoint along the track.
                sum += Data.Gis.Model.GeoMath.Distance2(prevPoint, tmpPoint); 
                
                // Если нужная точка
                if (Math.Abs(sum - lengthToMiddle) < 0.0001)
                {
                    // То выходим с ней
                    return tmpPoint;
                }

                // Если прошли середину, выходим
                if (sum > lengthToMiddle)
                {
                    // Значит где то в середине отрезка
                    startPoint = prevPoint;
                    // The half-way mark lies inside this leg, sum − lengthToMiddle metres back
                    // from tmpPoint.
                    endPoint = tmpPoint;
                   break;
                }
                // The result is found from endPoint by moving back toward startPoint, along
                // GetAzim(endPoint, startPoint), by (sum − lengthToMiddle) metres passed as
                // kilometres. Example: legs of 100 m and 300 m with Length 400 stop at the second
                // leg with sum 400 and move 200 m back. If no leg passes the mark, as with fewer
                // than two points, endPoint is still null at that call.
                prevPoint = tmpPoint;
            }

            // Находим точку на расстоянии N со сдвигом последней длинны в сторону предыдущей
            return GetPointByAzimuthAndDistance(endPoint, (sum - lengthToMiddle)/1000, GetAzim(endPoint, startPoint));
        }

        /// <summary>
        /// Класс рассчета участка полигона на сфере
        /// </summary>
        internal class AreaCalculator
        {
            #region Public methods
          

            /// <summary>
            /// Вычисление площади треугольника на сфере
            /// </summary>        
            private double SphericalTriangleSquare(
            GPSPoint point1,
            GPSPoint point2,
            GPSPoint point3)
            {
                // Радиус Земли, в метрах
                var R = 6371000.0;

                // Переводим географические координаты в сферические
                var lat1 = Math.PI / 2 - DegToRad(point1.Latitude);
                // Colatitude and longitude + π, kept in locals: the caller's points stay unchanged.
                var lon1 = Math.PI + DegToRad(point1.Longitude);
                var lat2 = Math.PI / 2 - DegToRad(point2.Latitude);
                var lon2 = Math.PI + DegToRad(point2.Longitude);
                var lat3 = Math.PI / 2 - DegToRad(point3.Latitude);
                var lon3 = Math.PI + DegToRad(point3.Longitude);

                // x,y,z - трехмерные координаты точек
                var x1 = Math.Sin(lat1) * Math.Cos(lon1);
                // Unit vectors on the sphere come from colatitude θ and shifted longitude φ as
                // (sin θ cos φ, sin θ sin φ, cos θ). The π shift rotates all three points equally,
                // so the distances between them are unchanged.
                var y1 = Math.Sin(lat1) * Math.Sin(lon1);
                var z1 = Math.Cos(lat1);

                var x2 = Math.Sin(lat2) * Math.Cos(lon2);
                var y2 = Math.Sin(lat2) * Math.Sin(lon2);
                var z2 = Math.Cos(lat2);

                var x3 = Math.Sin(lat3) * Math.Cos(lon3);
                var y3 = Math.Sin(lat3) * Math.Sin(lon3);
                var z3 = Math.Cos(lat3);


                // sinA, sinB, sinC - стороны треугольника
                var sinA = Math.Acos(1 - (Math.Pow(x1 - x2, 2) + Math.Pow(y1 - y2, 2) + Math.Pow(z1 - z2, 2)) / 2);
                // sinA, sinB and sinC hold arc lengths in radians, recovered from each squared
                // chord c² as acos(1 − c²/2), because c² = 2 − 2·cos(arc) on the unit sphere.
                var sinB = Math.Acos(1 - (Math.Pow(x2 - x3, 2) + Math.Pow(y2 - y3, 2) + Math.Pow(z2 - z3, 2)) / 2);
                var sinC = Math.Acos(1 - (Math.Pow(x1 - x3, 2) + Math.Pow(y1 - y3, 2) + Math.Pow(z1 - z3, 2)) / 2);

                // Формула Герона
                var p = (sinA + sinB + sinC) / 2;
                // L'Huilier's theorem: tan(E/4) = sqrt(tan(s/2)·tan((s − a)/2)·tan((s −
                // b)/2)·tan((s − c)/2)) with semiperimeter s, so E = 4·atan(sqrt(p)). A product
                // made slightly negative by rounding gives zero area.
                p = Math.Tan(p / 2) * Math.Tan((p - sinA) / 2) * Math.Tan((p - sinB) / 2) * Math.Tan((p - sinC) / 2);

                // Площадь сферического треугольника S = R * 4 * arctg(sqrt(tg(p)* tg(p - a)* tg(p - b) * tg(p - c)))
                var res = p >= 0 ? 4 * Math.Atan(Math.Sqrt(p)) : 0;

                // E is the spherical excess in radians, and multiplying by R² with R = 6371000
                // gives square metres. Example: an octant has all sides π/2 and s = 3π/4, so the
                // product is tan(3π/8)·tan³(π/8) = tan²(π/8) ≈ 0.1716 and E = 4·atan(0.4142) =
                // π/2.
                return R * R * res;
            }

            /// <summary>
            /// Signed planar area by the trapezoid rule, with longitude as x and latitude as y; it
            /// is positive for counter-clockwise rings. Example: (0,0), (lat 0, lon 1), (1,1), (lat
            /// 1, lon 0) sums to −2 and returns 1. Fewer than three points give 0.
            /// </summary>
            private double Orientation(List<GPSPoint> points)
            {
                var result = 0.0;
                if (points.Count < 3)
                    return result;

                for (int i = 0; i < points.Count; i++)
                {
                    result += (points[i].Longitude + points[(i + 1) % points.Count].Longitude) * (points[i].Latitude - points[(i + 1) % points.Count].Latitude);
                }

                return -result / 2.0;
            }

            /// <summary>
            /// Half the cross product of point1→point2 and point1→point3 with longitude as x. It is
            /// positive when the points turn counter-clockwise, the same sign convention as
            /// Orientation.
            /// </summary>
            private double Det(GPSPoint point1, GPSPoint point2, GPSPoint point3)
            {
                return ((point2.Longitude - point1.Longitude) *
                        (point3.Latitude - point1.Latitude) - (point2.Latitude - point1.Latitude) *
                        (point3.Longitude - point1.Longitude)) / 2.0;
            }

            /// <summary>
            /// Strict containment: all three Det values must be non-zero and share a sign, so
            /// points on an edge or corner count as outside. A triangle with two corners that
            /// compare equal under == contains nothing.
            /// </summary>
            private bool InTriangle(GPSPoint point, GPSPoint point1, GPSPoint point2, GPSPoint point3)
            {
                if (point1 == point2 || point1 == point3 || point2 == point3) 
                   return false;
                var det1 = Det(point, point1, point2);
                var det2 = Det(point, point2, point3);
                var det3 = Det(point, point3, point1);

                return ((det1 > 0 && det2 > 0 && det3 > 0) ||
                        (det1 < 0 && det2 < 0 && det3 < 0));
            }

            /// <summary>
            /// Вычисление площади полигона на сфере
            /// </summary>
            /// <param name="points">Координаты точек полигона</param>
            /// <returns></returns>
            public double TrianglingSphere(List<GPSPoint> points)
            {
                // Ear clipping over the original list, using activity flags instead of removing
                // items. fast, mid and last index the corners A, P and C of the candidate ear, and
                // a removed vertex gets the flag 0.0. Areas come from SphericalTriangleSquare, so
                // the total is in square metres.
                GPSPoint pointA, pointC, pointP, iP;
                int fast = 0, last = 0, mid = 0, i;
                bool isCorp;

                double square = 0.0;

                // Начинаем суммировать от третьей точки
                if (points.Count < 3)
                    return square;
                
                // The ring's winding sign. A candidate ear must have the same sign, which rejects
                // reflex corners.
                var orient = Math.Sign(Orientation(points));

                var vertCount = points.Count;
                var vertActivities = new List<double>();

                // Every vertex starts active, with flag 1.0.
                foreach (var p in points)
                {
                    vertActivities.Add(1.0);
                }
                                
                fast = 0;
                pointA = points[fast];

                mid = fast + 1;
                pointP = points[mid];
                last = fast + 2;
                pointC = points[last];

                // пока вершин >3
                while (vertCount > 3)
                {
                    // если треугольник обходится в том же направлении, что и полигон
                    if (Math.Sign(Det(pointA, pointP, pointC)) == orient)
                    {
                        // Scans from the vertex after C round to A, applying InTriangle only to
                        // active points. isCorp becomes true if any of them lies strictly inside;
                        // the scan does not stop early.
                        isCorp = false;
                        // перебираем все точки и смотрим не попадает ли какая точка в треугольник
                        i = (last + 1)%points.Count;
                        iP = points[i];

                        while (i != fast)
                        {
                            // проверяем не попала ли активная точка в треугольник
                            if ((vertActivities[i] == 1.0) && InTriangle(iP, pointA, pointP, pointC))
                                isCorp = true;

                            i = (i + 1)%points.Count;
                            iP = points[i];
                        }
                    }
                    else
                    {
                        // The triangle winds the wrong way, so the corner is reflex or flat and
                        // the window moves on without clipping.
                        isCorp = true; // не рассчитываем площадь
                    }


                    // если треугольник допустим, добавляем его площадь и исключаем вершину
                    if (!isCorp)
                    {
                        square += SphericalTriangleSquare(pointA, pointP, pointC);
                        vertActivities[mid] = 0.0;
                        vertCount--;

                        // The window slides without moving A: the old C becomes the middle vertex,
                        // and the next active index after it becomes C. The while skips removed
                        // vertices and stops if it reaches fast.
                        mid = last;
                        pointP = points[mid];
                        last = (last + 1)%points.Count;

                        while (vertActivities[last] == 0 && last != fast)
                        {
                            last = (last + 1)%points.Count;
                        }

                        pointC = points[last];
                    }
                    // иначе сдвигаемся к следующей вершине
                    else
                    {
                        // Rejected corner: the whole window moves one active vertex forward, with
                        // the old P becoming the new A.
                        fast = mid;
                        pointA = points[fast];

                        mid = last;
                        pointP = points[mid];
                        last = (last + 1)%points.Count;

                        while (vertActivities[last] == 0.0 && last != fast)
                        {
                            last = (last + 1)%points.Count;
                        }

                        pointC = points[last];
                    }
                }
                // конец пока вершин больше 3

                square += SphericalTriangleSquare(pointA, pointP, pointC);

                // The last three active vertices form the final triangle, whose area is added just
                // above. A three-point input skips the loop and returns that single triangle's
                // area.
                return square;
           }
            #endregion
        }
        #region Enums

        /// <summary>
        /// Ед.изм. Длины
        /// </summary>
        public enum LengthMeasure
        {
            Kilometer,
            Meter,
            Centimeter,
            Millimeter
        }

        /// <summary>
        /// Ед.изм. площади
        /// </summary>
        public enum AreaMeasure
        {
            Hectare,
            SquareKilometer,
            SquareMeter
        }

        /// <summary>
        /// Degree makes CalcAngleSphereTriangle convert its result with RadToDeg; Radian leaves the
        /// result in radians.
        /// </summary>
        public enum RadianOrDegree
        {
            Radian,
            Degree
        }
        #endregion
    }
}
