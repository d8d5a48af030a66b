/*
 * Builds an aviation fire report for a territory over a date range. ALO records are selected by
 * territory and by user settings, and each one's fires are grouped by PrinadlCode. Each group
 * becomes one ReportDataTable row holding counts and summed areas. GenerateReport reads its inputs
 * from ReportParams, writes geo-division rows for each ALO through InGeoDivision, then builds the
 * per-group rows from the Fires, Dinamika and SvedPerelet data. A group's row is kept only when it
 * has new fires or fires found by aircraft. At the end the loaded ALO list is stored back into
 * ReportParams, and DataForm18Avia describes the row's fields.
 */
namespace Priravo.Regional.Server.Report
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Data.Galretia.Model.Old;
    using Torsalin.Common.Extensions;
    using Torsalin.Server.Services.Reporting;

    /// <summary>
    /// Задача 
    /// </summary>
    internal class Form18AviaPostTask : MessageDrivenBaseReport
    {
        #region c-tor

        #endregion

        #region IReportService

        /// <summary>
        /// Заполнить выборку (источники данных)
        /// </summary>
        public override void GenerateReport()
        {
            // The repository is resolved once and reused for the ALO, Fires and per-fire Dinamika
            // queries below.
            var yasenRepo = Container.Resolve<IYasenRepositoryService>();

            // The first parameter pass supplies the territory and the report year.
            Guid reportTerId;
            int reportYear;
            ProcessInputParams(ReportParams, out reportTerId, out reportYear);

            // The second pass, called with the extra true argument, supplies an ALO id and the
            // begin and end dates that bound every date filter below.
            Guid reportAloId;
            DateTime reportDateBegin;
            DateTime reportDateEnd;
            ProcessInputParams(ReportParams, out reportAloId, out reportDateBegin, out reportDateEnd, true);

            //Переменная пусть будет.
            var middleDate = reportDateBegin.AddDays((reportDateEnd - reportDateBegin).Days / 2);

            HashSet<Guid> aloIdList;

            // An empty ALO id means the ALO set is resolved from the territory tag; otherwise it
            // is resolved from the given ALO id, and both lookups also pass the user tag.
            if (reportAloId == Guid.Empty)
            {
                aloIdList = GetAloIdListByUserSettings(reportTerId,
                    SimpleNotation.Implementation.EzhesutkiEksport.EzhesutkiEksportMessageTags.ReportTerId,
                    SimpleNotation.Implementation.EzhesutkiEksport.EzhesutkiEksportMessageTags.ReportUserId);
            }
            else
            {
                aloIdList = GetAloIdListByUserSettings(reportAloId,
                    SimpleNotation.Implementation.EzhesutkiEksport.EzhesutkiEksportMessageTags.ReportAloId,
                    SimpleNotation.Implementation.EzhesutkiEksport.EzhesutkiEksportMessageTags.ReportUserId);
            }

            //Загружаем справочник террит. органов
            var c = Container.Resolve<ICacheServiceV2>();
            // The territory dictionary is keyed by Guid and supplies the Ter object passed to the
            // geo-division rows for each ALO.
            var terDict = c.Get<Data.Gis.Model.Ter, Guid>();

            // An ALO is kept only when it belongs to the report territory and is also in the
            // user-filtered set, so a user setting cannot widen the result beyond the territory.
            var aloList = yasenRepo.Items<ALO>()
                .Where(x => x.TerId == reportTerId && aloIdList.Contains(x.ALOId))
                .ToList();                        

            DelegateNotificationMessage($"Загрузка информации по {aloList.Count} АЛО");

            // Each ALO record first gets its geo-division information rows and then one row per
            // PrinadlCode group.
            foreach (var aloCycle in aloList)
            {
                // The geo-division rows carry the report year with the month and day of
                // reportDateEnd, flagged as aviation.
                InGeoDivision.AddGeoDivisionInformationRowsToDataTable(
                    ReportDataTable,
                    terDict[aloCycle.TerId],
                    aloCycle,
                    new GeoDivisionInformationRowData
                    {
                        Year = reportYear,
                        Month = reportDateEnd.Month,
                        Day = reportDateEnd.Day,
                        IsAvia = true
                    });

                // All fires of the ALO are loaded into memory once, and every list below filters
                // this same list.
                var fireByAloList = yasenRepo.Items<Fires>()
                    .Where(x => x.AloId == aloCycle.ALOId)
                    .ToList();

                // Code 0 is skipped, and a repeated code keeps the last name seen; for the pairs
                // (5,"A"), (5,"B"), (0,"C") the dictionary ends up as {5:"B"}.
                var prinadDict = new Dictionary<decimal, string>();
                foreach (var reportAloCycle in fireByAloList.Select(x => Tuple.Create(x.PrinadlCode, x.PrinadlName)))
                {
                    if (reportAloCycle.Item1 != 0)
                        prinadDict[reportAloCycle.Item1] = reportAloCycle.Item2;                    
                }

                foreach (var prinadCycle in prinadDict)
                {
                    // NewRow creates a row that is not yet in the table; it is added only by the
                    // check at the end of the loop body.
                    var reportRow = ReportDataTable.NewRow();

                    reportRow.SetField("PrinadCode", prinadCycle.Key);
                    reportRow.SetField("PrinadName", prinadCycle.Value);

                    DelegateNotificationMessage($"Загрузка информации по принадлежности  {prinadCycle.Value} АЛО {aloCycle.ALONameSmall}");

                    // Only fires with StateCode "3" in the current group are used, and each is
                    // turned into one Dinamika value; ToList runs the query before Select, so the
                    // lambda below runs in memory.
                    var lastMonthReport = fireByAloList
                        .Where(x =>
                                x.PrinadlCode == prinadCycle.Key
                                && x.StateCode == "3")
                        .ToList()
                        .Select(x =>
                        {
                            // The latest Dinamika record, by RegDate, replaces the fire in any of
                            // these cases: CreateDate is unset and Year or StartDate is missing or
                            // the years disagree; the local CreateDate year differs from Year; the
                            // fire was created on or before middleDate; or EndWorkDate or
                            // ExtinguishedDate is set and on or before middleDate.
                            if ((x.CreateDate == DateTime.MinValue && (x.Year == 0 || x.StartDate == DateTime.MinValue || x.StartDate.Year != x.Year)) ||
                                x.CreateDate.ToLocalTime().Year != x.Year ||
                                x.CreateDate.ToLocalTime() <= middleDate ||
                                    (x.EndWorkDate != DateTime.MinValue && x.EndWorkDate <= middleDate) ||
                                    (x.ExtinguishedDate != DateTime.MinValue && x.ExtinguishedDate <= middleDate))
                            {
                                // This runs one repository query per matching fire, reading only
                                // the newest record.
                                var fire = yasenRepo.Items<Dinamika>()
                                    .Where(y => y.FiresRef == x.FiresId)
                                    .OrderByDescending(y => y.RegDate)
                                    .FirstOrDefault();

                                // When no Dinamika exists, the code falls through to the
                                // synthesized record below.
                                if (fire != null)
                                    return fire;
                            }

                            // The synthesized Dinamika copies only the six Spo area fields from
                            // the fire; its RegDate and other properties keep their defaults.
                            return new Dinamika
                            {
                                SpoLesnaya = x.SpoLesnaya,
                                SpoNelesnaya = x.SpoNelesnaya,
                                SpoLesnayaNeokhr = x.SpoLesnayaNeokhr,
                                SpoLesnayaOkhr = x.SpoLesnayaOkhr,
                                SpoNelesnayaNeokhr = x.SpoNelesnayaNeokhr,
                                SpoNelesnayaOkhr = x.SpoNelesnayaOkhr

                            };
                        })
                        .ToList();

                    // New fires are those whose local creation date falls within the report dates,
                    // inclusive at both ends.
                    var newFires = fireByAloList
                        .Where(x =>
                            x.PrinadlCode == prinadCycle.Key
                            && x.CreateDate.ToLocalTime().Date >= reportDateBegin.Date
                            && x.CreateDate.ToLocalTime().Date <= reportDateEnd.Date)
                        .ToList();

                    // Jump and descent fires are selected by their flags and the group code only,
                    // with no date filter; the dates are applied later to their SvedPerelet
                    // entries.
                    var jumpsFires = fireByAloList
                        .Where(x =>
                            x.PrinadlCode == prinadCycle.Key
                            && x.IsJump)
                        .ToList();

                    var descensesFires = fireByAloList
                        .Where(x =>
                            x.PrinadlCode == prinadCycle.Key
                            && x.IsDescent)
                        .ToList();

                    // Only Dinamika values registered after the date one month before
                    // reportDateBegin count as operating. A synthesized value passes only if its
                    // default RegDate is later than that bound.
                    var operatingFiresFromLastMonth = lastMonthReport
                        .Where(x =>
                            x.RegDate > reportDateBegin.AddMonths(-1))
                        .ToList();

                    // Same as newFires, compared on whole days, so fires created at any time on
                    // reportDateEnd are kept.
                    var newFiresCurrentMonth = newFires
                        .Where(x =>
                            x.CreateDate.ToLocalTime().Date >= reportDateBegin.Date
                            && x.CreateDate.ToLocalTime().Date <= reportDateEnd.Date)
                        .ToList();

                    // Forest area sums SpoLesnaya, SpoLesnayaNeokhr and SpoLesnayaOkhr, and Sum
                    // gives 0 for an empty list.
                    var forestAreaInMonth = newFires
                        .Select(x =>
                            new
                            {
                                Value = x.SpoLesnaya + x.SpoLesnayaNeokhr
                                    + x.SpoLesnayaOkhr
                            })
                        .Sum(x => x.Value);

                    // Found by aircraft means the value has no BuildingFires entries and a nonzero
                    // SectorFireAviaCount.
                    var foundByAircraft = operatingFiresFromLastMonth
                        .Where(x =>
                            x.BuildingFires.Count == 0
                            && x.SectorFireAviaCount != 0)
                        .ToList();

                    var foundByAircraftCount = foundByAircraft.Count;

                    // Unlike the other area totals, this one sums SpoLesnayaOkhr alone.
                    var foundByAircraftAreaTotal = foundByAircraft
                        .Select(x =>
                            new
                            {
                                Value = x.SpoLesnayaOkhr
                            })
                        .Sum(x => x.Value);

                    // A value counts as liquidated in the period when its Year is 0 or its
                    // StartDate year equals the report year, and its EndWorkDate falls within the
                    // report dates.
                    var liquidInMonth = lastMonthReport
                        .Where(x =>
                            (x.Year == 0 || x.StartDate.Year == reportYear)
                            && x.EndWorkDate.Date >= reportDateBegin.Date
                            && x.EndWorkDate.Date <= reportDateEnd.Date)
                        .ToList();

                    var liquidInMonthCount = liquidInMonth.Count;

                    // Same three-field forest area as above, taken over the liquidated values.
                    var liquidInMonthForestArea = liquidInMonth
                        .Select(x =>
                            new
                            {
                                Value = x.SpoLesnaya + x.SpoLesnayaNeokhr
                                        + x.SpoLesnayaOkhr
                            })
                        .Sum(x => x.Value);

                    // This uses the same aircraft test as foundByAircraft, applied to the
                    // liquidated values.
                    var liquidInMonthByAircraft = liquidInMonth
                        .Where(x =>
                            x.BuildingFires.Count == 0
                            && x.SectorFireAviaCount != 0)
                        .ToList();
                    
                    var liquidInMonthByAircraftCount = liquidInMonthByAircraft.Count;

                    var liquidInMonthByAircraftArea = liquidInMonthByAircraft
                        .Select(x =>
                            new
                            {
                                Value = x.SpoLesnaya + x.SpoLesnayaNeokhr
                                         + x.SpoLesnayaOkhr
                            })
                        .Sum(x => x.Value);

                    // The "only" figures take the values that are both found by aircraft and
                    // liquidated by aircraft, as matched by SafeIntersect; the intersection is
                    // evaluated twice, once for the count and once for the area.
                    var liquidInMonthByAircraftOnlyCount = foundByAircraft.SafeIntersect(liquidInMonthByAircraft).Count();

                    var liquidInMonthByAircraftOnlyArea = foundByAircraft.SafeIntersect(liquidInMonthByAircraft)
                        .Select(x =>
                            new
                            {
                                Value = x.SpoLesnaya + x.SpoLesnayaNeokhr
                                         + x.SpoLesnayaOkhr
                            })
                        .Sum(x => x.Value);

                    // This predicate is the exact negation of the liquidInMonth filter, so
                    // liquidInMonthCount plus firesForNextMonthCount always equals
                    // lastMonthReport.Count.
                    var firesForNextMonth = lastMonthReport
                        .Where(x => !((x.Year == 0 || x.StartDate.Year == reportYear)
                                      && x.EndWorkDate.Date >= reportDateBegin.Date
                                      && x.EndWorkDate.Date <= reportDateEnd.Date))
                        .ToList();

                    var firesForNextMonthCount = firesForNextMonth.Count;

                    var firesForNextForestArea = firesForNextMonth
                        .Select(x =>
                            new
                            {
                                Value = x.SpoLesnaya + x.SpoLesnayaNeokhr
                                          + x.SpoLesnayaOkhr
                            })
                        .Sum(x => x.Value);

                    // For each jump fire, the RowNumber of its first SvedPerelet entry is taken
                    // where ResultId is 1, the date is within the period and the entry is not
                    // training; a null SvedPerelet gives 0, and the values are summed.
                    var productionJumps = jumpsFires
                        .Select(x =>
                            new
                            {
                                Value = (
                                    x.SvedPerelet != null ?
                                    x.SvedPerelet
                                    .Where(y =>
                                        y.ResultId == Decimal.One
                                        && y.Date.Date >= reportDateBegin.Date
                                        && y.Date.Date <= reportDateEnd.Date
                                        && !y.IsTraining)
                                    .Select(y =>
                                        y.RowNumber)
                                    .FirstOrDefault() : 0).Wrap()
                            })
                        .Sum(x => x.Value);

                    // Same as productionJumps, but only training entries are counted.
                    var trainingJumps = jumpsFires
                        .Select(x =>
                            new
                            {
                                Value = (
                                    x.SvedPerelet != null ?
                                    x.SvedPerelet
                                    .Where(y =>
                                        y.ResultId == Decimal.One
                                        && y.Date.Date >= reportDateBegin.Date
                                        && y.Date.Date <= reportDateEnd.Date
                                        && y.IsTraining)
                                    .Select(y =>
                                        y.RowNumber)
                                    .FirstOrDefault() : 0).Wrap()
                            })
                        .Sum(x => x.Value);

                    // The descent totals repeat the jump logic over descent-flagged fires, here
                    // for non-training entries.
                    var productionDescents = descensesFires
                        .Select(x =>
                            new
                            {
                                Value = (
                                    x.SvedPerelet != null ?
                                    x.SvedPerelet
                                    .Where(y =>
                                        y.ResultId == Decimal.One
                                        && y.Date.Date >= reportDateBegin.Date
                                        && y.Date.Date <= reportDateEnd.Date
                                        && !y.IsTraining)
                                    .Select(y =>
                                        y.RowNumber)
                                    .FirstOrDefault() : 0).Wrap()
                            })
                        .Sum(x => x.Value);

                    // Training counterpart of productionDescents.
                    var trainingDescents = descensesFires
                        .Select(x =>
                            new
                            {
                                Value = (
                                    x.SvedPerelet != null ?
                                    x.SvedPerelet
                                    .Where(y =>
                                        y.ResultId == Decimal.One
                                        && y.Date.Date >= reportDateBegin.Date
                                        && y.Date.Date <= reportDateEnd.Date
                                        && y.IsTraining)
                                    .Select(y =>
                                        y.RowNumber)
                                    .FirstOrDefault() : 0).Wrap()
                            })
                        .Sum(x => x.Value);

                    // The column names set here must exist in ReportDataTable and match the
                    // DataForm18Avia properties.
                    reportRow.SetField("AloName", aloCycle.ALONameSmall);
                    reportRow.SetField("OperatingFiresFromLastMonthCount", operatingFiresFromLastMonth.Count);
                    reportRow.SetField("NewFiresCurrentMonthCount", newFiresCurrentMonth.Count);
                    reportRow.SetField("ForestAreaInMonth", forestAreaInMonth);
                    reportRow.SetField("FoundByAircraftCount", foundByAircraftCount);
                    reportRow.SetField("FoundByAircraftAreaTotal", foundByAircraftAreaTotal);
                    reportRow.SetField("LiquidInMonthCount", liquidInMonthCount);
                    reportRow.SetField("LiquidInMonthForestArea", liquidInMonthForestArea);
                    reportRow.SetField("LiquidInMonthByAircraftCount", liquidInMonthByAircraftCount);
                    reportRow.SetField("LiquidInMonthByAircraftArea", liquidInMonthByAircraftArea);
                    reportRow.SetField("LiquidInMonthByAircraftOnlyCount", liquidInMonthByAircraftOnlyCount);
                    reportRow.SetField("LiquidInMonthByAircraftOnlyArea", liquidInMonthByAircraftOnlyArea);
                    reportRow.SetField("FiresForNextMonthCount", firesForNextMonthCount);
                    reportRow.SetField("FiresForNextForestArea", firesForNextForestArea);
                    reportRow.SetField("ProductionJumps", productionJumps);
                    reportRow.SetField("TrainingJumps", trainingJumps);
                    reportRow.SetField("ProductionDescents", productionDescents);
                    reportRow.SetField("TrainingDescents", trainingDescents);

                    // A group's row is kept when it has at least one new fire or one fire found by
                    // aircraft; otherwise the filled row is dropped, even if it has liquidated or
                    // carried-over values.
                    if (newFiresCurrentMonth.Count != 0 || foundByAircraftCount != 0)
                        ReportDataTable.Rows.Add(reportRow);
                }

            }

            // The ALO list is published under the "aloList" key only when a parameter collection
            // exists.
            if (ReportParams != null)
            {
                ReportParams["aloList"] = aloList;
            }
        }

        #endregion

        /// <summary>
        /// Строка формы 18 (авиа)
        /// </summary>
        public class DataForm18Avia
        {
            /// <summary>
            /// Describes one report row: counts are int, areas and the jump and descent totals are
            /// decimal. Its names match the columns GenerateReport fills, plus TitleElement and
            /// OrderElement, which GenerateReport does not set.
            /// </summary>
            public decimal PrinadCode { get; set; }

            public string PrinadName { get; set; }

            public string TitleElement { get; set; }

            public int OrderElement { get; set; }

            public string AloName { get; set; }

            public int OperatingFiresFromLastMonthCount { get; set; }

            public int NewFiresCurrentMonthCount { get; set; }

            public decimal ForestAreaInMonth { get; set; }

            public int FoundByAircraftCount { get; set; }

            public decimal FoundByAircraftAreaTotal { get; set; }

            public int LiquidInMonthCount { get; set; }

            public decimal LiquidInMonthForestArea { get; set; }

            public int LiquidInMonthByAircraftCount { get; set; }

            public decimal LiquidInMonthByAircraftArea { get; set; }

            public int LiquidInMonthByAircraftOnlyCount { get; set; }

            public decimal LiquidInMonthByAircraftOnlyArea { get; set; }

            public int FiresForNextMonthCount { get; set; }

            public decimal FiresForNextForestArea { get; set; }

            public decimal ProductionJumps { get; set; }

            public decimal TrainingJumps { get; set; }

            public decimal ProductionDescents { get; set; }

            public decimal TrainingDescents { get; set; }
        }
    }
} 
