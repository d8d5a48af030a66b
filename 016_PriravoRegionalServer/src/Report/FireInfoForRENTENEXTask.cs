/*
 * Builds a forest-fire summary report for one territory up to a report date. It takes the fires
 * that started in the report month, groups them by forestry unit, and fetches three more fire
 * lists per unit from ForestFires. It reduces these lists to per-unit rows and overall totals in
 * an anonymous data object. That object feeds a Stimulsoft report, either the built-in Forestr
 * template or a scripted one looked up in Reports. The rendered report is zipped into a memory
 * stream and stored in MessageResult. The territory ID and report date read at the start drive
 * every filter, and GetLossRatio picks the unit named in worse2.
 */
using Data.Gis.Model;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Data.GalnoLin.Model.Old;
using Torsalin.Server.Management;
using Torsalin.Server.Services.Reporting;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cmdbts = Data.Common.Model.TimeSlice.CmdbTimeSlice;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// A message-driven report task. OwnerGuid, Parameters, XModel, Reports, MessageProvider and
    /// MessageResult are used here but not declared here, so they come from the base class or the
    /// surrounding scope.
    /// </summary>
    internal class FireInfoForRENTENEXTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Runs in a fixed order: start the timer, resolve the territory and date, build the lazy
        /// fires query, compute data, render and zip the report, then publish the stream. Nothing
        /// is returned; the output leaves only through MessageResult.ReportResults.
        /// </summary>
        public override void GenerateReport()
        {
            // Measures the time reported as GenerationTime; it is stopped right after the fires
            // query is built.
            braveno.MinuteTimer Timer = new braveno.MinuteTimer();
            // The owner GUID is the territory every list is filtered on through Leshoz.Rnk.Ter. It
            // is also compared with a fixed territory ID that switches the query to the
            // GetUnauthorized and GetAuthorized calls with null month and year.
            Guid terIdParam = OwnerGuid;
            // The contact is looked up by the same owner GUID; only its Reestr value is used, as
            // districtId in the SelectByRange calls.
            var district = ContactManager.selContact(OwnerGuid);
            // The property is read by reflection because the contact's static type is not used. If
            // Reestr holds a Guid it is taken; any other value gives Guid.Empty. If the type has
            // no Reestr property, GetProperty returns null and GetValue throws.
            Guid districtId = district.GetType().GetProperty("Reestr").GetValue(district) is Guid ?
                        (Guid)district.GetType().GetProperty("Reestr").GetValue(district) : new Guid();

            // Stamps the model with the current time before generation; XModel is passed as
            // parameters to the scripted generator below.
            XModel.journalCurrentDate = DateTime.Now;

            // The query starts from the Fires entities of this model. Each list it builds,
            // including the sums, goes through one filter, and && binds tighter than ||. A fire
            // passes if BurningToFireType is null, or if it is 1 and Prinad is ToLeshoz, or if it
            // is 1 with Prinad ToLesnichestvo and the unit's OffsetUtc above 6, or if it is 2 with
            // Prinad ToLesnichestvo and OffsetUtc below 7. For example, a type-1 ToLesnichestvo
            // fire counts at offset 7 but not at 6; a type-2 one counts at 6 but not at 7.
            var x_model = YasenTimeModel.Current;

            // The parameter at CmdbTSIndex must be a CmdbTimeSlice, or the cast throws. Its
            // CurrentDate sets the month, year and day limit of the query and its year ranges. It
            // also decides the unauthorised list outside the fixed territory. With day 10, only
            // unauthorised fires that started on day 10 and not in hour 23 are kept. With day 20,
            // the whole month list from GetUnauthorized is kept.
            DateTime date = ((Cmdbts)Parameters[(int)CommonConstants.CmdbTSIndex]).CurrentDate;
            // The constant is only the dividend for data.Yjoar; the report receives the per-fire
            // share, never this total.
            decimal Yjoar = 475500;

            // The query is lazy and is never turned into a list. Every Sum, Any, Max and OrderBy
            // over fires below enumerates it again, and each time that repeats all three
            // ForestFires calls for every group. Only fires that started in the report month on or
            // before the report day are taken. AsEnumerable makes the grouping and everything
            // after it run in memory. Groups are keyed by Rnk and Leshoz, so each forestry unit
            // gives one row.
            var fires = x_model.GetEntities<Data.Galretia.Model.Old.Fires>().Where(f =>
                f.Leshoz.Rnk.Ter == terIdParam &&
                f.DateTimeStart.Value.Month == date.Month &&
                f.DateTimeStart.Value.Year == date.Year &&
                f.DateTimeStart.Value.Day <= date.Day).AsEnumerable()
                .GroupBy(f => new
                {
                    Rnk = f.Leshoz.Rnk,
                    Leshoz = f.Leshoz
                })
                .Select(s => new
                {
                    Item1 = s,
                    Item2 = terIdParam == new Guid("4e330b71-c74f-4c71-8b75-6fe68e110b7d") 
                    ? ForestFires.GetUnauthorized(date.Month, date.Year, s.Key.Leshoz.LhzId.Id, null, terIdParam).Where(d => d.Leshoz.Rnk.Ter == terIdParam).ToList()
                    : (
                        date.Day < 15 
                        ? ForestFires.GetUnauthorized(date.Month, date.Year, s.Key.Leshoz.LhzId.Id, null, terIdParam).Where(d => d.DateTimeStart.Value.Hour != 23 && d.DateTimeStart.Value.Day == date.Day && d.Leshoz.Rnk.Ter == terIdParam).ToList()
                        : ForestFires.GetUnauthorized(date.Month, date.Year, s.Key.Leshoz.LhzId.Id, null, terIdParam).Where(d => d.Leshoz.Rnk.Ter == terIdParam).ToList())
                }
                ).Select(n => new
                {
                    Item1 = n,
                    Item2 = terIdParam == new Guid("4e330b71-c74f-4c71-8b75-6fe68e110b7d") ? ForestFires.GetUnauthorized(null, null, n.Item1.Key.Leshoz.LhzId.Id, null, terIdParam).Where(d => d.Leshoz.Rnk.Ter == terIdParam).ToList() :
                        ForestFires.SelectByRange(date.Year + "-01-01T00:00:00", date.Year + "-01-01T00:00:00", n.Item1.Key.Leshoz.LhzId.Id, null, districtId, true, terIdParam, null).Where(d => d.Leshoz.Rnk.Ter == terIdParam).ToList()
                }
                ).Select(u => new
                {
                    Item1 = u,
                    Item2 = terIdParam == new Guid("4e330b71-c74f-4c71-8b75-6fe68e110b7d") ? ForestFires.GetAuthorized(null, null, u.Item1.Item1.Key.Leshoz.LhzId.Id, null, terIdParam).Where(d => d.Leshoz.Rnk.Ter == terIdParam).ToList() :
                        ForestFires.SelectByRange(date.Year + "-01-01T23:59:59", date.ToString("yyyy-MM-dd") + "T23:59:59", u.Item1.Item1.Key.Leshoz.LhzId.Id, null, districtId, true, terIdParam, null).Where(d => d.Status == 1 && d.IsSelfDealing == false && d.Leshoz.Rnk.Ter == terIdParam).ToList()
                }
                ).Select(v => new
                {
                    rnk = v.Item1.Item1.Item1.Key.Rnk.Name,
                    district = v.Item1.Item1.Item1.Key.Rnk.Term.Name,
                    LhzId = v.Item1.Item1.Item1.Key.Leshoz,
                    leshozCategory = v.Item1.Item1.Item1.Key.Leshoz.Category + " кат.",
                    groupFires = v.Item1.Item1.Item1.Where(o => o.BurningToFireType is null || o.BurningToFireType == 1 && (
                                        o.Prinad == FireRegistrationState.ToLeshoz ||
                                        (o.Prinad == FireRegistrationState.ToLesnichestvo) && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc > 6) ||
                                    (o.BurningToFireType is 2 && o.Prinad == FireRegistrationState.ToLesnichestvo && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc < 7)).ToList(),
                    unauthorised = v.Item1.Item1.Item2.Where(d => d.BurningToFireType is null || d.BurningToFireType == 1 && (
                                        d.Prinad == FireRegistrationState.ToLeshoz ||
                                        (d.Prinad == FireRegistrationState.ToLesnichestvo) && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc > 6) ||
                                    (d.BurningToFireType is 2 && d.Prinad == FireRegistrationState.ToLesnichestvo && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc < 7)).ToList(),
                    allYear = v.Item1.Item2.Where(d => d.BurningToFireType is null || d.BurningToFireType == 1 && (
                                        d.Prinad == FireRegistrationState.ToLeshoz ||
                                        (d.Prinad == FireRegistrationState.ToLesnichestvo) && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc > 6) ||
                                    (d.BurningToFireType is 2 && d.Prinad == FireRegistrationState.ToLesnichestvo && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc < 7)).ToList(),
                    lastYear = v.Item2.Where(d => d.BurningToFireType is null || d.BurningToFireType == 1 && (
                                        d.Prinad == FireRegistrationState.ToLeshoz ||
                                        (d.Prinad == FireRegistrationState.ToLesnichestvo) && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc > 6) ||
                                    (d.BurningToFireType is 2 && d.Prinad == FireRegistrationState.ToLesnichestvo && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc < 7)).ToList(),
                    groupTotalSquare = v.Item1.Item1.Item2.Where(d => d.BurningToFireType is null || d.BurningToFireType == 1 && (
                                        d.Prinad == FireRegistrationState.ToLeshoz ||
                                        (d.Prinad == FireRegistrationState.ToLesnichestvo) && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc > 6) ||
                                    (d.BurningToFireType is 2 && d.Prinad == FireRegistrationState.ToLesnichestvo && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc < 7)).Sum(d => d.TotalPlotSquare) ?? 0,
                    groupTotalLoss = v.Item1.Item1.Item2.Where(d => d.BurningToFireType is null || d.BurningToFireType == 1 && (
                                        d.Prinad == FireRegistrationState.ToLeshoz ||
                                        (d.Prinad == FireRegistrationState.ToLesnichestvo) && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc > 6) ||
                                    (d.BurningToFireType is 2 && d.Prinad == FireRegistrationState.ToLesnichestvo && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc < 7)).Sum(d => d.TotalLoss) ?? 0,
                    totalSquare = v.Item1.Item1.Item2.Where(d => d.BurningToFireType is null || d.BurningToFireType == 1 && (
                                        d.Prinad == FireRegistrationState.ToLeshoz ||
                                        (d.Prinad == FireRegistrationState.ToLesnichestvo) && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc > 6) ||
                                    (d.BurningToFireType is 2 && d.Prinad == FireRegistrationState.ToLesnichestvo && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc < 7)).Sum(d => d.TotalPlotSquare) ?? 0,
                    totalLoss = v.Item1.Item1.Item2.Where(d => d.BurningToFireType is null || d.BurningToFireType == 1 && (
                                        d.Prinad == FireRegistrationState.ToLeshoz ||
                                        (d.Prinad == FireRegistrationState.ToLesnichestvo) && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc > 6) ||
                                    (d.BurningToFireType is 2 && d.Prinad == FireRegistrationState.ToLesnichestvo && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc < 7)).Sum(d => d.TotalLoss) ?? 0,
                    groupTitles = v.Item1.Item1.Item2.Where(d => d.BurningToFireType is null || d.BurningToFireType == 1 && (
                                        d.Prinad == FireRegistrationState.ToLeshoz ||
                                        (d.Prinad == FireRegistrationState.ToLesnichestvo) && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc > 6) ||
                                    (d.BurningToFireType is 2 && d.Prinad == FireRegistrationState.ToLesnichestvo && v.Item1.Item1.Item1.Key.Leshoz.Rnk.Term.OffsetUtc < 7)).Count(),
                    titles = v.Item1.Item1.Item2.Count()
                }
                );

            // Because fires is lazy, the time measured here covers setup and query building only.
            // The ForestFires calls run later, when data enumerates fires, so they fall outside
            // GenerationTime.
            Timer.EndTimer();

            // The label text is Russian for the report generation time; it reaches the template
            // through data.GenerationTime.
            string GenerationTime = $"Время генерации отчета: {Timer.DifferenceResult}";

            // Yjoar is split evenly over the filtered unauthorised fires, for example 475500 / 10
            // = 47550, and it is 0 when there are none. loss is burnt area divided by damage, for
            // example 12 / 4 = 3. When damage is 0, the area is divided by 1 instead. loss2 does
            // the same with fire counts and titles. part and part2 become 0.1 when allYear is
            // empty or its total is 0. Rows are ordered by Rnk, then by the category text, so they are not ordered
            // by unit name.
            var data = new
            {
                date = date.Day + "." + date.Month + "." + date.Year + " г.",
                GenerationTime = GenerationTime,
                Yjoar = fires.Sum(d => d.groupTitles) != 0 ? Yjoar / fires.Sum(d => d.groupTitles) : 0,
                leshozs = fires.Select(g => new
                {
                    Rnk = g.rnk,
                    Term = g.district,
                    Leshoz = g.LhzId.Name,
                    LeshozCategory = g.leshozCategory,
                    avia = g.groupFires.Count(f => f.NominalMethod == "Авиация"),
                    pozemn = g.groupFires.Count(f => f.NominalMethod != "Авиация"),
                    dmii = g.unauthorised.Count(),
                    tec = g.groupTitles,
                    tec2 = g.titles,
                    total = g.groupTitles,
                    dmii2 = g.unauthorised.Where(f => f.NominalMethod == "Авиация").Count(),
                    dmii3 = g.unauthorised.Where(f => f.NominalMethod != "Авиация").Count(),
                    DmiiFires = g.unauthorised.Where(f => f.Prinad == FireRegistrationState.Minpriroda).Count().ToString(),
                    DmiiFiresOwn = g.unauthorised.Where(f => f.Prinad == FireRegistrationState.Own).Count().ToString(),
                    DmiiFiresOther = g.unauthorised.Where(f => f.Prinad == FireRegistrationState.Other).Count().ToString(),
                    LeshzFires = g.unauthorised.Where(f => f.Prinad == FireRegistrationState.ToLeshoz).Count().ToString(),
                    FireRescue = g.unauthorised.Where(f => f.Prinad == FireRegistrationState.FireRescue).Count().ToString(),
                    ToLesnichestvo = g.unauthorised.Where(f => f.Prinad == FireRegistrationState.ToLesnichestvo).Count().ToString(),
                    ToLesnichestvoMedtiquette = g.unauthorised.Where(f => f.Medtiquette.HasValue).Count().ToString(),
                    prirodnogo = g.unauthorised.Count(f => f.IsOtherPrirodnoGo == true),
                    techGroup = g.groupTitles + "\n" + g.titles,
                    unauthorZone = g.unauthorised.Where(d => d.UnauthorisedCausesId == new Guid("8E9434B9-1986-474F-9EC3-B13500F4FD97")).Count(),
                    unauthorDeweling = g.unauthorised.Where(d => d.UnauthorisedCausesId == new Guid("8E78EF29-0128-403A-BE51-877C3E975F4E")).Count(),
                    unauthorBonfires = g.unauthorised.Where(d => d.UnauthorisedCausesId == new Guid("F216F338-869A-49EC-82C6-263568724B2D")).Count(),
                    unauthorPires = g.unauthorised.Where(d => d.UnauthorisedCausesId == new Guid("7F9DFBCE-2E43-4EB0-9B82-7F02AB5F8BBD")).Count(),
                    unauthorBurns = g.unauthorised.Where(d => d.UnauthorisedCausesId == new Guid("07A9D636-5017-46FE-A3A1-7F9BF116B25E")).Count(),
                    unauthorFireRelated = g.unauthorised.Where(d => d.UnauthorisedCausesId == new Guid("FC164E91-0DE7-4F3A-94BB-E9BC7D70ADBF")).Count(),
                    unauthorTotal = g.unauthorised.Where
                        (d => d.UnauthorisedCausesId == new Guid("8E9434B9-1986-474F-9EC3-B13500F4FD97") ||
                        d.UnauthorisedCausesId == new Guid("8E78EF29-0128-403A-BE51-877C3E975F4E") ||
                        d.UnauthorisedCausesId == new Guid("F216F338-869A-49EC-82C6-263568724B2D") ||
                        d.UnauthorisedCausesId == new Guid("7F9DFBCE-2E43-4EB0-9B82-7F02AB5F8BBD") ||
                        d.UnauthorisedCausesId == new Guid("07A9D636-5017-46FE-A3A1-7F9BF116B25E") ||
                        d.UnauthorisedCausesId == new Guid("FC164E91-0DE7-4F3A-94BB-E9BC7D70ADBF")).Count(),
                    groupLeshoz = g.LhzId.Name,
                    fireLoss = (double)g.groupFires.Sum(f => f.TotalLoss ?? 0),
                    fireLoss2 = (double)g.titles,
                    planLoss = (double)g.groupFires.Sum(f => f.TotalPlotSquare ?? 0),
                    planLoss2 = (double)g.groupFires.Count(),
                    loss = ((double)g.groupFires.Sum(f => f.TotalLoss ?? 0)) > 0 ? ((double)g.groupFires.Sum(f => f.TotalPlotSquare ?? 0)) / ((double)g.groupFires.Sum(f => f.TotalLoss ?? 0)) : ((double)g.groupFires.Sum(f => f.TotalPlotSquare ?? 0)) / 1,
                    loss2 = ((double)g.titles) > 0 ? ((double)g.groupFires.Count()) / ((double)g.titles) : ((double)g.groupFires.Count()) / 1,
                    total2 = g.totalSquare,
                    total4 = g.totalLoss,
                    part = (g.allYear.Count() > 0 && g.allYear.Sum(f => (int?)f.TotalLoss) != 0) ? ((double)g.totalLoss) / ((double)g.allYear.Sum(f => (int?)f.TotalLoss)) : 0.1,
                    part2 = (g.allYear.Count() > 0 && g.allYear.Sum(f => (int?)f.TotalPlotSquare) != 0) ? ((double)g.totalSquare) / ((double)g.allYear.Sum(f => (int?)f.TotalPlotSquare)) : 0.1,
                    t2 = g.groupTotalSquare,
                    t4 = g.groupTotalLoss
                }).OrderBy(f => f.Rnk).ThenBy(f => f.LeshozCategory),
                total0 = fires.Sum(f => f.allYear.Count()),
                worse = fires.OrderByDescending(m => m.groupTotalLoss).FirstOrDefault() != null ?
                    fires.OrderByDescending(m => m.groupTotalLoss).FirstOrDefault().LhzId.Name : "",
                worse2 = fires.Any() && fires.Max(x => GetLossRatio(x.groupFires)) > 0 ?
                fires.OrderByDescending(x => GetLossRatio(x.groupFires)).First().LhzId.Name : "",
                total = fires.Sum(f => f.groupFires.Count(g => g.NominalMethod == "Авиация")),
                total22 = fires.Sum(f => f.groupFires.Count(g => g.NominalMethod != "Авиация")),
                total3 = fires.Sum(f => f.unauthorised.Count()),
                total4 = fires.Sum(f => f.groupTitles),
                total5 = fires.Sum(f => f.titles),
                total7 = fires.Sum(f => f.unauthorised.Where(g => g.NominalMethod != "Авиация").Count()),
                total6 = fires.Sum(f => f.unauthorised.Where(g => g.NominalMethod == "Авиация").Count()),
                DmiiFiresTotal = fires.Sum(f => f.unauthorised.Where(x => x.Prinad == FireRegistrationState.Minpriroda).Count()),
                DmiiFiresOwnTotal = fires.Sum(f => f.unauthorised.Where(x => x.Prinad == FireRegistrationState.Own).Count()),
                DmiiFiresOtherTotal = fires.Sum(f => f.unauthorised.Where(x => x.Prinad == FireRegistrationState.Other).Count()),
                LeshzFiresTotal = fires.Sum(f => f.unauthorised.Where(x => x.Prinad == FireRegistrationState.ToLeshoz).Count()),
                FireRescueTotal = fires.Sum(f => f.unauthorised.Where(x => x.Prinad == FireRegistrationState.FireRescue).Count()),
                ToLesnichestvoTotal = fires.Sum(f => f.unauthorised.Where(x => x.Prinad == FireRegistrationState.ToLesnichestvo).Count()),
                ToLesnichestvoMedtiquetteTotal = fires.Sum(f => f.unauthorised.Where(x => x.Medtiquette.HasValue).Count()),
                prirodnogoTotal = fires.Sum(f => f.unauthorised.Where(d => d.IsOtherPrirodnoGo == true).Count()),
                summ = fires.Sum(d => d.groupTitles) + "\n" + fires.Sum(d => d.titles),

                unauthorZoneT = fires.Sum(f => f.unauthorised.Where(d => d.UnauthorisedCausesId == new Guid("8E9434B9-1986-474F-9EC3-B13500F4FD97")).Count()),
                unauthorDewelingT = fires.Sum(f => f.unauthorised.Where(d => d.UnauthorisedCausesId == new Guid("8E78EF29-0128-403A-BE51-877C3E975F4E")).Count()),
                unauthorBonfiresT = fires.Sum(f => f.unauthorised.Where(d => d.UnauthorisedCausesId == new Guid("F216F338-869A-49EC-82C6-263568724B2D")).Count()),
                unauthorPiresT = fires.Sum(f => f.unauthorised.Where(d => d.UnauthorisedCausesId == new Guid("7F9DFBCE-2E43-4EB0-9B82-7F02AB5F8BBD")).Count()),
                unauthorBurnsT = fires.Sum(f => f.unauthorised.Where(d => d.UnauthorisedCausesId == new Guid("07A9D636-5017-46FE-A3A1-7F9BF116B25E")).Count()),
                unauthorFireRelatedT = fires.Sum(f => f.unauthorised.Where(d => d.UnauthorisedCausesId == new Guid("FC164E91-0DE7-4F3A-94BB-E9BC7D70ADBF")).Count()),
                unauthorTotalT = fires.Sum(f => f.unauthorised.Where
                        (d => d.UnauthorisedCausesId == new Guid("8E9434B9-1986-474F-9EC3-B13500F4FD97") ||
                        d.UnauthorisedCausesId == new Guid("8E78EF29-0128-403A-BE51-877C3E975F4E") ||
                        d.UnauthorisedCausesId == new Guid("F216F338-869A-49EC-82C6-263568724B2D") ||
                        d.UnauthorisedCausesId == new Guid("7F9DFBCE-2E43-4EB0-9B82-7F02AB5F8BBD") ||
                        d.UnauthorisedCausesId == new Guid("07A9D636-5017-46FE-A3A1-7F9BF116B25E") ||
                        d.UnauthorisedCausesId == new Guid("FC164E91-0DE7-4F3A-94BB-E9BC7D70ADBF")).Count()),
                total9 = (double)fires.Sum(f => f.groupFires.Sum(g => g.TotalLoss ?? 0)),
                total10 = (double)fires.Sum(f => f.groupTitles),
                total11 = (double)fires.Sum(f => f.titles),
                total12 = (double)fires.Sum(f => f.unauthorised.Count()) / 1,
                total13 = (double)fires.Sum(f => f.totalLoss),
                total14 = (double)fires.Sum(f => f.totalSquare),
                total15 = (double)fires.Sum(f => f.allYear.Count()),
                total16 = (double)fires.Sum(f => f.lastYear.Count()),
                total17 = (fires.Sum(f => f.lastYear.Count())) != 0 ? (double)fires.Sum(f => f.allYear.Count()) / (double)fires.Sum(f => f.lastYear.Count()) : 0,
                total18 = (double)fires.Sum(f => (int?)f.groupFires.Sum(jj => jj.TotalLoss == null ? 0 : (int)jj.TotalLoss)),
                total19 = (double)fires.Sum(f => f.groupFires.Sum(f1 => f1.TotalPlotSquare ?? 0)),
                total20 = fires.Sum(f => f.groupFires.Sum(jj => jj.TotalLoss)) != 0 ? (double)fires.Sum(f => f.groupFires.Sum(f1 => f1.TotalPlotSquare ?? 0)) / (double)fires.Sum(f => f.groupFires.Sum(jj => jj.TotalLoss)) : 0,
                zoneTotal = fires.Sum(f => (double)(f.unauthorised.Where(d => d.UnauthorisedCausesId == new Guid("8E9434B9-1986-474F-9EC3-B13500F4FD97")).Count()))
            };

            // Used as is by the built-in template branch and replaced by the generator's result in
            // the scripted branch.
            StiReport sti = new StiReport();

            // The entry's Value serves both as the key for looking up the report definition and as
            // the file name for the scripted generator.
            var reportInfo = Reports.Forestr;
            
            // An empty LogicalScript selects the compiled Forestr template; any non-empty script
            // makes the generator build the report from the Reports definition instead.
            if (Reports.GetByValue(reportInfo.Value).LogicalScript.Length == 0)
            {
                // Loads the compiled report type into sti, so the fill call below works on an
                // existing layout.
                sti.Load<Priravo.Regional.Server.Reports.Forestr>();
                // Fills sti with data; its return value, if any, is not used, so the zip step
                // below receives this same sti object.
                SpecifiedGenerators.Instance.ReportGenerator.GenerateReport(sti, data, 13, MessageProvider);
            }
            else
            {
                // The generic argument ties the scripted report to the Fires model type. The
                // returned report replaces the empty sti created above, and XModel, stamped with
                // the current time earlier, goes in as parameters.
                sti = SpecifiedGenerators.Instance.ReportGenerator.GenerateReport<Data.Galretia.Model.Old.Fires>(
                            reports: Reports, fileName: reportInfo.Value, dataSource: data, parameters: XModel);
                
            }

            // Whichever branch ran, the final sti is packed into an in-memory zip; the stream is
            // handed on without being disposed here.
            MemoryStream memory = ConverterZip.Instance.ConvertReportToZip(sti);

            #region Передача


            // Wraps the zipped stream in the result type the message pipeline expects.
            GlobalVar.RemoteReportResults results = new GlobalVar.RemoteReportResults
            {
                Stream = memory,
            };
            // Publishing through MessageResult is the task's only output.
            MessageResult.ReportResults = results;

            #endregion
        }

        /// <summary>
        /// Returns burnt area divided by damage for one unit's groupFires, treating null values as
        /// 0. With damage 4 and area 12 the result is 3. With damage 0 it returns the area itself,
        /// for example 5, matching the divide-by-1 rule of loss in data. worse2 takes the unit with
        /// the largest ratio and is empty when there are no units or the largest ratio is not above
        /// 0.
        /// </summary>
        private static double GetLossRatio(IEnumerable<Data.Galretia.Model.Old.Fires> groupFires)
        {
            // Summed before the cast, so a fire with no TotalLoss adds nothing rather than making
            // the total null.
            double totalLoss = (double)groupFires.Sum(f => f.TotalLoss ?? 0);
            // Same null handling for area; an empty group gives 0 for both sums, so the result is
            // 0.
            double totalSquare = (double)groupFires.Sum(f => f.TotalPlotSquare ?? 0);
            // Tests only for a positive damage total; with a zero total, the area is returned
            // unchanged instead of dividing.
            return totalLoss > 0 ? totalSquare / totalLoss : totalSquare;
        }
    }
}
