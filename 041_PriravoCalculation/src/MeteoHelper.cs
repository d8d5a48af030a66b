using Data.Gis.Model.BaseObject;
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Galretia.Model.Old;
using System.Data.Entity;

namespace Priravo.Calculation
{
    public static class MeteoHelper
    {
        #region Методы
        /// <summary>
        /// Находит данные осадки, температуры и точки росы.
        /// </summary>
        /// <param name="dDate">Исследуемая дата.</param>
        /// <param name="shirota">Широта точки для которой ищем метеостанцию.</param>
        /// <param name="dolgota">Долгота точки для которой ищем метеостанцию.</param>
        /// <param name="ter">ID  подразделения для которого ищем метеостанцию.</param>
        /// <returns>Данные метеопроцесса. При отсутствии данных возвращает null</returns>
        public static Meteo FindMeteoInfo(DateTime dDate, double shirota, double dolgota, Guid ter)
        {
            try
            {
                #region Минимальная дата для метеостанций подразделения (по умолчанию 01.01.2004 00:00:00)
                var minDateTerMeteostations = new DateTime(2004, 1, 1, 0, 0, 0);
                using (var context = new YasenOldEntities())
                {
                    var dcYasen = new YasenOldEntities();
                    #region Получение id метеостанций подразделения
                    //ищем автостанции через id подразделения
                    var thisTerMeteostationIds = (from met in dcYasen.MeteostationTer.Include("Meteostation")
                                                  where met.TerId == ter
                                                  select met.MeteostationId).ToList();
                    #endregion
                    #region Поиск ближайшей автомобильной метеостанции подразделения
                    //выбираем станции из id станций Подразделения
                    var thisTerMeteostations = dcYasen.Meteostation.Where(s => thisTerMeteostationIds.Contains(s.MeteostationId)).AsEnumerable().Select(s => new { dl = ((shirota - (s.Latitude ?? 0)) * 111.321), shl = ((dolgota - (s.Longitude ?? 0)) * 111.45), M = s }).ToList();
                    if (thisTerMeteostations.Count == 0)
                    {
                        return null;
                    }
                    //вычисляем минимальное расстояние
                    double ugol = thisTerMeteostations.Select(p => Math.Sqrt(Math.Pow(p.dl, 2) + Math.Pow(p.shl, 2))).Min();
                    //выбираем ближайшую метеостанцию
                    var avtoMeteostation = thisTerMeteostations.Single(m => Math.Sqrt(Math.Pow(m.dl, 2) + Math.Pow(m.shl, 2)) == ugol).M;
                    #endregion
                    #region Наличие метеоданных по выбранной метеостанции
                    using (var cont = context)
                    {
                        #region Поиск максимальной и минимальной дат метеостанции
                        //получаем минимальную дату 
                        var minThisAutoMeteostationDate = dcYasen.Meteo
                            .Where(x => x.MeteostationId == avtoMeteostation.MeteostationId && x.IsForecast != true)
                            .GroupBy(x => x.MeteostationId)
                            .Select(x => (DateTime?)x.Min(s => s.Date)).SingleOrDefault() ?? minDateTerMeteostations;
                        //получаем максимальную дату 
                        var maxThisAutoMeteostationDate = dcYasen.Meteo
                            .Where(x => x.MeteostationId == avtoMeteostation.MeteostationId && x.IsForecast != true)
                            .GroupBy(x => x.MeteostationId)
                            .Select(x => (DateTime?)x.Max(s => s.Date)).SingleOrDefault() ?? minDateTerMeteostations;
                        #endregion
                        #region Если дата в диапазоне ищем метеоданные
                        if (minThisAutoMeteostationDate <= dDate && dDate <= maxThisAutoMeteostationDate)
                        {
                            // The date match is exact, including the time of day. SingleOrDefault
                            // throws if the station has more than one actual (not forecast) record
                            // for that moment.
                            var cMeteostation = dcYasen.Meteo.Where(s => s.Date == dDate && s.MeteostationId == avtoMeteostation.MeteostationId && s.IsForecast != true).SingleOrDefault();
                            return cMeteostation;
                        }
                        return null;
                        #endregion
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Поиск ближайшей метеостанции к точке в разрезе подразделения (без добавления автоматических метеостанций).
        /// </summary>
        /// <param name="point">Исследуемая точка.</param>
        /// <param name="terId">ID подразделения</param>
        /// <returns>Объект класса Meteostation - ближайшую метеостанцию к точке</returns>
        public static Meteostation GetNearestMeteostationToPoint(GPSPoint point, Guid terId)
        {
            try
            {
                double lat = point.Latitude;
                double lon = point.Longitude;
                return GetNearestMeteostationToPoint(lat, lon, terId);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Поиск ближайшей метеостанции к точке в разрезе подразделения (без добавления автоматических метеостанций).
        /// </summary>
        /// <param name="lat">Координаты широты точки.</param>
        /// <param name="lon">Координаты долготы точки.</param>
        /// <param name="terId">ID подразделения.</param>
        /// <returns>Объект класса Meteostation - ближайшую метеостанцию к точке.</returns>
        public static Meteostation GetNearestMeteostationToPoint(double lat, double lon, Guid terId)
        {
            try
            {
                var dcYasen = new YasenOldEntities();
                #region Проверки граничных условий для координат
                const double minLongitude = -180;
                const double minLatitude = -90;
                const double maxLongitude = 180;
                const double maxLatitude = 90;
                // Out-of-range coordinates return null before any station lookup.
                if (lat < minLatitude || lat > maxLatitude || lon > maxLongitude || lon < minLongitude) return null;
                #endregion
                #region Поиск ближайшей метеостанции
                //строим массив станций
                var mst = dcYasen.MeteostationTer.Where(x => x.TerId == terId).Select(x => x.MeteostationId).ToList();
                if (mst.Count == 0)
                {
                    // If the unit has no linked stations, up to 100 stations are drawn in random
                    // order from the whole table. The nearest station can then differ between
                    // calls for the same point.
                    mst = dcYasen.Meteostation.Select(x => x.MeteostationId).OrderBy(x => Guid.NewGuid()).Take(100).ToList();
                    if (mst.Count == 0)
                    {
                        return null;
                    }
                }
                //строим запрос
                var meteostation = dcYasen.Meteostation.Where(s => mst.Contains(s.MeteostationId)).AsEnumerable().Select(s => new { dl = Math.Round(((lat - (s.Latitude ?? 0)) * 111.321), 0, MidpointRounding.AwayFromZero), shl = Math.Round(((lon - (s.Longitude ?? 0)) * 111.45), 0, MidpointRounding.AwayFromZero), s = s }).ToList();
                //вычисляем минимальное расстояние
                double ugol = meteostation.Select(p => Math.Sqrt(Math.Pow(p.dl, 2) + Math.Pow(p.shl, 2))).Min();
                //возвращаем метеостанцию с минимальным расстоянием
                return meteostation.First(p => Math.Sqrt(Math.Pow(p.dl, 2) + Math.Pow(p.shl, 2)) == ugol).s;
                #endregion
            }
            catch (Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Вычисляет температуру, точку росы и осадки и на основании их вычисляет КППо использую метод Нестерова.
        /// </summary>
        /// <param name="precipitation">Осадки.</param>
        /// <param name="temperature">Температура.</param>
        /// <param name="dewPoint">Точка росы.</param>
        /// <param name="kppPrev">КППо на предыдущие сутки.</param>
        /// <returns>Возвращает КППо.</returns>
        public static int KppoNesterov(
            decimal? precipitation,
            double? temperature,
            double? dewPoint,
            decimal? kppPrev
            )
        {
            // The day is dry when the temperature exceeds the dew point by more than 2 and
            // precipitation is at most 1. A dry day gives 0, otherwise 3. Missing values count as
            // 0, so all-null input gives a spread of 0 and the result is 3.
            int d = ((temperature ?? 0) - (dewPoint ?? 0) > 2 &&
                     (precipitation ?? 0) <= 1) ? 0 : 3;
            // After a previous class of 2 or more, a dry day is raised to 1. For example, T=20,
            // Td=15, precipitation 0.5 and previous class 3 give 1.
            if (d == 0 && kppPrev != null && kppPrev >= 2)
                d = 1;
            return d;
        }
        /// <summary>
        /// Вычисление КППо за сутки по температуре и точке росы (метод Нестерова).
        /// </summary>
        /// <param name="temperature">Температура.</param>
        /// <param name="dewPoint">Точка росы.</param>
        /// <returns>КППо за сутки.</returns>
        public static int KppoNesterovByDay(double? temperature,
            double? dewPoint)
        {
            // Without precipitation, a dry day also needs a positive temperature. For example,
            // T=-1 and Td=-5 give 3.
            int d = (temperature ?? 0) - (dewPoint ?? 0) > 2 && (temperature ?? 0) > 0 ? 0 : 3;
            if (d == 0)
            {
                // This method only ever returns 1 or 3, never 0.
                d = 1;
            }
            return d;
        }
        /// <summary>
        /// Вычисляет температуру, точку росы и осадки и на основании их вычисляет КППо используя метод ПВ-1.
        /// </summary>
        /// <param name="precipitation">Осадки.</param>
        /// <param name="temperaturePrev">Температура на предыдущие сутки.</param>
        /// <param name="dewPointPrev">Точка росы на предыдущие сутки.</param>
        /// <param name="kppPrev">КППо на предыдущие сутки.</param>
        /// <returns></returns>
        public static int KppoPv1(decimal? precipitation, double? temperaturePrev, double? dewPointPrev, decimal? kppPrev)
        {
            // The spread uses the previous day's temperature and dew point, but the current day's
            // precipitation. Otherwise the rule matches KppoNesterov.
            int d = ((temperaturePrev ?? 0) - (dewPointPrev ?? 0) > 2 &&
                     (precipitation ?? 0) <= 1) ? 0 : 3;
            if (d == 0 && kppPrev != null && kppPrev >= 2)
                d = 1;
            return d;
        }
        /// <summary>
        /// Вычисление КППо за сутки по температуре и точке росы (метод ПВ-1).
        /// </summary>
        /// <param name="temperature">Температура.</param>
        /// <param name="dewPoint">Точка росы.</param>
        /// <returns>КППо за сутки.</returns>
        public static int KppoPv1ByDay(double? temperature,
            double? dewPoint)
        {
            // This rule is the same as KppoNesterovByDay and yields only 1 or 3.
            int d = (temperature ?? 0) - (dewPoint ?? 0) > 2 && (temperature ?? 0) > 0 ? 0 : 3;
            if (d == 0)
            {
                d = 1;
            }
            return d;
        }
        /// <summary>
        /// Вычислеине КПО для метеостанций
        /// </summary>
        /// <param name="meteoscale">Справочник весов метеостанций.</param>
        /// <param name="kppo">КПП.</param>
        /// <returns>КПО метеостанции</returns>
        public static int? Kpo(Meteoscale meteoscale, decimal? kppo)
        {
            // Classes 0 to 3 map to Kpo1 to Kpo4. Any other class, a null class or a null scale
            // gives null.
            if (kppo != null)
            {
                if (meteoscale != null)
                    switch (kppo)
                    {
                        case 0: return meteoscale.KPO1;
                        case 1: return meteoscale.KPO2;
                        case 2: return meteoscale.KPO3;
                        case 3: return meteoscale.KPO4;
                    }
            }
            return null;
        }
        /// <summary>
        /// Вычисление КПО на сутки для метеостанции.
        /// </summary>
        /// <param name="kpo1">КПО для КППо 0.</param>
        /// <param name="kpo2">КПО для КППо 1.</param>
        /// <param name="kpo3">КПО для КППо 2.</param>
        /// <param name="kpo4">КПО для КППо 3.</param>
        /// <param name="kppo">КППо.</param>
        /// <returns></returns>
        public static int? Kpo(int? kpo1, int? kpo2, int? kpo3, int? kpo4, int? kppo)
        {
            // Any class outside 0 to 3, including null, gives null.
            switch (kppo)
            {
                case 0: return kpo1;
                case 1: return kpo2;
                case 2: return kpo3;
                case 3: return kpo4;
                default: return null;
            }
        }
        /// <summary>
        /// Возвращает субобъект метеостанции
        /// </summary>
        public struct Mscale
        {
            public int? Kpo1 { get; set; }
            public int? Kpo2 { get; set; }
            public int? Kpo3 { get; set; }
            public int? Kpo4 { get; set; }
        }
        /// <summary>
        /// Вычисления КПО метеостанции через КППО
        /// </summary>
        /// <param name="scale">Справочник весов метеостанции.</param>
        /// <param name="averageKppo">КППо по метеостанции.</param>
        /// <returns></returns>
        public static int? GetKpoByKppoWhithMetescale(Mscale scale, double? averageKppo)
        {
            // The average is bucketed by half-open ranges: below 1 gives 0, [1,2) gives 1, [2,3)
            // gives 2, and 3 or more gives 3. For example, 1.5 selects Kpo2. A null average is
            // treated as class 2.
            var intkppo = averageKppo == null ? 2 : (averageKppo < 1 ? 0 : averageKppo < 2 ? 1 : averageKppo < 3 ? 2 : 3);
            return Kpo(scale.Kpo1, scale.Kpo2, scale.Kpo3, scale.Kpo4, intkppo);
        }
        /// <summary>
        /// Возвращает коэффициент возможности возникновения пожара, посчитанный по массиву метеостанций.
        /// </summary>
        /// <param name="meteoMeteostationData">Список метеостанций (в которых индификатор метеостанции попадет под условие) которые будут использованы для вычисления КППО.</param>
        /// <param name="dcYasen">Исходный контекст БД</param>
        /// <param name="meteoUseMeteoscales">Использовать метеошкалы метеостанций или вычислять для заданного типа метеостанции.</param>
        /// <param name="meteoMethod">Метод вычисления КППО.</param>
        /// <param name="reportDate">Дата отчета.</param>
        /// <returns>КПО.</returns>
        public static int GetAvgKpo(this List<Meteo> meteoMeteostationData, YasenOldEntities dcYasen, bool meteoUseMeteoscales, int meteoMethod, DateTime reportDate)
        {
            // Class 2 is the default when the method number is unknown or the list is empty.
            int kppo = 2;
            switch (meteoMethod)
            {
                //4-ПВ1
                case 4:
                    // The four methods share the averaging step: 4 and 1 both use ПВ-1 with
                    // previous-day values, 3 uses Nesterov with the same-day values, and 2 and 0
                    // use the day-only variants.
                    if (meteoMeteostationData.Count > 0)
                    {
                        // Averages cover only records whose MeteoDate equals the date exactly.
                        // When none match, Average returns null, and the Kppo methods then read it
                        // as 0.
                        var avgprecipitation = meteoMeteostationData.Where(w => w.Date == reportDate).Average(e => e.Precipitation);

                        var avgtemperaturePrev = meteoMeteostationData.Where(w => w.Date == (reportDate.AddDays(-1))).Average(e => e.Temperature);
                        var avgdewPointPrev = meteoMeteostationData.Where(w => w.Date == (reportDate.AddDays(-1))).Average(e => e.DewPoint);
                        // The cast truncates the averaged class. For example, 2.7 becomes 2 and
                        // 1.9 becomes 1. This matters because the rule in KppoPv1 tests for a
                        // value of at least 2.
                        var avgkppoPrev = meteoMeteostationData.Where(w => w.Date == (reportDate.AddDays(-1))).Average(e => e.KPPOPV1);

                        kppo = MeteoHelper.KppoPv1(avgprecipitation, avgtemperaturePrev, avgdewPointPrev, (int?)avgkppoPrev);
                    }
                    break;
                //3-неСтерова
                case 3:
                    if (meteoMeteostationData.Count > 0)
                    {
                        var avgprecipitation = meteoMeteostationData.Where(w => w.Date == reportDate).Average(e => e.Precipitation);

                        var avgtemperature = meteoMeteostationData.Where(w => w.Date == reportDate).Average(e => e.Temperature);
                        var avgdewPoint = meteoMeteostationData.Where(w => w.Date == reportDate).Average(e => e.DewPoint);
                        var avgkppoPrev = meteoMeteostationData.Where(w => w.Date == (reportDate.AddDays(-1))).Average(e => e.KPPONesterov);

                        kppo = MeteoHelper.KppoNesterov(avgprecipitation, avgtemperature, avgdewPoint, (int?)avgkppoPrev);
                    }
                    break;
                //2-Нестерова
                case 2:
                    if (meteoMeteostationData.Count > 0)
                    {
                        var avgtemperature = meteoMeteostationData.Where(w => w.Date == reportDate).Average(e => e.Temperature);
                        var avgdewPoint = meteoMeteostationData.Where(w => w.Date == reportDate).Average(e => e.DewPoint);

                        kppo = MeteoHelper.KppoNesterovByDay(avgtemperature, avgdewPoint);
                    }
                    break;
                //1-ПВ1
                case 1:
                    if (meteoMeteostationData.Count > 0)
                    {
                        var avgprecipitation = meteoMeteostationData.Where(w => w.Date == reportDate).Average(e => e.Precipitation);

                        var avgtemperaturePrev = meteoMeteostationData.Where(w => w.Date == (reportDate.AddDays(-1))).Average(e => e.Temperature);
                        var avgdewPointPrev = meteoMeteostationData.Where(w => w.Date == (reportDate.AddDays(-1))).Average(e => e.DewPoint);
                        var avgkppoPrev = meteoMeteostationData.Where(w =>
                            w.Date == (reportDate.AddDays(-1))).Average(e => e.KPPOPV1);

                        kppo = MeteoHelper.KppoPv1(avgprecipitation, avgtemperaturePrev, avgdewPointPrev, (int?)avgkppoPrev);

                    }
                    break;
                //0-ПВ1
                case 0:
                    if (meteoMeteostationData.Count > 0)
                    {
                        var avgtemperature = meteoMeteostationData.Where(w => w.Date == reportDate).Average(e => e.Temperature);
                        var avgdewPoint = meteoMeteostationData.Where(w => w.Date == reportDate).Average(e => e.DewPoint);

                        kppo = MeteoHelper.KppoPv1ByDay(avgtemperature, avgdewPoint);

                    }
                    break;
                default:
                    break;
            }

            if (meteoMeteostationData.Count > 0 && meteoUseMeteoscales)
            {
                var mscale = new MeteoHelper.Mscale();
                // Convert.ToInt32 rounds half to even, so an average of 2.5 gives 2 and 3.5 gives
                // 4. If no record matches the report date, Average returns null and the conversion
                // yields 0.
                // The scale of each record's station is the one whose day-of-year window holds the
                // report date (MeteostationMeteoscale links stations to scales).
                var reportStations = meteoMeteostationData.Where(w => w.Date == (reportDate)).Select(w => w.MeteostationId).ToList();
                var scales = dcYasen.MeteostationMeteoscale.Include("Meteoscale").Where(x => reportStations.Contains(x.MeteostationId)).AsEnumerable()
                    .Where(x => reportDate.DayOfYear >= x.Meteoscale.DateBegin.DayOfYear && reportDate.DayOfYear <= x.Meteoscale.DateEnd.DayOfYear)
                    .GroupBy(x => x.MeteostationId).ToDictionary(x => x.Key, x => x.First().Meteoscale);
                var reportScales = reportStations.Where(scales.ContainsKey).Select(id => scales[id]).ToList();
                mscale.Kpo1 = Convert.ToInt32(reportScales.Average(e => e.KPO1));
                mscale.Kpo2 = Convert.ToInt32(reportScales.Average(e => e.KPO2));
                mscale.Kpo3 = Convert.ToInt32(reportScales.Average(e => e.KPO3));
                mscale.Kpo4 = Convert.ToInt32(reportScales.Average(e => e.KPO4));

                var mskpo = MeteoHelper.GetKpoByKppoWhithMetescale(mscale, kppo);
                // A null scale value for the chosen class falls back to 2.
                return mskpo ?? 2;
            }

            // Without meteoscales, or with no records, the result is the kppo computed above (2
            // when there are no records or the method number is unknown).
            return kppo;

        }
#if METEOSCALE_YEAR // another model version: Meteostation.MeteoscaleYear and its WForestFires are declared nowhere in this model (034); nothing calls GetWeight
        /// <summary>
        /// Расчет весового коэффициента для метеостанции в разрезе года.
        /// </summary>
        /// <param name="dc">Контекст БД.</param>
        /// <param name="metestationId">Метеостанция.</param>
        /// <param name="year">Год. При отсутствии шкалы за этот год используется предыдущий год.</param>
        /// <returns>Вес станции.</returns>
        public static double? GetWeight(YasenOldEntities dc, Guid metestationId, int year)
        {
            var dbMeteostation = dc.Meteostation.Include(x => x.MeteoscaleYear).AsNoTracking().FirstOrDefault(x => x.ID == metestationId);

            // The fallback is the year before the current clock year, not the year before the year
            // parameter. For a past year with no scale, the weight is taken from last calendar
            // year.
            var meteoscale = dbMeteostation?.MeteoscaleYear.FirstOrDefault(x => x.Year == year) ?? dbMeteostation?.MeteoscaleYear.FirstOrDefault(x => x.Year == (DateTime.Now.Year - 1));
            return meteoscale?.WForestFires;
        }
#endif
        #endregion
    }
}
