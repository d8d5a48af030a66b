/*
 * Builds a report of large fires for one territory over a date range and hands back the saved
 * report file. GenerateReport reads fire dynamics records, groups them by FireId and keeps fires
 * that have both a record with MajorFire above zero and a record with Obrab not below 1 and Okonch
 * below 1. Each kept fire becomes one MajorFireAndRnkLeshozReportData row with names, detection
 * data, areas, and people and technics counts. Rows whose parent territory is named "Местный" go
 * into one data source sorted by state code. The remaining rows are grouped by territory name,
 * each group becoming its own data source of the loaded StiReport template.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Priravo.Calculation;
using Priravo.Common.Model.Adjustments;
using Data.Galretia.Model.Old;
using Torsalin.Server.Services;
using Torsalin.Server.Services.Reporting;
using Stimulsoft.Report;
using StiOptions = Stimulsoft.Report.StiOptions;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// All work happens in GenerateReport, which reads Param and settings, queries DataLayer and
    /// finishes by passing the result to sync.Complete.
    /// </summary>
    internal class MajorFireOnRnkLeshozTask : MessageDrivenBaseReport
    {
        #region [Классы для данных]

        /// <summary>
        /// One row per kept fire; its property names become the columns of the business objects
        /// registered with the report.
        /// </summary>
        public class MajorFireAndRnkLeshozReportData
        {
            public string TerName { get; set; }

            public string RnkName { get; set; }

            public string LeshozName { get; set; }

            public string LesvoName { get; set; }

            public string ZonaName { get; set; }

            /// <summary>
            /// Forest area from the newest kept record of the fire.
            /// </summary>
            public decimal SquareLesLastDin { get; set; }

            public decimal SquareNelesLastDin { get; set; }

            /// <summary>
            /// Forest plus non-forest area of the oldest kept record, not the newest.
            /// </summary>
            public decimal KrupSquare { get; set; }

            /// <summary>
            /// Decimal state code of the newest kept record, also used as the sort key for the
            /// local rows.
            /// </summary>
            public decimal PstateKod { get; set; }

            public string PstateName { get; set; }

            public string DetectionDateStr { get; set; }

            public string DetectionTimeStr { get; set; }

            /// <summary>
            /// Detection area is the first MajorFire record's forest plus non-forest area times
            /// 10000, e.g. 0.5 + 0.25 gives 7500.
            /// </summary>
            public decimal DetectionSquare { get; set; }

            public decimal NumberKrup { get; set; }

            public decimal NumberAlo { get; set; }

            public decimal NumberLes { get; set; }

            public string Kvartal { get; set; }

            public string FireNumberStr { get; set; }


            /// <summary>
            /// People counts come from the newest kept record date that has resources of the
            /// matching directory codes, or 0 if there is none.
            /// </summary>
            public int PeopleAviabase { get; set; }

            public int PeopleGroud { get; set; }

            public int PeopleMchs { get; set; }

            public int PeopleOther { get; set; }

            public int Buldozer { get; set; }

            /// <summary>
            /// Every *Required technics field gets the same "technics_required" value for the fire.
            /// </summary>
            public int BuldozerRequired { get; set; }

            public int Tracktor { get; set; }

            public int TracktorRequired { get; set; }

            public int Auto { get; set; }

            public int AutoRequired { get; set; }

            public int FireTrack { get; set; }

            public int FireTrackRequired { get; set; }

            public int PeopleRequiredAll { get; set; }

            public DateTime LastDinDateTime { get; set; }

            /// <summary>
            /// TerName is not set here and stays null until GenerateReport assigns it, where it
            /// becomes "" if the territory is not found.
            /// </summary>
            public MajorFireAndRnkLeshozReportData()
            {
                // По умолчанию
                RnkName = "";
                LeshozName = "";
                LesvoName = "";
                ZonaName = "";

                SquareLesLastDin = 0;
                SquareNelesLastDin = 0;
                KrupSquare = 0;
                PstateKod = 0;
                PstateName = "";
                DetectionDateStr = "";
                DetectionTimeStr = "";
                DetectionSquare = 0;
                NumberKrup = 0;
                NumberAlo = 0;
                NumberLes = 0;
                Kvartal = "";
                FireNumberStr = "";

                PeopleAviabase = 0;
                PeopleGroud = 0;
                PeopleMchs = 0;
                PeopleOther = 0;
                Buldozer = 0;
                BuldozerRequired = 0;
                Tracktor = 0;
                TracktorRequired = 0;
                Auto = 0;
                AutoRequired = 0;
                FireTrack = 0;
                FireTrackRequired = 0;
                PeopleRequiredAll = 0;

                LastDinDateTime = DateTime.MinValue;
            }
        }

        #endregion

        #region [Методы]

        public override void GenerateReport()
        {
            #region [Определяем данные для отчета]

            // The territory filter compares against this value for every record.
            var terIdParam = Param.TerId;

            var reportDateBegin = Param.DateBegin.SetKind(DateTimeKind.Utc);
            // The end is pushed to 23:59:59 of DateEnd so records from that whole day pass the
            // inclusive upper bound; both bounds are marked UTC without being converted.
            var reportDateEnd = Param.DateEnd.Add(new TimeSpan(23, 59, 59)).SetKind(DateTimeKind.Utc);

            var terDal = DataLayer.GetDal<ITer>();
            var leshozDal = DataLayer.GetDal<ILeshoz>();
            var lesvoDal = DataLayer.GetDal<ILesnich>();
            var zonaDal = DataLayer.GetDal<IPodrazd>();
            var dinamikaDal = DataLayer.GetDal<IDinamika>();
            var fireResourceNeedDal = DataLayer.GetDal<IFireResourseNeed>();

            // На основе справочника определяем какие ресурсы относятся к людям + все остальное
            //------------------
            var peoplePPS = dinamikaDal.Items.FirstOrDefault(t => t.Name == "people_pps");
            // Each directory entry must exist, since its Options are read directly; option values
            // are strings converted to decimal type codes that are matched against Dinamika.Type,
            // with duplicates dropped.
            var peoplePPSRes = peoplePPS.Options
                .Where(t => t.State == Options.OPTION_STATE_OK)
                .Select(t => t.Value)
                .Select(t => Convert.ToDecimal(t))
                .Distinct()
                .ToList();

            var peopleGround = dinamikaDal.Items.FirstOrDefault(t => t.Name == "people_usage");
            var peopleGroundRes = peopleGround.Options
                .Where(t => t.State == Options.OPTION_STATE_OK)
                .Select(t => t.Value)
                .Select(t => Convert.ToDecimal(t))
                .Distinct()
                .ToList();

            var peopleMchs = dinamikaDal.Items.FirstOrDefault(t => t.Name == "others_people_not_forest");
            var peopleMchsRes = peopleMchs.Options
                .Where(t => t.State == Options.OPTION_STATE_OK)
                .Select(t => t.Value)
                .Select(t => Convert.ToDecimal(t))
                .Distinct()
                .ToList();

            var peopleOther = dinamikaDal.Items.FirstOrDefault(t => t.Name == "others_people_policia");
            var peopleOtherRes = peopleOther.Options
                .Where(t => t.State == Options.OPTION_STATE_OK)
                .Select(t => t.Value)
                .Select(t => Convert.ToDecimal(t))
                .Distinct()
                .ToList();

            // Code to text map for technics; ToDictionary throws if two accepted options share a
            // code, and the text is later matched by substring.
            var technic = dinamikaDal.Items.FirstOrDefault(t => t.Name == "technics_use");
            var technicRes = technic.Options.Where(t => t.State == Options.OPTION_STATE_OK)
                .ToDictionary(t => Convert.ToDecimal(t.Value), t => t.Text);

            var requiredNames = new[] { "people_required", "technics_required" };
            // The Where is deferred, so this filter runs again each time the required helper below
            // enumerates it.
            var fireResDinAll = fireResourceNeedDal.Items.Where(t => requiredNames.Contains(t.ParamName));

            // Количество ресурсов указанных типов на последнюю дату, где они есть
            Func<List<Dinamika>, List<decimal>, int> lastResourceCount = (list, types) =>
            {
                // Finds the newest RecordDate among records of the given types, then sums Value of
                // every record of those types on exactly that date. For example, with types {5, 6}
                // and records (day 1, 5, 3), (day 2, 5, 2), (day 2, 6, 4), the newest date is day
                // 2 and the result is 2 + 4 = 6. No matching record gives 0.
                var last = list.Where(w => types.Contains(w.Type))
                    .OrderByDescending(w => w.RecordDate)
                    .FirstOrDefault();

                return last == null
                    ? 0
                    : list.Where(w => types.Contains(w.Type) && w.RecordDate == last.RecordDate)
                        .Sum(w => Convert.ToInt32(w.Value));
            };

            //------------------

            // Определяем отчетные данные
            var reportResult = dinamikaDal.Items
                .Where(t =>
                    t.TerId == terIdParam && // По территории
                    reportDateBegin
                        .AddSeconds(
                            -settings.MajorFireRnkLeshozDayInterval *
                            60 * 60 * 24)
                        .Date <= t.RecordDate &&
                    t.RecordDate <= reportDateEnd) // По указанному периоду
                .ToList()
                .GroupBy(t => t.FireId)
                .Select(t => new
                {
                    dinamList = t
                        .Where(x =>
                            x.RecordDate.AddDays(-settings.MajorFireRnkLeshozDayInterval) <=
                            reportDateEnd &&
                            (!(x.Obrab < 1) && x.Okonch < 1))
                        .OrderByDescending(x => x.RecordDate)
                        .ToList(),
                    nFireName = t.Where(x => x.MajorFire > 0)
                        .OrderBy(x => x.RecordDate)
                        .FirstOrDefault(),
                    techList = t.Where(x => x.RecordDate.AddDays(-settings.MajorFireRnkLeshozDayInterval) <=
                                            reportDateEnd)
                        .OrderByDescending(x => x.RecordDate)
                        .ToList()
                })
                .Where(t =>
                    t.dinamList.Any() &&
                    t.nFireName != null)
                .Select(x =>
                {
                    // Records were loaded for the territory from MajorFireRnkLeshozDayInterval
                    // days before the begin day, taken as a whole day, up to the end bound.
                    // dinamList keeps only records with Obrab not below 1 and Okonch below 1,
                    // newest first, and nFireName is the earliest record with MajorFire above
                    // zero. Groups lacking either were dropped, so First() always finds an element
                    // here.
                    var lastDin = x.dinamList.First();

                    // The fire number depends only on whether the text of Schet starts with "1".
                    var fireNumber = x.nFireName.Schet.ToString().StartsWith("1")
                        ? Priravo.Calculation.Common.Extinguishing
                        : Priravo.Calculation.Common.Lokalizaciya;

                    // settings.UseNotForestZoneLevel chooses the calculator; its OtkStr is read
                    // with ?. so a null result leaves that part of FireNumberStr empty.
                    var reportFireNumber = settings.UseNotForestZoneLevel
                        ? Calculator.WithoutForestAreasCalculator(fireNumber)
                        : Calculator.WithForestAreasCalculator(fireNumber);

                    // SingleOrDefault throws if two territories share the TerId.
                    var terName =
                        terDal.Items.SingleOrDefault(w => w.TerId == x.nFireName.TerId)?.Name;

                    // Collects every technics code whose text contains the given substring and
                    // counts them over techList. Unlike the people counts, techList also includes
                    // records with Okonch at or above 1.
                    Func<string, int> technicCount = name => lastResourceCount(x.techList,
                        technicRes.Where(r => r.Value != null && r.Value.Contains(name))
                            .Select(r => r.Key)
                            .ToList());

                    // Takes the first need row for this fire with that ParamName and parses its
                    // ParamValue as int; no row gives 0, and non-numeric text makes int.Parse
                    // throw.
                    Func<string, int> required = paramName =>
                        int.Parse(fireResDinAll.Where(w => w.FireId == x.nFireName.FireId)
                                      .FirstOrDefault(w => w.ParamName == paramName)?.ParamValue ??
                                  "0");

                    // Area, state and place names come from the newest kept record. Detection
                    // data, Kvartal and the zone come from the first MajorFire record. RnkName is
                    // the name of the parent territory of the fire's territory. PstateName joins
                    // the state and interrupt values, e.g. Pstate 7 and InterruptState 2 give "7,
                    // прерван: 2", and both zero give "".
                    return new MajorFireAndRnkLeshozReportData
                    {
                        LastDinDateTime = lastDin.RecordDate.SetKindUtc(),
                        SquareLesLastDin = lastDin.SquareForest,
                        SquareNelesLastDin = lastDin.SquareNotForest,
                        KrupSquare = x.dinamList.OrderBy(w => w.RecordDate).First().SquareForest +
                                     x.dinamList.OrderBy(w => w.RecordDate).First().SquareNotForest,
                        PstateKod = lastDin.Pstate,

                        PstateName =
                            (lastDin.Pstate > 0
                                ? lastDin.Pstate.ToString()
                                : "") +
                            (lastDin.InterruptState > 0
                                ? ", прерван: " + lastDin.InterruptState
                                : ""),

                        TerName = terName ?? "",
                        RnkName =
                            (from c in terDal.Items
                             where c.TerId == x.nFireName.TerId
                             from i in terDal.Items
                             where i.TerId == c.ParentId
                             select i.Name).FirstOrDefault() ?? "",

                        LeshozName = leshozDal.Items.SingleOrDefault(w => w.LeshozId == lastDin.Leshoz)?.Name ?? "",

                        LesvoName = lesvoDal.Items.SingleOrDefault(w => w.LesnichId == lastDin.Lesnich)?.Name ?? "",

                        ZonaName = zonaDal.Items.SingleOrDefault(w => w.PodrazdId == x.nFireName.Podrazd)?.Name ??
                                   "",

                        DetectionDateStr = x.nFireName.DetectionDate.ToString("dd.MM.yyyy"),
                        DetectionTimeStr = x.nFireName.DetectionDate.ToString("HH:mm"),
                        DetectionSquare = (x.nFireName.SquareForest + x.nFireName.SquareNotForest) *
                                          10000,
                        NumberKrup = x.nFireName.NumberKrup,
                        NumberAlo = x.nFireName.NumberAlo,
                        NumberLes = x.nFireName.NumberLes,
                        Kvartal =
                            $"{x.nFireName.NumberKv}/{x.nFireName.NumberVudel}/{x.nFireName.Ploshad}",
                        FireNumberStr = $"{fireNumber}, {reportFireNumber?.OtkStr}",

                        //--------------------
                        PeopleGroud = lastResourceCount(x.dinamList, peopleGroundRes),

                        PeopleMchs = lastResourceCount(x.dinamList, peopleMchsRes),

                        PeopleOther = lastResourceCount(x.dinamList, peopleOtherRes),

                        PeopleAviabase = lastResourceCount(x.dinamList, peoplePPSRes),

                        Buldozer = technicCount("трелевщики/бульдозеры"),
                        BuldozerRequired = required("technics_required"),

                        Tracktor = technicCount("тракторы"),

                        TracktorRequired = required("technics_required"),

                        Auto = technicCount("машины"),

                        AutoRequired = required("technics_required"),

                        FireTrack = technicCount("пожарно-технические средства"),

                        FireTrackRequired = required("technics_required"),

                        PeopleRequiredAll = required("people_required"),
                    };
                })
                .ToList();

            //--------------------

            #endregion

            #region [Группировка данных]

            var localReports = reportResult.Where(w => w.RnkName == "Местный").ToList();

            // TerName is never null at this point, so the ?? only guards the key; each key later
            // becomes a data source name in the report.
            var otherReports = reportResult.Where(w => w.RnkName != "Местный")
                .GroupBy(w => w.TerName ?? "")
                .ToDictionary(w => w.Key, w => w.ToList());

            #endregion

            #region [Генерируем отчет]

            // FullTrust is set on the static StiOptions rather than on this report instance.
            var report = new StiReport();
            report.Dictionary.DataSources.Clear();
            StiOptions.Engine.FullTrust = true;
            // The template is loaded from a resource before any business object is registered, so
            // the registrations attach to its dictionary.
            report.Load(Report.MajorFireOnRnkLeshozTask.MajorFireInTheForestOnRnkLeshoz);
            // Local rows are registered under the fixed name "ReportResult", which the template
            // refers to.
            report.RegBusinessObject("ReportResult", localReports.OrderBy(w =>
            {
                // The listed codes sort as 1 to 5 and every other code as 0, so unknown states
                // come first; OrderBy is stable, so ties keep their query order.
                switch (w.PstateKod)
                {
                    case 42802:
                        return 1;
                    case 42803:
                        return 2;
                    case 42804:
                        return 3;
                    case 42805:
                        return 4;
                    case 42806:
                        return 5;
                    default:
                        return 0;
                }
            }).ToList());

            // Each territory group is registered under its own name. After each registration,
            // every data source, "ReportResult" included, has NameInSource set to its column names
            // again.
            foreach (var key in otherReports)
            {
                report.CalculationMode = StiCalculationMode.Interpretation;
                report.RegBusinessObject(key.Key, key.Value);

                foreach (var r in report.Dictionary.DataSources)
                {
                    foreach (var s in r.Columns)
                    {
                        s.NameInSource = s.Name;
                    }
                }
            }

            #endregion

            // The rendered report bytes are wrapped in a MemoryStream. The territory name for the
            // readable title is looked up with FirstOrDefault, so a missing territory passes null
            // to x.
            sync.Complete(x => new
            {
                Content = new MemoryStream(report.SaveToByteArray()),
                Report = new ReportInfo
                {
                    ReadName = $"Отчет по произошедшим лесным пожарам за {Param.DateBegin:dd.MM.yyyy} - {Param.DateEnd:dd.MM.yyyy} с территории {x(terDal.Items.FirstOrDefault(t => t.TerId == terIdParam)?.Name)}"
                }
            });
        }

        #endregion
    }
}
