/*
 * Builds a daily summary of fire-fighting forces and equipment for ReportDate and renders one
 * report file per region. GenerateReport loads the day's fires and keeps those still being fought
 * or extinguished, not excluded by the ignore flag and of local class. It groups them by region
 * and, for each region, fills named template variables in the shared ReportDocument before
 * rendering it, so each region's values overwrite the previous region's. The figures come from
 * GetPeopleCount (staff posts on work records from the day before a date) and GetResourceCount
 * (equipment units from records before a date, converted by a divide-by-six rule), and both only
 * look at fires whose region border maps to FireBorderTerrId. AddReportRow computes the same kind
 * of figures into a dynamic spreadsheet writer, one row per territory, and styles each row with
 * SetStyleToRow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Torsalin.Common;
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    public sealed partial class FiresSummaryKurganReportTask : MessageDrivenBaseReport
    {
        public FiresSummaryKurganReportTask()
        {
        }

        /// <summary>
        /// Renders once per non-null region code among the matching fires, so a date with no
        /// matching fires produces no file at all.
        /// </summary>
        public override void GenerateReport()
        {
            IList<Fires> fires;
            var e = new YasenEntities();
            // The using block scopes the PerfLogger to the fetch alone, so whatever it measures
            // excludes the report assembly below.
            using (new PerfLogger("YasenEntities", this))
            {
                fires = e.GetFiresOnDateSummaryKurgan(ReportDate);
            }

            // All three conditions must hold: the status's row rule mask has the
            // ProcessOrExtinguish bit set, the FilterFromBilling bit is clear in
            // fs_IgnoredInStatus, and either there is no quenching record or its
            // IsFireQuenchingDateNWorkEnd flag is not 1. ToArray materialises the result once, so
            // the later filters do not re-run this query.
            var processOrExtinguish = fires
                .Where(w =>
                    ((w.FireFightingStatus.SummaryReportRowRuleSwitch & (int) Enums.FireStatusSummaryReportRow.ProcessOrExtinguish) != 0) &&
                    ((w.fs_IgnoredInStatus & (int)Enums.RnkSituationFilter.FilterFromBilling) == 0) && 
                    ((w.FireQuenching == null) || (w.FireQuenching.IsFireQuenchingDateNWorkEnd != 1))
                    ).ToArray();

            var localFire =
                processOrExtinguish.Where(w => w.FireClass.Code == (int)Enums.FireClass.FireClassLocal).ToArray();
            // Groups are ordered by RegionCode so files render in ascending code order; fires with
            // a null RegionCode form a group that sorts first and is skipped below.
            var groupRegionFires = localFire.GroupBy(w => w.RegionCode).OrderBy(o => o.Key);

            foreach (var regionGroup in groupRegionFires)
            {
                if (regionGroup.Key == null)
                    continue;
                // The region name and code are read from the first fire's RNK, which relies on
                // every fire in the group referencing the same RNK record.
                var region = regionGroup.First().RNK;
                ReportDocument.VariableByName("name_organ").Content = region.NameRNK;

                // This re-filters localFire by region.Code instead of using the group directly, so
                // it matches the group only while RNK.Code equals RegionCode.
                var regionFires = localFire.Where(w => w.RegionCode == region.Code).ToList();

                // The list after the type code is the includeResourceCodes parameter, so only
                // technic records whose special resource code is TrippedWaterBearingModule count.
                // Throughout the loop each pair writes the first figure to the higher-numbered
                // variable and the second to the one below it, e.g. Val10 then Val9.
                var aviaTrippedWaterCount = GetResourceCount(regionFires, ReportDate, ReportConstants.Avia, new List<int> { ReportConstants.TrippedWaterBearingModule }); 
                ReportDocument.VariableByName("Val10").Content = aviaTrippedWaterCount.ToString();
                // The second list binds to excludeResourceCodes; a record passes only if its
                // resource code is in the include list and not in the exclude list.
                var aviatrippedWaterCountFinished = GetResourceCount(regionFires, ReportDate, ReportConstants.Avia, new List<int> { ReportConstants.TrippedWaterBearingModule }, new List<int> { ReportConstants.AfterMeasureCode });
                ReportDocument.VariableByName("Val9").Content = aviatrippedWaterCountFinished.ToString();

                // GetPeopleCount's third argument is the work-type code; with no formation code it
                // sums posts across every formation of that type.
                var aeroFlight = GetPeopleCount(regionFires, ReportDate, ReportConstants.Avia);
                ReportDocument.VariableByName("Val12").Content = aeroFlight.ToString();
                var aeroFlightAfter = GetPeopleCount(regionFires, ReportDate, ReportConstants.Avia, ReportConstants.AfterMeasureCode);
                ReportDocument.VariableByName("Val11").Content = aeroFlightAfter.ToString();
                var aircraftPatrol = GetPeopleCount(regionFires, ReportDate, ReportConstants.Avia, ReportConstants.AviaPatrolCode);
                ReportDocument.VariableByName("Val14").Content = aircraftPatrol.ToString();
                var aircraftPatrolAfter = GetPeopleCount(regionFires, ReportDate, ReportConstants.Avia, ReportConstants.AviaPatrolCode);
                ReportDocument.VariableByName("Val13").Content = aircraftPatrolAfter.ToString();

                var kshm = GetPeopleCount(regionFires, ReportDate, ReportConstants.Kshm);
                ReportDocument.VariableByName("Val16").Content = kshm.ToString();
                var kshmAfter = GetPeopleCount(regionFires, ReportDate, ReportConstants.Kshm, ReportConstants.AfterMeasureCode);
                ReportDocument.VariableByName("Val15").Content = kshmAfter.ToString();
                var personPatrol = GetPeopleCount(regionFires, ReportDate, ReportConstants.Kshm, ReportConstants.PersonPatrolCode);
                ReportDocument.VariableByName("Val18").Content = personPatrol.ToString();
                var personPatrolAfter = GetPeopleCount(regionFires, ReportDate, ReportConstants.Kshm, ReportConstants.PersonPatrolCode);
                ReportDocument.VariableByName("Val17").Content = personPatrolAfter.ToString();

                var moduleWater = GetPeopleCount(regionFires, ReportDate, ReportConstants.Kshm, ReportConstants.WaterModuleCode);
                ReportDocument.VariableByName("Val20").Content = moduleWater.ToString();
                var moduleWaterAfter = GetPeopleCount(regionFires, ReportDate, ReportConstants.Kshm, ReportConstants.WaterModuleCode);
                ReportDocument.VariableByName("Val19").Content = moduleWaterAfter.ToString();

                var transportTractor = GetPeopleCount(regionFires, ReportDate, ReportConstants.Kshm, ReportConstants.TransportTractorCode);
                ReportDocument.VariableByName("Val22").Content = transportTractor.ToString();
                var transportTractorAfter = GetPeopleCount(regionFires, ReportDate, ReportConstants.Kshm, ReportConstants.TransportTractorCode);
                ReportDocument.VariableByName("Val21").Content = transportTractorAfter.ToString();

                var rescuerFiges = GetPeopleCount(regionFires, ReportDate, ReportConstants.FireCommand);
                ReportDocument.VariableByName("Val24").Content = rescuerFiges.ToString();
                var rescuerFigesAfter = GetPeopleCount(regionFires, ReportDate, ReportConstants.FireCommand, ReportConstants.AfterMeasureCode);
                ReportDocument.VariableByName("Val23").Content = rescuerFigesAfter.ToString();
                var speedLabs = GetPeopleCount(regionFires, ReportDate, ReportConstants.FireCommand, ReportConstants.SpeedLaboratoryCode);
                ReportDocument.VariableByName("Val26").Content = speedLabs.ToString();
                var speedLabsAfter = GetPeopleCount(regionFires, ReportDate, ReportConstants.FireCommand, ReportConstants.SpeedLaboratoryCode);
                ReportDocument.VariableByName("Val25").Content = speedLabsAfter.ToString();

                // Val8 adds the fire command, speed laboratory, Kshm and water module figures; the
                // two aviation figures are then added for name_kol. Example: 3 + 1 + 4 + 2 gives
                // 10 in Val8, and with aircraftPatrol 2 and aeroFlight 5 name_kol becomes 17.
                var count = rescuerFiges + speedLabs + kshm + moduleWater;
                ReportDocument.VariableByName("Val8").Content = count.ToString();
                var countAfter = rescuerFigesAfter + speedLabsAfter + kshmAfter + moduleWaterAfter;
                ReportDocument.VariableByName("Val7").Content = countAfter.ToString();
                var total = count + aircraftPatrol + aeroFlight;
                ReportDocument.VariableByName("name_kol").Content = total.ToString();
                var totalAfter = countAfter + aircraftPatrolAfter + aeroFlightAfter;
                ReportDocument.VariableByName("ears2062_kol").Content = totalAfter.ToString();


                // Equipment is broken down by formation codes 1 to 5 for the Avia technic tip;
                // null include and exclude lists leave resource codes unrestricted, and each pair
                // writes an unfiltered count and an exclude-filtered count.
                var lesn = GetResourceCount(regionFires, ReportDate, ReportConstants.Avia, null, null, 1);
                ReportDocument.VariableByName("Val28").Content = lesn.ToString();
                var lesnAfter = GetResourceCount(regionFires, ReportDate, ReportConstants.Avia, null, new List<int> { 5 }, 1);
                ReportDocument.VariableByName("Val27").Content = lesnAfter.ToString();
                var service = GetResourceCount(regionFires, ReportDate, ReportConstants.Avia, null, null, 2);
                ReportDocument.VariableByName("Val30").Content = service.ToString();
                var serviceAfter = GetResourceCount(regionFires, ReportDate, ReportConstants.Avia, null, new List<int> { ReportConstants.AfterMeasureCode }, 2);
                ReportDocument.VariableByName("Val29").Content = serviceAfter.ToString();
                var avia = GetResourceCount(regionFires, ReportDate, ReportConstants.Avia, null, null, 3);
                ReportDocument.VariableByName("Val2").Content = avia.ToString();
                var aviaAfter = GetResourceCount(regionFires, ReportDate, ReportConstants.Avia, null, new List<int> { ReportConstants.AfterMeasureCode }, 3);
                ReportDocument.VariableByName("Val1").Content = aviaAfter.ToString();
                var parashute = GetResourceCount(regionFires, ReportDate, ReportConstants.Avia, null, null, 4);
                ReportDocument.VariableByName("Val4").Content = parashute.ToString();
                var parashuteAfter = GetResourceCount(regionFires, ReportDate, ReportConstants.Avia, null, new List<int> { ReportConstants.AfterMeasureCode }, 4);
                ReportDocument.VariableByName("Val3").Content = parashuteAfter.ToString();
                var controlPoint = GetResourceCount(regionFires, ReportDate, ReportConstants.Avia, null, null, 5);
                ReportDocument.VariableByName("Val6").Content = controlPoint.ToString();
                var controlPointAfter = GetResourceCount(regionFires, ReportDate, ReportConstants.Avia, null, new List<int> { ReportConstants.AfterMeasureCode }, 5);
                ReportDocument.VariableByName("Val5").Content = controlPointAfter.ToString();
                // Vsego3 and Vsego4 sum the five formation counts, so records whose formation code
                // is outside 1 to 5 appear in none of them.
                var aircraftTotal = lesn + service + avia + parashute + controlPoint;
                ReportDocument.VariableByName("Vsego3").Content = aircraftTotal.ToString();
                var aircraftTotalAfter = lesnAfter + serviceAfter + aviaAfter + parashuteAfter + controlPointAfter;
                ReportDocument.VariableByName("Vsego4").Content = aircraftTotalAfter.ToString();

                // The same five-formation breakdown for the Kshm tip goes to named through named9,
                // with even suffixes for unfiltered counts and odd ones for the exclude-filtered
                // counts; named14 and named13 hold their totals.
                var hql = GetResourceCount(regionFires, ReportDate, ReportConstants.Kshm, null, null, 1);
                ReportDocument.VariableByName("named").Content = hql.ToString();
                var hqlAfter = GetResourceCount(regionFires, ReportDate, ReportConstants.Kshm, null, new List<int> { ReportConstants.AfterMeasureCode }, 1);
                ReportDocument.VariableByName("named1").Content = hqlAfter.ToString();
                var ag = GetResourceCount(regionFires, ReportDate, ReportConstants.Kshm, null, null, 2);
                ReportDocument.VariableByName("named2").Content = ag.ToString();
                var agAfter = GetResourceCount(regionFires, ReportDate, ReportConstants.Kshm, null, new List<int> { ReportConstants.AfterMeasureCode }, 2);
                ReportDocument.VariableByName("named3").Content = agAfter.ToString();
                var tm = GetResourceCount(regionFires, ReportDate, ReportConstants.Kshm, null, null, 3);
                ReportDocument.VariableByName("named4").Content = tm.ToString();
                var tmAfter = GetResourceCount(regionFires, ReportDate, ReportConstants.Kshm, null, new List<int> { ReportConstants.AfterMeasureCode }, 3);
                ReportDocument.VariableByName("named5").Content = tmAfter.ToString();
                var tsn = GetResourceCount(regionFires, ReportDate, ReportConstants.Kshm, null, null, 4);
                ReportDocument.VariableByName("named6").Content = tsn.ToString();
                var tsnAfter = GetResourceCount(regionFires, ReportDate, ReportConstants.Kshm, null, new List<int> { ReportConstants.AfterMeasureCode }, 4);
                ReportDocument.VariableByName("named7").Content = tsnAfter.ToString();
                var rto = GetResourceCount(regionFires, ReportDate, ReportConstants.Kshm, null, null, 5);
                ReportDocument.VariableByName("named8").Content = rto.ToString();
                var rtoAfter = GetResourceCount(regionFires, ReportDate, ReportConstants.Kshm, null, new List<int> { ReportConstants.AfterMeasureCode }, 5);
                ReportDocument.VariableByName("named9").Content = rtoAfter.ToString();
                var kshmTotal = hql + ag + tm + tsn + rto;
                ReportDocument.VariableByName("named14").Content = kshmTotal.ToString();
                var kshmTotalAfter = hqlAfter + agAfter + tmAfter + tsnAfter + rtoAfter;
                ReportDocument.VariableByName("named13").Content = kshmTotalAfter.ToString();

                // Renders with the current region's values; it must stay last in the loop body,
                // because the next iteration overwrites the same variables.
                ReportDocument.RenderToFile();
            }
        }


        /// <summary>
        /// Fills one spreadsheet row per distinct territory, starting at rowNumber and moving two
        /// rows down per territory. The counts are computed on the full fire list, because the
        /// helpers filter by FireBorderTerrId themselves; only ndr and mo depend on terId. ew is
        /// dynamic, so member names such as pr_tn or af_s are resolved at run time and a misspelled
        /// name fails only when its line executes.
        /// </summary>
        private static void AddReportRow(dynamic ew, int rowNumber, IList<Fires> fires, DateTime date)
        {
            // Fires whose border code maps to no territory are collected under Guid.Empty; for
            // that entry the comparisons below compare a null mapping with Guid.Empty, which is
            // false, so ndr sums to 0 and mo stays unset.
            var terList = fires.Select(w => RegionBordersMapper.GetIdByBorderCode(w.GetRegion().BorderCode) ?? Guid.Empty).Distinct();
            foreach (var terId in terList)
            {
                // finishDate is one day before date, so resource counts take technic records dated
                // before that day and people counts take records from the day before finishDate.
                // For example, with date the 10th, that means technic records before the 9th and
                // people records on the 8th.
                var finishDate = date.AddDays(-1);
                // The row is fetched once per territory, and every assignment below writes to this
                // row object.
                var regionRow = ew.Data.GetByRow(rowNumber);
                // ndr is the total Square of the fires in this territory whose fire-fighting
                // status code is 6.
                regionRow.ndr = fires.Where(w => RegionBordersMapper.GetIdByBorderCode(w.GetRegion().BorderCode) == terId && w.FireFightingStatus.Code == 6)
                    .Sum(s => s.Square);
                //регион
                if (fires.Any(w => RegionBordersMapper.GetIdByBorderCode(w.GetRegion().BorderCode) == terId))
                    regionRow.mo = "0" + terId;
                //Состав сил и средств авиации
                regionRow.pr_tn.avia_tn1 = GetResourceCount(fires, finishDate, ReportConstants.Avia, new List<int> { ReportConstants.TrippedWaterBearingModule });
                regionRow.af_tn1 = GetResourceCount(fires, finishDate, ReportConstants.Avia, new List<int> { ReportConstants.TrippedWaterBearingModule }, new List<int> { ReportConstants.AfterMeasureCode });

                // The named argument skips both resource lists, so only the Avia tip and formation
                // 1 restrict this count.
                regionRow.pr_tn.il20 = GetResourceCount(fires, finishDate, ReportConstants.Avia, fireFightingFormationCode: 1);
                regionRow.af_tn.il20 =
                    GetResourceCount(fires, finishDate, ReportConstants.Avia, fireFightingFormationCode: 1,
                        includeResourceCodes: new List<int> { 5 });
                regionRow.pr_tn.ka32 = GetResourceCount(fires, finishDate, ReportConstants.Avia, fireFightingFormationCode: 2);
                regionRow.af_tn.ka32 = GetResourceCount(fires, finishDate, ReportConstants.Avia, new List<int> { ReportConstants.AfterMeasureCode },
                    fireFightingFormationCode: 2);
                regionRow.pr_tn.an2 = GetResourceCount(fires, finishDate, ReportConstants.Avia, fireFightingFormationCode: 3);
                regionRow.af_tn.an2 = GetResourceCount(fires, finishDate, ReportConstants.Avia, new List<int> { ReportConstants.AfterMeasureCode },
                    fireFightingFormationCode: 3);
                regionRow.pr_tn.an2p = GetResourceCount(fires, finishDate, ReportConstants.Avia, fireFightingFormationCode: 4);
                regionRow.af_tn.an2p = GetResourceCount(fires, finishDate, ReportConstants.Avia, new List<int> { ReportConstants.AfterMeasureCode },
                    fireFightingFormationCode: 4);
                regionRow.pr_tn.ka26 = GetResourceCount(fires, finishDate, ReportConstants.Avia, fireFightingFormationCode: 5);
                regionRow.af_tn.ka26 = GetResourceCount(fires, finishDate, ReportConstants.Avia, new List<int> { ReportConstants.AfterMeasureCode },
                    fireFightingFormationCode: 5);
                // pr3 and af3 total the five aircraft figures by reading them back from regionRow,
                // so the assignments above must run first.
                regionRow.pr3 = regionRow.pr_tn.il20 + regionRow.pr_tn.ka32 + regionRow.pr_tn.an2 + regionRow.pr_tn.an2p + regionRow.pr_tn.ka26;
                regionRow.af3 = regionRow.af_tn.il20 + regionRow.af_tn.ka32 + regionRow.af_tn.an2 + regionRow.af_tn.an2p + regionRow.af_tn.ka26;

                //Авиаперелеты
                regionRow.pr_el.avia =
                    GetPeopleCount(fires, finishDate, ReportConstants.Avia);
                regionRow.af_el.avia = GetPeopleCount(fires, finishDate, ReportConstants.Avia, ReportConstants.AfterMeasureCode);
                regionRow.pr_el.avia_pat =
                    GetPeopleCount(fires, finishDate, ReportConstants.Avia, ReportConstants.AviaPatrolCode);
                regionRow.af_el.avia_pat =
                    GetPeopleCount(fires, finishDate, ReportConstants.Avia, ReportConstants.AviaPatrolCode);
                // pr4 and af4 sum the two flight figures just set.
                regionRow.pr4 = regionRow.pr_el.avia + regionRow.pr_el.avia_pat;
                regionRow.af4 = regionRow.af_el.avia + regionRow.af_el.avia_pat;

                //МВЧ
                regionRow.pr_s.shm2 = GetPeopleCount(fires, finishDate, ReportConstants.Kshm);
                regionRow.af_s.shm2 = GetPeopleCount(fires, finishDate, ReportConstants.Kshm, ReportConstants.AfterMeasureCode);
                regionRow.pr_s.shm2_pat = GetPeopleCount(fires, finishDate, ReportConstants.Kshm, ReportConstants.PersonPatrolCode);
                regionRow.af_s.shm2_pat =
                    GetPeopleCount(fires, finishDate, ReportConstants.Kshm, ReportConstants.PersonPatrolCode);
                regionRow.pr_s.shm2_mod = GetPeopleCount(fires, finishDate, ReportConstants.Kshm, ReportConstants.WaterModuleCode);
                regionRow.af_s.shm2_mod =
                    GetPeopleCount(fires, finishDate, ReportConstants.Kshm, ReportConstants.WaterModuleCode);
                regionRow.pr_s.shm2_tr = GetPeopleCount(fires, finishDate, ReportConstants.Kshm, ReportConstants.TransportTractorCode);
                regionRow.af_s.shm2_tr = GetPeopleCount(fires, finishDate, ReportConstants.Kshm, ReportConstants.TransportTractorCode);
                // pr5 and af5 sum the four Kshm people figures.
                regionRow.pr5 = regionRow.pr_s.shm2 + regionRow.pr_s.shm2_pat + regionRow.pr_s.shm2_mod + regionRow.pr_s.shm2_tr;
                regionRow.af5 = regionRow.af_s.shm2 + regionRow.af_s.shm2_pat + regionRow.af_s.shm2_mod + regionRow.af_s.shm2_tr;

                regionRow.pr_s.fc = GetPeopleCount(fires, finishDate, ReportConstants.FireCommand);
                regionRow.af_s.fc = GetPeopleCount(fires, finishDate, ReportConstants.FireCommand,
                    ReportConstants.AfterMeasureCode);
                regionRow.pr_s.speedlab = GetPeopleCount(fires, finishDate, ReportConstants.FireCommand,
                    fireFightingFormationCode: ReportConstants.SpeedLaboratoryCode);
                regionRow.af_s.speedlab = GetPeopleCount(fires, finishDate, ReportConstants.FireCommand,
                    ReportConstants.SpeedLaboratoryCode);
                // pr6 and af6 add the speed laboratory and fire command people.
                regionRow.pr6 = regionRow.pr_s.speedlab + regionRow.pr_s.fc;
                regionRow.af6 = regionRow.af_s.speedlab + regionRow.af_s.fc;

                // The ground subtotal combines the Kshm group with the fire command group.
                regionRow.pr2 = regionRow.pr5 + regionRow.pr6;
                regionRow.af2 = regionRow.af5 + regionRow.af6;

                // The grand total adds the ground, aircraft and flight subtotals, so each must be
                // set beforehand. Example: pr5 4 and pr6 3 give pr2 7; with pr3 2 and pr4 5, pr7
                // is 14.
                regionRow.pr7 = regionRow.pr2 + regionRow.pr3 + regionRow.pr4;
                regionRow.af7 = regionRow.af2 + regionRow.af3 + regionRow.af4;

                SetStyleToRow(ew, rowNumber, DefaultStyleId);
                // Column B is absent from the list and gets no sum. Every listed column is summed
                // over the fixed rows 13 to 24 regardless of rowNumber, and this is repeated for
                // each territory.
                const string columns = "A,C,D,E,F,G,H,I,J,K,L,M,N,O,P,Q,R,S,T,U,V,W,X,Y,Z,AA";
                const int fromRow = 13;
                const int toRow = 24;
                foreach (var columnName in columns.Split(','))
                    ew.Sum(ew.Range($"{columnName}{fromRow}", $"{columnName}{toRow}"), false);
                // Only the local copy changes; the next territory lands two rows lower, and the
                // caller's row number is not updated.
                rowNumber = rowNumber + 2;
            }
        }
        /// <summary>
        /// Counts equipment units on fires in the FireBorderTerrId territory by summing a per-fire
        /// figure. A null argument switches its filter off, and the per-fire figure depends on
        /// which of three rules the fire's matching records fall under.
        /// </summary>
        private static int GetResourceCount(IList<Fires> fires, DateTime finishDate, int? tipCode, List<int> includeResourceCodes = null, List<int> excludeResourceCodes = null, int? fireFightingFormationCode = null)
        {
            return fires.Where(w => w.GetRegion().BorderCode != null && RegionBordersMapper.GetIdByBorderCode(w.GetRegion().BorderCode) == FireBorderTerrId)
                .Select(s =>
                {
                    // A technic record counts only if it has no OKATO and is dated before
                    // finishDate's day, with no lower bound, so all earlier days accumulate. It
                    // must also have work type code 2, match the tip and formation codes when
                    // given, and have a resource code in the include list when one is given.
                    // Records with no special resource pass the exclude test but fail any include
                    // test.
                    var techWork = s.TechnicWork.Where(w => w.OKATO == null && w.WorkDate < finishDate.Date && w.TechnicWorkType.Code == 2
                                                   && (excludeResourceCodes == null || (w.SpecialResources == null) || !excludeResourceCodes.Contains(w.SpecialResources.Code))
                                                   && (tipCode == null || w.TechnicWorkTip.Code == tipCode)
                                                   && (fireFightingFormationCode == null || (w.FireFightingFormations != null && w.FireFightingFormations.Code == fireFightingFormationCode))
                                                   && (includeResourceCodes == null
                                                       || (w.SpecialResources != null && includeResourceCodes.Contains(w.SpecialResources.Code)))).ToList();
                    if (techWork.Count == 0)
                        return 0;
                    // When every record is flagged IsCalculateSix == 1, records are grouped by
                    // resource code and each group adds its record count, capped at
                    // Quantity24Hours / 6 in integer division. Example: Quantity24Hours 18 gives a
                    // cap of 3, so 5 records count 3 and 2 records count 2. Below 6 the cap is 0,
                    // so that group counts 0.
                    if (techWork.All(w => w.IsCalculateSix == 1))
                        return techWork.GroupBy(g => g.SpecialResources.Code).Select(ss => ss.Count() > (ss.First().SpecialResources.Quantity24Hours / 6) ? ss.First().SpecialResources.Quantity24Hours / 6 : ss.Count()).Sum();

                    // A single record flagged 0 uses decimal ceiling division: Quantity24Hours 8
                    // gives 8 / 6 = 1.33, rounded up to 2.
                    if (techWork.Count == 1 && techWork.First().IsCalculateSix == 0)
                        return
                            (int)
                            Math.Ceiling((decimal)techWork
                                .Sum(t => t.SpecialResources.Quantity24Hours) / 6);

                    // Any other case, such as several records or a flag other than 0 or 1, adds
                    // Quantity24Hours / 6 times Quantity per record, dividing in integers first,
                    // and a product of 0 is raised to 1. Example: 8 with Quantity 3 gives 1 × 3 =
                    // 3, while 4 with Quantity 3 gives 0, counted as 1.
                    return techWork.Select(ss => ss.SpecialResources.Quantity24Hours / 6 * ss.Quantity == 0 ? 1 : ss.SpecialResources.Quantity24Hours / 6 * ss.Quantity).Sum();
                }).Sum();
        }
        /// <summary>
        /// Sums PostCount over the people work records of fires in the FireBorderTerrId territory.
        /// Only records with no OKATO that fall within the calendar day before date count: for a
        /// date of the 10th at 15:00, the window runs from the 9th at 00:00 up to but excluding the
        /// 10th at 00:00. Null tip or formation codes switch those filters off.
        /// </summary>
        private static int GetPeopleCount(IList<Fires> fires, DateTime date, int? tipCode = null, int? fireFightingFormationCode = null)
        {
            return fires.Where(w => w.GetRegion().BorderCode != null && RegionBordersMapper.GetIdByBorderCode(w.GetRegion().BorderCode) == FireBorderTerrId)
                .Select(s => s.PeopleWork.Where(w => w.OKATO == null && w.WorkDate >= date.AddDays(-1).Date && w.WorkDate < date.Date
                                                     && (tipCode == null || w.PeopleWorkType.Code == tipCode)
                                                     && (fireFightingFormationCode == null || w.FireFightingFormations.Code == fireFightingFormationCode)).Select(ss => ss.PostCount).Sum())
                .Sum();
        }

        /// <summary>
        /// Gives columns A to AA of one row a uniform look: a white solid fill, Arial size 8, thin
        /// black borders on every side, and centred horizontal and vertical alignment.
        /// </summary>
        private static void SetStyleToRow(dynamic ew, int rowNumber, uint style)
        {
            var statRow = ew.Range("A" + rowNumber, "AA" + rowNumber);
            ew.Fill(statRow, ExcelFillPatternStyle.Solid, ew.Technical.Colors.White);
            ew.Font(statRow, "Arial", 8, true);
            ew.Border(statRow, ExcelBorderLocations.All, ExcelLineStyles.Thin, ew.Technical.Colors.Black);
            ew.Alignment(statRow, ExcelHorizontalAlignment.Center, ExcelVerticalAlignment.Center, false, ExcelOrientation.Horizontal, true);
            // The style id is applied after the direct formatting calls, to statRow.Value rather
            // than to the range object itself.
            ew.CellStyle(statRow.Value, style);
        }

    }
}
