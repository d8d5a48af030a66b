/*
 * Builds and measures flight routes stored in the YasenOldEntities context, and provides a set of
 * angle, speed and height formulas. CreateRouteFromPoints turns GPS points into route points,
 * segments in both directions and numbered Route2Point links. CalculateRoutePoints later fills in
 * points that have a zero coordinate by looking up those segments by begin and end point id, and
 * CalculateRouteDistance sums their distances. The database methods get the context through
 * RC.GetContext, query with GetList, and raise UIException with a user-facing message when a rule
 * fails. GetUS calls GetUV, GetMK takes the GetUS result, and GetW takes both angles as arguments.
 */
using System;
using Priravo.Common.Model.Adjustments;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using System.Collections.Generic;
using System.Linq;

namespace Priravo.Client.Logic
{
    /// <summary>
    /// Has no fields, so each call depends only on its arguments and on what it loads through the
    /// context.
    /// </summary>
    public class BortJournalLogic
    {
        /// <summary>
        /// Рассчитывает список ППМ в маршруте
        /// </summary>
        public Route CalculateRoutePoints(Route route)
        {
            // Stays null until the route is loaded; on success the method returns the loaded
            // entity, not the argument.
            Route result = null;
            try
            {
                if (route == null)
                    throw new UIException(@"Не удалось просчитать маршрут т.к. в аргументе передана пустая ссылка.");

                var ctx = RC.GetContext<YasenOldEntities>();

                if (ctx == null)
                    throw new UIException(@"Ошибка получения контекста.");

                // Reloads the route by Id, with its links and their points, so the walk below
                // works on loaded entities whatever the argument holds.
                result = ctx.GetList<Route>(x => x.Include("Route2Point").Include("Route2Point.RoutePoint").Where(q => q.Id == route.Id)).FirstOrDefault();

                if (result == null)
                    throw new UIException(@"Не удалось получить маршрут из базы.");

                // The links are cleared and re-added in Number order, so the walk below visits the
                // points in route order.
                var orderable = result.Route2Point.OrderBy(x => x.Number).ToList();
                result.Route2Point.Clear();
                foreach (var item in orderable)
                    result.Route2Point.Add(item);

                Route2Point previewItem = null;
                foreach (var item in result.Route2Point)
                {
                    // The first point is never recalculated; it serves as the starting anchor for
                    // the next one.
                    if (previewItem == null)
                    {
                        previewItem = item;
                        continue;
                    }

                    // Only a point with a zero latitude or longitude is recalculated. A point
                    // whose coordinates are both non-zero, or null, becomes the new anchor
                    // unchanged.
                    if (item.RoutePoint.Latitude != 0 && item.RoutePoint.Longitude != 0)
                    {
                        previewItem = item;
                        continue;
                    }

                    //получем отрезок.
                    var seg = ctx.GetList<RouteSegment>(x => x.Where(r => r.RoutePointBegin == previewItem.RoutePointId && r.RoutePointEnd == item.RoutePointId)).FirstOrDefault();

                    // A missing segment, a null or zero distance, or a null magnetic angle each
                    // stop the whole calculation with a message naming both points.
                    if (seg == null)
                        throw new UIException(
                            string.Format(@"Не удалось просчитать маршрут т.к. не существует отрезка {0} - {1}."
                            , previewItem.RoutePoint.Name
                            , item.RoutePoint.Name));

                    if (seg.Distance == null)
                        throw new UIException(
                            string.Format(@"Не удалось просчитать маршрут т.к. у отрезка {0} - {1} длина равна NULL."
                            , previewItem.RoutePoint.Name
                            , item.RoutePoint.Name));

                    if (seg.Distance == 0)
                        throw new UIException(
                            string.Format(@"Не удалось просчитать маршрут т.к. у отрезка {0} - {1} длина равна 0."
                            , previewItem.RoutePoint.Name
                            , item.RoutePoint.Name));

                    if (seg.MagneticAngle == null)
                        throw new UIException(
                            string.Format(@"Не удалось просчитать маршрут т.к. у отрезка {0} - {1} МПУ равен NULL."
                            , previewItem.RoutePoint.Name
                            , item.RoutePoint.Name));

                    // This can fire for the first point, because that point is taken as the anchor
                    // without any coordinate check.
                    if (previewItem.RoutePoint.Latitude == null || previewItem.RoutePoint.Longitude == null)
                        throw new UIException(string.Format(@"Не удалось просчитать маршрут. Координаты ППМ не могут иметь значение NULL. ППМ {0}.", previewItem.RoutePoint.Name));

                    GPSPoint pnt = new GPSPoint((double)previewItem.RoutePoint.Latitude.Value, (double)previewItem.RoutePoint.Longitude.Value);


                    GPSPoint nextPnt = null;
                    try
                    {
                        // The distance is divided by 1000 and rounded to three decimals, away from
                        // zero at the midpoint. For example, 12345.6 becomes 12.346, which is
                        // passed to GetNextPoint together with the magnetic angle.
                        nextPnt = GeoMath.GetNextPoint(pnt, (double)System.Math.Round(seg.Distance.Value / 1000, 3, MidpointRounding.AwayFromZero), (double)seg.MagneticAngle.Value);
                    }
                    catch (Exception e)
                    {
                        // Any failure inside GetNextPoint is wrapped into a UIException whose text
                        // includes the original exception.
                        throw new UIException(string.Format(@"Не удалось просчитать маршрут. Метод GeoMath.GetNextPoint вызвал исключение: {0}.", e));
                    }


                    if (nextPnt == null)
                        throw new UIException(@"Не удалось просчитать маршрут. Метод GeoMath.GetNextPoint вернул NULL.");

                    // The computed coordinates are set on the loaded entities only; this method
                    // does not save them.
                    item.RoutePoint.Latitude = (decimal?)nextPnt.Latitude;
                    item.RoutePoint.Longitude = (decimal?)nextPnt.Longitude;

                    // The recalculated point becomes the anchor, so consecutive zero points chain.
                    // With A known and B and C zero, B is computed from A, then C from B's new
                    // coordinates.
                    previewItem = item;
                }

            }
            catch (Exception ex)
            {
                // Every failure, including the UIExceptions above, is logged and then rethrown
                // unchanged.
                RC.Get<ILog>().Error(ex, true);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Рассчитывает протяженность маршрута в метрах
        /// </summary>
        public double CalculateRouteDistance(Route route)
        {
            // A null route or a route without links gives 0 rather than an error.
            if (route == null)
                return 0;

            double distance = 0;
            try
            {
                var ctx = RC.GetContext<YasenOldEntities>();

                if (ctx == null)
                    throw new UIException(@"Ошибка получения контекста.");

                // The links are ordered by Number here because the list overload relies on list
                // order to pair neighbours.
                var colRes = ctx.GetList<Route2Point>(x => x.Where(q => q.RouteId == route.Id).OrderBy(q => q.Number)).ToList();

                if (colRes == null || colRes.Count == 0)
                    return 0;

                distance = CalculateRouteDistance(colRes);
            }
            catch (UIException)
            {
                // Both handlers only rethrow, so exceptions reach the caller unchanged.
                throw;
            }
            catch (Exception)
            {
                throw;
            }

            return distance;
        }

        /// <summary>
        /// Sums the stored distances of the segments between consecutive points of the list, in
        /// list order.
        /// </summary>
        public double CalculateRouteDistance(List<Route2Point> route2PointList)
        {
            if (route2PointList == null || route2PointList.Count == 0)
                return 0;

            double distance = 0;

            Route2Point previewItem = null;
            try
            {
                var ctx = RC.GetContext<YasenOldEntities>();

                if (ctx == null)
                    throw new UIException(@"Ошибка получения контекста.");

                foreach (var item in route2PointList)
                {
                    if (previewItem == null)
                    {
                        previewItem = item;
                        continue;
                    }

                    // Only the segment in the begin-to-end direction of the pair is looked up.
                    var seg = ctx.GetList<RouteSegment>(x => x.Where(r => r.RoutePointBegin == previewItem.RoutePointId && r.RoutePointEnd == item.RoutePointId)).FirstOrDefault();

                    // A missing segment leaves the anchor unchanged. With A→B found and B→C
                    // missing, the next lookup for D is B→D.
                    if (seg == null)
                        continue;

                    // A null distance adds 0, and the result is in the same unit as the stored
                    // distances.
                    distance += seg.Distance == null ? 0 : (double)seg.Distance.Value;
                    previewItem = item;
                }

            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }

            return distance;
        }

        /// <summary>
        /// Рассчитывает время полета по маршруту.
        /// speed - крейсерская скорость (КС)
        /// </summary>
        public TimeSpan CalculateRouteTimeLength(double distance, int speed)
        {
            // A zero speed returns a zero TimeSpan instead of dividing by zero.
            if (speed == 0)
                return TimeSpan.FromSeconds(0);

            try
            {
                // Converts km/h to metres per second. For example, speed 180 gives 50, so a
                // distance of 90000 gives 1800 seconds, or 30 minutes.
                double meterSpeed = speed * 1000.0 / 3600;
                return TimeSpan.FromSeconds(distance / meterSpeed);
            }
            catch (OverflowException)
            {
                // A time too large for TimeSpan also gives zero instead of an error.
                return TimeSpan.FromSeconds(0);
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Создает маршрут.
        /// Возвращает созданный маршрут или NULL если создать не удалось.
        /// </summary>
        public Route CreateRouteFromPoints(IList<GPSPoint> srcPnts, string routeName)
        {
            try
            {
                //получем контекст
                IClientContext ctx = RC.GetContext<YasenOldEntities>();

                if (ctx == null)
                    throw new UIException("Ошибка получения контекста.");

                //получем настройки связки.
                BortJournalAdjustmentModel adjustment = new BortJournalAdjustmentModel();

                // Route names must be unique; an existing route with the same name stops creation
                // before anything is saved.
                if (ctx.GetList<Route>(q => q.Where(x => x.Name == routeName)).FirstOrDefault() != null)
                    throw new UIException(string.Format(@"Невозможно создать маршрут. Маршрут с именем '{0}' уже существует.", routeName));

                // Adjustment settings supply the default land height and the magnetic declination;
                // a zero land height is rejected.
                RC.Get<IAdjustmentSaver>().Fill(adjustment);
                if (adjustment.LandHeight == 0)
                    throw new UIException(@"Невозможно создать маршрут. В настройках не указана высота рельефа по умолчанию.");

                // Any point with a zero latitude or longitude rejects the whole list, so
                // CalculateRoutePoints never treats these points as unknown.
                if (srcPnts.Any(x => x.Latitude == 0 || x.Longitude == 0))
                    throw new UIException(@"Невозможно создать маршрут. У одной из точек маршрута координаты равны 0.");

                //получем точки по имени
                List<string> namesLst = srcPnts.Where(x => !string.IsNullOrEmpty(x.Name)).Select(y => y.Name).ToList();

                // Points that already exist by name are reused rather than recreated.
                IList<RoutePoint> pnts = ctx.GetList<RoutePoint>(x => x.Where(q => namesLst.Contains(q.Name)));

                //создаем нужные ППМ
                var createdNames = new HashSet<string>();
                foreach (var srcP in srcPnts)
                {
                    // Skips names already in the database. HashSet.Add returns false for a name
                    // already created in this loop, so a repeated name creates one point.
                    if (pnts.Any(x => x.Name == srcP.Name) || !createdNames.Add(srcP.Name))
                        continue;

                    // The magnetic declination is stored only when the settings enable it;
                    // otherwise it is left null.
                    var newPnt = new RoutePoint()
                    {
                        Id = Guid.NewGuid(),
                        Latitude = Convert.ToDecimal(srcP.Latitude),
                        Longitude = Convert.ToDecimal(srcP.Longitude),
                        Name = srcP.Name,
                        IsActive = true,
                        MagneticDeclination = adjustment.SetMagneticDeclination
                            ? Convert.ToDecimal(adjustment.MagneticDeclination)
                            : (decimal?)null
                    };

                    ctx.SaveObject(newPnt);

                }

                //получем точки из базы в том же порядке что и исходный список
                var nPnts = SortPointsLikeSrc(srcPnts, ctx.GetList<RoutePoint>(x => x.Where(q => namesLst.Contains(q.Name))));

                //создаем отрезки
                for (int i = 0; i < nPnts.Count; i++)
                {
                    // Each point is paired with the next one, and the last point is paired with
                    // the first, closing the loop. For A, B, C the pairs are A-B, B-C and C-A.
                    RoutePoint firstPnt, nextPoints;
                    if (i + 1 == nPnts.Count)
                    {
                        firstPnt = nPnts[i];
                        nextPoints = nPnts[0];

                        // With a single point, the closing pair would join the point to itself, so
                        // it is skipped.
                        if (firstPnt.Id == nextPoints.Id)
                            continue;
                    }
                    else
                    {
                        firstPnt = nPnts[i];
                        nextPoints = nPnts[i + 1];
                    }

                    // Distance and azimuth are computed from the source GPS points, matched by
                    // name, not from the stored decimals.
                    GPSPoint srcFP = srcPnts.FirstOrDefault(x => x.Name == firstPnt.Name);
                    GPSPoint srcNP = srcPnts.FirstOrDefault(x => x.Name == nextPoints.Name);

                    //получем отрезок
                    var seg = ctx.GetList<RouteSegment>(x => x.Where(r => r.RoutePointBegin == firstPnt.Id && r.RoutePointEnd == nextPoints.Id)).FirstOrDefault();
                    // Segments are kept in both directions; each direction is created only if it
                    // does not already exist.
                    var seg2 = ctx.GetList<RouteSegment>(x => x.Where(r => r.RoutePointEnd == firstPnt.Id && r.RoutePointBegin == nextPoints.Id)).FirstOrDefault();

                    //создаем его
                    if (seg == null)
                    {
                        seg = new RouteSegment()
                        {
                            Id = Guid.NewGuid(),
                            Distance = Convert.ToDecimal(Math.Round(
                                GeoMath.Distance3(srcFP, srcNP), 2, MidpointRounding.AwayFromZero)),
                            MagneticAngle = Convert.ToDecimal(Math.Round(
                                GeoMath.GetAzim(srcFP, srcNP), 1, MidpointRounding.AwayFromZero)),
                            RoutePointBegin = firstPnt.Id,
                            RoutePointEnd = nextPoints.Id,
                            HeightRelief = Convert.ToDecimal(adjustment.LandHeight)
                        };

                        ctx.SaveObject(seg);
                    }

                    //создаем его
                    if (seg2 == null)
                    {
                        // The reverse segment reuses the same distance, but its angle is the
                        // azimuth from the next point back to the first one.
                        seg2 = new RouteSegment()
                        {
                            Id = Guid.NewGuid(),
                            Distance = Convert.ToDecimal(Math.Round(
                                GeoMath.Distance3(srcFP, srcNP), 2, MidpointRounding.AwayFromZero)),
                            MagneticAngle = Convert.ToDecimal(Math.Round(
                                GeoMath.GetAzim(srcNP, srcFP), 1, MidpointRounding.AwayFromZero)),
                            RoutePointBegin = nextPoints.Id,
                            RoutePointEnd = firstPnt.Id,
                            HeightRelief = Convert.ToDecimal(adjustment.LandHeight)
                        };

                        ctx.SaveObject(seg2);
                    }
                }

                Route result = new Route()
                {
                    Id = Guid.NewGuid(),
                    IsActive = true,
                    Name = routeName,
                    LengthFlight = Convert.ToDecimal(GeoMath.Distance3(srcPnts.ToArray()))
                };

                ctx.SaveObject(result);
                result.MarkAsUnchanged();

                List<Route2Point> listr2P = new List<Route2Point>();
                // Numbers start at 1 and increase by one per point in source order, matching the
                // Number ordering used by the readers above.
                short number = 1;
                foreach (var nPoint in nPnts)
                {
                    listr2P.Add(new Route2Point()
                                    {
                                        Id = Guid.NewGuid(),
                                        Number = number ++,
                                        RouteId = result.Id,
                                        RoutePointId = nPoint.Id
                                    });
                }

                // The whole list of links is saved in one call after the route itself.
                ctx.SaveObject(listr2P);
                return result;
            }
            catch (UIException)
            {
                // UIExceptions pass through without logging. Any other failure is logged and
                // replaced by a generic creation error.
                throw;
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
                throw new UIException("Ошибка создания маршрута.");
            }
        }

        private IList<RoutePoint> SortPointsLikeSrc(IEnumerable<GPSPoint> srcPnts, IEnumerable<RoutePoint> notSortedPnts)
        {
            // Returns one entry per source point, in source order; a repeated name yields the same
            // RoutePoint again.
            return srcPnts.Select(srcP => notSortedPnts
                .FirstOrDefault(x => x.Name == srcP.Name)).ToList();
        }

        /// <summary>
        /// Рассчитывает УВ
        /// </summary>
        /// <param name="mpu">МПУ</param>
        /// <param name="bn">Фактическое значение БН</param>
        public double GetUV(double mpu, int bn)
        {
            //Если приведенного курса = 0 тогда БН принимаем = 360, иначе принимаем введенное значение
            if (bn == 0)
            {
                // A bn of 0 is treated as 360.
                bn = 360;
            }

            // After that mapping, any value outside 1..360 throws. A second example: bn=10 and
            // mpu=350 give -340, so the result is 360 + (-340) = 20.
            if (bn < 1 || bn > 360)
            {
                throw new ArgumentException("bn должен лежать в диапазоне от 1 до 360.");
            }

            double result;

            // bn lies in 1..360, so when mpu lies in 0..360 the difference bn - mpu stays in
            // -359..360. Each branch folds that difference into a signed angle. Example: bn=350
            // and mpu=10 give 340, so the result is 340 - 360 = -20.
            if (bn - mpu > 180)
            {
                //Если ФЗ разница между 360ф и ФЗ ПП больше 180, вычисляемый УВ = (ФЗ - МПУ) - 360;
                result = (bn - mpu) - 360;
            }

            else if (bn - mpu < -180)
            {
                //Если ФЗ разница между ФЗ ПП и 360ф больше 180, вычисляемый УВ = 360 + (ФЗ - МПУ);
                result = 360 + (bn - mpu);
            }

            else
            {
                //Если разница между ФЗ ПП и 360ф не превышает 180 и не меньше 180, вычисляемый УВ = ФЗ - МПУ.
                result = bn - mpu;
            }

            // With mpu in 0..360, the result lies in -180..180.
            return result;
        }

        /// <summary>
        /// Рассчитывает УС
        /// </summary>
        /// <param name="mpu">МПУ</param>
        /// <param name="v">Скорость моторходового движения в режиме крейсерского полета для данного отрезка (км/ч)</param>
        /// <param name="u">Скорость ветра на высоте полета для данного отрезка (км/ч)</param>
        /// <param name="bn">Фактическое значение БН</param>
        public double GetUS(double mpu, double v, double u, int bn)
        {
            // Checking that 0 <= u <= v keeps u/v in 0..1, so the Asin argument stays within
            // -1..1.
            if (v < 0)
            {
                throw new ArgumentException("Скорость движения должна быть больше 0");
            }

            if (u < 0 || u > v)
            {
                throw new ArgumentException(string.Format("Скорость ветра должна быть больше 0 и не превышать скорость движения {0} км/ч", v));
            }

            var uv = GetUV(mpu, bn);

            double result = 0;
            // An mpu of 0 or below returns 0 without computing anything.
            if (mpu > 0)
            {
                // The factor turns the radian result of Math.Asin into degrees. For example, u=50,
                // v=200 and uv=30 give asin(0.25*0.5), about 0.1253 radians, which rounds to 7.2.
                result = Math.Round(57.29577951308232 * Math.Asin(u / v * Math.Sin(uv * Math.PI / 180)), 1);
            }

            return result;
        }

        /// <summary>
        /// Рассчитывает МК
        /// </summary>
        /// <param name="mpu">МПУ</param>
        /// <param name="us">Угол сноса рассчитанный методом GetUS</param>
        public int GetMK(double mpu, double us)
        {
            double result;
            // Folds mpu - us back into 0..360. For example, mpu=5 and us=7.2 give -2.2 + 360 =
            // 357.8, which rounds to 358. A difference of exactly 360 is kept as 360.
            if (mpu - us > 360)
            {
                result = mpu - us - 360;
            }
            else if (mpu - us < 0)
            {
                result = mpu - us + 360;
            }
            else
            {
                result = mpu - us;
            }
            // Math.Round without a mode rounds a midpoint to the even integer, so 2.5 becomes 2.
            return (int)Math.Round(result, 0);

        }

        /// <summary>
        /// Рассчитывает размерность W
        /// </summary>
        /// <param name="mpu">МПУ</param>
        /// <param name="v">Скорость полета</param>
        /// <param name="u">Скорость ветра</param>
        public int GetW(double mpu, double v, double u, double us, double uv)
        {
            // A negative mpu throws; the result itself is built only from v, u, us and uv.
            if (mpu < 0)
            {
                throw new ArgumentException("Магнитный путевой угол должен быть в диапазооне от 0 до 360");
            }

            // For example, v=200, us=7.2, u=50 and uv=30 give 198.42 + 43.30 = 241.72, which
            // rounds to 242.
            return (int)Math.Round(v * Math.Cos(us * Math.PI / 180) + u * Math.Cos(uv * Math.PI / 180), 0);
        }


        /// <summary>
        /// Рассчитывает ВБез пр
        /// </summary>
        /// <param name="hRel">Высота рельефа</param>
        /// <param name="hBezIst">Высота безопастного эшелона полета полетного задания</param>
        /// <param name="temperature">Температура (стандартная температура воздуха для данной высоты)</param>
        public int GetHbezPr(double hRel, double hBezIst, double temperature)
        {
            if (hRel == 0)
            {
                // With zero relief, the input height is returned truncated by the cast, with no
                // temperature correction.
                return (int)hBezIst;
            }

            // Scales h = hBezIst + hRel by 1 - (temperature - 15)/300. For example, 600 + 200 at 0
            // degrees gives 800 + 40 = 840; at 15 degrees the result stays 800.
            return (int)Math.Round(hBezIst + hRel - ((temperature - 15) / 300 * (hBezIst + hRel)), 0);
        }

    }
}
