/*
 * Sums minute fields of NaletWork records after filtering them by idVrem, by a vsMmark prefix and
 * by date; a blank idVrem or vsMmark matches every record. Both overloads return whole_min plus
 * twice whole_cnt, and give the route_minuti sum through the out parameter.
 */
using Data.Galretia.Model.Old;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Priravo.Common.Helpers
{
    public static class NaletHelper
    {
        public static int GetFlyMinutes(this List<NaletWork> naletWorks, string idVrem, string vsMmark, DateTime reportDate, out int totalMinutesCount)
        { 
            var works = naletWorks.Where(w => string.IsNullOrWhiteSpace(idVrem) || w.idVrem == idVrem)
                                  .Where(w => string.IsNullOrWhiteSpace(vsMmark) || w.vsMmark.StartsWith(vsMmark))
                                  .ToList()
                                  .Where(w => w.beginTime.Year == reportDate.Year && w.beginTime.Month == reportDate.Month && w.beginTime.Day == reportDate.Day)
                                  .ToList();

            totalMinutesCount = works.Sum(s => s.route_minuti);

            // For example, whole_min totalling 50 and whole_cnt totalling 3 return 50 + 3 * 2 =
            // 56.
            return works.Sum(s => s.whole_min) + works.Sum(s => s.whole_cnt) * 2;
        }

        public static int GetFlyMinutes(this List<NaletWork> naletWorks, string idVrem, string vsMmark, DateTime startDate, DateTime endDate, out int totalMinutes)
        {
            var works = naletWorks.Where(w => string.IsNullOrWhiteSpace(idVrem) || w.idVrem == idVrem)
                                  .Where(w => string.IsNullOrWhiteSpace(vsMmark) || w.vsMmark.StartsWith(vsMmark))
                                  .Where(w => w.beginTime >= startDate && w.beginTime <= endDate)
                                  .ToList();

            totalMinutes = works.Sum(s => s.route_minuti);

            return works.Sum(s => s.whole_min) + works.Sum(s => s.whole_cnt) * 2;
        }
    }
}
