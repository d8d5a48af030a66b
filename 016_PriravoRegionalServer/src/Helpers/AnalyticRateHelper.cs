/*
 * Computes analytic rank values for one territory from fire records and Dinamika rows, and writes
 * new AnalyticRate rows along the way. GetAnalyticRatesByYear drops fires that have a matching
 * Dinamika row with wasfire "1" from the caller's list. It then runs GetCurrentYearRates
 * (periodType 0) or GetAverage5YearRates (periodType 1) against one shared context. Next it
 * divides Item2 and Item3 of the caller's rates tuple by the territory's squares, chosen by
 * squareType, and maps each ratio to the rate of the AnalyticRate row with the smallest threshold
 * at or above it. GetCurrentYearRates saves its rows before those lookups run, so they can match
 * them. Any periodType or squareType other than 0 or 1 returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using Data.Galretia.Model.Old;

namespace Priravo.Regional.Server.Helpers
{
    /// <summary>
    /// Holds no fields; all state lives in the arguments, the passed or fetched context, and the
    /// AnalyticRate table.
    /// </summary>
    public class AnalyticRateHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Tuple<decimal?, decimal?, decimal?, decimal?, decimal?> GetAnalyticRatesByYear(List<Fires> fires, DateTime date, string terCode, string alo, string leshoz, int periodType, int squareType, ref Tuple<Int32, decimal, decimal, decimal, decimal, decimal, decimal> rates)
        {
            // All queries here, and the helper calls below, share this one context, so rows saved
            // by GetCurrentYearRates are visible to the threshold lookups at the end.
            var context = YasenOldEntities.GetCurrentContext();
            var startYear = date.Year;

            // Because && binds tighter than ||, a row matches either on terCode, Alo, wasfire and
            // year when leshoz is null, or on wasfire, year and LeshozCode alone. The second
            // branch ignores terCode and Alo.
            var dinamikaInjurys = context.Dinamika.Where(x => x.terCode == terCode &&
                                                              x.Alo == alo &&
                                                              x.wasfire == "1" &&
                                                              x.Date.Year == startYear &&
                                                              leshoz == null
                                                              ||
                                                              x.wasfire == "1" &&
                                                              x.Date.Year == startYear &&
                                                              x.LeshozCode == leshoz)
                .ToList();

            // This mutates the caller's list. List.Remove drops the first element Equal to each
            // referenced fire, and a fire that is not in the list is ignored.
            if (dinamikaInjurys.Any())
                dinamikaInjurys.ForEach(x => fires.Remove(x.Fires));


            // Keeps fires from the year of date onward, not just that year. Only the periodType 1
            // branch prunes and uses this list.
            var firesYear = fires.Where(x => x.Date.Year >= date.Year && x.AloCode == alo)
                .ToList();

            decimal nonTransKm, nonTransGa;
            decimal controlHa, travelHa, baseHa;
            decimal? fireNeedAvfGa, fireNeedAvfKm, fireNeedAvgSavedGa, fireNeedAvgSavedKm;

            // Builds a new tuple from the first six items of rates, with Item1 widened from int to
            // decimal and Item7 left out. Whatever the helpers assign to their ref parameter lands
            // in yearData, while the ratios below still read the caller's rates.
            var yearData = new Tuple<decimal, decimal, decimal, decimal, decimal, decimal>(rates.Item1, rates.Item2,
                rates.Item3, rates.Item4, rates.Item5, rates.Item6);

            if (periodType == 0)
            {
                // Passes a single date, January 1 of the year. The helper matches dates by exact
                // DateTime equality, so time of day matters. The neighbour list holds the other
                // territories of the same ALO, narrowed to the leshoz when one is given.
                GetCurrentYearRates(new List<DateTime>() {new DateTime(startYear, 1, 1)},
                    context.Ter.FirstOrDefault(x => x.terCode == terCode),
                    context,
                    context.Ter
                        .Where(x => x.terCode != terCode && x.ALO.Code == alo &&
                                    (leshoz == null || x.Leshoz.Code == leshoz))
                        .ToList(),
                    squareType, ref yearData, false);

                // Ratios are taken against NotTranportSquare here. The Km value is Ga times 1000,
                // because nonTransGa is nonTransKm multiplied back by 1000.
                if (squareType == 1)
                {
                    // Assumes a Ter row with this terCode exists; FirstOrDefault returning null
                    // would throw here. A NotTranportSquare of 0 makes the divisions below throw
                    // DivideByZeroException.
                    nonTransKm = context.Ter.FirstOrDefault(x => x.terCode == terCode)
                                     .NotTranportSquare / 1000m;
                    nonTransGa = nonTransKm * 1000;

                    fireNeedAvfGa = rates.Item2/nonTransGa;
                    // Capped at 9999: a quotient of 10000 or more becomes 9999. For example, Item2
                    // = 50 and nonTransKm = 0.004 gives 12500, which is replaced by 9999.
                    fireNeedAvfKm = rates.Item2/nonTransKm < 10000
                        ? rates.Item2/nonTransKm
                        : 9999;

                    fireNeedAvgSavedGa = rates.Item3/nonTransGa;
                    // The cap test here is < 9999 rather than < 10000, so a quotient of exactly
                    // 9999 also yields 9999.
                    fireNeedAvgSavedKm = rates.Item3/nonTransKm < 9999
                        ? rates.Item3/nonTransKm
                        : 9999;
                }
                else if (squareType == 0)
                {
                    controlHa = context.Ter.FirstOrDefault(x => x.terCode == terCode).ControlSquare;
                    travelHa = context.Ter.FirstOrDefault(x => x.terCode == terCode).TranportSquare;
                    baseHa = context.Ter.FirstOrDefault(x => x.terCode == terCode).BaseSquare;

                    // Sums the three squares of the territory. With control 300, transport 500 and
                    // base 200, generalSquare is 1000; Item2 = 20 gives a Ga ratio of 0.02 and a
                    // Km ratio of 20 / 10 = 2.
                    var generalSquare = controlHa + travelHa + baseHa;
                    fireNeedAvfGa = rates.Item2/generalSquare;
                    fireNeedAvfKm = rates.Item2/(generalSquare/100)< 10000
                        ? rates.Item2 / (generalSquare / 100)
                        : 9999;

                    fireNeedAvgSavedGa = rates.Item3/generalSquare;
                    fireNeedAvgSavedKm = rates.Item3/(generalSquare/100) < 9999
                        ? rates.Item3 / (generalSquare / 100)
                        : 9999;
                }
                else
                    return null;
            }
            else if (periodType == 1)
            {
                // Covers the year of date and the four years before it, for example 2015 down to
                // 2011.
                var years = new int[] {startYear, startYear-1, startYear-2, startYear-3, startYear-4};

                for (var i = 0; i < 5; i++)
                {
                    var year = years[i];

                    var injurys = context.Dinamika.Where(x => x.terCode == terCode &&
                                                              x.Alo == alo &&
                                                              x.wasfire == "1" &&
                                                              x.Date.Year == year &&
                                                              leshoz == null
                                                              ||
                                                              x.wasfire == "1" &&
                                                              x.Date.Year == year &&
                                                              x.LeshozCode == leshoz)
                                .ToList();

                    // Drops every fire whose Code equals the FireCode of any matching Dinamika row
                    // for that year.
                    if (injurys.Any())
                        firesYear.RemoveAll(f => injurys.Any(x => x.FireCode == f.Code));
                }


                // The remaining fire dates become the date list, so the helper builds its fire set
                // from these exact timestamps.
                var dates = firesYear.Select(x => x.Date).ToList();
                GetAverage5YearRates(dates,
                    context.Ter.FirstOrDefault(x => x.terCode == terCode),
                    context,
                    context.Ter
                        .Where(x => x.terCode != terCode && x.ALO.Code == alo &&
                                    (leshoz == null || x.Leshoz.Code == leshoz))
                        .ToList(),
                    squareType, ref yearData, false);

                if (squareType == 1)
                {
                    nonTransKm = context.Ter.FirstOrDefault(x => x.terCode == terCode)
                                     .NotTranportSquare / 1000m;
                    nonTransGa = nonTransKm * 1000;

                    fireNeedAvfGa = rates.Item2 / nonTransGa;
                    fireNeedAvfKm = rates.Item2 / nonTransKm < 10000
                        ? rates.Item2 / nonTransKm
                        : 9999;

                    fireNeedAvgSavedGa = rates.Item3 / nonTransGa;
                    fireNeedAvgSavedKm = rates.Item3 / nonTransKm < 9999
                        ? rates.Item3 / nonTransKm
                        : 9999;
                }
                else if (squareType == 0)
                {
                    controlHa = context.Ter.FirstOrDefault(x => x.terCode == terCode).ControlSquare;
                    travelHa = context.Ter.FirstOrDefault(x => x.terCode == terCode).TranportSquare;
                    baseHa = context.Ter.FirstOrDefault(x => x.terCode == terCode).BaseSquare;

                    var generalSquare = controlHa + travelHa + baseHa;
                    fireNeedAvfGa = rates.Item2 / generalSquare;
                    fireNeedAvfKm = rates.Item2 / (generalSquare / 100) < 10000
                        ? rates.Item2 / (generalSquare / 100)
                        : 9999;

                    fireNeedAvgSavedGa = rates.Item3 / generalSquare;
                    fireNeedAvgSavedKm = rates.Item3 / (generalSquare / 100) < 9999
                        ? rates.Item3 / (generalSquare / 100)
                        : 9999;
                }
                else
                    return null;
            }
            else
                return null;

            // Picks the row with the smallest fireNeedAvgOneAreaFr that is still at or above the
            // computed ratio. When no threshold is large enough, the result is null and the first
            // returned item is null.
            var rateAvfGa = context.AnalyticRate.Where(x => fireNeedAvfGa <= x.fireNeedAvgOneAreaFr)
                .OrderBy(x => x.fireNeedAvgOneAreaFr)
                .FirstOrDefault();

            var rateAvfKm = context.AnalyticRate.Where(x => fireNeedAvfKm <= x.fireNeedAvgOneKmFr)
                .OrderBy(x => x.fireNeedAvgOneKmFr)
                .FirstOrDefault();

            // Same smallest-threshold-at-or-above selection, with the ordering applied before the
            // filter. The four lookups are independent, so each item can come from a different
            // row.
            var ratePredAvg = context.AnalyticRate.OrderBy(x => x.fireNeedAvgPredOneAreaFr)
                .FirstOrDefault(x => fireNeedAvgSavedGa <= x.fireNeedAvgPredOneAreaFr);

            var ratePredKm = context.AnalyticRate.OrderBy(x => x.fireNeedAvgPredOneKmFr)
                .FirstOrDefault(x => fireNeedAvgSavedKm <= x.fireNeedAvgPredOneKmFr);

            // Items 1, 2, 4 and 5 are looked-up rates. Item 3 passes Item5 of the caller's rates
            // tuple through unchanged.
            return new Tuple<decimal?, decimal?, decimal?, decimal?, decimal?>(
                rateAvfGa != null ? rateAvfGa.rate : null,
                rateAvfKm != null ? rateAvfKm.rate : null,
                rates.Item5,
                ratePredAvg != null ? ratePredAvg.rate : null,
                ratePredKm != null ? ratePredKm.rate : null);
        }

        /// <summary>
        /// Forwards every argument unchanged, the ref tuple included, so it behaves exactly like
        /// GetAnalyticRatesByYear. Its periodType still selects the branch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Tuple<decimal?, decimal?, decimal?, decimal?, decimal?> GetAverageAnalyticRatesBy5Year(List<Fires> fires, DateTime date, string terCode, string alo, string leshoz, int periodType, int squareType, ref Tuple<Int32, decimal, decimal, decimal, decimal, decimal, decimal> data)
        {
            return GetAnalyticRatesByYear(fires, date, terCode, alo, leshoz, periodType, squareType, ref data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Tuple<DateTime, decimal, decimal, decimal, decimal, decimal>> GetCurrentYearRates(List<DateTime> dates,
            Ter ter,
            YasenOldEntities context, List<Ter> terSquares, int squareType,
            ref Tuple<decimal, decimal, decimal, decimal, decimal, decimal> data, bool isShowLogMessage = true)
        {
            // Fires and Dinamika rows dated before this are left out of the base sets below.
            var beginDate = new DateTime(2007, 1, 1);
            var rates = new List<Tuple<DateTime, decimal, decimal, decimal, decimal, decimal>>();
            // Keeps fires on one of the given exact dates, in the territory's ALO and leshoz. A
            // fire must pass one of three group tests: not К/К2/К3 and not В/Н/Р without a Number;
            // group А with Area under 100 and Travel under 2, null counting as passing; or group П
            // with Area under 40 and Travel under 2.
            var fires = context.Fires.Where(x => dates.Contains(x.Date) &&
                                         x.AloCode == ter.ALO.Code && x.LeshozCode == ter.Leshoz.Code &&
                                         x.Date >= beginDate
                                         && ((x.LegalForm.FireGroupsType != "К" &&
                                             x.LegalForm.FireGroupsType != "К2" &&
                                             x.LegalForm.FireGroupsType != "К3" &&
                                             !((x.LegalForm.FireGroupsType == "В" ||
                                                x.LegalForm.FireGroupsType == "Н" ||
                                                x.LegalForm.FireGroupsType == "Р") && x.Number == null)) ||
                                         (x.LegalForm.FireGroupsType == "А" &&
                                          (x.Area == null || x.Area.Value < 100) &&
                                          (x.Travel == null || x.Travel.Value < 2)) ||
                                         x.LegalForm.FireGroupsType == "П" &&
                                         (x.Area == null || x.Area.Value < 40) &&
                                         (x.Travel == null || x.Travel.Value < 2))
                                         )
                .ToList();

            // Loads the Dinamika rows with wasfire "1" for the same dates, ALO and leshoz. The
            // fires they reference are removed just below and are counted through their own branch
            // later.
            var injusys = context.Dinamika.Where(x => dates.Contains(x.Date) &&
                                                      x.Alo == ter.ALO.Code && x.LeshozCode == ter.Leshoz.Code &&
                                                      x.Date >= beginDate && x.wasfire == "1")
                .ToList();

            if (injusys.Any())
                fires.RemoveAll(x => injusys.Any(i => i.Fires == x));

            foreach (var date in dates)
            {
                var year = date.Year;

                if (isShowLogMessage)
                    Logger.Instance.Log(new SimpleLogMessage(null,
                        $"Расчет аналитического ранга для {ter.Name} за {year} год", string.Empty,
                        LogMessageCategoryEnum.Information), GetType().Namespace, "GetCurrentYearRates");

                if (isShowLogMessage)
                    Logger.Instance.Log(new SimpleLogMessage(null, "Вычисление аналитического ранга", string.Empty,
                        LogMessageCategoryEnum.Information), GetType().Namespace, "GetCurrentYearRates");
                #region Вычисление аналитического ранга

                // Takes the first other territory in the list with the same ALO and leshoz. Its
                // NotTranportSquare divided by 1000 is added to the square; with no such territory
                // it adds 0.
                var terSquare = terSquares.FirstOrDefault(t =>

                    t.terCode != ter.terCode && t.ALO.Code == ter.ALO.Code
                    && t.Leshoz.Code == ter.Leshoz.Code);

                var terSquareData = terSquare != null
                    ? terSquare.NotTranportSquare / 1000m
                    : 0;

                // This starting value is kept only when squareType is neither 0 nor 1. Otherwise
                // one of the two assignments below replaces it.
                var rate1 = ter.NotTranportSquare / 1000m + terSquareData;

                // Lazily filters the already pruned fire list to this year and ALO; it is
                // enumerated later, once per use.
                var firesYear = fires.Where(x => x.Date.Year == year && x.AloCode == ter.ALO.Code);
                var injurysYear = context.Dinamika.Where(x => x.wasfire == "1" &&
                                                              x.Date.Year == year && x.Fires != null &&
                                                              x.Fires.Date.Year == year &&
                                                              x.Fires.AloCode == ter.ALO.Code &&
                                                              x.LeshozCode == ter.Leshoz.Code && x.Alo == ter.ALO.Code);


                // With terSquareData scaled back by 1000, a neighbour NotTranportSquare of 2000
                // adds 2000. With ter squares 300 + 500 + 200, rate1 is 3000.
                if (squareType == 0)
                    rate1 = ter.ControlSquare + ter.TranportSquare + ter.BaseSquare + terSquareData*1000;

                // For example, a NotTranportSquare of 5000 and a neighbour's 2000 give rate1 =
                // 7000.
                if (squareType == 1)
                    rate1 = ter.NotTranportSquare + terSquareData*1000;

                // Queries the database directly by year and ALO, with no leshoz or date-list
                // filter. It excludes any group starting with К, and В/Н/Р fires without a Number.
                var areaFires = context.Fires.Where(x => x.Date.Year == year &&
                                                         x.AloCode == ter.ALO.Code
                                                         && (!x.LegalForm.FireGroupsType.StartsWith("К") &&
                                                             !((x.LegalForm.FireGroupsType == "В" ||
                                                                x.LegalForm.FireGroupsType == "Н" ||
                                                                x.LegalForm.FireGroupsType == "Р") && x.Number == null)))
                    .ToList();

                // Runs the Dinamika query for the year and applies the same group exclusions to
                // each referenced fire.
                var injuries = injurysYear
                    .Where(x => !x.Fires.LegalForm.FireGroupsType.StartsWith("К") &&
                                !((x.Fires.LegalForm.FireGroupsType == "В" ||
                                   x.Fires.LegalForm.FireGroupsType == "Н" ||
                                   x.Fires.LegalForm.FireGroupsType == "Р") && x.Fires.Number == null))
                    .ToList();

                // The database filters the year, a null Effective, ALO, leshoz and the two FPos
                // prefixes; the Save > 1 test runs in memory after loading.
                var avgSaveRates4 = context.Fires.Where(f => f.Date.Year == year && f.Effective == null && f.AloCode == ter.ALO.Code && f.LeshozCode == ter.Leshoz.Code && (f.FPos.StartsWith("Искра С*") || f.FPos.StartsWith("Искра*С")))
                    .ToList()
                    .Where(f => f.Save != null && f.Save.Value > 1)
                    .ToList();

                // Adds this year's fires with Effective set that have a Simple or Elka reason body
                // or a department of type 4.
                avgSaveRates4.AddRange(firesYear.Where(x => x.Effective != null &&
                                                                        (x.Reasons.Any(
                                                                             rr =>
                                                                                 rr.Body.Code == BodyCode.Simple ||
                                                                                 rr.Body.Code == BodyCode.Elka) ||
                                                                         x.Departments.Any(d => d.DepartmentType == 4))));

                // Applies the same two selections to the Dinamika rows through their referenced
                // fires, again restricted to this year.
                var avgSaveRates4New = injusys.Where(f => f.Date.Year == year && f.Fires.Effective == null &&
                                                          f.Alo == ter.ALO.Code && f.LeshozCode == ter.Leshoz.Code &&
                                                          (f.Fires.FPos.StartsWith("Искра С*") ||
                                                           f.Fires.FPos.StartsWith("Искра*С")))
                    .ToList()
                    .Where(f => f.Fires.Save != null && f.Fires.Save.Value > 1)
                    .ToList();

                avgSaveRates4New.AddRange(injusys.Where(x => x.Date.Year == year && x.Fires.Effective != null &&
                                                             (x.Fires.Reasons.Any(
                                                                  rr =>
                                                                      rr.Body.Code == BodyCode.Simple ||
                                                                      rr.Body.Code == BodyCode.Elka) ||
                                                              x.Fires.Departments.Any(d => d.DepartmentType == 4))));

                // Collects only calendar days, duplicates included; a candidate counts when any
                // fire or Dinamika row in the year fell on the same day.
                var areaFires_ = areaFires.Select(x => x.Date.Date).ToList();
                areaFires_.AddRange(injuries.Select(x => x.Date.Date));

                var matchedFireCount = avgSaveRates4.Where(x => areaFires_.Contains(x.Date.Date)).ToList().Count;
                // Dinamika candidates also count when their referenced fire's own day is in the
                // list. Both counts add up, so the same day can contribute more than once.
                matchedFireCount += avgSaveRates4New.Where(x => areaFires_.Contains(x.Date.Date) || areaFires_.Contains(x.Fires.Date.Date)).ToList().Count;

                var rate = new AnalyticRate();

                // For example, 14 matched fires over rate1 = 7000 give 0.002, and the Km field
                // gives 14 / 7 = 2. A rate1 of 0 throws DivideByZeroException.
                rate.fireNeedAvgOneAreaFr = (decimal)matchedFireCount / rate1;

                rate.fireNeedAvgOneKmFr = (decimal)matchedFireCount / (rate1 / 1000);

                // When no fires matched, only data.Item4 is spread over the square. Otherwise
                // (Item4 + Item5) per unit of square is divided by the ratio: Item4 = 3, Item5 =
                // 1, rate1 = 7000 and a ratio of 0.002 give about 0.2857.
                if (rate.fireNeedAvgOneAreaFr == 0)
                    rate.fireNeedAvgPredOneAreaFr = data.Item4 / rate1;
                else
                    rate.fireNeedAvgPredOneAreaFr = ((data.Item4 + data.Item5) / rate1) / rate.fireNeedAvgOneAreaFr.Value;

                if (rate.fireNeedAvgOneKmFr == 0)
                    rate.fireNeedAvgPredOneKmFr = (data.Item4 / (rate1 / 1000));
                else
                    rate.fireNeedAvgPredOneKmFr = ((data.Item4 + data.Item5) / (rate1 / 1000)) / rate.fireNeedAvgOneKmFr.Value;

                context.AnalyticRate.Add(rate);

                // Saves once per date, so rows from earlier dates are already stored if a later
                // date throws.
                context.SaveChanges();
                #endregion

                if (isShowLogMessage)
                    Logger.Instance.Log(new SimpleLogMessage(null, $"Добавлем аналитический ранг для {ter.Name} за {year} год", string.Empty,
                        LogMessageCategoryEnum.Information), GetType().Namespace, "GetCurrentYearRates");
                #region Добавлем аналитический ранг для лесничества за год

                // Only forestry-type territories get the second row.
                if (ter.Type == TerType.Lesnichestvo)
                {
                    // Same Effective and reason-or-department selection as above, taken from this
                    // year's pruned fires.
                    var termFires = firesYear.Where(x => x.Effective != null &&
                                                                      (x.Reasons.Any(
                                                                           r =>
                                                                               r.Body.Code ==
                                                                               BodyCode.Simple ||
                                                                               r.Body.Code ==
                                                                               BodyCode.Elka) ||
                                                                       x.Departments.Any(d => d.DepartmentType == 4))).ToList();

                    // From 2011 on, the fire count is capped at a nonzero ZoneFireCount whenever it
                    // would exceed it.
                    var avgrate2 = ter != null && date.Year > 2010 && ter.ZoneFireCount != 0 && (decimal)termFires.Count / ter.ZoneFireCount > 1
                        ? ter.ZoneFireCount
                        : (decimal)termFires.Count;

                    rate = new AnalyticRate();
                    // Loads all forests into memory and matches a Code right-padded with '0' to 15
                    // characters against the leshoz code.
                    rate.Forest = context.Forests.AsEnumerable().FirstOrDefault(x => x.Code != null && x.Code.PadRight(15, '0') == ter.Leshoz.Code);
                    // Adds the three nullable counts (null as 0), rounds up, divides by 3 and
                    // rounds up again. For example, 10 + 5.5 + 3 = 18.5 becomes 19, 19 / 3 = 6.33
                    // becomes 7.
                    rate.rate =
                        (int)
                        Math.Ceiling(
                            (decimal)
                            Math.Ceiling((ter.ZoneFireCount ?? 0m) +
                                         (ter.ControlSquareFireCount ?? 0m) +
                                         (ter.TeoSquareFireCount ?? 0m)) / 3);

                    // Maps the count into bands 1 to 6; a count below 1 leaves the field unset.
                    // Exactly 600 first gets 5, then 6 from the last test, so it ends as 6. For
                    // example, 50 fires capped by a ZoneFireCount of 30 land in band 3.
                    if (avgrate2 >= 1 && avgrate2 < 20)
                        rate.fireNeedAvgOneAreaFr = 1;

                    if (avgrate2 >= 20 && avgrate2 < 30)
                        rate.fireNeedAvgOneAreaFr = 2;

                    if (avgrate2 >= 30 && avgrate2 < 100)
                        rate.fireNeedAvgOneAreaFr = 3;

                    if (avgrate2 >= 100 && avgrate2 < 300)
                        rate.fireNeedAvgOneAreaFr = 4;

                    if (avgrate2 >= 300 && avgrate2 <= 600)
                        rate.fireNeedAvgOneAreaFr = 5;

                    if (avgrate2 >= 600)
                        rate.fireNeedAvgOneAreaFr = 6;

                    context.AnalyticRate.Add(rate);

                    context.SaveChanges();
                    #endregion
                }

                // Every processed date adds one tuple whose values are all zero.
                rates.Add(new Tuple<DateTime, decimal, decimal, decimal, decimal, decimal>(date, 0, 0, 0, 0, 0));
            }

            return rates;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Tuple<DateTime, decimal, decimal, decimal, decimal, decimal>> GetAverage5YearRates(List<DateTime> dates,
            Ter ter, 
            YasenOldEntities context, List<Ter> terSquares, int squareType,
            ref Tuple<decimal, decimal, decimal, decimal, decimal, decimal> data, bool isShowLogMessage = true)
        {
            var beginDate = new DateTime(2007, 1, 1);
            var rates = new List<Tuple<DateTime, decimal, decimal, decimal, decimal, decimal>>();

            // Applies the same date, ALO, leshoz, start date and group tests as in
            // GetCurrentYearRates, with the В/Н/Р exclusion written as a positive condition.
            var fires = context.Fires.Where(x => x.LeshozCode == ter.Leshoz.Code && x.AloCode == ter.ALO.Code &&
                                                 dates.Contains(x.Date) &&
                                                 x.Date >= beginDate && ((x.LegalForm.FireGroupsType != "К" &&
                                                                  x.LegalForm.FireGroupsType != "К2" &&
                                                                  x.LegalForm.FireGroupsType != "К3" &&
                                                                  (x.LegalForm.FireGroupsType != "В" && x.LegalForm.FireGroupsType != "Н" &&
                                                                   x.LegalForm.FireGroupsType != "Р" || x.Number != null)) ||
                                                                 (x.LegalForm.FireGroupsType == "А" && (x.Area == null ||
                                                                                                  x.Area.Value < 100) &&
                                                                  (x.Travel == null || x.Travel.Value < 2)) ||
                                                                 x.LegalForm.FireGroupsType == "П" && (x.Area == null ||
                                                                                                       x.Area.Value < 40) &&
                                                                 (x.Travel == null || x.Travel.Value < 2)))
                .ToList();

            var injusys = context.Dinamika.Where(x => x.Alo == ter.ALO.Code && dates.Contains(x.Date) &&
                                                      x.LeshozCode == ter.Leshoz.Code && x.wasfire == "1"
            )
                .ToList();

            // Drops fires referenced by matching Dinamika rows, compared by reference.
            if (injusys.Any())
                fires.RemoveAll(x => injusys.Any(i => i.Fires == x));

            foreach (var date in dates)
            {
                // Dates before 2009 produce no tuple at all, so the result can be shorter than
                // dates.
                if (date < new DateTime(2009, 1, 1))
                    continue;

                // The window covers the five years before the date's year, excluding that year
                // itself: a 2015 date uses 2010 through 2014. Only fires whose exact date was in
                // dates are in the pool.
                var fires5y = fires.Where(x => x.LeshozCode == ter.Leshoz.Code && x.AloCode == ter.ALO.Code &&
                                               x.Date.Year >= date.Year - 5 && x.Date.Year < date.Year);
                if (isShowLogMessage)
                    Logger.Instance.Log(new SimpleLogMessage(null, $"Расчет аналитического ранга для {ter.Name} за пятилетку {date.Year}", string.Empty, LogMessageCategoryEnum.Information), GetType().Namespace, "GetCurrentYearRates");

                #region Делаем расчеты

                // Again drops groups starting with К and В/Н/Р fires without a Number.
                var firesByYear3 = fires5y.Where(
                        x => !x.LegalForm.FireGroupsType.StartsWith("К") &&
                            !((x.LegalForm.FireGroupsType == "В" || x.LegalForm.FireGroupsType == "Н" || x.LegalForm.FireGroupsType == "Р") &&
                              x.Number == null)
                               ).ToList();

                if (firesByYear3.Any())
                {
                    // Always divides by five, whatever the number of years with fires; 12 fires
                    // give 2.4.
                    var avgrate33 = firesByYear3.Count /
                                    5m;

                    // Only Item2 carries data; the other four values are zero. Dates with no
                    // qualifying fires add no tuple.
                    rates.Add(new Tuple<DateTime, decimal, decimal, decimal, decimal, decimal>(date,
                        avgrate33,
                        0m, 0, 0m, 0m));
                }

                #endregion
            }

            return rates;
        }
    }
}
