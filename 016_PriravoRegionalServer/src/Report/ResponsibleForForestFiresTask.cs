/*
 * Builds a report on how long fire cases took, from a territory id and a date range in the
 * incoming XML parameters. Fire records are joined in memory with their dinamika records, and each
 * resulting row gets time gaps, same-day flags and a duration bucket. Six decision kinds (NSD, SS,
 * OOR, OORp, Pr, Pi) are each filtered into a counted set and a zero set, split by whether
 * Content10Value is empty, and merged per territory. The eighteen tables go into the shared
 * dataSet before the Stimulsoft report is created, compiled, saved and returned through the
 * context's outgoing parameters.
 */
using Priravo.Regional.Server;
using Data.FormLo.Model;
using Data.Galretia.Model.Old;
using Torsalin.Server;
using Torsalin.Server.Services;
using Torsalin.Server.Services.Reporting;
using Microsoft.Win32.SafeHandles;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceModel;
using ACT = Priravo.Regional.Common.Service.Contract.ActOfSupervision;
using Dapper = Data.Galretia.Model.Old.Metamodel.Dapper;
using DATA = Data.Galretia.Model.ComplexType;
using HOB = Priravo.Common.Helpers.Organization;
using HROA = Priravo.Common.Helpers.ReportOption.ActOfSupervision;
using INC = Torsalin.Server.Common;
using LTC = Priravo.Regional.Server.Template.Contract;
using REP = Stimulsoft.Report;
using ROCR = Torsalin.Server.Services.Reporting.Common.Result;

namespace Priravo.Regional.Server.Report
{
    // отчет по срокам принятия решений по пожарам
    public class ResponsibleForForestFiresTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Does the whole job in one pass: parameters, territory resolution, the two-service query,
        /// the eighteen grouped tables, then report creation and saving. xmlIncomingParams,
        /// context, dataSet and model are not declared in this class, so they come through
        /// MessageDrivenBaseReport. Named tables are added to dataSet near the end, and
        /// DataTableCollection.Add throws DuplicateNameException on a repeated name, so dataSet
        /// must not already hold tables with these names when this method runs.
        /// </summary>
        public override void GenerateReport()
        {
            // Every Param element is read once into localParams. The three lookups below match on
            // NAME with a case-sensitive Equals, so a parameter spelled with different casing is
            // not found.
            var localParams = xmlIncomingParams.GetContentXElements<XmlParam>("Param");


            // Where(...).First() throws InvalidOperationException when no Param named terid
            // exists, and the report stops before any service is opened. The same holds for
            // startdate and enddate. If several Params share a name, the first one returned wins.
            var terIdParam = localParams.Where(o => o.NAME.Equals("terid")).First().VALUE.ToGuid();
            // The bounds keep their time of day. The dinamika filter below compares truncated
            // dates against them directly, and each row later stores only their .Date parts as rdb
            // and rde.
            var reportDateBegin = localParams.Where(o => o.NAME.Equals("startdate")).First().VALUE.ToDateTime();
            var reportDateEnd = localParams.Where(o => o.NAME.Equals("enddate")).First().VALUE.ToDateTime();

            // Only these years bound the fires query. A fire passes when its YearR lies in
            // yearBegin..yearEnd inclusive, whatever the exact days are.
            var yearBegin = reportDateBegin.Year;
            var yearEnd = reportDateEnd.Year;
            // A range whose end year is earlier than its start year is narrowed to the end year
            // alone: start year Y+1 and end year Y give yearBegin = yearEnd = Y. The day bounds
            // are not swapped, so in that case the dinamika date tests, which need a date at or
            // after the start and at or before the end, match nothing.
            if (yearEnd < yearBegin)
                yearBegin = yearEnd;


            // Holds the top-level territories with no Date2. The list is used to resolve the
            // requested territory and, much later, to attach a name and code to every row through
            // the GroupJoin.
            List<Ter> ters;
            // ToList materializes the territories before the service is disposed at the end of
            // this block. ters is used long after the block, so it must not stay a deferred query.
            using (var terSLO = Factory<ITerService>.Instance.Container.Resolve<ITerService>())
            {
                ters = terSLO.Values.Where(i => i.ParentId == null && i.Date2 == null).ToList();
            }

            // terid is matched only against top-level territories with no Date2. An id of a child
            // territory, of one with Date2 set, or of no territory at all leads to the ter == null
            // branch and widens the report to every entry in ters.
            Ter ter = ters.Where(x => x.Id == terIdParam).FirstOrDefault();
            string terCode = "";
            string terName = "";
            // terIdSet decides which fires and which dinamika rows are kept and which territories
            // the GroupJoin may attach. It holds either the single requested id or every id in
            // ters.
            List<Guid> terIdSet = new List<Guid>();
            if (ter == null)
            {
                // A fixed code and caption are used as the report's own territory identity when no
                // single territory was matched. terName is later passed to every table-building
                // call.
                terCode = "63645420";
                terName = "Структурные подразделения НБ Самарской области";
                // Every id from ters goes in, so both territory checks below accept any top-level
                // territory with no Date2.
                terIdSet = ters.Select(x => x.Id).ToList();
            }
            else
            {
                // A matched territory supplies its own code and name. terIdSet then holds just
                // terIdParam, which equals ter.Id.
                terCode = ter.Code;
                terName = ter.Name;
                terIdSet.Add(terIdParam);
            }

            // Both services must stay open for the whole block. a is a deferred query over their
            // Values and is enumerated only when b's final ToList runs. Each service is resolved
            // by a string name as well as by its interface.
            using (var fires = Factory<IFiresService>.Instance.Container.Resolve<IFiresService>("fires"))
            using (var dinamika = Factory<IDinamikaService>.Instance.Container.Resolve<IDinamikaService>("dinamika"))
            {
                // Fires that are not deleted and whose YearR is in range are loaded by ToList, so
                // Join then runs as LINQ to Objects, pairing each fire with every dinamika row
                // that shares its Content7. A dinamika row qualifies when any of ten dates
                // (Content24, 25, 27, 28, 29, 30, 33, 34, 35, 36) falls, as a calendar date,
                // within the bounds. Because truncated dates meet untruncated bounds, a start at
                // 10:00 excludes that whole start day. Pairs whose fire Content1 is outside
                // terIdSet are dropped, and only the dinamika side is kept, so a row joined to two
                // fires appears twice.
                var a = fires.Values.Where(x => (x.DeleteDate == null && x.YearR >= yearBegin && x.YearR <= yearEnd)).ToList()
                    .Join(dinamika.Values.Where(x => 
                    ((x.Content24.Value.Date >= reportDateBegin && x.Content24.Value.Date <= reportDateEnd)
                    || (x.Content28.Value.Date >= reportDateBegin && x.Content28.Value.Date <= reportDateEnd)
                    || (x.Content29.Value.Date >= reportDateBegin && x.Content29.Value.Date <= reportDateEnd)
                    || (x.Content30.Value.Date >= reportDateBegin && x.Content30.Value.Date <= reportDateEnd)
                    || (x.Content34.Value.Date >= reportDateBegin && x.Content34.Value.Date <= reportDateEnd)
                    || (x.Content25.Value.Date >= reportDateBegin && x.Content25.Value.Date <= reportDateEnd)
                    || (x.Content27.Value.Date >= reportDateBegin && x.Content27.Value.Date <= reportDateEnd)
                    || (x.Content33.Value.Date >= reportDateBegin && x.Content33.Value.Date <= reportDateEnd)
                    || (x.Content35.Value.Date >= reportDateBegin && x.Content35.Value.Date <= reportDateEnd)
                    || (x.Content36.Value.Date >= reportDateBegin && x.Content36.Value.Date <= reportDateEnd)
                    ) 
                    ),
                        f => f.Content7, d => d.Content7, (f, d) => new { Fires = f, Dinamika = d })
                    .Where(x => terIdSet.Contains(x.Fires.Content1.Value))
                   .Select(j => j.Dinamika);

                // AsEnumerable().AsQueryable() wraps the deferred join in an EnumerableQuery, so
                // the Math.Max, TimeSpan and DateTime work below compiles to ordinary in-memory
                // code and is not sent to a data source. A row is kept only when its own
                // Content2_2 is also in terIdSet. DateGroup is the latest calendar date among
                // Content24, 36, 33, 34, 27 and 35, in ticks, and it becomes data. The analytic
                // time rounds DateGroup down to the hour, adds one hour and subtracts 25 seconds,
                // so a midnight DateGroup gives 00:59:35 of that day.
                var b = a.AsEnumerable().AsQueryable()
                    .Where(x => terIdSet.Contains(x.Content2_2.Value))
                    .Select(x => new
                    {
                        x,
                        Content24New = x.Content24.Value.Date,
                        Content28New = x.Content28.Value.Date,
                        Content29New = x.Content29.Value.Date,
                        Content30New = x.Content30.Value.Date,
                        Content34New = x.Content34.Value.Date,
                        Content33New = x.Content33.Value.Date,
                        Content25New = x.Content25.Value.Date,
                        Content27New = x.Content27.Value.Date,
                        Content35New = x.Content35.Value.Date,
                        Content36New = x.Content36.Value.Date
                    })
                    .Select(x => new
                    {
                        x.x,
                        x.x.Content24,
                        x.x.Content28,
                        x.x.Content29,
                        x.x.Content30,
                        x.x.Content34,
                        x.x.Content33,
                        x.x.Content25,
                        x.x.Content27,
                        x.x.Content35,
                        x.x.Content36,
                        DateGroup = Math.Max(Math.Max(x.Content24New.Ticks, x.Content36New.Ticks), Math.Max(Math.Max(x.Content33New.Ticks, x.Content34New.Ticks), Math.Max(x.Content27New.Ticks, x.Content35New.Ticks)))
                    })
                    .Select(x => new
                    {
                        x.x,
                        unomer = x.x.Content7,
                        reportDateBegin = reportDateBegin.Date,
                        reportDateEnd = reportDateEnd.Date,
                        dateMaxForNesting = new DateTime(x.DateGroup),
                         dateMaxForNestingAlaytica = new DateTime(x.DateGroup - (x.DateGroup % TimeSpan.TicksPerHour)).AddHours(1).AddSeconds(-25),
                        dateMaxForNestingAlaytica2 = new DateTime(x.DateGroup - (x.DateGroup % TimeSpan.TicksPerHour)).AddHours(1).AddSeconds(-25).Date == x.x.Content23.Value.Date
                            && new DateTime(x.DateGroup - (x.DateGroup % TimeSpan.TicksPerHour)).AddHours(1).AddSeconds(-25).Hour == x.x.Content23.Value.Hour
                            && new DateTime(x.DateGroup - (x.DateGroup % TimeSpan.TicksPerHour)).AddHours(1).AddSeconds(-25).Minute == x.x.Content23.Value.Minute,
                        dataCluster = Math.Max(Math.Max(x.Content24New.Ticks, x.Content36New.Ticks), Math.Max(Math.Max(x.Content33New.Ticks, x.Content34New.Ticks), Math.Max(x.Content27New.Ticks, x.Content35New.Ticks))),
                        unomerSz5 = x.x.Content13,
                        datesz5 = x.x.Content16,
                        srokSz5 = x.x.Content20_8,
                        statussz5 = x.x.Content37,
                    })
                    .Select(x => new
                    {
                        x,
                        data = new DateTime(x.dataCluster),
                        hf = x.x.Content10Value,
                        vfgns = x.x.Content18_6_1Value,
                        vfgnv = x.x.Content18_6_2Value,
                        vfksns = x.x.Content18_6_3Value,
                        vfksnv = x.x.Content18_6_4Value,
                        vfz6 = x.x.Content19Value,
                        lvsext = x.x.Content24,
                        sz4 = x.x.Content28,
                        sz52_ext = x.x.Content29,
                        sz52_ordered = x.x.Content30,
                        sz52_lesApp = x.x.Content31,
                        sz6_build = x.x.Content33,
                        sz6_ordered = x.x.Content34,
                        sz6_done = x.x.Content35,
                        z = x.x.Content26,
                        dip = x.x.Content36,
                        ruk = x.x.Content25,
                        zam = x.x.Content27,
                        ter = x.x.Content2_2Value
                    })
                    .GroupJoin(
                        ters.Where(x => terIdSet.Contains(x.Id)),
                        x => x.ter,
                        y => y.Id,
                        (x, y) => new
                        {
                            x,
                            Ters = y
                        }
                    )
                    .Select(x => new
                    {
                        indicators = x.x.x.x,
                        unomer = x.x.x.unomer,
                        reportDateBegin = x.x.x.reportDateBegin,
                        reportDateEnd = x.x.x.reportDateEnd,
                        dateMaxForNesting = x.x.x.dateMaxForNesting,
                        dateMaxForNestingAlaytica = x.x.x.dateMaxForNestingAlaytica,
                        dateMaxForNestingAlaytica2 = x.x.x.dateMaxForNestingAlaytica2,
                        dataCluster = x.x.x.dataCluster,
                        unomerSz5 = x.x.x.unomerSz5,
                        datesz5 = x.x.x.datesz5,
                        srokSz5 = x.x.x.srokSz5,
                        statussz5 = x.x.x.statussz5,

                        data = x.x.data,
                        hf = x.x.hf,
                        vfgns = x.x.vfgns,
                        vfgnv = x.x.vfgnv,
                        vfksns = x.x.vfksns,
                        vfksnv = x.x.vfksnv,
                        vfz6 = x.x.vfz6,
                        lvsext = x.x.lvsext,
                        sz4 = x.x.sz4,
                        sz52_ext = x.x.sz52_ext,
                        sz52_ordered = x.x.sz52_ordered,
                        sz52_lesApp = x.x.sz52_lesApp,
                        sz6_build = x.x.sz6_build,
                        sz6_ordered = x.x.sz6_ordered,
                        sz6_done = x.x.sz6_done,
                        z = x.x.z,
                        dip = x.x.dip,
                        ruk = x.x.ruk,
                        zam = x.x.zam,
                        ter = x.x.ter,

                        terName = x.Ters.Where(y => y.Id == x.x.ter).First().Name,
                        terCode = x.Ters.Where(y => y.Id == x.x.ter).First().Code,
                        terNameParent = terName
                    })
                    .Select(x => new
                    {
                        indicators = x.indicators,
                        unomer = x.unomer,
                        reportDateBegin = x.reportDateBegin,
                        reportDateEnd = x.reportDateEnd,
                        dateMaxForNesting = x.dateMaxForNesting,
                        dateMaxForNestingAlaytica = x.dateMaxForNestingAlaytica,
                        dateMaxForNestingAlaytica2 = x.dateMaxForNestingAlaytica2,
                        dataCluster = x.dataCluster,
                        unomerSz5 = x.unomerSz5,
                        datesz5 = x.datesz5,
                        srokSz5 = x.srokSz5,
                        statussz5 = x.statussz5,

                        data = x.data,
                        hf = x.hf,
                        vfgns = x.vfgns,
                        vfgnv = x.vfgnv,
                        vfksns = x.vfksns,
                        vfksnv = x.vfksnv,
                        vfz6 = x.vfz6,
                        lvsext = x.lvsext,
                        sz4 = x.sz4,
                        sz52_ext = x.sz52_ext,
                        sz52_ordered = x.sz52_ordered,
                        sz52_lesApp = x.sz52_lesApp,
                        sz6_build = x.sz6_build,
                        sz6_ordered = x.sz6_ordered,
                        sz6_done = x.sz6_done,
                        z = x.z,
                        dip = x.dip,
                        ruk = x.ruk,
                        zam = x.zam,
                        ter = x.ter,

                        terName = x.terName + " (" + x.terCode + ")",
                        terCode = x.terCode,
                        terNameParent = "",

                        statusA = 2,
                        Dt23_minus_Dt11 = new TimeSpan(x.dateMaxForNestingAlaytica.Ticks - x.indicators.Dt11.Value.Ticks).TotalHours <= 0
                            ? 0 : new TimeSpan(x.dateMaxForNestingAlaytica.Ticks - x.indicators.Dt11.Value.Ticks).TotalHours,
                        Dt24_minus_Dt23 = new TimeSpan(x.indicators.Content24.Value.Ticks - x.dateMaxForNestingAlaytica.Ticks).TotalHours <= 0
                             ? 0 : new TimeSpan(x.indicators.Content24.Value.Ticks - x.dateMaxForNestingAlaytica.Ticks).TotalHours,
                        Dt27_minus_Dt24 = new TimeSpan(x.indicators.Content27.Value.Ticks - x.indicators.Content24.Value.Ticks).TotalHours <= 0
                            ? 0 : new TimeSpan(x.indicators.Content27.Value.Ticks - x.indicators.Content24.Value.Ticks).TotalHours,

                        // Решаения-НСД
                        reshen_nsd_in_1day = DateTime.Compare(x.indicators.Content24.Value.Date, x.dateMaxForNestingAlaytica.Date) == 0 ? true
                            : x.indicators.Content24.Value >= x.indicators.Content23.Value ? false
                            : DateTime.Compare(x.indicators.Content24.Value, x.indicators.Content23.Value) > 0,

                        // Решаения-ОСС
                        reshen_oss_in_1day = DateTime.Compare(x.indicators.Content27.Value.Date, x.indicators.Content24.Value.Date) == 0 ? true
                            : x.indicators.Content27.Value >= x.indicators.Content24.Value ? false
                            : DateTime.Compare(x.indicators.Content27.Value, x.indicators.Content24.Value) > 0,

                        // Решаения-ООР
                        reshen_oor_in_1day = DateTime.Compare(x.indicators.Content28.Value.Date, x.indicators.Content23.Value.Date) == 0 ? true
                            : x.indicators.Content28.Value >= x.indicators.Content23.Value ? false
                            : DateTime.Compare(x.indicators.Content28.Value, x.indicators.Content23.Value) > 0,

                        // Решаения-ООРп
                        reshen_oorp_in_1day = DateTime.Compare(x.indicators.Content28.Value.Date, x.indicators.Content23.Value.Date) == 0 ? true
                            : x.indicators.Content28.Value >= x.indicators.Content23.Value ? false
                            : DateTime.Compare(x.indicators.Content28.Value, x.indicators.Content23.Value) > 0,

                        // Решаения-Пр
                        reshen_pr_in_1day = DateTime.Compare(x.indicators.Content18_6_5.Value.Date, x.indicators.Content23.Value.Date) == 0 ? true
                            :x.indicators.Content18_6_5.Value >= x.indicators.Content23.Value ? false
                            : DateTime.Compare(x.indicators.Content18_6_5.Value, x.indicators.Content23.Value) > 0,

                        // Решаения-Пи
                        reshen_pi_in_1day = DateTime.Compare(x.indicators.Content20_9.Value.Date, x.indicators.Content23.Value.Date) == 0 ? true
                            : x.indicators.Content20_9.Value >= x.indicators.Content23.Value ? false
                            : DateTime.Compare(x.indicators.Content20_9.Value, x.indicators.Content23.Value) > 0,
                    })
                    .Select(x => new
                    {
                        indicators = x.indicators,
                        unomer = x.unomer,
                        reportDateBegin = x.reportDateBegin,
                        reportDateEnd = x.reportDateEnd,
                        dateMaxForNesting = new DateTime(Math.Max(Math.Max(Math.Max(Math.Max(TimeSpan.FromHours(Math.Max(Math.Max(x.Dt23_minus_Dt11, x.Dt24_minus_Dt23), x.Dt27_minus_Dt24)).Ticks,
                            x.indicators.Dt28.Value.Ticks), x.indicators.Dt2_5.Value.Ticks), x.indicators.Dt2_7.Value.Ticks), x.indicators.Dt2_1ust.Value.Ticks)),
                        unomerSz5 = x.unomerSz5,
                        datesz5 = x.datesz5,
                        srokSz5 = x.srokSz5,
                        statussz5 = x.statussz5,

                        data = x.data,
                        hf = x.hf,
                        vfgns = x.vfgns,
                        vfgnv = x.vfgnv,
                        vfksns = x.vfksns,
                        vfksnv = x.vfksnv,
                        vfz6 = x.vfz6,
                        lvsext = x.lvsext,
                        sz4 = x.sz4,
                        sz52_ext = x.sz52_ext,
                        sz52_ordered = x.sz52_ordered,
                        sz52_lesApp = x.sz52_lesApp,
                        sz6_build = x.sz6_build,
                        sz6_ordered = x.sz6_ordered,
                        sz6_done = x.sz6_done,
                        z = x.z,
                        dip = x.dip,
                        ruk = x.ruk,
                        zam = x.zam,
                        ter = x.ter,

                        terName = x.terName,
                        terCode = x.terCode,
                        terNameParent = "",

                        statusA = 2,
                        Dt23_minus_Dt11 = x.Dt23_minus_Dt11,
                        Dt24_minus_Dt23 = x.Dt24_minus_Dt23,
                        Dt27_minus_Dt24 = x.Dt27_minus_Dt24,

                        // Решаения-НСД
                        reshen_nsd_in_1day = x.reshen_nsd_in_1day,

                        // Решаения-ОСС
                        reshen_oss_in_1day = x.reshen_oss_in_1day,

                        // Решаения-ООР
                        reshen_oor_in_1day = x.reshen_oor_in_1day,

                        // Решаения-ООРп
                        reshen_oorp_in_1day = x.reshen_oorp_in_1day,

                        // Решаения-Пр
                        reshen_pr_in_1day = x.reshen_pr_in_1day,

                        // Решаения-Пи
                        reshen_pi_in_1day = x.reshen_pi_in_1day,
                    })
                    .Select(x => new
                    {
                        indicators = x.indicators,
                        unomer = x.unomer,
                        reportDateBegin = x.reportDateBegin,
                        reportDateEnd = x.reportDateEnd,
                        dateForDC = x.dateMaxForNesting,
                        datan = new DateTime(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(
                            x.indicators.Content24.Value.Ticks,
                            x.indicators.Content31.Value.Ticks), x.indicators.Content28.Value.Ticks), x.indicators.Content30.Value.Ticks), x.indicators.Content29.Value.Ticks),
                            x.indicators.Content18_5.Value.Ticks)),
                        dataN_DC = Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(
                            x.indicators.Content24.Value.Ticks,
                            x.indicators.Content31.Value.Ticks), x.indicators.Content28.Value.Ticks), x.indicators.Content30.Value.Ticks), x.indicators.Content29.Value.Ticks),
                            x.indicators.Content18_5.Value.Ticks)
                                == 0 || x.indicators.DateStatus.Value.Ticks == 0
                            ? new TimeSpan(0) : new TimeSpan(
                            Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(
                            x.indicators.Content24.Value.Ticks,
                            x.indicators.Content31.Value.Ticks), x.indicators.Content28.Value.Ticks), x.indicators.Content30.Value.Ticks),
                            x.indicators.Content29.Value.Ticks), x.indicators.Content18_5.Value.Ticks) - x.indicators.DateStatus.Value.Ticks),
                        dataD_DC = x.indicators.Content41.Value.Ticks == 0 || x.indicators.DateStatus.Value.Ticks == 0
                                || new DateTime(x.indicators.Content41.Value.Ticks).Ticks == 0
                            ? new TimeSpan(0) : new TimeSpan(new DateTime(x.indicators.Content41.Value.Ticks).Ticks - x.indicators.DateStatus.Value.Ticks),
                        unomerSz5 = x.unomerSz5,
                        datesz5 = x.datesz5,
                        srokSz5 = x.srokSz5,
                        statussz5 = x.statussz5,

                        data = x.data,
                        hf = x.hf,
                        vfgns = x.vfgns,
                        vfgnv = x.vfgnv,
                        vfksns = x.vfksns,
                        vfksnv = x.vfksnv,
                        vfz6 = x.vfz6,
                        lvsext = x.lvsext,
                        sz4 = x.sz4,
                        sz52_ext = x.sz52_ext,
                        sz52_ordered = x.sz52_ordered,
                        sz52_lesApp = x.sz52_lesApp,
                        sz6_build = x.sz6_build,
                        sz6_ordered = x.sz6_ordered,
                        sz6_done = x.sz6_done,
                        z = x.z,
                        dip = x.dip,
                        ruk = x.ruk,
                        zam = x.zam,
                        ter = x.ter,

                        terName = x.terName,
                        terCode = x.terCode,
                        terNameParent = "",

                        statusA = x.statusA,
                        Dt23_minus_Dt11 = x.Dt23_minus_Dt11,
                        Dt24_minus_Dt23 = x.Dt24_minus_Dt23,
                        Dt27_minus_Dt24 = x.Dt27_minus_Dt24,

                        // Решаения-НСД
                        reshen_nsd_in_1day = x.reshen_nsd_in_1day,

                        // Решаения-ОСС
                        reshen_oss_in_1day = x.reshen_oss_in_1day,

                        // Решаения-ООР
                        reshen_oor_in_1day = x.reshen_oor_in_1day,

                        // Решаения-ООРп
                        reshen_oorp_in_1day = x.reshen_oorp_in_1day,

                        // Решаения-Пр
                        reshen_pr_in_1day = x.reshen_pr_in_1day,

                        // Решаения-Пи
                        reshen_pi_in_1day = x.reshen_pi_in_1day,

                        nadzor_pos_gr = x.indicators.Content18_6_1.Value != null && x.indicators.Content18_6_1.Value != "null"
                            && x.indicators.Content18_6_1.Value != ""
                            ? x.indicators.Content18_6_1.Value + " " + x.indicators.Content17_6_1.Value + "; " : "",

                        nadzor_kp_gr = x.indicators.Content18_6_3.Value != null && x.indicators.Content18_6_3.Value != "null"
                            && x.indicators.Content18_6_3.Value != ""
                            ? x.indicators.Content18_6_3.Value + " " + x.indicators.Content17_6_3.Value + "; " : "",

                        nadzor_kp_str = x.indicators.Content18_6_4.Value != null && x.indicators.Content18_6_4.Value != "null"
                            && x.indicators.Content18_6_4.Value != ""
                            ? x.indicators.Content18_6_4.Value + " " + x.indicators.Content17_6_4.Value + "; " : "",

                        nadzor_pos_str = x.indicators.Content18_6_2.Value != null && x.indicators.Content18_6_2.Value != "null"
                            && x.indicators.Content18_6_2.Value != ""
                            ? x.indicators.Content18_6_2.Value + " " + x.indicators.Content17_6_2.Value + "; " : "",

                        Dt24_minus_Dt28 = new TimeSpan(x.indicators.Content24.Value.Ticks - x.indicators.Content28.Value.Ticks).TotalHours <= 0
                            ? 0 : new TimeSpan(x.indicators.Content24.Value.Ticks - x.indicators.Content28.Value.Ticks).TotalHours,

                        statusA1 = x.indicators.NumberStatus.Value,
                        status_dinamika = x.indicators.DateStatus
                    })
                    .Select(x => new
                    {
                        indicators = x.indicators,
                        unomer = x.unomer,
                        reportDateBegin = x.reportDateBegin,
                        reportDateEnd = x.reportDateEnd,
                        dateForDC = x.dateForDC,
                        dataN_DC = x.dataN_DC,
                        unomerSz5 = x.unomerSz5,
                        datesz5 = x.datesz5,
                        srokSz5 = x.srokSz5,
                        statussz5 = x.statussz5,

                        data = x.data,
                        hf = x.hf,
                        vfgns = x.vfgns,
                        vfgnv = x.vfgnv,
                        vfksns = x.vfksns,
                        vfksnv = x.vfksnv,
                        vfz6 = x.vfz6,
                        lvsext = x.lvsext,
                        sz4 = x.sz4,
                        sz52_ext = x.sz52_ext,
                        sz52_ordered = x.sz52_ordered,
                        sz52_lesApp = x.sz52_lesApp,
                        sz6_build = x.sz6_build,
                        sz6_ordered = x.sz6_ordered,
                        sz6_done = x.sz6_done,
                        z = x.z,
                        dip = x.dip,
                        ruk = x.ruk,
                        zam = x.zam,
                        ter = x.ter,

                        terName = x.terName,
                        terCode = x.terCode,
                        terNameParent = "",

                        statusA = x.statusA,
                        Dt23_minus_Dt11 = x.Dt23_minus_Dt11,
                        Dt24_minus_Dt23 = x.Dt24_minus_Dt23,
                        Dt27_minus_Dt24 = x.Dt27_minus_Dt24,

                        // Решаения-НСД
                        reshen_nsd_in_1day = x.reshen_nsd_in_1day,

                        // Решаения-ОСС
                        reshen_oss_in_1day = x.reshen_oss_in_1day,

                        // Решаения-ООР
                        reshen_oor_in_1day = x.reshen_oor_in_1day,

                        // Решаения-ООРп
                        reshen_oorp_in_1day = x.reshen_oorp_in_1day,

                        // Решаения-Пр
                        reshen_pr_in_1day = x.reshen_pr_in_1day,

                        // Решаения-Пи
                        reshen_pi_in_1day = x.reshen_pi_in_1day,

                        nadzor_pos_gr = x.nadzor_pos_gr,
                        nadzor_kp_gr = x.nadzor_kp_gr,
                        nadzor_kp_str = x.nadzor_kp_str,
                        nadzor_pos_str = x.nadzor_pos_str,
                        dataDiffer = x.dataN_DC == new TimeSpan(0) ? null :
                            Math.Floor(x.dataN_DC.TotalHours) < 48 ? "Менее 2 суток"
                            : Math.Floor(x.dataN_DC.TotalHours) < 96 ? "От 2 до 4 суток"
                            : Math.Floor(x.dataN_DC.TotalHours) >= 96 ? "Более 4 суток"
                            : "",

                        statusA1 = x.statusA1,
                        status_dinamika = x.status_dinamika
                    })
                    .Select(x => new
                    {
                        Id = x.indicators.Id,
                        hf = x.hf,
                        unomer = x.unomer,
                        vfgns = x.vfgns,
                        vfgnv = x.vfgnv,
                        vfksns = x.vfksns,
                        vfksnv = x.vfksnv,
                        vfz6 = x.vfz6,
                        lvsext = x.lvsext,
                        sz4 = x.sz4,
                        sz52_ext = x.sz52_ext,
                        sz52_ordered = x.sz52_ordered,
                        sz52_lesApp = x.sz52_lesApp,
                        sz6_build = x.sz6_build,
                        sz6_ordered = x.sz6_ordered,
                        sz6_done = x.sz6_done,
                        z = x.z,
                        dip = x.dip,
                        ruk = x.ruk,
                        zam = x.zam,
                        ter = x.ter,
                        terName = x.terName,
                        terCode = x.terCode,
                        terNameParent = "",
                        statusA = x.statusA,
                        statusA1 = x.statusA1,
                        status_dinamika = x.status_dinamika,
                        Dt23_minus_Dt11 = x.Dt23_minus_Dt11,
                        Dt24_minus_Dt23 = x.Dt24_minus_Dt23,
                        Dt27_minus_Dt24 = x.Dt27_minus_Dt24,
                        rdb = x.reportDateBegin,
                        rde = x.reportDateEnd,
                        dfdc = x.dateForDC,
                        dataDiffer = x.dataDiffer,

                        // Решаения-НСД
                        reshen_nsd_in_1day = x.reshen_nsd_in_1day,

                        // Решаения-ОСС
                        reshen_oss_in_1day = x.reshen_oss_in_1day,

                        // Решаения-ООР
                        reshen_oor_in_1day = x.reshen_oor_in_1day,

                        // Решаения-ООРп
                        reshen_oorp_in_1day = x.reshen_oorp_in_1day,

                        // Решаения-Пр
                        reshen_pr_in_1day = x.reshen_pr_in_1day,

                        // Решаения-Пи
                        reshen_pi_in_1day = x.reshen_pi_in_1day,

                        nadzor_pos_gr = x.nadzor_pos_gr,
                        nadzor_kp_gr = x.nadzor_kp_gr,
                        nadzor_kp_str = x.nadzor_kp_str,
                        nadzor_pos_str = x.nadzor_pos_str,

                        unomerSz5 = x.unomerSz5,
                        datesz5 = x.datesz5,
                        srokSz5 = x.srokSz5,
                        statussz5 = x.statussz5,

                        data = x.data
                    })
                    .ToList();

                /*Фильтры - условия для отчетов*/

                var grVF = b;

                // statusA is set to 2 on every row of b, so only the reshen_nsd_in_1day
                // alternative can admit a row. That flag is true when Content24 and the analytic
                // time share a calendar date. Otherwise the flag ends up false, because its last
                // branch is reached only when Content24 is earlier than Content23. Example:
                // Content24 at 23:50 and an analytic time of 00:59:35 on the next day fall on
                // different dates, so the row passes even though about an hour separates them.
                // Rows must also have a nonzero data and a Content10Value that is not "".
                var grVF_NSD_0 = grVF.AsEnumerable()
                    .AsQueryable()
                    .Where(
                        st => (st.statusA == 0 ||
                        st.statusA == 1 ||
                        (st.statusA == 2 &&
                            (
                                st.reshen_nsd_in_1day == false
                             || st.reshen_nsd_in_1day == null
                            )
                        )) && st.data != new DateTime(0) && st.hf != ""
                    )
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                        new
                        {
                            terCode = g.Key.terCode,
                            terName = g.Key.terName,
                            terNameParent = "",
                            vels = g.Where(x => x.dataDiffer == "Менее 2 суток").Count(),
                            velsSpisok = g.Where(x => x.dataDiffer == "Менее 2 суток").ToList(),
                            vel2 = g.Where(x => x.dataDiffer == "От 2 до 4 суток").Count(),
                            vel2Spisok = g.Where(x => x.dataDiffer == "От 2 до 4 суток").ToList(),
                            vel4 = g.Where(x => x.dataDiffer == "Более 4 суток").Count(),
                            vel4Spisok = g.Where(x => x.dataDiffer == "Более 4 суток").ToList(),
                            vPostNadGraf = g.Where(x => x.nadzor_pos_gr != null).Count(),
                            vPostNadSpisok = g.Where(x => x.nadzor_pos_gr != null).ToList(),
                            kPodrNadGraf = g.Where(x => x.nadzor_kp_gr != null).Count(),
                            kPodrGrafSpisok = g.Where(x => x.nadzor_kp_gr != null).ToList(),
                            kPodrNadStreem = g.Where(x => x.nadzor_kp_str != null).Count(),
                            kPodrNadStreemSpisok = g.Where(x => x.nadzor_kp_str != null).ToList(),
                            vPostNadStreem = g.Where(x => x.nadzor_pos_str != null).Count(),
                            vPostNadStreemSpisok = g.Where(x => x.nadzor_pos_str != null).ToList()
                        }
                    ).ToList();

                // Takes the rows that the NSD filter admits but whose Content10Value is exactly
                // "". A null value fails this test and passes the one above, so such rows land in
                // the counted set. Every member is repeated with 0 or g.Take(0).ToList(), which
                // keeps the anonymous type identical to grVF_NSD_0's. The Union below needs that
                // shared type, and each territory here contributes no counts and no listed rows.
                var grVF_NSD_1 = grVF.AsEnumerable()
                    .AsQueryable()
                    .Where(
                        st => (st.statusA == 0 ||
                        st.statusA == 1 ||
                        (st.statusA == 2 &&
                            (
                                st.reshen_nsd_in_1day == false
                             || st.reshen_nsd_in_1day == null
                            )
                        )) && st.data != new DateTime(0) && st.hf == ""
                    )
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                        new
                        {
                            terCode = g.Key.terCode,
                            terName = g.Key.terName,
                            terNameParent = "",
                            vels = 0,
                            velsSpisok = g.Take(0).ToList(),
                            vel2 = 0,
                            vel2Spisok = g.Take(0).ToList(),
                            vel4 = 0,
                            vel4Spisok = g.Take(0).ToList(),
                            vPostNadGraf = 0,
                            vPostNadSpisok = g.Take(0).ToList(),
                            kPodrNadGraf = 0,
                            kPodrGrafSpisok = g.Take(0).ToList(),
                            kPodrNadStreem = 0,
                            kPodrNadStreemSpisok = g.Take(0).ToList(),
                            vPostNadStreem = 0,
                            vPostNadStreemSpisok = g.Take(0).ToList()
                        }
                    ).ToList();

                // Union keeps rows from both sets because anonymous-type equality compares the
                // list members by reference, and every ToList makes a new list. Regrouping by
                // territory then sums the counts, where the zero set adds nothing. FirstOrDefault
                // takes the lists of the group's first row, and Union yields grVF_NSD_0 first, so
                // a territory present there keeps its lists. A territory found only among rows
                // with an empty Content10Value still gets a row, with zero counts and empty lists.
                var united = grVF_NSD_0
                    .Union(grVF_NSD_1)
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                         new
                         {
                             terCode = g.Key.terCode,
                             terName = g.Key.terName,
                             terNameParent = "",
                             vels = g.Sum(g1 => g1.vels),
                             velsSpisok = g.Select(g1 => g1.velsSpisok).FirstOrDefault(),
                             vel2 = g.Sum(g1 => g1.vel2),
                             vel2Spisok = g.Select(g1 => g1.vel2Spisok).FirstOrDefault(),
                             vel4 = g.Sum(g1 => g1.vel4),
                             vel4Spisok = g.Select(g1 => g1.vel4Spisok).FirstOrDefault(),
                             vPostNadGraf = g.Sum(g1 => g1.vPostNadGraf),
                             vPostNadSpisok = g.Select(g1 => g1.vPostNadSpisok).FirstOrDefault(),
                             kPodrNadGraf = g.Sum(g1 => g1.kPodrNadGraf),
                             kPodrGrafSpisok = g.Select(g1 => g1.kPodrGrafSpisok).FirstOrDefault(),
                             kPodrNadStreem = g.Sum(g1 => g1.kPodrNadStreem),
                             kPodrNadStreemSpisok = g.Select(g1 => g1.kPodrNadStreemSpisok).FirstOrDefault(),
                             vPostNadStreem = g.Sum(g1 => g1.vPostNadStreem),
                             vPostNadStreemSpisok = g.Select(g1 => g1.vPostNadStreemSpisok).FirstOrDefault(),
                         }
                    )
                    .OrderBy(g => g.terCode)
                    .ThenByDescending(g => g.terName)
                    .ToList();

                // The rows inside the bucket lists carry every per-record field of b. These
                // include Dt23_minus_Dt11, Dt24_minus_Dt23 and Dt27_minus_Dt24, each an hour gap
                // clamped to zero when negative: an analytic time of 10:59:35 and a Dt11 of
                // 08:59:35 give 2, and the reverse order gives 0.
                DataTable dtNSD0 = new DataTable("dtNSD0");
                // The counts here come from dataDiffer. dataN_DC is the latest of Content24, 31,
                // 28, 30, 29 and 18_5 minus DateStatus, and it is zero when either side is tick
                // zero. Floored hours below 48, below 96, and from 96 up select the three labels.
                // So 30 hours counts in vels, 50 in vel2, 100 in vel4, and a zero span counts in
                // none. The terName passed is the local selection caption, not a row's label.
                VirtualDataTable<VF> vdt = vf(grVF_NSD_0.AsQueryable(), terName);
                // Each table goes through context.PrepareDataTable as soon as it is filled, before
                // any table is added to dataSet at the end.
                context.PrepareDataTable(vdt.Fill(dtNSD0));

                // Filled from the zero set, so each territory here has zero counts and empty lists
                // for every bucket and every nadzor list.
                DataTable dtNSD1 = new DataTable("dtNSD1");
                VirtualDataTable<VF> vdt1 = vf(grVF_NSD_1.AsQueryable(), terName);
                // Same preparation step as for the counted set, so all three NSD tables reach
                // dataSet in the same state.
                context.PrepareDataTable(vdt1.Fill(dtNSD1));

                // Holds the merged NSD rows, sorted by territory code, in the form built by
                // united.
                DataTable dtUnited = new DataTable("dtUnited");
                VirtualDataTable<VF> vdt2 = vf(united.AsQueryable(), terName);
                context.PrepareDataTable(vdt2.Fill(dtUnited));


                // Same shape as the NSD filter but keyed on reshen_oss_in_1day, which is true only
                // when Content27 and Content24 share a calendar date. The last branch is reached
                // only when Content27 is earlier than Content24, so every other case gives false.
                // The extra statusA1 == 2 alternative admits any row whose NumberStatus is 2, even
                // when the same-day flag is true. Example: Content24 at 09:00 and Content27 at
                // 15:00 on the same day give true, so the row passes only if its NumberStatus is
                // 2. Rows in this set are marked with "!" in terNameParent.
                var grVF_SS_0 = grVF.AsEnumerable()
                    .AsQueryable()
                    .Where(
                        st => (st.statusA == 0 ||
                        st.statusA == 1 || st.statusA1 == 2 ||
                        (st.statusA == 2 &&
                            (
                                st.reshen_oss_in_1day == false
                             || st.reshen_oss_in_1day == null
                            )
                        )) && st.data != new DateTime(0) && st.hf != ""
                    )
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                        new
                        {
                            terCode = g.Key.terCode,
                            terName = g.Key.terName,
                            terNameParent = "!",
                            vels = g.Where(x => x.dataDiffer == "Менее 2 суток").Count(),
                            velsSpisok = g.Where(x => x.dataDiffer == "Менее 2 суток").ToList(),
                            vel2 = g.Where(x => x.dataDiffer == "От 2 до 4 суток").Count(),
                            vel2Spisok = g.Where(x => x.dataDiffer == "От 2 до 4 суток").ToList(),
                            vel4 = g.Where(x => x.dataDiffer == "Более 4 суток").Count(),
                            vel4Spisok = g.Where(x => x.dataDiffer == "Более 4 суток").ToList(),
                            vPostNadGraf = g.Where(x => x.nadzor_pos_gr != null).Count(),
                            vPostNadSpisok = g.Where(x => x.nadzor_pos_gr != null).ToList(),
                            kPodrNadGraf = g.Where(x => x.nadzor_kp_gr != null).Count(),
                            kPodrGrafSpisok = g.Where(x => x.nadzor_kp_gr != null).ToList(),
                            kPodrNadStreem = g.Where(x => x.nadzor_kp_str != null).Count(),
                            kPodrNadStreemSpisok = g.Where(x => x.nadzor_kp_str != null).ToList(),
                            vPostNadStreem = g.Where(x => x.nadzor_pos_str != null).Count(),
                            vPostNadStreemSpisok = g.Where(x => x.nadzor_pos_str != null).ToList()
                        }
                    ).ToList();

                // Takes the SS-admitted rows whose Content10Value is exactly "", with counts and
                // lists emptied so the row type matches grVF_SS_0 for the Union.
                var grVF_SS_1 = grVF.AsEnumerable()
                    .AsQueryable()
                    .Where(
                        st => (st.statusA == 0 ||
                        st.statusA == 1 || st.statusA1 == 2 ||
                        (st.statusA == 2 &&
                            (
                                st.reshen_oss_in_1day == false
                             || st.reshen_oss_in_1day == null
                            )
                        )) && st.data != new DateTime(0) && st.hf == ""
                    )
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                        new
                        {
                            terCode = g.Key.terCode,
                            terName = g.Key.terName,
                            terNameParent = "!",
                            vels = 0,
                            velsSpisok = g.Take(0).ToList(),
                            vel2 = 0,
                            vel2Spisok = g.Take(0).ToList(),
                            vel4 = 0,
                            vel4Spisok = g.Take(0).ToList(),
                            vPostNadGraf = 0,
                            vPostNadSpisok = g.Take(0).ToList(),
                            kPodrNadGraf = 0,
                            kPodrGrafSpisok = g.Take(0).ToList(),
                            kPodrNadStreem = 0,
                            kPodrNadStreemSpisok = g.Take(0).ToList(),
                            vPostNadStreem = 0,
                            vPostNadStreemSpisok = g.Take(0).ToList()
                        }
                    ).ToList();

                // Grouping keys use each row's label from b: the matched territory's Name, a space
                // and its Code in parentheses, so Name North with Code 12 gives "North (12)". Name
                // and Code come from the GroupJoin against ters limited to terIdSet. First throws
                // when a row's Content2_2Value matches no territory there, so one such row stops
                // the whole report.
                var united2 = grVF_SS_0
                    .Union(grVF_SS_1)
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                         new
                         {
                             terCode = g.Key.terCode,
                             terName = g.Key.terName,
                             terNameParent = "!",
                             vels = g.Sum(g1 => g1.vels),
                             velsSpisok = g.Select(g1 => g1.velsSpisok).FirstOrDefault(),
                             vel2 = g.Sum(g1 => g1.vel2),
                             vel2Spisok = g.Select(g1 => g1.vel2Spisok).FirstOrDefault(),
                             vel4 = g.Sum(g1 => g1.vel4),
                             vel4Spisok = g.Select(g1 => g1.vel4Spisok).FirstOrDefault(),
                             vPostNadGraf = g.Sum(g1 => g1.vPostNadGraf),
                             vPostNadSpisok = g.Select(g1 => g1.vPostNadSpisok).FirstOrDefault(),
                             kPodrNadGraf = g.Sum(g1 => g1.kPodrNadGraf),
                             kPodrGrafSpisok = g.Select(g1 => g1.kPodrGrafSpisok).FirstOrDefault(),
                             kPodrNadStreem = g.Sum(g1 => g1.kPodrNadStreem),
                             kPodrNadStreemSpisok = g.Select(g1 => g1.kPodrNadStreemSpisok).FirstOrDefault(),
                             vPostNadStreem = g.Sum(g1 => g1.vPostNadStreem),
                             vPostNadStreemSpisok = g.Select(g1 => g1.vPostNadStreemSpisok).FirstOrDefault(),
                         }
                    )
                    .OrderBy(g => g.terCode)
                    .ThenByDescending(g => g.terName)
                    .ToList();

                // dtSS0, dtSS1 and dtUnited2 are constructed without a table name, while the other
                // fifteen tables get names such as dtNSD0.
                DataTable dtSS0 = new DataTable();
                VirtualDataTable<VF_SS> vdt3 = vf_ss(grVF_SS_0.AsQueryable(), terName);
                // The dfdc field in these rows is the largest of three values, read back as a
                // DateTime: the biggest of the three clamped hour gaps, taken as a TimeSpan, and
                // the ticks of Dt28, Dt2_5, Dt2_7 and Dt2_1ust. A 30-hour gap with all four dates
                // at tick zero yields a DateTime 30 hours after DateTime's zero point.
                context.PrepareDataTable(vdt3.Fill(dtSS0));

                DataTable dtSS1 = new DataTable();
                // Each nadzor field in these rows is the Content18_6_n value, a space, the
                // matching Content17_6_n value and "; ". It is an empty string when Content18_6_n
                // is null, the text "null" or empty. The kPodr and vPost counts test those fields
                // against null.
                VirtualDataTable<VF_SS> vdt4 = vf_ss(grVF_SS_1.AsQueryable(), terName);
                context.PrepareDataTable(vdt4.Fill(dtSS1));

                // The merged SS table receives united2, which has one row per territory label,
                // carries the "!" marker and is sorted like the NSD merge.
                DataTable dtUnited2 = new DataTable();
                VirtualDataTable<VF_SS> vdt5 = vf_ss(united2.AsQueryable(), terName);
                context.PrepareDataTable(vdt5.Fill(dtUnited2));


                // OOR uses reshen_oor_in_1day, which compares Content28 with Content23 by calendar
                // date. Equal dates give true, and all other cases give false, because the last
                // branch follows only when Content28 is the earlier one. Content28 at 08:00 and
                // Content23 at 20:00 of the previous day give false, so the row is counted. Rows
                // are marked "!!".
                var grVF_OOR_0 = grVF.AsEnumerable()
                    .AsQueryable()
                    .Where(
                        st => (st.statusA == 0 ||
                        st.statusA == 1 ||
                        (st.statusA == 2 &&
                            (
                                st.reshen_oor_in_1day == false
                             || st.reshen_oor_in_1day == null
                            )
                        )) && st.data != new DateTime(0) && st.hf != ""
                    )
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                        new
                        {
                            terCode = g.Key.terCode,
                            terName = g.Key.terName,
                            terNameParent = "!!",
                            vels = g.Where(x => x.dataDiffer == "Менее 2 суток").Count(),
                            velsSpisok = g.Where(x => x.dataDiffer == "Менее 2 суток").ToList(),
                            vel2 = g.Where(x => x.dataDiffer == "От 2 до 4 суток").Count(),
                            vel2Spisok = g.Where(x => x.dataDiffer == "От 2 до 4 суток").ToList(),
                            vel4 = g.Where(x => x.dataDiffer == "Более 4 суток").Count(),
                            vel4Spisok = g.Where(x => x.dataDiffer == "Более 4 суток").ToList(),
                            vPostNadGraf = g.Where(x => x.nadzor_pos_gr != null).Count(),
                            vPostNadSpisok = g.Where(x => x.nadzor_pos_gr != null).ToList(),
                            kPodrNadGraf = g.Where(x => x.nadzor_kp_gr != null).Count(),
                            kPodrGrafSpisok = g.Where(x => x.nadzor_kp_gr != null).ToList(),
                            kPodrNadStreem = g.Where(x => x.nadzor_kp_str != null).Count(),
                            kPodrNadStreemSpisok = g.Where(x => x.nadzor_kp_str != null).ToList(),
                            vPostNadStreem = g.Where(x => x.nadzor_pos_str != null).Count(),
                            vPostNadStreemSpisok = g.Where(x => x.nadzor_pos_str != null).ToList()
                        }
                    ).ToList();

                // Takes the OOR-admitted rows with an exactly empty Content10Value, emptied to
                // match grVF_OOR_0's anonymous type.
                var grVF_OOR_1 = grVF.AsEnumerable()
                    .AsQueryable()
                    .Where(
                        st => (st.statusA == 0 ||
                        st.statusA == 1 ||
                        (st.statusA == 2 &&
                            (
                                st.reshen_oor_in_1day == false
                             || st.reshen_oor_in_1day == null
                            )
                        )) && st.data != new DateTime(0) && st.hf == ""
                    )
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                        new
                        {
                            terCode = g.Key.terCode,
                            terName = g.Key.terName,
                            terNameParent = "!!",
                            vels = 0,
                            velsSpisok = g.Take(0).ToList(),
                            vel2 = 0,
                            vel2Spisok = g.Take(0).ToList(),
                            vel4 = 0,
                            vel4Spisok = g.Take(0).ToList(),
                            vPostNadGraf = 0,
                            vPostNadSpisok = g.Take(0).ToList(),
                            kPodrNadGraf = 0,
                            kPodrGrafSpisok = g.Take(0).ToList(),
                            kPodrNadStreem = 0,
                            kPodrNadStreemSpisok = g.Take(0).ToList(),
                            vPostNadStreem = 0,
                            vPostNadStreemSpisok = g.Take(0).ToList()
                        }
                    ).ToList();

                // Sorting is by terCode ascending, then by the label descending. Codes compare as
                // text, so "10" sorts before "9". Two labels with the same code would come out in
                // reverse name order.
                var united3 = grVF_OOR_0
                    .Union(grVF_OOR_1)
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                         new
                         {
                             terCode = g.Key.terCode,
                             terName = g.Key.terName,
                             terNameParent = "!!",
                             vels = g.Sum(g1 => g1.vels),
                             velsSpisok = g.Select(g1 => g1.velsSpisok).FirstOrDefault(),
                             vel2 = g.Sum(g1 => g1.vel2),
                             vel2Spisok = g.Select(g1 => g1.vel2Spisok).FirstOrDefault(),
                             vel4 = g.Sum(g1 => g1.vel4),
                             vel4Spisok = g.Select(g1 => g1.vel4Spisok).FirstOrDefault(),
                             vPostNadGraf = g.Sum(g1 => g1.vPostNadGraf),
                             vPostNadSpisok = g.Select(g1 => g1.vPostNadSpisok).FirstOrDefault(),
                             kPodrNadGraf = g.Sum(g1 => g1.kPodrNadGraf),
                             kPodrGrafSpisok = g.Select(g1 => g1.kPodrGrafSpisok).FirstOrDefault(),
                             kPodrNadStreem = g.Sum(g1 => g1.kPodrNadStreem),
                             kPodrNadStreemSpisok = g.Select(g1 => g1.kPodrNadStreemSpisok).FirstOrDefault(),
                             vPostNadStreem = g.Sum(g1 => g1.vPostNadStreem),
                             vPostNadStreemSpisok = g.Select(g1 => g1.vPostNadStreemSpisok).FirstOrDefault(),
                         }
                    )
                    .OrderBy(g => g.terCode)
                    .ThenByDescending(g => g.terName)
                    .ToList();

                DataTable dtOOR0 = new DataTable("dtOOR0");
                // As in the SS section, the counted OOR set is passed with the local selection
                // caption terName.
                VirtualDataTable<VF_SS> vdt6 = vf_ss(grVF_OOR_0.AsQueryable(), terName);
                context.PrepareDataTable(vdt6.Fill(dtOOR0));

                DataTable dtOOR1 = new DataTable("dtOOR1");
                // The OOR zero set lists the territories that have admitted rows only with an
                // empty Content10Value, or also with one, all at zero.
                VirtualDataTable<VF_SS> vdt7 = vf_ss(grVF_OOR_1.AsQueryable(), terName);
                context.PrepareDataTable(vdt7.Fill(dtOOR1));

                DataTable dtUnited3 = new DataTable("dtUnited3");
                // Merged OOR rows with the "!!" marker, built from grVF_OOR_0 and grVF_OOR_1 by
                // summing counts.
                VirtualDataTable<VF_SS> vdt8 = vf_ss(united3.AsQueryable(), terName);
                context.PrepareDataTable(vdt8.Fill(dtUnited3));


                // reshen_oorp_in_1day is computed with exactly the same expression as
                // reshen_oor_in_1day, Content28 against Content23. This section therefore admits
                // the same rows as the OOR one and differs only in its "!!!" marker.
                var grVF_OORp_0 = grVF.AsEnumerable()
                    .AsQueryable()
                    .Where(
                        st => (st.statusA == 0 ||
                        st.statusA == 1 ||
                        (st.statusA == 2 &&
                            (
                                st.reshen_oorp_in_1day == false
                             || st.reshen_oorp_in_1day == null
                            )
                        )) && st.data != new DateTime(0) && st.hf != ""
                    )
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                        new
                        {
                            terCode = g.Key.terCode,
                            terName = g.Key.terName,
                            terNameParent = "!!!",
                            vels = g.Where(x => x.dataDiffer == "Менее 2 суток").Count(),
                            velsSpisok = g.Where(x => x.dataDiffer == "Менее 2 суток").ToList(),
                            vel2 = g.Where(x => x.dataDiffer == "От 2 до 4 суток").Count(),
                            vel2Spisok = g.Where(x => x.dataDiffer == "От 2 до 4 суток").ToList(),
                            vel4 = g.Where(x => x.dataDiffer == "Более 4 суток").Count(),
                            vel4Spisok = g.Where(x => x.dataDiffer == "Более 4 суток").ToList(),
                            vPostNadGraf = g.Where(x => x.nadzor_pos_gr != null).Count(),
                            vPostNadSpisok = g.Where(x => x.nadzor_pos_gr != null).ToList(),
                            kPodrNadGraf = g.Where(x => x.nadzor_kp_gr != null).Count(),
                            kPodrGrafSpisok = g.Where(x => x.nadzor_kp_gr != null).ToList(),
                            kPodrNadStreem = g.Where(x => x.nadzor_kp_str != null).Count(),
                            kPodrNadStreemSpisok = g.Where(x => x.nadzor_kp_str != null).ToList(),
                            vPostNadStreem = g.Where(x => x.nadzor_pos_str != null).Count(),
                            vPostNadStreemSpisok = g.Where(x => x.nadzor_pos_str != null).ToList()
                        }
                    ).ToList();

                // Zero counterpart of grVF_OORp_0 for rows whose Content10Value is exactly "".
                var grVF_OORp_1 = grVF.AsEnumerable()
                    .AsQueryable()
                    .Where(
                        st => (st.statusA == 0 ||
                        st.statusA == 1 ||
                        (st.statusA == 2 &&
                            (
                                st.reshen_oorp_in_1day == false
                             || st.reshen_oorp_in_1day == null
                            )
                        )) && st.data != new DateTime(0) && st.hf == ""
                    )
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                        new
                        {
                            terCode = g.Key.terCode,
                            terName = g.Key.terName,
                            terNameParent = "!!!",
                            vels = 0,
                            velsSpisok = g.Take(0).ToList(),
                            vel2 = 0,
                            vel2Spisok = g.Take(0).ToList(),
                            vel4 = 0,
                            vel4Spisok = g.Take(0).ToList(),
                            vPostNadGraf = 0,
                            vPostNadSpisok = g.Take(0).ToList(),
                            kPodrNadGraf = 0,
                            kPodrGrafSpisok = g.Take(0).ToList(),
                            kPodrNadStreem = 0,
                            kPodrNadStreemSpisok = g.Take(0).ToList(),
                            vPostNadStreem = 0,
                            vPostNadStreemSpisok = g.Take(0).ToList()
                        }
                    ).ToList();

                // Merged like united3, over the OORp sets, with the "!!!" marker and the same
                // ordering by code, then by label descending.
                var united4 = grVF_OORp_0
                    .Union(grVF_OORp_1)
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                         new
                         {
                             terCode = g.Key.terCode,
                             terName = g.Key.terName,
                             terNameParent = "!!!",
                             vels = g.Sum(g1 => g1.vels),
                             velsSpisok = g.Select(g1 => g1.velsSpisok).FirstOrDefault(),
                             vel2 = g.Sum(g1 => g1.vel2),
                             vel2Spisok = g.Select(g1 => g1.vel2Spisok).FirstOrDefault(),
                             vel4 = g.Sum(g1 => g1.vel4),
                             vel4Spisok = g.Select(g1 => g1.vel4Spisok).FirstOrDefault(),
                             vPostNadGraf = g.Sum(g1 => g1.vPostNadGraf),
                             vPostNadSpisok = g.Select(g1 => g1.vPostNadSpisok).FirstOrDefault(),
                             kPodrNadGraf = g.Sum(g1 => g1.kPodrNadGraf),
                             kPodrGrafSpisok = g.Select(g1 => g1.kPodrGrafSpisok).FirstOrDefault(),
                             kPodrNadStreem = g.Sum(g1 => g1.kPodrNadStreem),
                             kPodrNadStreemSpisok = g.Select(g1 => g1.kPodrNadStreemSpisok).FirstOrDefault(),
                             vPostNadStreem = g.Sum(g1 => g1.vPostNadStreem),
                             vPostNadStreemSpisok = g.Select(g1 => g1.vPostNadStreemSpisok).FirstOrDefault(),
                         }
                    )
                    .OrderBy(g => g.terCode)
                    .ThenByDescending(g => g.terName)
                    .ToList();

                DataTable dtOORp0 = new DataTable("dtOORp0");
                // The counted OORp table is filled and prepared in the same way as the other five
                // counted sets.
                VirtualDataTable<VF_SS> vdt9 = vf_ss(grVF_OORp_0.AsQueryable(), terName);
                context.PrepareDataTable(vdt9.Fill(dtOORp0));

                DataTable dtOORp1 = new DataTable("dtOORp1");
                VirtualDataTable<VF_SS> vdt10 = vf_ss(grVF_OORp_1.AsQueryable(), terName);
                context.PrepareDataTable(vdt10.Fill(dtOORp1));

                DataTable dtUnited4 = new DataTable("dtUnited4");
                // Receives united4; its lists are those of grVF_OORp_0 whenever that territory is
                // present there.
                VirtualDataTable<VF_SS> vdt11 = vf_ss(united4.AsQueryable(), terName);
                context.PrepareDataTable(vdt11.Fill(dtUnited4));


                // Pr uses reshen_pr_in_1day, which compares Content18_6_5 with Content23 by
                // calendar date. It is true on the same date and false otherwise, because the last
                // branch is reached only when Content18_6_5 is the earlier one. Rows here are
                // marked "!!!!".
                var grVF_Pr_0 = grVF.AsEnumerable()
                    .AsQueryable()
                    .Where(
                        st => (st.statusA == 0 ||
                        st.statusA == 1 ||
                        (st.statusA == 2 &&
                            (
                                st.reshen_pr_in_1day == false
                             || st.reshen_pr_in_1day == null
                            )
                        )) && st.data != new DateTime(0) && st.hf != ""
                    )
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                        new
                        {
                            terCode = g.Key.terCode,
                            terName = g.Key.terName,
                            terNameParent = "!!!!",
                            vels = g.Where(x => x.dataDiffer == "Менее 2 суток").Count(),
                            velsSpisok = g.Where(x => x.dataDiffer == "Менее 2 суток").ToList(),
                            vel2 = g.Where(x => x.dataDiffer == "От 2 до 4 суток").Count(),
                            vel2Spisok = g.Where(x => x.dataDiffer == "От 2 до 4 суток").ToList(),
                            vel4 = g.Where(x => x.dataDiffer == "Более 4 суток").Count(),
                            vel4Spisok = g.Where(x => x.dataDiffer == "Более 4 суток").ToList(),
                            vPostNadGraf = g.Where(x => x.nadzor_pos_gr != null).Count(),
                            vPostNadSpisok = g.Where(x => x.nadzor_pos_gr != null).ToList(),
                            kPodrNadGraf = g.Where(x => x.nadzor_kp_gr != null).Count(),
                            kPodrGrafSpisok = g.Where(x => x.nadzor_kp_gr != null).ToList(),
                            kPodrNadStreem = g.Where(x => x.nadzor_kp_str != null).Count(),
                            kPodrNadStreemSpisok = g.Where(x => x.nadzor_kp_str != null).ToList(),
                            vPostNadStreem = g.Where(x => x.nadzor_pos_str != null).Count(),
                            vPostNadStreemSpisok = g.Where(x => x.nadzor_pos_str != null).ToList()
                        }
                    ).ToList();

                // Zero counterpart for Pr; rows whose Content10Value is null are not here but in
                // grVF_Pr_0.
                var grVF_Pr_1 = grVF.AsEnumerable()
                    .AsQueryable()
                    .Where(
                        st => (st.statusA == 0 ||
                        st.statusA == 1 ||
                        (st.statusA == 2 &&
                            (
                                st.reshen_pr_in_1day == false
                             || st.reshen_pr_in_1day == null
                            )
                        )) && st.data != new DateTime(0) && st.hf == ""
                    )
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                        new
                        {
                            terCode = g.Key.terCode,
                            terName = g.Key.terName,
                            terNameParent = "!!!!",
                            vels = 0,
                            velsSpisok = g.Take(0).ToList(),
                            vel2 = 0,
                            vel2Spisok = g.Take(0).ToList(),
                            vel4 = 0,
                            vel4Spisok = g.Take(0).ToList(),
                            vPostNadGraf = 0,
                            vPostNadSpisok = g.Take(0).ToList(),
                            kPodrNadGraf = 0,
                            kPodrGrafSpisok = g.Take(0).ToList(),
                            kPodrNadStreem = 0,
                            kPodrNadStreemSpisok = g.Take(0).ToList(),
                            vPostNadStreem = 0,
                            vPostNadStreemSpisok = g.Take(0).ToList()
                        }
                    ).ToList();

                // Sums the Pr counts per territory label; a territory only in grVF_Pr_1 ends with
                // all counts at zero.
                var united5 = grVF_Pr_0
                    .Union(grVF_Pr_1)
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                         new
                         {
                             terCode = g.Key.terCode,
                             terName = g.Key.terName,
                             terNameParent = "!!!!",
                             vels = g.Sum(g1 => g1.vels),
                             velsSpisok = g.Select(g1 => g1.velsSpisok).FirstOrDefault(),
                             vel2 = g.Sum(g1 => g1.vel2),
                             vel2Spisok = g.Select(g1 => g1.vel2Spisok).FirstOrDefault(),
                             vel4 = g.Sum(g1 => g1.vel4),
                             vel4Spisok = g.Select(g1 => g1.vel4Spisok).FirstOrDefault(),
                             vPostNadGraf = g.Sum(g1 => g1.vPostNadGraf),
                             vPostNadSpisok = g.Select(g1 => g1.vPostNadSpisok).FirstOrDefault(),
                             kPodrNadGraf = g.Sum(g1 => g1.kPodrNadGraf),
                             kPodrGrafSpisok = g.Select(g1 => g1.kPodrGrafSpisok).FirstOrDefault(),
                             kPodrNadStreem = g.Sum(g1 => g1.kPodrNadStreem),
                             kPodrNadStreemSpisok = g.Select(g1 => g1.kPodrNadStreemSpisok).FirstOrDefault(),
                             vPostNadStreem = g.Sum(g1 => g1.vPostNadStreem),
                             vPostNadStreemSpisok = g.Select(g1 => g1.vPostNadStreemSpisok).FirstOrDefault(),
                         }
                    )
                    .OrderBy(g => g.terCode)
                    .ThenByDescending(g => g.terName)
                    .ToList();

                DataTable dtPr0 = new DataTable("dtPr0");
                // The counted Pr set is filled into dtPr0 with the local selection caption, like
                // every other table.
                VirtualDataTable<VF_SS> vdt12 = vf_ss(grVF_Pr_0.AsQueryable(), terName);
                context.PrepareDataTable(vdt12.Fill(dtPr0));

                DataTable dtPr1 = new DataTable("dtPr1");
                VirtualDataTable<VF_SS> vdt13 = vf_ss(grVF_Pr_1.AsQueryable(), terName);
                context.PrepareDataTable(vdt13.Fill(dtPr1));

                DataTable dtUnited5 = new DataTable("dtUnited5");
                // The merged Pr table keeps the "!!!!" marker from united5.
                VirtualDataTable<VF_SS> vdt14 = vf_ss(united5.AsQueryable(), terName);
                context.PrepareDataTable(vdt14.Fill(dtUnited5));


                // Pi uses reshen_pi_in_1day, which compares Content20_9 with Content23 by calendar
                // date. It is true on the same date and false otherwise, because the last branch
                // follows only when Content20_9 is the earlier one. Rows here are marked "!!!!!",
                // the longest marker, which sets the six sections apart in terNameParent.
                var grVF_Pi_0 = grVF.AsEnumerable()
                    .AsQueryable()
                    .Where(
                        st => (st.statusA == 0 ||
                        st.statusA == 1 ||
                        (st.statusA == 2 &&
                            (
                                st.reshen_pi_in_1day == false
                             || st.reshen_pi_in_1day == null
                            )
                        )) && st.data != new DateTime(0) && st.hf != ""
                    )
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                        new
                        {
                            terCode = g.Key.terCode,
                            terName = g.Key.terName,
                            terNameParent = "!!!!!",
                            vels = g.Where(x => x.dataDiffer == "Менее 2 суток").Count(),
                            velsSpisok = g.Where(x => x.dataDiffer == "Менее 2 суток").ToList(),
                            vel2 = g.Where(x => x.dataDiffer == "От 2 до 4 суток").Count(),
                            vel2Spisok = g.Where(x => x.dataDiffer == "От 2 до 4 суток").ToList(),
                            vel4 = g.Where(x => x.dataDiffer == "Более 4 суток").Count(),
                            vel4Spisok = g.Where(x => x.dataDiffer == "Более 4 суток").ToList(),
                            vPostNadGraf = g.Where(x => x.nadzor_pos_gr != null).Count(),
                            vPostNadSpisok = g.Where(x => x.nadzor_pos_gr != null).ToList(),
                            kPodrNadGraf = g.Where(x => x.nadzor_kp_gr != null).Count(),
                            kPodrGrafSpisok = g.Where(x => x.nadzor_kp_gr != null).ToList(),
                            kPodrNadStreem = g.Where(x => x.nadzor_kp_str != null).Count(),
                            kPodrNadStreemSpisok = g.Where(x => x.nadzor_kp_str != null).ToList(),
                            vPostNadStreem = g.Where(x => x.nadzor_pos_str != null).Count(),
                            vPostNadStreemSpisok = g.Where(x => x.nadzor_pos_str != null).ToList()
                        }
                    ).ToList();

                // Zero counterpart for Pi with emptied counts and lists, needed for the Union into
                // united6.
                var grVF_Pi_1 = grVF.AsEnumerable()
                    .AsQueryable()
                    .Where(
                        st => (st.statusA == 0 ||
                        st.statusA == 1 ||
                        (st.statusA == 2 &&
                            (
                                st.reshen_pi_in_1day == false
                             || st.reshen_pi_in_1day == null
                            )
                        )) && st.data != new DateTime(0) && st.hf == ""
                    )
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                        new
                        {
                            terCode = g.Key.terCode,
                            terName = g.Key.terName,
                            terNameParent = "!!!!!",
                            vels = 0,
                            velsSpisok = g.Take(0).ToList(),
                            vel2 = 0,
                            vel2Spisok = g.Take(0).ToList(),
                            vel4 = 0,
                            vel4Spisok = g.Take(0).ToList(),
                            vPostNadGraf = 0,
                            vPostNadSpisok = g.Take(0).ToList(),
                            kPodrNadGraf = 0,
                            kPodrGrafSpisok = g.Take(0).ToList(),
                            kPodrNadStreem = 0,
                            kPodrNadStreemSpisok = g.Take(0).ToList(),
                            vPostNadStreem = 0,
                            vPostNadStreemSpisok = g.Take(0).ToList()
                        }
                    ).ToList();

                // The last merge, over the Pi sets; like the others it relies on Union yielding
                // grVF_Pi_0 first so that FirstOrDefault picks its lists.
                var united6 = grVF_Pi_0
                    .Union(grVF_Pi_1)
                    .GroupBy(g => new
                    {
                        g.terCode,
                        g.terName
                    })
                    .Select(g =>
                         new
                         {
                             terCode = g.Key.terCode,
                             terName = g.Key.terName,
                             terNameParent = "!!!!!",
                             vels = g.Sum(g1 => g1.vels),
                             velsSpisok = g.Select(g1 => g1.velsSpisok).FirstOrDefault(),
                             vel2 = g.Sum(g1 => g1.vel2),
                             vel2Spisok = g.Select(g1 => g1.vel2Spisok).FirstOrDefault(),
                             vel4 = g.Sum(g1 => g1.vel4),
                             vel4Spisok = g.Select(g1 => g1.vel4Spisok).FirstOrDefault(),
                             vPostNadGraf = g.Sum(g1 => g1.vPostNadGraf),
                             vPostNadSpisok = g.Select(g1 => g1.vPostNadSpisok).FirstOrDefault(),
                             kPodrNadGraf = g.Sum(g1 => g1.kPodrNadGraf),
                             kPodrGrafSpisok = g.Select(g1 => g1.kPodrGrafSpisok).FirstOrDefault(),
                             kPodrNadStreem = g.Sum(g1 => g1.kPodrNadStreem),
                             kPodrNadStreemSpisok = g.Select(g1 => g1.kPodrNadStreemSpisok).FirstOrDefault(),
                             vPostNadStreem = g.Sum(g1 => g1.vPostNadStreem),
                             vPostNadStreemSpisok = g.Select(g1 => g1.vPostNadStreemSpisok).FirstOrDefault(),
                         }
                    )
                    .OrderBy(g => g.terCode)
                    .ThenByDescending(g => g.terName)
                    .ToList();

                DataTable dtPi0 = new DataTable("dtPi0");
                // The counted Pi table is filled from grVF_Pi_0 with the same caption argument as
                // the other tables.
                VirtualDataTable<VF_SS> vdt15 = vf_ss(grVF_Pi_0.AsQueryable(), terName);
                context.PrepareDataTable(vdt15.Fill(dtPi0));

                DataTable dtPi1 = new DataTable("dtPi1");
                VirtualDataTable<VF_SS> vdt16 = vf_ss(grVF_Pi_1.AsQueryable(), terName);
                context.PrepareDataTable(vdt16.Fill(dtPi1));

                DataTable dtUnited6 = new DataTable("dtUnited6");
                // The merged Pi table is the last one filled and prepared before the tables go
                // into dataSet.
                VirtualDataTable<VF_SS> vdt17 = vf_ss(united6.AsQueryable(), terName);
                context.PrepareDataTable(vdt17.Fill(dtUnited6));
                
                // Tables are added in section order, three per decision kind: the counted set, the
                // zero set, then the merged set, for NSD, SS, OOR, OORp, Pr and Pi in turn. Adding
                // a table that already belongs to another DataSet throws, so each table instance
                // is added once here.
                dataSet.Tables.Add(dtNSD0);
                dataSet.Tables.Add(dtNSD1);
                dataSet.Tables.Add(dtUnited);
                // These are the three SS tables constructed without a name; they sit between the
                // NSD and OOR groups.
                dataSet.Tables.Add(dtSS0);
                dataSet.Tables.Add(dtSS1);
                dataSet.Tables.Add(dtUnited2);
                dataSet.Tables.Add(dtOOR0);
                dataSet.Tables.Add(dtOOR1);
                dataSet.Tables.Add(dtUnited3);
                dataSet.Tables.Add(dtOORp0);
                dataSet.Tables.Add(dtOORp1);
                dataSet.Tables.Add(dtUnited4);
                dataSet.Tables.Add(dtPr0);
                dataSet.Tables.Add(dtPr1);
                dataSet.Tables.Add(dtUnited5);
                dataSet.Tables.Add(dtPi0);
                dataSet.Tables.Add(dtPi1);
                dataSet.Tables.Add(dtUnited6);

                // CreateReport receives this task only after all eighteen tables are in dataSet.
                StiReport stiReport = model.CreateReport(this);

                // Compile is called on the StiReport before it is saved.
                stiReport.Compile();

                // The wait caption is switched to a saving message before the report is stored.
                context.ChangeWaitTitle("Сохранение на сервере");
                // Saves the compiled report and opens a report session, returning a
                // ReportDocStoreResult that describes the stored document.
                ReportDocStoreResult result = SaveReportInDocStoreAndOpenReportSession(stiReport);

                context.ChangeWaitTitle("Готово");
                // The result is published under SloTask.RESULT_KEY_PARAM in the outgoing
                // parameters, after the caption has changed to its finished message.
                context.OutcomingParams.Add(SloTask.RESULT_KEY_PARAM, result); //чтобы загрузилось сразу

                // TryCloseReport runs inside the using block, so the fires and dinamika services
                // are disposed only after it returns. An exception anywhere above skips it but
                // still disposes both services.
                this.TryCloseReport();
            }
        }
    }
}
