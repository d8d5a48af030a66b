/*
 * Builds a one-day report on NaletWork rows for a chosen KPO number and fills five named data
 * sources from the YasenOld entity model. GenerateReport takes the date from the "ДатаОтчета"
 * parameter and the KPO number from "NUM". It then selects the qualifying MeteostationALO rows of
 * the local territory, and their count is the denominator for the header percentages and for the
 * per-KPO NormPlane figures. Point lists and a per-post table of appointed and actual counts
 * follow. GetAppointedKpoNumMultiplicity supplies the five KPO weights used in the post-selection
 * query, and GetWeight feeds the appointed-count rule of the per-post table.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using Data.FormLo.Model;
using Data.Galretia.Model.Old;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report {
    /// <summary>
    /// The class declares no fields, so every figure is recomputed from the database on each
    /// GenerateReport call. Its inputs are read from ReportParameters and its results go to
    /// ReportDataSources.
    /// </summary>
    class InformationAboutFrequencyPatrolsEkaterinburgTask : MessageDrivenBaseReport {
        /// <summary>
        /// Nothing is set here. The date and the KPO number are read from ReportParameters only
        /// when GenerateReport runs, so they must be in place before that call, not before
        /// construction.
        /// </summary>
        public InformationAboutFrequencyPatrolsEkaterinburgTask() { }
        /// <summary>
        /// The method adds five sources in a fixed order: Parameters, KPO, KPONet, KPONetSum and
        /// DataWeather. If a query throws, the method stops at that point and no later source is
        /// added. Several figures are recomputed with the same filters rather than reused. The
        /// post-selection predicate appears in query and again inside each of the five NormPlane
        /// denominators, so a change to one copy has to be made in all six.
        /// </summary>
        public override void GenerateReport() {
            // The context is disposed when this block ends. That is why every result handed to
            // ReportDataSources is forced with ToArray or computed into plain values first, since
            // a deferred IQueryable passed out would stay bound to a disposed context. query
            // itself can stay deferred because it is counted inside the block.
            using (YasenOldEntities dcYasen = new YasenOldEntities()) {
                // This is read before any database work. endReportDate is read as the second field
                // of the Parameters row, so together they bracket the Meteo list, the KPO weights,
                // postsCount, kpoPercent, probFire and zda. The queries in the later fields of
                // that row, and every source added after it, fall outside the span.
                DateTime startReportDate = DateTime.Now;
                // This takes the first Ter row whose IsLocalDepartment is true, with no ordering,
                // so if several rows carry the flag the database decides which one is used. At
                // least one such row is required. With none, ter is null and reading ter.id on the
                // next line throws NullReferenceException before any data source is added.
                Ter ter = (from t in dcYasen.Ter
                           where t.IsLocalDepartment == true
                           select t).FirstOrDefault();
                // Copying the id into a local lets the entity queries capture a plain Guid.
                // Through ContractTer it restricts query and the copies of its predicate inside
                // the NormPlane denominators, while DataWeather does not filter on it.
                Guid terIdParam = ter.id;
                // This is the fallback date. When it is kept, reportDate carries the current time
                // of day, so the windows from reportDate up to reportDate plus one day start at
                // that time rather than at midnight. The TruncateTime comparisons further down,
                // which need a midnight value, then match nothing.
                DateTime reportDate = DateTime.Now;
                // The test is on the number of parameters, not on the key. Any parameter at all,
                // for example only NUM, sends control to the lookup of "ДатаОтчета" below.
                if (ReportParameters.Parameters.Count > 0) {
                    // The value is cast straight to DateTime, so it has to be stored as a DateTime
                    // rather than as text. GetAppointedKpoNumMultiplicity reads the same key on
                    // its own and never sees the DateTime.Now fallback above.
                    reportDate = (DateTime)ReportParameters.Parameters["ДатаОтчета"];
                }
                // This collects, once, the distinct station ids that have at least one Meteo row
                // in the report-day window. ToList runs the query here, so the later Contains
                // calls in the post-selection predicate and in each NormPlane denominator receive
                // these ids as a fixed set of values instead of repeating the subquery. An empty
                // list means no MeteostationALO row can pass, and postsCount becomes 0.
                List<Guid> meteostations = dcYasen.Meteo
                    .Where(w => w.Datetime >= reportDate &&
                                w.Datetime < EntityFunctions.AddDays(reportDate, 1))
                    .Select(o => o.IdMeteostation).Distinct().ToList();
                // The five KPO weights are worked out before the query is built because
                // GetAppointedKpoNumMultiplicity runs in memory. The query then captures the
                // resulting decimals as constants. The same weight applies to every post, since
                // AloDateMeteo is not filtered by post or ALO. The set is passed in and read again
                // for each KPO number, so it is enumerated five times. Example: a latest row with
                // Percent 50 and NumberPreestablished 1 gives 0.5 for KPO 1.
                decimal appointedKpo1Multiplicity = GetAppointedKpoNumMultiplicity(dcYasen.AloDateMeteo, 1);
                decimal appointedKpo2Multiplicity = GetAppointedKpoNumMultiplicity(dcYasen.AloDateMeteo, 2);
                decimal appointedKpo3Multiplicity = GetAppointedKpoNumMultiplicity(dcYasen.AloDateMeteo, 3);
                // KPO 4 is the only number GetAppointedKpoNumMultiplicity treats differently: its
                // weight is multiplied by 3. With the Percent 50, NumberPreestablished 1 row from
                // the example above, KPO 4 gets 1.5 while KPO 1, 2, 3 and 5 get 0.5.
                decimal appointedKpo4Multiplicity = GetAppointedKpoNumMultiplicity(dcYasen.AloDateMeteo, 4);
                decimal appointedKpo5Multiplicity = GetAppointedKpoNumMultiplicity(dcYasen.AloDateMeteo, 5);

                // This query yields one decimal per qualifying post, namely the weighted count of
                // non-zero-duration patrols on report day. It is deferred; postsCount below runs
                // it once in SQL. A post qualifies only if all of the following hold.
                // It belongs to the local territory and is active. It has a reading on the day
                // that carries a Meteoscale row. The grouping of readings yields a weight code of
                // 1. The month's fire count for its ALO is under the threshold. It has no
                // non-posteriori scale-3 entry on the day. Its latest in-season cloud-amount entry
                // exists and has a code above 0.
                var query =
                    (from meteoposts in dcYasen.MeteostationALO
                     where meteoposts.ContractTer == terIdParam &&
                           meteoposts.Meteostation.IsActive == true &&
                           meteostations.Contains(meteoposts.Meteostation.id)
                           &&
                           (
                            dcYasen.Meteo.Any(w => w.IdMeteostation == meteoposts.IdMeteostation &&
                                                  w.Datetime >= reportDate &&
                                                  w.Datetime <
                                                  EntityFunctions.AddDays(reportDate, 1) &&
                                                  dcYasen.Meteoscale.Any(q => q.Meteo == w.id)))
                     &&
                     (
                           (from m in dcYasen.Meteo
                            join s in dcYasen.Meteostation on m.IdMeteostation equals s.id
                            join weight in dcYasen.MeteoWeight on m.id equals weight.Meteo into weight1
                            from weight in weight1.DefaultIfEmpty()
                            join ms in dcYasen.Meteoscale on m.id equals ms.Meteo into ms1
                            from ms in ms1.DefaultIfEmpty()
                            where
                                m.IdMeteostation == meteoposts.IdMeteostation && m.Datetime >= reportDate &&
                                m.Datetime < EntityFunctions.AddDays(reportDate, 1)
                            group new { MeteoDate = (m.Datetime), MeteostationID = m, MeteoscaleScaleCode = ms.ScaleCode, MeteoscaleCloudForm = ms.CloudForm, MeteoscaleCloudAmount = ms.CloudAmount, MeteoscaleIsPosteriori = ms.IsPosteriori, MeteoscaleWind = m.Wind, MeteoscaleWindAzimuth =m.WindAzimuth, MeteoscaleWindSpeed=m.WindSpeed, MeteoscaleWeightCode= weight.WeightTypeCode} by new { MeteostationID = m.IdMeteostation } into g
                            orderby ((DateTime?)g.Max(p => p.MeteoDate))
                                    select new
                                    {
                                        // The where clause limits readings to this one station, so
                                        // the grouping yields at most one group and OrderBy with
                                        // FirstOrDefault just takes it. The Any test above
                                        // guarantees at least one reading on the day, so the group
                                        // exists. MeteoWeight is left-joined, so a reading without
                                        // a weight row contributes a null code, which fails the ==
                                        // 1 test. Each field takes Distinct().FirstOrDefault()
                                        // with no ordering, so when the day's readings carry more
                                        // than one distinct weight code, which one is tested is
                                        // left to the database.
                                        LastMeteoDate = (DateTime?)g.Max(p => p.MeteoDate),
                                        MeteostationID = g.Key.MeteostationID,
                                        MeteoscaleScaleCode = g.Select(p => p.MeteoscaleScaleCode).Distinct().FirstOrDefault(),
                                        MeteoscaleCloudForm = g.Select(p => p.MeteoscaleCloudForm.Code).Distinct().FirstOrDefault(),
                                        MeteoscaleCloudAmount = g.Select(p => p.MeteoscaleCloudAmount.Code).Distinct().FirstOrDefault(),
                                        MeteoscaleIsPosteriori = g.Select(p=>p.MeteoscaleIsPosteriori).Distinct().FirstOrDefault(),
                                        MeteoscaleWind = g.Select(p=>p.MeteoscaleWind).Distinct().FirstOrDefault(),
                                        MeteoscaleWindAzimuth = g.Select(p=>p.MeteoscaleWindAzimuth).Distinct().FirstOrDefault(),
                                        MeteoscaleWindSpeed = g.Select(p=>p.MeteoscaleWindSpeed).Distinct().FirstOrDefault(),
                                        MeteoscaleWeightCode = g.Select(p=>p.MeteoscaleWeightCode).Distinct().FirstOrDefault(),


                                    }).OrderBy(p => p.LastMeteoDate).FirstOrDefault().MeteoscaleWeightCode == 1 &&

                          dcYasen.Fires.Count(w => w.ALO == meteoposts.ALO && w.Year == reportDate.Year &&
                                               w.Month == reportDate.Month) <
                                  ((dcYasen.FiresStatistic.Count(
                                      k => k.yf_year == reportDate.Year && k.yf_month == reportDate.Month &&
                                           k.FT == meteoposts.TypeGyrometeo.Code && k is YasenCalculation.FiresStatisticLm) >=
                                    5)
                                       ? 500
                                       : 1000) &&
                          !dcYasen.Meteoscale.Any(w => w.ScaleCode == 3 &&
                                                      w.Meteo.Date == reportDate &&
                                                      w.Meteo.IdMeteostation == meteoposts.IdMeteostation &&
                                                      !w.IsPosteriori)
                          &&
                                dcYasen.Meteoscale.Where(
                                    w =>
                                    w.Meteo.Date == reportDate && w.Meteo.ALO == meteoposts.ALO &&
                                    w.Meteo.Meteostation.IsPostMeteoWithRSeason &&
                                    w.CloudAmount != null &&
                                    w.Meteo.Datetime >=
                                    (meteoposts.PerlusEngineRoot != null ? reportDate : reportDate.AddDays(-1))
                                    && w.Meteo.Datetime <
                                    (meteoposts.PerlusEngineRoot != null ? reportDate.AddDays(1) : reportDate)
                                   ).OrderByDescending(o => o.Meteo.Datetime).FirstOrDefault() != null &&
                                dcYasen.Meteoscale.Where(
                                    w =>
                                    w.Meteo.Date == reportDate && w.Meteo.ALO == meteoposts.ALO &&
                                    w.Meteo.Meteostation.IsPostMeteoWithRSeason &&
                                    w.CloudAmount != null &&
                                    w.Meteo.Datetime >=
                                    (meteoposts.PerlusEngineRoot != null ? reportDate : reportDate.AddDays(-1))
                                    && w.Meteo.Datetime <
                                    (meteoposts.PerlusEngineRoot != null ? reportDate.AddDays(1) : reportDate)
                                   ).OrderByDescending(o => o.Meteo.Datetime).FirstOrDefault().CloudAmount.Code > 0
                     )
                     select
                     meteoposts.Meteostation
                     .NaletWork.Where(w => w.Date == reportDate)
                     .Count(w => w.KPONum == 1 && w.Duration.Value != 0)*appointedKpo1Multiplicity +
                     meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                         .Count(w => w.KPONum == 2 && w.Duration.Value != 0)*appointedKpo2Multiplicity +
                     meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                         .Count(w => w.KPONum == 3 && w.Duration.Value != 0)*appointedKpo3Multiplicity +
                     meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                         .Count(w => w.KPONum == 4 && w.Duration.Value != 0)*appointedKpo4Multiplicity +
                     meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                         .Count(w => w.KPONum == 5 && w.Duration.Value != 0)*appointedKpo5Multiplicity
                    );
                
                // NUM is accepted only when its text is all digits. Anything else, including a
                // missing key, gives KPO 1. Example: "3" gives 3, while "3a" gives 1. The value
                // must also lie between 1 and 5, because patrolFreqNorm[kpoNum - 1] indexes a
                // five-entry array. "0" or "7" pass the pattern but throw IndexOutOfRangeException
                // there, and a digit string beyond the Int32 range makes Convert.ToInt32 throw
                // OverflowException.
                int kpoNum = ReportParameters.Parameters.ContainsKey("NUM") &&
                      System.Text.RegularExpressions.Regex.IsMatch(ReportParameters.Parameters["NUM"].ToString(), @"^\d+$")
                    ? Convert.ToInt32(ReportParameters.Parameters["NUM"])
                    : 1;
                // Index kpoNum − 1 picks the norm for the chosen KPO, and appointedFrequency is
                // that norm times 24 rounded to a whole number. KPO 1 gives 0.7 × 24 = 16.8 → 17,
                // KPO 2 gives 12, KPO 3 gives 14.4 → 14, KPO 4 gives 19.2 → 19 and KPO 5 gives 17.
                // Math.Round on a decimal rounds halves to even, which would matter only for a
                // product ending in .5. The same five values appear again as kpo1Norm to kpo5Norm,
                // as separate literals, so a change to one set does not reach the other.
                decimal[] patrolFreqNorm = new decimal[]{0.7m, 0.5m, 0.6m, 0.8m, 0.7m};
                // This is the share of the day's route patrols against the number of qualifying
                // posts, as a percentage. For example, 3 patrols over 12 posts is 3 / 12 × 100 =
                // 25. When no post qualifies the share is 0. Every patrol row on the
                // route counts here, whatever its duration.
                int postsCount = query.Count();
                // The cast to decimal keeps the fraction; with integer division, 3 / 12 would give
                // 0. Parameters repeats this NaletWork count for actualFrequency and for
                // fulfilledPatrolCount, each as its own query. actualFrequency is therefore this
                // share before the × 100, rounded to two places: with 3 rows and 12 posts it is
                // 0.25 against 25.00 here.
                decimal kpoPercent = postsCount == 0 ? 0m :
                    (dcYasen.NaletWork.Count(w => w.KPONum == kpoNum && w.Date == reportDate) / (decimal)postsCount) * 100;
                // Two separate queries read ProbabilityFireHazard and b3FireHazard from the first
                // Meteo row of the KPO number on the report day. Neither is ordered, so with
                // several matching rows the two values need not come from the same row. A missing
                // row or a null value becomes 0 after Convert.ToDecimal, so the header shows 0
                // both for a recorded zero and when nothing was recorded. TruncateTime strips the
                // time from Datetime, so the match works only when reportDate is at midnight.
                decimal?[] probFire = new decimal?[] { Convert.ToDecimal(dcYasen.Meteo.Where(w => w.KPONum == kpoNum && EntityFunctions.TruncateTime(w.Datetime) == reportDate).Select(o => o.ProbabilityFireHazard).FirstOrDefault()), 
                                                       Convert.ToDecimal(dcYasen.Meteo.Where(w => w.KPONum == kpoNum && EntityFunctions.TruncateTime(w.Datetime) == reportDate).Select(o => o.b3FireHazard).FirstOrDefault()), null };
                // FireZda and TimeFireZda are read from the FireZda table by two unordered queries
                // that match KPO to kpoNum and the day of Datatime to reportDate. As with
                // probFire, several matching rows mean the two values may come from different
                // rows. The middle entry is fixed at null, so zda2 in Parameters is null whatever
                // the data holds.
                decimal?[] zda = new decimal?[] { dcYasen.FireZda.Where(w => w.KPO == kpoNum && EntityFunctions.TruncateTime(w.Datatime) == reportDate).Select(o => o.FireZda).FirstOrDefault(), null, dcYasen.FireZda.Where(w => w.KPO == kpoNum && EntityFunctions.TruncateTime(w.Datatime) == reportDate).Select(o => o.TimeFireZda).FirstOrDefault()};
                // "Parameters" is a single-row source holding the header figures for the chosen
                // route and date. The post count comes from postsCount above, so the
                // post-selection query is not run again here.
                ReportDataSources.Add("Parameters", new[] {
                new {
                // Fields are evaluated in the order written, and each count or sum below runs as
                // its own query while the row is built. weightCriterion scores NaletWeight rows of
                // the KPO number and day with a code above 0: 1 for code 1, 2 for any other
                // positive code. Codes 1, 1 and 3 give 1 + 1 + 2 = 4. The (int?) cast lets an
                // empty set sum to null, which ?? turns into 0 rather than a failed
                // materialization. FireCount counts NaletEvent rows starting that day whose
                // NaletWork has the chosen KPO number.
                startReportDate=startReportDate,
                endReportDate=DateTime.Now,
                appointedFrequency=(int)Math.Round(patrolFreqNorm[kpoNum-1]*24,0),
                actualFrequency=Math.Round(postsCount == 0 ? 0m : dcYasen.NaletWork.Count(w => w.KPONum == kpoNum && w.Date == reportDate)/(decimal)postsCount, 2),
                totalPatrolsCount=postsCount,
                fulfillPlanPercent=Math.Round(kpoPercent,2),
                probabilityFireDanger=probFire[0],
                b3FireDanger=probFire[1],
                zda1=zda[0],
                zda2 = zda[1],
                zda3 = zda[2],
                weightCriterion = dcYasen.NaletWeight.Where(
                                        w => w.NaletWork.KPONum == kpoNum && w.NaletWork.Date == reportDate &&
                                              w.WeightTypeCode > 0)
                                              .Sum(w => (int?)(w.WeightTypeCode ==1 ? 1 : 2)) ?? 0,
                fulfilledPatrolCount=dcYasen.NaletWork.Count(w => w.KPONum == kpoNum && w.Date == reportDate),
                FireCount=dcYasen.NaletEvent.Count(w =>EntityFunctions.TruncateTime(w.StartDateTime) == reportDate && w.NaletWork.KPONum == kpoNum),
                kpo=kpoNum,
                route=dcYasen.NaletWork.Where(w => w.KPONum == kpoNum && w.Date == reportDate).Select(p => p.Marshrut).Distinct().FirstOrDefault()
                } });
                // The (decimal) casts from double literals give exactly 0.7, 0.5, 0.6, 0.8 and
                // 0.7, the same values as patrolFreqNorm and in the same order.
                decimal kpo1Norm = (decimal)0.7;
                decimal kpo2Norm = (decimal)0.5;
                decimal kpo3Norm = (decimal)0.6;
                decimal kpo4Norm = (decimal)0.8;
                decimal kpo5Norm = (decimal)0.7;
                // The KPO source has one row per KPO number that has NaletWork on the report day
                // and a matching TypeKPO row, in ascending order. The inner join drops numbers
                // missing from TypeKPO, and numbers with no rows that day do not appear. If
                // TypeKPO holds several rows for one number, the join repeats the group's
                // elements, and KPODescrip takes one of their distinct descriptions.
                // MinRouteDropNormAll and MaxRouteDropNormAll use kpoNum over the period from 21
                // days before reportDate to reportDate, both ends inclusive. With 42 rows they
                // give 42 and the double 42 / 21.0 = 2.0.
                ReportDataSources.Add("KPO", (from w in dcYasen.NaletWork
                                              join k in dcYasen.TypeKPO on w.KPONum equals k.KPONum
                                              where w.Date == reportDate
                                              group new { KPO = k.KPONum, KPODescrip=k.KPODescrip, Date = w.Date, DateMinus = EntityFunctions.AddDays(w.Date, -1), DateMinus21 = EntityFunctions.AddDays(w.Date, -21), NormPlane1 = kpo1Norm, NormPlane2 = kpo2Norm, NormPlane3 = kpo3Norm, NormPlane4 = kpo4Norm, NormPlane5 = kpo5Norm } by new { w.KPONum } into g
                                              orderby g.Key.KPONum
                                              select new
                                              {
                                                  // The five NormPlane fields do not depend on the
                                                  // group's KPONum. Each uses its own fixed number
                                                  // from 1 to 5, so every KPO row carries the same
                                                  // five values. Each is that number's NaletWork count
                                                  // for the day divided by the count of qualifying
                                                  // posts, × 100. The denominator is re-counted in SQL
                                                  // through a full copy of the post-selection
                                                  // predicate, and postsCount serves only to skip the
                                                  // division when it is zero. Example: 4 rows for KPO
                                                  // 2 and 8 posts give NormPlane2 = 4 / 8 × 100 = 50.
                                                  KPONum = g.Key.KPONum,
                                                  KPODescrip = g.Select(p => p.KPODescrip).Distinct().FirstOrDefault(),
                                                  NormPlane1 = postsCount == 0 ? 0m : (from naletWork in dcYasen.NaletWork
                                                                where (naletWork.KPONum == 1 && naletWork.Date == g.Select(p => p.Date).Distinct().FirstOrDefault())
                                                                select naletWork.Id).Count() / (decimal)((from meteoposts in dcYasen.MeteostationALO
                                                                                                where meteoposts.ContractTer == terIdParam &&
                                                                                                       meteoposts.Meteostation.IsActive == true &&
                                                                                                       meteostations.Contains(meteoposts.Meteostation.id)
                                                                                                       &&
                                                                                                       (
                                                                                                        dcYasen.Meteo.Any(w => w.IdMeteostation == meteoposts.IdMeteostation &&
                                                                                                                              w.Datetime >= reportDate &&
                                                                                                                              w.Datetime <
                                                                                                                              EntityFunctions.AddDays(reportDate, 1) &&
                                                                                                                              dcYasen.Meteoscale.Any(q => q.Meteo == w.id)))
                                                                                                 &&
                                                                (
                                                                (from m in dcYasen.Meteo
                                                                 join s in dcYasen.Meteostation on m.IdMeteostation equals s.id
                                                                 join weight in dcYasen.MeteoWeight on m.id equals weight.Meteo into weight1
                                                                 from weight in weight1.DefaultIfEmpty()
                                                                 join ms in dcYasen.Meteoscale on m.id equals ms.Meteo into ms1
                                                                 from ms in ms1.DefaultIfEmpty()
                                                                 where
                                                                     m.IdMeteostation == meteoposts.IdMeteostation && m.Datetime >= reportDate &&
                                                                     m.Datetime < EntityFunctions.AddDays(reportDate, 1)
                                                                 group new { MeteoDate = (m.Datetime), MeteostationID = m, MeteoscaleScaleCode = ms.ScaleCode, MeteoscaleCloudForm = ms.CloudForm, MeteoscaleCloudAmount = ms.CloudAmount, MeteoscaleIsPosteriori = ms.IsPosteriori, MeteoscaleWind = m.Wind, MeteoscaleWindAzimuth = m.WindAzimuth, MeteoscaleWindSpeed = m.WindSpeed, MeteoscaleWeightCode = weight.WeightTypeCode } by new { MeteostationID = m.IdMeteostation } into meteoGroup
                                                                 orderby ((DateTime?)meteoGroup.Max(p => p.MeteoDate))
                                                                 select new
                                                                 {
                                                                     // This copy of the reading projection and of the
                                                                     // whole predicate around it must stay identical to
                                                                     // the one in query. postsCount alone guards the
                                                                     // division, so if the two predicates drifted apart,
                                                                     // postsCount could be non-zero while this
                                                                     // denominator counts 0, and the decimal division
                                                                     // would throw DivideByZeroException.
                                                                     LastMeteoDate = (DateTime?)meteoGroup.Max(p => p.MeteoDate),
                                                                     MeteostationID = meteoGroup.Key.MeteostationID,
                                                                     MeteoscaleScaleCode = meteoGroup.Select(p => p.MeteoscaleScaleCode).Distinct().FirstOrDefault(),
                                                                     MeteoscaleCloudForm = meteoGroup.Select(p => p.MeteoscaleCloudForm.Code).Distinct().FirstOrDefault(),
                                                                     MeteoscaleCloudAmount = meteoGroup.Select(p => p.MeteoscaleCloudAmount.Code).Distinct().FirstOrDefault(),
                                                                     MeteoscaleIsPosteriori = meteoGroup.Select(p => p.MeteoscaleIsPosteriori).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWind = meteoGroup.Select(p => p.MeteoscaleWind).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWindAzimuth = meteoGroup.Select(p => p.MeteoscaleWindAzimuth).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWindSpeed = meteoGroup.Select(p => p.MeteoscaleWindSpeed).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWeightCode = meteoGroup.Select(p => p.MeteoscaleWeightCode).Distinct().FirstOrDefault(),


                                                                 }).OrderBy(p => p.LastMeteoDate).FirstOrDefault().MeteoscaleWeightCode == 1 &&

                                                                      dcYasen.Fires.Count(w => w.ALO == meteoposts.ALO && w.Year == reportDate.Year &&
                                                                                           w.Month == reportDate.Month) <
                                                                              ((dcYasen.FiresStatistic.Count(
                                                                                  k => k.yf_year == reportDate.Year && k.yf_month == reportDate.Month &&
                                                                                       k.FT == meteoposts.TypeGyrometeo.Code && k is YasenCalculation.FiresStatisticLm) >=
                                                                                5)
                                                                                   ? 500
                                                                                   : 1000) &&
                                                                      !dcYasen.Meteoscale.Any(w => w.ScaleCode == 3 &&
                                                                                                  w.Meteo.Date == reportDate &&
                                                                                                  w.Meteo.IdMeteostation == meteoposts.IdMeteostation &&
                                                                                                  !w.IsPosteriori)
                                                                      &&
                                                                            dcYasen.Meteoscale.Where(
                                                                                w =>
                                                                                w.Meteo.Date == reportDate && w.Meteo.ALO == meteoposts.ALO &&
                                                                                w.Meteo.Meteostation.IsPostMeteoWithRSeason &&
                                                                                w.CloudAmount != null &&
                                                                                w.Meteo.Datetime >=
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate : reportDate.AddDays(-1))
                                                                                && w.Meteo.Datetime <
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate.AddDays(1) : reportDate)
                                                                               ).OrderByDescending(o => o.Meteo.Datetime).FirstOrDefault() != null &&
                                                                            dcYasen.Meteoscale.Where(
                                                                                w =>
                                                                                w.Meteo.Date == reportDate && w.Meteo.ALO == meteoposts.ALO &&
                                                                                w.Meteo.Meteostation.IsPostMeteoWithRSeason &&
                                                                                w.CloudAmount != null &&
                                                                                w.Meteo.Datetime >=
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate : reportDate.AddDays(-1))
                                                                                && w.Meteo.Datetime <
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate.AddDays(1) : reportDate)
                                                                               ).OrderByDescending(o => o.Meteo.Datetime).FirstOrDefault().CloudAmount.Code > 0
                                                                 )
                                                                                                select
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 1 && w.Duration.Value != 0)*appointedKpo1Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 2 && w.Duration.Value != 0) * appointedKpo2Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 3 && w.Duration.Value != 0) * appointedKpo3Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 4 && w.Duration.Value != 0) * appointedKpo4Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 5 && w.Duration.Value != 0) * appointedKpo5Multiplicity
                                                                    ).Count()) * 100,
                                                  NormPlane2 = postsCount == 0 ? 0m : (from naletWork in dcYasen.NaletWork
                                                                where (naletWork.KPONum == 2 && naletWork.Date == g.Select(p => p.Date).Distinct().FirstOrDefault())
                                                                select naletWork.Id).Count() / (decimal)((from meteoposts in dcYasen.MeteostationALO
                                                                                                where meteoposts.ContractTer == terIdParam &&
                                                                                                       meteoposts.Meteostation.IsActive == true &&
                                                                                                       meteostations.Contains(meteoposts.Meteostation.id)
                                                                                                       &&
                                                                                                       (
                                                                                                        dcYasen.Meteo.Any(w => w.IdMeteostation == meteoposts.IdMeteostation &&
                                                                                                                              w.Datetime >= reportDate &&
                                                                                                                              w.Datetime <
                                                                                                                              EntityFunctions.AddDays(reportDate, 1) &&
                                                                                                                              dcYasen.Meteoscale.Any(q => q.Meteo == w.id)))
                                                                                                 &&
                                                                (
                                                                (from m in dcYasen.Meteo
                                                                 join s in dcYasen.Meteostation on m.IdMeteostation equals s.id
                                                                 join weight in dcYasen.MeteoWeight on m.id equals weight.Meteo into weight1
                                                                 from weight in weight1.DefaultIfEmpty()
                                                                 join ms in dcYasen.Meteoscale on m.id equals ms.Meteo into ms1
                                                                 from ms in ms1.DefaultIfEmpty()
                                                                 where
                                                                     m.IdMeteostation == meteoposts.IdMeteostation && m.Datetime >= reportDate &&
                                                                     m.Datetime < EntityFunctions.AddDays(reportDate, 1)
                                                                 group new { MeteoDate = (m.Datetime), MeteostationID = m, MeteoscaleScaleCode = ms.ScaleCode, MeteoscaleCloudForm = ms.CloudForm, MeteoscaleCloudAmount = ms.CloudAmount, MeteoscaleIsPosteriori = ms.IsPosteriori, MeteoscaleWind = m.Wind, MeteoscaleWindAzimuth = m.WindAzimuth, MeteoscaleWindSpeed = m.WindSpeed, MeteoscaleWeightCode = weight.WeightTypeCode } by new { MeteostationID = m.IdMeteostation } into meteoGroup
                                                                 orderby ((DateTime?)meteoGroup.Max(p => p.MeteoDate))
                                                                 select new
                                                                 {
                                                                     // Each NormPlane denominator is a separate
                                                                     // correlated subquery. The post-selection predicate,
                                                                     // with its per-post Fires, FiresStatistic and
                                                                     // Meteoscale lookups, is therefore evaluated five
                                                                     // more times for the KPO source, on top of the run
                                                                     // for postsCount, and again for every row of the KPO
                                                                     // grouping.
                                                                     LastMeteoDate = (DateTime?)meteoGroup.Max(p => p.MeteoDate),
                                                                     MeteostationID = meteoGroup.Key.MeteostationID,
                                                                     MeteoscaleScaleCode = meteoGroup.Select(p => p.MeteoscaleScaleCode).Distinct().FirstOrDefault(),
                                                                     MeteoscaleCloudForm = meteoGroup.Select(p => p.MeteoscaleCloudForm.Code).Distinct().FirstOrDefault(),
                                                                     MeteoscaleCloudAmount = meteoGroup.Select(p => p.MeteoscaleCloudAmount.Code).Distinct().FirstOrDefault(),
                                                                     MeteoscaleIsPosteriori = meteoGroup.Select(p => p.MeteoscaleIsPosteriori).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWind = meteoGroup.Select(p => p.MeteoscaleWind).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWindAzimuth = meteoGroup.Select(p => p.MeteoscaleWindAzimuth).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWindSpeed = meteoGroup.Select(p => p.MeteoscaleWindSpeed).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWeightCode = meteoGroup.Select(p => p.MeteoscaleWeightCode).Distinct().FirstOrDefault(),


                                                                 }).OrderBy(p => p.LastMeteoDate).FirstOrDefault().MeteoscaleWeightCode == 1 &&

                                                                      dcYasen.Fires.Count(w => w.ALO == meteoposts.ALO && w.Year == reportDate.Year &&
                                                                                           w.Month == reportDate.Month) <
                                                                              ((dcYasen.FiresStatistic.Count(
                                                                                  k => k.yf_year == reportDate.Year && k.yf_month == reportDate.Month &&
                                                                                       k.FT == meteoposts.TypeGyrometeo.Code && k is YasenCalculation.FiresStatisticLm) >=
                                                                                5)
                                                                                   ? 500
                                                                                   : 1000) &&
                                                                      !dcYasen.Meteoscale.Any(w => w.ScaleCode == 3 &&
                                                                                                  w.Meteo.Date == reportDate &&
                                                                                                  w.Meteo.IdMeteostation == meteoposts.IdMeteostation &&
                                                                                                  !w.IsPosteriori)
                                                                      &&
                                                                            dcYasen.Meteoscale.Where(
                                                                                w =>
                                                                                w.Meteo.Date == reportDate && w.Meteo.ALO == meteoposts.ALO &&
                                                                                w.Meteo.Meteostation.IsPostMeteoWithRSeason &&
                                                                                w.CloudAmount != null &&
                                                                                w.Meteo.Datetime >=
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate : reportDate.AddDays(-1))
                                                                                && w.Meteo.Datetime <
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate.AddDays(1) : reportDate)
                                                                               ).OrderByDescending(o => o.Meteo.Datetime).FirstOrDefault() != null &&
                                                                            dcYasen.Meteoscale.Where(
                                                                                w =>
                                                                                w.Meteo.Date == reportDate && w.Meteo.ALO == meteoposts.ALO &&
                                                                                w.Meteo.Meteostation.IsPostMeteoWithRSeason &&
                                                                                w.CloudAmount != null &&
                                                                                w.Meteo.Datetime >=
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate : reportDate.AddDays(-1))
                                                                                && w.Meteo.Datetime <
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate.AddDays(1) : reportDate)
                                                                               ).OrderByDescending(o => o.Meteo.Datetime).FirstOrDefault().CloudAmount.Code > 0
                                                                 )
                                                                                                select
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 1 && w.Duration.Value != 0) * appointedKpo1Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 2 && w.Duration.Value != 0) * appointedKpo2Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 3 && w.Duration.Value != 0) * appointedKpo3Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 4 && w.Duration.Value != 0) * appointedKpo4Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 5 && w.Duration.Value != 0) * appointedKpo5Multiplicity
                                                                    ).Count()) * 100,
                                                  NormPlane3 = postsCount == 0 ? 0m : (from naletWork in dcYasen.NaletWork
                                                                where (naletWork.KPONum == 3 && naletWork.Date == g.Select(p => p.Date).Distinct().FirstOrDefault())
                                                                select naletWork.Id).Count() / (decimal)((from meteoposts in dcYasen.MeteostationALO
                                                                                                where meteoposts.ContractTer == terIdParam &&
                                                                                                       meteoposts.Meteostation.IsActive == true &&
                                                                                                       meteostations.Contains(meteoposts.Meteostation.id)
                                                                                                       &&
                                                                                                       (
                                                                                                        dcYasen.Meteo.Any(w => w.IdMeteostation == meteoposts.IdMeteostation &&
                                                                                                                              w.Datetime >= reportDate &&
                                                                                                                              w.Datetime <
                                                                                                                              EntityFunctions.AddDays(reportDate, 1) &&
                                                                                                                              dcYasen.Meteoscale.Any(q => q.Meteo == w.id)))
                                                                                                 &&
                                                                (
                                                                (from m in dcYasen.Meteo
                                                                 join s in dcYasen.Meteostation on m.IdMeteostation equals s.id
                                                                 join weight in dcYasen.MeteoWeight on m.id equals weight.Meteo into weight1
                                                                 from weight in weight1.DefaultIfEmpty()
                                                                 join ms in dcYasen.Meteoscale on m.id equals ms.Meteo into ms1
                                                                 from ms in ms1.DefaultIfEmpty()
                                                                 where
                                                                     m.IdMeteostation == meteoposts.IdMeteostation && m.Datetime >= reportDate &&
                                                                     m.Datetime < EntityFunctions.AddDays(reportDate, 1)
                                                                 group new { MeteoDate = (m.Datetime), MeteostationID = m, MeteoscaleScaleCode = ms.ScaleCode, MeteoscaleCloudForm = ms.CloudForm, MeteoscaleCloudAmount = ms.CloudAmount, MeteoscaleIsPosteriori = ms.IsPosteriori, MeteoscaleWind = m.Wind, MeteoscaleWindAzimuth = m.WindAzimuth, MeteoscaleWindSpeed = m.WindSpeed, MeteoscaleWeightCode = weight.WeightTypeCode } by new { MeteostationID = m.IdMeteostation } into meteoGroup
                                                                 orderby ((DateTime?)meteoGroup.Max(p => p.MeteoDate))
                                                                 select new
                                                                 {
                                                                     // Within the copied predicate, the fire test
                                                                     // compares the month's Fires rows for the post's ALO
                                                                     // with a threshold chosen per post. The threshold is
                                                                     // 500 when FiresStatistic holds at least 5
                                                                     // FiresStatisticLm rows for that year and month
                                                                     // whose FT equals the post's TypeGyrometeo.Code, and
                                                                     // 1000 otherwise. Example: with 6 such rows, 480
                                                                     // fires pass because 480 < 500. With 4 rows, 980
                                                                     // fires pass because 980 < 1000, while 1000 fires
                                                                     // fail.
                                                                     LastMeteoDate = (DateTime?)meteoGroup.Max(p => p.MeteoDate),
                                                                     MeteostationID = meteoGroup.Key.MeteostationID,
                                                                     MeteoscaleScaleCode = meteoGroup.Select(p => p.MeteoscaleScaleCode).Distinct().FirstOrDefault(),
                                                                     MeteoscaleCloudForm = meteoGroup.Select(p => p.MeteoscaleCloudForm.Code).Distinct().FirstOrDefault(),
                                                                     MeteoscaleCloudAmount = meteoGroup.Select(p => p.MeteoscaleCloudAmount.Code).Distinct().FirstOrDefault(),
                                                                     MeteoscaleIsPosteriori = meteoGroup.Select(p => p.MeteoscaleIsPosteriori).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWind = meteoGroup.Select(p => p.MeteoscaleWind).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWindAzimuth = meteoGroup.Select(p => p.MeteoscaleWindAzimuth).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWindSpeed = meteoGroup.Select(p => p.MeteoscaleWindSpeed).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWeightCode = meteoGroup.Select(p => p.MeteoscaleWeightCode).Distinct().FirstOrDefault(),


                                                                 }).OrderBy(p => p.LastMeteoDate).FirstOrDefault().MeteoscaleWeightCode == 1 &&

                                                                      dcYasen.Fires.Count(w => w.ALO == meteoposts.ALO && w.Year == reportDate.Year &&
                                                                                           w.Month == reportDate.Month) <
                                                                              ((dcYasen.FiresStatistic.Count(
                                                                                  k => k.yf_year == reportDate.Year && k.yf_month == reportDate.Month &&
                                                                                       k.FT == meteoposts.TypeGyrometeo.Code && k is YasenCalculation.FiresStatisticLm) >=
                                                                                5)
                                                                                   ? 500
                                                                                   : 1000) &&
                                                                      !dcYasen.Meteoscale.Any(w => w.ScaleCode == 3 &&
                                                                                                  w.Meteo.Date == reportDate &&
                                                                                                  w.Meteo.IdMeteostation == meteoposts.IdMeteostation &&
                                                                                                  !w.IsPosteriori)
                                                                      &&
                                                                            dcYasen.Meteoscale.Where(
                                                                                w =>
                                                                                w.Meteo.Date == reportDate && w.Meteo.ALO == meteoposts.ALO &&
                                                                                w.Meteo.Meteostation.IsPostMeteoWithRSeason &&
                                                                                w.CloudAmount != null &&
                                                                                w.Meteo.Datetime >=
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate : reportDate.AddDays(-1))
                                                                                && w.Meteo.Datetime <
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate.AddDays(1) : reportDate)
                                                                               ).OrderByDescending(o => o.Meteo.Datetime).FirstOrDefault() != null &&
                                                                            dcYasen.Meteoscale.Where(
                                                                                w =>
                                                                                w.Meteo.Date == reportDate && w.Meteo.ALO == meteoposts.ALO &&
                                                                                w.Meteo.Meteostation.IsPostMeteoWithRSeason &&
                                                                                w.CloudAmount != null &&
                                                                                w.Meteo.Datetime >=
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate : reportDate.AddDays(-1))
                                                                                && w.Meteo.Datetime <
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate.AddDays(1) : reportDate)
                                                                               ).OrderByDescending(o => o.Meteo.Datetime).FirstOrDefault().CloudAmount.Code > 0
                                                                 )
                                                                                                select
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 1 && w.Duration.Value != 0) * appointedKpo1Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 2 && w.Duration.Value != 0) * appointedKpo2Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 3 && w.Duration.Value != 0) * appointedKpo3Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 4 && w.Duration.Value != 0) * appointedKpo4Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 5 && w.Duration.Value != 0) * appointedKpo5Multiplicity
                                                                    ).Count()) * 100,
                                                  NormPlane4 = postsCount == 0 ? 0m : (from naletWork in dcYasen.NaletWork
                                                                where (naletWork.KPONum == 4 && naletWork.Date == g.Select(p => p.Date).Distinct().FirstOrDefault())
                                                                select naletWork.Id).Count() / (decimal)((from meteoposts in dcYasen.MeteostationALO
                                                                                                where meteoposts.ContractTer == terIdParam &&
                                                                                                       meteoposts.Meteostation.IsActive == true &&
                                                                                                       meteostations.Contains(meteoposts.Meteostation.id)
                                                                                                       &&
                                                                                                       (
                                                                                                        dcYasen.Meteo.Any(w => w.IdMeteostation == meteoposts.IdMeteostation &&
                                                                                                                              w.Datetime >= reportDate &&
                                                                                                                              w.Datetime <
                                                                                                                              EntityFunctions.AddDays(reportDate, 1) &&
                                                                                                                              dcYasen.Meteoscale.Any(q => q.Meteo == w.id)))
                                                                                                 &&
                                                                (
                                                                (from m in dcYasen.Meteo
                                                                 join s in dcYasen.Meteostation on m.IdMeteostation equals s.id
                                                                 join weight in dcYasen.MeteoWeight on m.id equals weight.Meteo into weight1
                                                                 from weight in weight1.DefaultIfEmpty()
                                                                 join ms in dcYasen.Meteoscale on m.id equals ms.Meteo into ms1
                                                                 from ms in ms1.DefaultIfEmpty()
                                                                 where
                                                                     m.IdMeteostation == meteoposts.IdMeteostation && m.Datetime >= reportDate &&
                                                                     m.Datetime < EntityFunctions.AddDays(reportDate, 1)
                                                                 group new { MeteoDate = (m.Datetime), MeteostationID = m, MeteoscaleScaleCode = ms.ScaleCode, MeteoscaleCloudForm = ms.CloudForm, MeteoscaleCloudAmount = ms.CloudAmount, MeteoscaleIsPosteriori = ms.IsPosteriori, MeteoscaleWind = m.Wind, MeteoscaleWindAzimuth = m.WindAzimuth, MeteoscaleWindSpeed = m.WindSpeed, MeteoscaleWeightCode = weight.WeightTypeCode } by new { MeteostationID = m.IdMeteostation } into meteoGroup
                                                                 orderby ((DateTime?)meteoGroup.Max(p => p.MeteoDate))
                                                                 select new
                                                                 {
                                                                     // The last two tests of the copied predicate look
                                                                     // for the newest Meteoscale entry with a CloudAmount
                                                                     // for the post's ALO. The first requires that entry
                                                                     // to exist, and the second requires its code to be
                                                                     // above 0. PerlusEngineRoot picks the Datetime
                                                                     // window: when set, from reportDate up to the next
                                                                     // day; when null, from the previous day up to
                                                                     // reportDate. Example: for a report date of the
                                                                     // 10th, a set value looks at readings on the 10th
                                                                     // and a null one at the 9th, while Meteo.Date must
                                                                     // equal the 10th in both cases.
                                                                     LastMeteoDate = (DateTime?)meteoGroup.Max(p => p.MeteoDate),
                                                                     MeteostationID = meteoGroup.Key.MeteostationID,
                                                                     MeteoscaleScaleCode = meteoGroup.Select(p => p.MeteoscaleScaleCode).Distinct().FirstOrDefault(),
                                                                     MeteoscaleCloudForm = meteoGroup.Select(p => p.MeteoscaleCloudForm.Code).Distinct().FirstOrDefault(),
                                                                     MeteoscaleCloudAmount = meteoGroup.Select(p => p.MeteoscaleCloudAmount.Code).Distinct().FirstOrDefault(),
                                                                     MeteoscaleIsPosteriori = meteoGroup.Select(p => p.MeteoscaleIsPosteriori).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWind = meteoGroup.Select(p => p.MeteoscaleWind).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWindAzimuth = meteoGroup.Select(p => p.MeteoscaleWindAzimuth).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWindSpeed = meteoGroup.Select(p => p.MeteoscaleWindSpeed).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWeightCode = meteoGroup.Select(p => p.MeteoscaleWeightCode).Distinct().FirstOrDefault(),


                                                                 }).OrderBy(p => p.LastMeteoDate).FirstOrDefault().MeteoscaleWeightCode == 1 &&

                                                                      dcYasen.Fires.Count(w => w.ALO == meteoposts.ALO && w.Year == reportDate.Year &&
                                                                                           w.Month == reportDate.Month) <
                                                                              ((dcYasen.FiresStatistic.Count(
                                                                                  k => k.yf_year == reportDate.Year && k.yf_month == reportDate.Month &&
                                                                                       k.FT == meteoposts.TypeGyrometeo.Code && k is YasenCalculation.FiresStatisticLm) >=
                                                                                5)
                                                                                   ? 500
                                                                                   : 1000) &&
                                                                      !dcYasen.Meteoscale.Any(w => w.ScaleCode == 3 &&
                                                                                                  w.Meteo.Date == reportDate &&
                                                                                                  w.Meteo.IdMeteostation == meteoposts.IdMeteostation &&
                                                                                                  !w.IsPosteriori)
                                                                      &&
                                                                            dcYasen.Meteoscale.Where(
                                                                                w =>
                                                                                w.Meteo.Date == reportDate && w.Meteo.ALO == meteoposts.ALO &&
                                                                                w.Meteo.Meteostation.IsPostMeteoWithRSeason &&
                                                                                w.CloudAmount != null &&
                                                                                w.Meteo.Datetime >=
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate : reportDate.AddDays(-1))
                                                                                && w.Meteo.Datetime <
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate.AddDays(1) : reportDate)
                                                                               ).OrderByDescending(o => o.Meteo.Datetime).FirstOrDefault() != null &&
                                                                            dcYasen.Meteoscale.Where(
                                                                                w =>
                                                                                w.Meteo.Date == reportDate && w.Meteo.ALO == meteoposts.ALO &&
                                                                                w.Meteo.Meteostation.IsPostMeteoWithRSeason &&
                                                                                w.CloudAmount != null &&
                                                                                w.Meteo.Datetime >=
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate : reportDate.AddDays(-1))
                                                                                && w.Meteo.Datetime <
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate.AddDays(1) : reportDate)
                                                                               ).OrderByDescending(o => o.Meteo.Datetime).FirstOrDefault().CloudAmount.Code > 0
                                                                 )
                                                                                                select
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 1 && w.Duration.Value != 0) * appointedKpo1Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 2 && w.Duration.Value != 0) * appointedKpo2Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 3 && w.Duration.Value != 0) * appointedKpo3Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 4 && w.Duration.Value != 0) * appointedKpo4Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 5 && w.Duration.Value != 0) * appointedKpo5Multiplicity
                                                                    ).Count()) * 100,
                                                  NormPlane5 = postsCount == 0 ? 0m : (from naletWork in dcYasen.NaletWork
                                                                where (naletWork.KPONum == 5 && naletWork.Date == g.Select(p => p.Date).Distinct().FirstOrDefault())
                                                                select naletWork.Id).Count() / (decimal)((from meteoposts in dcYasen.MeteostationALO
                                                                                                where meteoposts.ContractTer == terIdParam &&
                                                                                                       meteoposts.Meteostation.IsActive == true &&
                                                                                                       meteostations.Contains(meteoposts.Meteostation.id)
                                                                                                       &&
                                                                                                       (
                                                                                                        dcYasen.Meteo.Any(w => w.IdMeteostation == meteoposts.IdMeteostation &&
                                                                                                                              w.Datetime >= reportDate &&
                                                                                                                              w.Datetime <
                                                                                                                              EntityFunctions.AddDays(reportDate, 1) &&
                                                                                                                              dcYasen.Meteoscale.Any(q => q.Meteo == w.id)))
                                                                                                 &&
                                                                (
                                                                (from m in dcYasen.Meteo
                                                                 join s in dcYasen.Meteostation on m.IdMeteostation equals s.id
                                                                 join weight in dcYasen.MeteoWeight on m.id equals weight.Meteo into weight1
                                                                 from weight in weight1.DefaultIfEmpty()
                                                                 join ms in dcYasen.Meteoscale on m.id equals ms.Meteo into ms1
                                                                 from ms in ms1.DefaultIfEmpty()
                                                                 where
                                                                     m.IdMeteostation == meteoposts.IdMeteostation && m.Datetime >= reportDate &&
                                                                     m.Datetime < EntityFunctions.AddDays(reportDate, 1)
                                                                 group new { MeteoDate = (m.Datetime), MeteostationID = m, MeteoscaleScaleCode = ms.ScaleCode, MeteoscaleCloudForm = ms.CloudForm, MeteoscaleCloudAmount = ms.CloudAmount, MeteoscaleIsPosteriori = ms.IsPosteriori, MeteoscaleWind = m.Wind, MeteoscaleWindAzimuth = m.WindAzimuth, MeteoscaleWindSpeed = m.WindSpeed, MeteoscaleWeightCode = weight.WeightTypeCode } by new { MeteostationID = m.IdMeteostation } into meteoGroup
                                                                 orderby ((DateTime?)meteoGroup.Max(p => p.MeteoDate))
                                                                 select new
                                                                 {
                                                                     // The scale-3 test drops a post that has any
                                                                     // Meteoscale entry with ScaleCode 3 on the report
                                                                     // day for its own station without the IsPosteriori
                                                                     // flag. Entries flagged IsPosteriori do not drop it.
                                                                     // This test matches on the station, while the
                                                                     // cloud-amount tests after it match on the ALO, so
                                                                     // readings of other stations in the same ALO can
                                                                     // satisfy those.
                                                                     LastMeteoDate = (DateTime?)meteoGroup.Max(p => p.MeteoDate),
                                                                     MeteostationID = meteoGroup.Key.MeteostationID,
                                                                     MeteoscaleScaleCode = meteoGroup.Select(p => p.MeteoscaleScaleCode).Distinct().FirstOrDefault(),
                                                                     MeteoscaleCloudForm = meteoGroup.Select(p => p.MeteoscaleCloudForm.Code).Distinct().FirstOrDefault(),
                                                                     MeteoscaleCloudAmount = meteoGroup.Select(p => p.MeteoscaleCloudAmount.Code).Distinct().FirstOrDefault(),
                                                                     MeteoscaleIsPosteriori = meteoGroup.Select(p => p.MeteoscaleIsPosteriori).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWind = meteoGroup.Select(p => p.MeteoscaleWind).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWindAzimuth = meteoGroup.Select(p => p.MeteoscaleWindAzimuth).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWindSpeed = meteoGroup.Select(p => p.MeteoscaleWindSpeed).Distinct().FirstOrDefault(),
                                                                     MeteoscaleWeightCode = meteoGroup.Select(p => p.MeteoscaleWeightCode).Distinct().FirstOrDefault(),


                                                                 }).OrderBy(p => p.LastMeteoDate).FirstOrDefault().MeteoscaleWeightCode == 1 &&

                                                                      dcYasen.Fires.Count(w => w.ALO == meteoposts.ALO && w.Year == reportDate.Year &&
                                                                                           w.Month == reportDate.Month) <
                                                                              ((dcYasen.FiresStatistic.Count(
                                                                                  k => k.yf_year == reportDate.Year && k.yf_month == reportDate.Month &&
                                                                                       k.FT == meteoposts.TypeGyrometeo.Code && k is YasenCalculation.FiresStatisticLm) >=
                                                                                5)
                                                                                   ? 500
                                                                                   : 1000) &&
                                                                      !dcYasen.Meteoscale.Any(w => w.ScaleCode == 3 &&
                                                                                                  w.Meteo.Date == reportDate &&
                                                                                                  w.Meteo.IdMeteostation == meteoposts.IdMeteostation &&
                                                                                                  !w.IsPosteriori)
                                                                      &&
                                                                            dcYasen.Meteoscale.Where(
                                                                                w =>
                                                                                w.Meteo.Date == reportDate && w.Meteo.ALO == meteoposts.ALO &&
                                                                                w.Meteo.Meteostation.IsPostMeteoWithRSeason &&
                                                                                w.CloudAmount != null &&
                                                                                w.Meteo.Datetime >=
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate : reportDate.AddDays(-1))
                                                                                && w.Meteo.Datetime <
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate.AddDays(1) : reportDate)
                                                                               ).OrderByDescending(o => o.Meteo.Datetime).FirstOrDefault() != null &&
                                                                            dcYasen.Meteoscale.Where(
                                                                                w =>
                                                                                w.Meteo.Date == reportDate && w.Meteo.ALO == meteoposts.ALO &&
                                                                                w.Meteo.Meteostation.IsPostMeteoWithRSeason &&
                                                                                w.CloudAmount != null &&
                                                                                w.Meteo.Datetime >=
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate : reportDate.AddDays(-1))
                                                                                && w.Meteo.Datetime <
                                                                                (meteoposts.PerlusEngineRoot != null ? reportDate.AddDays(1) : reportDate)
                                                                               ).OrderByDescending(o => o.Meteo.Datetime).FirstOrDefault().CloudAmount.Code > 0
                                                                 )
                                                                                                select
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 1 && w.Duration.Value != 0) * appointedKpo1Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 2 && w.Duration.Value != 0) * appointedKpo2Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 3 && w.Duration.Value != 0) * appointedKpo3Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 4 && w.Duration.Value != 0) * appointedKpo4Multiplicity +
                                                                                meteoposts.Meteostation.NaletWork.Where(w => w.Date == reportDate)
                                                                                     .Count(w => w.KPONum == 5 && w.Duration.Value != 0) * appointedKpo5Multiplicity
                                                                    ).Count()) * 100,
                                                  MinRouteDropNormAll = (from naletWork in dcYasen.NaletWork
                                                                         where naletWork.KPONum == kpoNum && naletWork.Date >= EntityFunctions.AddDays(reportDate, -21) && naletWork.Date <= reportDate
                                                                         select naletWork.Id).Count(),
                                                  MaxRouteDropNormAll = (from naletWork in dcYasen.NaletWork
                                                                         where naletWork.KPONum == kpoNum && naletWork.Date >= EntityFunctions.AddDays(reportDate, -21) && naletWork.Date <= reportDate
                                                                         select naletWork.Id).Count() / 21.0
                                              }).ToArray());
                // Each NaletWork row of the chosen KPO number on the report day becomes one point,
                // with PointX as Longitude and PointY as Latitude. Rows are not merged, so two
                // rows at the same spot give two points.
                ReportDataSources.Add("KPONet", (from naletWork in dcYasen.NaletWork
                                                 where naletWork.Date == reportDate && naletWork.KPONum == kpoNum
                                                 select new { Longitude = naletWork.PointX, Latitude = naletWork.PointY }).ToArray());
                // This is the same projection with no date filter. It holds the chosen KPO
                // number's points from every day in the table and grows with the stored history. A
                // KPO number with no rows gives an empty array.
                ReportDataSources.Add("KPONetSum", (from naletWork in dcYasen.NaletWork
                                                    where naletWork.KPONum == kpoNum
                                                    select new { Longitude = naletWork.PointX, Latitude = naletWork.PointY }).ToArray());
                // year drives the appointedPatrolsCount rule below, checked from top to bottom
                // with W = GetWeight for the station. W of 5 with a year of 2015 or later gives 0,
                // and any other year up to 2015 gives 1. From 2016 on, the year tests in the
                // middle branches are false, so the outcome rests on W and actualPatrolsCount.
                // Under 3 with W of 4 gives 1, and under 2 with W below 4 gives 2. Otherwise W
                // below 4 gives 25 when the ALO's monthly fires are not under the threshold and 15
                // when they are. A null W fails every W test, so it falls through to
                // actualPatrolsCount.
                int year = reportDate.Year;
                // DataWeather has one row per MeteostationALO in the whole table. There is no
                // ContractTer, IsActive or report-day station filter here, so posts that did not
                // qualify above still appear. weightMeteo is the first MeteoWeight code of the
                // first Meteoscale entry of the day for the post's station, both taken without
                // ordering. meteoPostCloudAmount is the newest cloud-amount code in the same
                // PerlusEngineRoot window as the predicate, looked up only when weightMeteo is 1
                // or 2. actualPatrolsCount counts all NaletWork rows for the post's ALO that day
                // across every KPO number.
                ReportDataSources.Add("DataWeather", (from meteoposts in dcYasen.MeteostationALO
                                                      let weightMeteo = dcYasen.Meteoscale
                                                      .Where(w => w.Meteo.Date == reportDate && w.Meteo.IdMeteostation == meteoposts.IdMeteostation && w.Meteo.Meteostation.NasPunktOS == meteoposts.Meteostation.NasPunktOS && w.Meteo.Meteostation.IsPostMeteoWithRSeason)
                                                      .Select(o => o).FirstOrDefault()
                                                      .Meteo.MeteoWeight.Select(p => p.WeightTypeCode).FirstOrDefault()
                                                      let meteoPostCloudAmount = dcYasen.Meteoscale
                                                      .Where(w => w.Meteo.Date == reportDate && w.Meteo.IdMeteostation == meteoposts.IdMeteostation && w.Meteo.Meteostation.NasPunktOS == meteoposts.Meteostation.NasPunktOS && w.Meteo.Meteostation.IsPostMeteoWithRSeason &&
                                                      w.Meteo.Datetime >= (meteoposts.PerlusEngineRoot != null ? reportDate : reportDate.AddDays(-1))
                                                      && w.Meteo.Datetime < (meteoposts.PerlusEngineRoot != null ? reportDate.AddDays(1) : reportDate) && w.CloudAmount != null
                                                      && (weightMeteo == 1 || weightMeteo == 2))
                                                      .OrderByDescending(o => o.Meteo.Datetime).FirstOrDefault()
                                                      .CloudAmount.Code

                                                      let actualPatrolsCount = dcYasen.NaletWork.Count(w => w.ALO == meteoposts.ALO && w.Date == reportDate)

                                                      let appointedPatrolsCount = GetWeight(dcYasen, meteoposts.IdMeteostation, year) == 5 && year >= 2015
                                                         ? 0
                                                         : year <= 2015 || (actualPatrolsCount < 3 && GetWeight(dcYasen, meteoposts.IdMeteostation, year) == 4 && year >= 2011)
                                                              ? 1
                                                              : year <= 2013 || (actualPatrolsCount < 2 && GetWeight(dcYasen, meteoposts.IdMeteostation, year) < 4)
                                                                  ? 2
                                                                  : (kpoNum == 1 && year <= 2012 && GetWeight(dcYasen, meteoposts.IdMeteostation, year) < 4)
                                                                      ? 4
                                                                      : (year <= 2014 &&
                                                                         (GetWeight(dcYasen, meteoposts.IdMeteostation, year) < 4))
                                                                          ? 10
                                                                          : (GetWeight(dcYasen, meteoposts.IdMeteostation, year) < 4 && year >= 2015 &&
                                                                             !(dcYasen.Fires
                                                                                 .Count(w => w.ALO == meteoposts.ALO && w.Year == reportDate.Year &&
                                                                                             w.Month == reportDate.Month) <
                                                                                 ((dcYasen.FiresStatistic.Count(
                                                                                     k => k.yf_year == reportDate.Year && k.yf_month == reportDate.Month &&
                                                                                          k.FT == meteoposts.TypeGyrometeo.Code &&
                                                                                          k is YasenCalculation.FiresStatisticLm) >= 5)
                                                                                      ? 500
                                                                                      : 1000)))
                                                                              ? 25
                                                                              : (GetWeight(dcYasen, meteoposts.IdMeteostation, year) < 4 && year >= 2015)
                                                                                  ? 15
                                                                                  : actualPatrolsCount
                                                      select new
                                                      {
                                                          // kpo repeats the NUM parsing done for kpoNum and
                                                          // yields the same number. numNalet holds the same
                                                          // count as actualPatrolsCount, and weightMeteoposts
                                                          // repeats the weightMeteo lookup. deviation is
                                                          // appointed minus actual: 15 against 5 gives 10, and
                                                          // a negative value means more rows than appointed.
                                                          // createDate and createTime both format the date
                                                          // part of reportDate with "dd/MM/yyyy", where "/"
                                                          // becomes the current culture's date separator.
                                                          // meteoPostLo maps TypeGyrometeo.Code 435 to 3, 436
                                                          // to 2 and any other code to 1, read from the
                                                          // station's first MeteostationALO row. Rows sort by
                                                          // meteoPostLo, then meteoPostAc.
                                                          meteoposts.Meteostation.NameMeteoStation,
                                                          kpo = ReportParameters.Parameters.ContainsKey("NUM") &&
                                                                System.Text.RegularExpressions.Regex.IsMatch(ReportParameters.Parameters["NUM"].ToString(), @"^\d+$")
                                                              ? Convert.ToInt32(ReportParameters.Parameters["NUM"])
                                                              : 1,
                                                          numNalet = actualPatrolsCount,
                                                          weightMeteoposts = dcYasen.Meteoscale.Where(
                                         w => w.Meteo.Date == reportDate && w.Meteo.IdMeteostation == meteoposts.IdMeteostation && w.Meteo.Meteostation.NasPunktOS == meteoposts.Meteostation.NasPunktOS &&
                                              w.Meteo.Meteostation.IsPostMeteoWithRSeason)
                                         .Select(o => o).FirstOrDefault()
                                         .Meteo.MeteoWeight.Select(p => p.WeightTypeCode).FirstOrDefault(),
                                                          longKmPerlus = dcYasen.MeteostationALO.Where(w => w.IdMeteostation == meteoposts.IdMeteostation && w.Meteostation.NasPunktOS == meteoposts.Meteostation.NasPunktOS)
                                                                                     .Select(o => o.TypeGyrometeo.AconlyX).FirstOrDefault() != null
                                                              ? meteoposts.TypeGyrometeo.AconlyX.ToString()
                                                              : meteoposts.TypeGyrometeo.AconlyX.ToString(),
                                                          meteoPostCloudAmount = meteoPostCloudAmount,
                                                          createDate = reportDate.Date.ToString("dd/MM/yyyy"),
                                                          createTime =reportDate.Date.ToString("dd/MM/yyyy"),
                                                          appointedPatrolsCount,
                                                          actualPatrolsCount,
                                                          deviation = appointedPatrolsCount - actualPatrolsCount,
                                                          meteoPostLo = dcYasen.MeteostationALO.Where(
                                         w => w.IdMeteostation == meteoposts.IdMeteostation && w.Meteostation.NasPunktOS == meteoposts.Meteostation.NasPunktOS)
                                         .Select(p => p.TypeGyrometeo.Code).FirstOrDefault() == 435
                                                              ? 3
                                                              : dcYasen.MeteostationALO.Where(
                                                                  w => w.IdMeteostation == meteoposts.IdMeteostation && w.Meteostation.NasPunktOS == meteoposts.Meteostation.NasPunktOS)
                                                                  .Select(p => p.TypeGyrometeo.Code).FirstOrDefault() == 436
                                                                  ? 2
                                                                  : 1,
                                                          meteoPostAc = dcYasen.MeteostationALO.Where(
                                         w => w.IdMeteostation == meteoposts.IdMeteostation && w.Meteostation.NasPunktOS == meteoposts.Meteostation.NasPunktOS)
                                         .Select(p => p.TypeGyrometeo.AconlyX).FirstOrDefault()
                                          }).OrderBy(p => p.meteoPostLo).ThenBy(p => p.meteoPostAc).ToArray());
            }
        }

        /// <summary>
        /// Returns one weight for a KPO number, taken from the newest AloDateMeteo row whose
        /// DateChange is not after the report date. With no such row the result is 0, the default
        /// for decimal. The argument is typed object and cast to IEnumerable&lt;AloDateMeteo&gt;,
        /// so filtering, ordering and selection bind to the in-memory LINQ operators and run over
        /// every row of the set rather than in SQL. The date is read from ReportParameters directly
        /// rather than passed in.
        /// </summary>
        static private decimal GetAppointedKpoNumMultiplicity(object naletAdjustmentModel, int kpoNum) {
            // Let P be Percent, with 0 taken as 100, and N be NumberPreestablished, with 0 taken
            // as 1. The weight is P / 100 × (((P / 100)² + 1) / N), times 3 for KPO 4. P / 100
            // inside the power and the division by N are integer divisions, so only the first
            // factor keeps a fraction. Traces: P 50, N 1 gives 0.5 × 1 = 0.5. P 0, N 0 gives 1 × 2
            // = 2, and 6 for KPO 4. P 150, N 2 gives 1.5 × 1 = 1.5. P 50, N 3 gives 1 / 3 = 0, so
            // 0.
            return ((IEnumerable<AloDateMeteo>)naletAdjustmentModel)
                       .Where(w => (DateTime?) w.DateChange <= (DateTime?) ReportParameters.Parameters ["ДатаОтчета"])
                       .OrderByDescending(o => o.DateChange)
                       .Select(s => (decimal)((decimal) (((int) s.Percent) == 0 ? 100 : ((int) s.Percent)) / (decimal) 100 *
                                       (decimal)(((int) Math.Pow((int) (((int) s.Percent) == 0 ? 100 : ((int) s.Percent)) / 100, 2) + 1)/
                                              ((int) s.NumberPreestablished == 0
                                                  ? 1
                                                  : ((int) s.NumberPreestablished))) * (kpoNum == 4 ? 3 : 1)))
                       .FirstOrDefault();
        }

        /// <summary>
        /// Returns the station's WeightTypeCode as a nullable double when its MeteoWeight Year is
        /// not after the given year, and null otherwise. The Year and the code are read by two
        /// separate FirstOrDefault queries without ordering, so each call makes two database round
        /// trips. For a station with several MeteoWeight rows, which row supplies each value is
        /// left to the database.
        /// </summary>
        public double? GetWeight(YasenOldEntities dc, Guid metestationId, int year) {
            return dc.MeteoWeight
                .Where(w => w.Meteo.IdMeteostation == metestationId).Select(o => o.Year).FirstOrDefault() <= year
                ? dc.MeteoWeight
                      .Where(w => w.Meteo.IdMeteostation == metestationId).Select(o => o.WeightTypeCode).FirstOrDefault()
                : (double?)null;
        }
     }
}
