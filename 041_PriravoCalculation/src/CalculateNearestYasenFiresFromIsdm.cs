using System;
using System.Collections.Generic;
using System.Linq;
using Data.Gis.Model;
using Data.Galretia.Model.Old;

namespace Priravo.Calculation
{
    /// <summary>
    /// Сопоставление пожаров ИСДМ с региональными (Ясень) пожарами по времени и расстоянию.
    /// </summary>
    public static class CalculateNearestYasenFiresFromIsdm
    {
        /// <summary>
        /// Региональные пожары, обнаруженные (первая динамика) в периоде [from, to].
        /// </summary>
        /// <param name="terId">ID подразделения, Guid.Empty - все подразделения.</param>
        public static List<Fires> GetLocalFires(Guid terId, DateTime from, DateTime to)
        {
            using (var dcYasen = new YasenOldEntities())
            {
                return dcYasen.Fires.Include("Dinamika").Include("Leshoz")
                    .Where(f => f.Dinamika.Min(d => d.tDateTime) >= from && f.Dinamika.Min(d => d.tDateTime) <= to
                             && (terId == Guid.Empty || f.Leshoz.TerId == terId))
                    .ToList();
            }
        }

        /// <summary>
        /// Для каждого пожара ИСДМ - региональные пожары с координатами не дальше kmRange км от него,
        /// обнаруженные не раньше чем за hoursDiff часов до его первой регистрации и не позже чем через
        /// hoursDiff часов после последней (нет последней - после текущего момента).
        /// </summary>
        public static IEnumerable<Tuple<ISDMFire, List<Fires>>> CompareLocalFiresToIsdm(List<ISDMFire> isdmFires, List<Fires> localFires, int hoursDiff, int kmRange)
        {
            var located = localFires.Where(f => f.nShirota.HasValue && f.nDolgota.HasValue && f.Dinamika.Any()).ToList();
            var result = new List<Tuple<ISDMFire, List<Fires>>>();
            foreach (var isdm in isdmFires)
            {
                var from = isdm.FirstFixDate.AddHours(-hoursDiff);
                var to = (isdm.LastFixDate ?? DateTime.Now).AddHours(hoursDiff);
                var near = located.Where(f =>
                {
                    var found = f.Dinamika.Min(d => d.tDateTime);
                    return found >= from && found <= to
                           && GeoMath.Distance3(isdm.fShirota, isdm.fDolgota, f.nShirota.Value, f.nDolgota.Value) <= kmRange * 1000.0;
                }).ToList();
                result.Add(new Tuple<ISDMFire, List<Fires>>(isdm, near));
            }
            return result;
        }
    }
}
