/*
 * Builds the rows of a yearly emergency report for one region, reading everything through one
 * YasenOldEntities context per call. GetReportInfo first collects the region's districts (RNK
 * types 2, 3, 4 and 9) and, for some budget types of the region, a summed KPO percentage. It then
 * turns the year's emergency affect records into one row per district, adds a blank row per
 * district, and merges all rows sharing an OKTMO code through ToDistinctOktmo. Last, it appends
 * notification rows from RNK_MFCH for each merged row that has begin or end acts. DateReport's
 * year drives every year filter and each row's ReportDate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Priravo.Calculation;
using Data.Galretia.Model.Old;
using Torsalin.Common.Logging;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Класс для формирования отчетов
    /// ФОРМА 1-ЛО часть 2 - Локальные чрезвычайные ситуации на территории субъекта РФ
    /// </summary>
    public class Form1LoPart2Task
    {
        /// <summary>
        /// Only the year is read: it filters KPO records and emergency begin dates, and every row's
        /// ReportDate is set to 31 December of that year.
        /// </summary>
        public DateTime DateReport { get; set; }
        public int WeatherStationBinding { get; set; }
        /// <summary>
        /// Key of the Ter row for the report region; districts, emergency affects and notifications
        /// are all filtered by it.
        /// </summary>
        public Guid RegionId { get; set; }
        private Logger log;

        /// <summary>
        /// One output row of the report: a territory identified by OKTMO with its KPO value, begin
        /// and end acts and dates of three kinds, and casualty counts.
        /// </summary>
        public class DataForm1LoPart2Report
        {
            public DateTime ReportDate { get; set; }
            public string Oktmo { get; set; }

            /// <summary>
            /// Percentage taken from the region total raised by the district's own percentage; zero
            /// on blank district rows and notification rows.
            /// </summary>
            public decimal Kpo { get; set; }

            public string EmergencyBeginAct { get; set; }
            public DateTime? EmergencyBeginDate { get; set; }
            public string EmergencyEndAct { get; set; }
            public DateTime? EmergencyEndDate { get; set; }
            public string FirePreventionBeginAct { get; set; }
            public DateTime? FirePreventionBeginDate { get; set; }
            public string FirePreventionEndAct { get; set; }
            public DateTime? FirePreventionEndDate { get; set; }
            public string AdditionalBeginAct { get; set; }
            public DateTime? AdditionalBeginDate { get; set; }
            public string AdditionalEndAct { get; set; }
            public DateTime? AdditionalEndDate { get; set; }
            public int Dead { get; set; }
            public int Injured { get; set; }
            public int Damaged { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// Sort key used by GetReportInfo: 1 for emergency and notification rows, 2 for the
            /// blank per-district rows, so districts with events come first.
            /// </summary>
            public int Order { get; set; }
            /// <summary>
            /// Key of the RNK district the row belongs to; notification lookups match
            /// RNK_MFCH.RNKFROMID against it.
            /// </summary>
            public Guid RnkId { get; set; }
        }

        /// <summary>
        /// Carrier for one RNK_KPO record read from the database before the in-memory join with the
        /// type-9 districts.
        /// </summary>
        public class RnkKpoForm1LoPart2
        {
            public Guid RnkId { get; set; }

            public string RnkName { get; set; }

            public decimal KpoRnk { get; set; }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public Form1LoPart2Task(DateTime date, int weatherStationBinding, Guid regionId, Logger logger)
        {
            this.log = logger;
            this.DateReport = date;
            this.WeatherStationBinding = weatherStationBinding;
            this.RegionId = regionId;
        }

        /// <summary>
        /// Opens its own context and returns the region's Ter row, or null when RegionId matches
        /// none; the returned entity outlives the disposed context.
        /// </summary>
        public Ter GetRegion()
        {
            using (var dcYasen = new YasenOldEntities())
            {
                return dcYasen.Ter.Where(t => t.Id == this.RegionId).FirstOrDefault();
            }
        }

        /// <summary>
        /// Получить данные по отчету
        /// </summary>
        public List<DataForm1LoPart2Report> GetReportInfo(Guid? userId)
        {
            // Receives the emergency rows and blank district rows, is replaced by the merged and
            // sorted list, then gets notification rows appended.
            var dataList = new List<DataForm1LoPart2Report>();
            using (var dcYasen = new YasenOldEntities())
            {
                // Null when RegionId matches no Ter row; then no KPO is summed and no blank
                // district rows are produced.
                var reportRegion = dcYasen.Ter.Where(t => t.Id == this.RegionId).FirstOrDefault();

                // Districts of types 2, 3, 4 and 9 lying directly in the region, joined in memory
                // with those whose territory is returned by the subordinates procedure for the
                // region. Both sides are materialized with ToList before Union and Join, so that
                // part runs in memory.
                var districts = dcYasen.RNK.Where(d => (d.TYPERNK == 2 || d.TYPERNK == 3 || d.TYPERNK == 4 || d.TYPERNK == 9) && (d.TERID == this.RegionId))
                    .ToList()
                    .Union(
                        dcYasen.SP_RNC_GetSubordinatesExt(this.RegionId)
                            .Select(s => new { s.Id })
                            .ToList()
                            .Join(dcYasen.RNK.Where(r => r.TYPERNK == 2 || r.TYPERNK == 3 || r.TYPERNK == 4 || r.TYPERNK == 9)
                            , s => s.Id
                            , d => d.TERID
                            , (s, d) => d)
                    )
                    .ToList();
                // Plain list of district keys, later used with Contains inside the KPO and
                // emergency queries to limit them to these districts.
                var districtIds = districts.Select(d => d.ID).ToList();

                // Stays 0 unless the switch below sums a value; a zero here makes every row's KPO
                // zero, because each district KPO is derived from it.
                decimal? KpoReg = 0;

                // Only the four budget types listed get a summed KPO; a null region, a null budget
                // type or any other value falls to default and leaves KpoReg at 0.
                switch (reportRegion != null ? reportRegion.REGIONBUDGETTYPE : null)
                {
                    case "Бюджеты городских округов (с внутригородскими районами, внутригородскими территориями городов федерального значения)":
                    case "Бюджеты внутригородских районов":
                    case "Бюджеты муниципальных районов":
                    case "Бюджеты поселений (городских и сельских)":
                        {
                            // Only type-9 districts take part in the KPO sum; the year in this
                            // projection is not used by the join key.
                            var districtsParams = districts
                                .Where(d => d.TYPERNK == 9)
                                .Select(d => new { districtId = d.ID, year = this.DateReport.Year })
                                .ToList();

                            // Reads this year's RNK_KPO records for all districts, then keeps in
                            // memory only those whose RNKID is a type-9 district. Each record that
                            // survives contributes its PERCENTRNK once.
                            var districtsKpo = dcYasen.RNK_KPO
                                .Where(k => districtIds.Contains(k.RNKID))
                                .Where(k => k.YEAR == this.DateReport.Year)
                                .Select(k => new RnkKpoForm1LoPart2 { RnkId = k.RNKID, RnkName = k.RNK.NAME, KpoRnk = k.PERCENTRNK })
                                .ToList()
                                .Join(districtsParams
                                        , t => t.RnkId
                                        , d => d.districtId
                                        , (t, d) => new
                                        {
                                            districtId = t.RnkId,
                                            districtName = t.RnkName,
                                            districtKpo = t.KpoRnk
                                        }
                                )
                                .ToList()
                            ;

                            // Region KPO as the plain sum of district percentages. Example: two
                            // type-9 districts with 4.5 and 3.0 give 7.5; no records give 0.
                            KpoReg = districtsKpo
                                .Select(t => t.districtKpo)
                                .Sum();
                        }
                        break;

                    default:
                        {
                            break;
                        }
                }



                // Emergency affect rows for the region: the emergency is not deleted, began in the
                // report year, has kind 1 or 2, and has ISFALSE and USEFALSE both true or both
                // false. Each is tied to the districts it occurred in through EmergencyDistrict by
                // DYOBJECT, and only districts with a non-empty TERID and a key in districtIds are
                // kept. Grouping by emergency, affect and DYOBJECT keeps one row per such triple.
                // KpoRnk adds the district's percentage on top of the region sum. Example: KpoReg
                // 7.5 and PERCENTRNK 20 give 7.5 + 7.5 * 20 / 100 = 9.
                var emergencySituationData = dcYasen
                    .EmergencyInfo
                    .Where(e => !e.DELETED)
                    .Select(emergencySituation => new { emergencySituation, EMERGENCYID = (Guid?)emergencySituation.ID })
                    // ВЧС/ЧС, проводятся в регионе
                    .Join(dcYasen.EmergencyAffect, emergencySituation => (Guid?)emergencySituation.EMERGENCYID, emergencyAffect => (Guid?)emergencyAffect.EMERGENCYID, (emergencySituation, emergencyAffect) => new { emergencySituation = emergencySituation.emergencySituation, emergencyAffect })
                    .Where(a => a.emergencyAffect.RNKID == this.RegionId)
                    .Where(a => a.emergencySituation.BEGINDATE.Value.Year == this.DateReport.Year)
                    .Where(a => a.emergencySituation.KINDEMERGENCY == 1 || a.emergencySituation.KINDEMERGENCY == 2)
                    .Where(a => (a.emergencySituation.ISFALSE == true && a.emergencySituation.USEFALSE == true) || (a.emergencySituation.ISFALSE == false && a.emergencySituation.USEFALSE == false))
                    .Select(emergency => new { emergency.emergencySituation.ID, emergency.emergencySituation.DYOBJECT, emergency.emergencyAffect })
                    .GroupBy(emergency => new { emergency.ID, emergency.emergencyAffect, emergency.DYOBJECT })
                    .Select(g => g.OrderByDescending(o => o.DYOBJECT).FirstOrDefault())
                    .Select(a => new { a.DYOBJECT, a.emergencyAffect })
                    // На территории какого района произошлло ВЧС/ЧС
                    .Join(dcYasen.EmergencyDistrict, a => a.DYOBJECT, emergencyDistrict => emergencyDistrict.OBJECTID, (emergency, emergencyDistrict) => new { emergency, emergencyDistrict })
                    .Where(d => d.emergencyDistrict.TERID != Guid.Empty
                        && d.emergencyDistrict.TERID != null
                        && districtIds.Contains(d.emergencyDistrict.RNK.ID))
                    .Select(a => new
                    {
                        a.emergency.emergencyAffect.EMERGENCYID,
                        a.emergency.emergencyAffect.RNKID,
                        a.emergency.emergencyAffect.DATEBEGIN,
                        a.emergency.emergencyAffect.ACTBEGIN,
                        a.emergency.emergencyAffect.DEAD,
                        a.emergency.emergencyAffect.INJURED,
                        a.emergency.emergencyAffect.DAMAGED,
                        a.emergency.emergencyAffect.DATEEND,
                        a.emergency.emergencyAffect.ACTEND,
                        a.emergency.emergencyAffect.ROW1,
                        a.emergency.emergencyAffect.RESULTID,
                        a.emergency.emergencyAffect.ROW2,
                        a.emergencyDistrict.RNK,
                        a.emergencyDistrict.GLOBMOCODE,
                    })
                    .Select(a => new
                    {
                        a.EMERGENCYID,
                        a.RNKID,
                        a.DATEBEGIN,
                        a.ACTBEGIN,
                        a.DEAD,
                        a.INJURED,
                        a.DAMAGED,
                        a.DATEEND,
                        a.ACTEND,
                        a.ROW1,
                        a.RESULTID,
                        a.ROW2,
                        a.RNK,
                        a.GLOBMOCODE,
                        KpoReg,
                        KpoRnk = KpoReg + KpoReg * a.RNK.PERCENTRNK / 100
                    })
                    .ToList();

                // Maps each affect row to a report row, then merges rows with the same district,
                // begin act and begin date. RESULTID 7 puts ROW1 and DATEEND into the emergency
                // end fields, parses ROW1 as the dead count and sets damaged to 1. For example,
                // ROW1 "3" gives Dead 3 and Damaged 1; a non-numeric ROW1 makes int.Parse throw.
                // RESULTID 6 fills the fire prevention fields. In each merged group the first
                // non-null value of each field wins, and counts are summed.
                var distrReports = emergencySituationData.Select(e =>
                    new Form1LoPart2Task.DataForm1LoPart2Report
                    {
                        ReportDate = new DateTime(this.DateReport.Year, 12, 31),
                        Oktmo = e.GLOBMOCODE,
                        Kpo = (decimal)e.KpoRnk,
                        EmergencyBeginAct = e.ACTBEGIN,
                        EmergencyBeginDate = (DateTime?)e.DATEBEGIN,
                        AdditionalBeginAct = e.ROW1,
                        AdditionalBeginDate = null,
                        AdditionalEndAct = e.ROW2,
                        AdditionalEndDate = (DateTime?)e.DATEEND,
                        EmergencyEndAct = e.RESULTID == 7 ? e.ROW1 : null,
                        EmergencyEndDate = e.RESULTID == 7 ? (DateTime?)e.DATEEND : null,
                        FirePreventionBeginAct = e.RESULTID == 6 ? e.ACTBEGIN : null,
                        FirePreventionBeginDate = e.RESULTID == 6 ? (DateTime?)e.DATEBEGIN : null,
                        FirePreventionEndAct = e.RESULTID == 6 ? e.ACTEND : null,
                        FirePreventionEndDate = e.RESULTID == 6 ? (DateTime?)e.DATEEND : null,
                        Dead = (e.RESULTID == 7 && e.ROW1 != null) ? int.Parse(e.ROW1) : e.DEAD,
                        Injured = e.INJURED,
                        Damaged = (e.RESULTID == 7 && e.ROW1 != null) ? 1 : e.DAMAGED,
                        RnkId = e.RNK.ID,
                    })
                    .GroupBy(f => new { f.RnkId, f.EmergencyBeginAct, f.EmergencyBeginDate })
                    .Select(g => new Form1LoPart2Task.DataForm1LoPart2Report
                    {
                        ReportDate = new DateTime(this.DateReport.Year, 12, 31),
                        Oktmo = g.FirstOrDefault().Oktmo,
                        Kpo = g.FirstOrDefault().Kpo,
                        EmergencyBeginAct = g.FirstOrDefault().EmergencyBeginAct,
                        EmergencyBeginDate = g.FirstOrDefault().EmergencyBeginDate,
                        EmergencyEndAct = g
                            .Where(w => w.EmergencyEndAct != null)
                            .Select(s => s.EmergencyEndAct).FirstOrDefault(),
                        EmergencyEndDate = g
                            .Where(w => w.EmergencyEndDate != null)
                            .Select(s => s.EmergencyEndDate).FirstOrDefault(),
                        FirePreventionBeginAct = g
                            .Where(w => w.FirePreventionBeginAct != null)
                            .Select(s => s.FirePreventionBeginAct).FirstOrDefault(),
                        FirePreventionBeginDate = g
                            .Where(w => w.FirePreventionBeginDate != null)
                            .Select(s => s.FirePreventionBeginDate).FirstOrDefault(),
                        FirePreventionEndAct = g
                            .Where(w => w.FirePreventionEndAct != null)
                            .Select(s => s.FirePreventionEndAct).FirstOrDefault(),
                        FirePreventionEndDate = g
                            .Where(w => w.FirePreventionEndDate != null)
                            .Select(s => s.FirePreventionEndDate).FirstOrDefault(),
                        AdditionalBeginAct = g
                            .Where(w => w.AdditionalBeginAct != null)
                            .Select(s => s.AdditionalBeginAct).FirstOrDefault(),
                        AdditionalBeginDate = g
                            .Where(w => w.AdditionalBeginDate != null)
                            .Select(s => s.AdditionalBeginDate).FirstOrDefault(),
                        AdditionalEndAct = g
                            .Where(w => w.AdditionalEndAct != null)
                            .Select(s => s.AdditionalEndAct).FirstOrDefault(),
                        AdditionalEndDate = g
                            .Where(w => w.AdditionalEndDate != null)
                            .Select(s => s.AdditionalEndDate).FirstOrDefault(),
                        Dead = g.Sum(i => i.Dead),
                        Injured = g.Sum(i => i.Injured),
                        Damaged = g.Sum(i => i.Damaged),
                        Description = null,
                        Order = 1,
                        RnkId = g.FirstOrDefault().RnkId,
                    })
                    .ToList()
                    ;

                // Stays empty when the region row is missing, so then only emergency rows reach
                // the merge.
                var distrMosUtilityReports = new List<Form1LoPart2Task.DataForm1LoPart2Report>();
                if (reportRegion != null)
                {
                    // One blank row per district with Order 2 and zero counts and KPO, so every
                    // district's OKTMO appears in the report even without events.
                    distrMosUtilityReports = districts.Select(distr =>
                        new Form1LoPart2Task.DataForm1LoPart2Report
                        {
                            ReportDate = new DateTime(this.DateReport.Year, 12, 31),
                            Oktmo = distr.OKTMO,
                            Kpo = 0,
                            Dead = 0,
                            Injured = 0,
                            Damaged = 0,
                            Order = 2,
                            RnkId = distr.ID,
                        }
                    )
                    .ToList();
                }

                // Emergency rows must be added before the blank rows: ToDistinctOktmo takes Kpo,
                // Order and RnkId from the first row of each OKTMO, so a district with events
                // keeps its KPO and Order 1 instead of the blank row's zero and 2.
                dataList.AddRange(distrReports);
                dataList.AddRange(distrMosUtilityReports);

                // After this, each OKTMO has exactly one row; emergency rows of different
                // districts or acts that share an OKTMO are folded together with summed counts.
                dataList = this.ToDistinctOktmo(dataList);

                // OrderBy is stable, so rows with equal Order keep their merged order.
                dataList = dataList.OrderBy(w => w.Order).ToList();

                // Mfch
                if (this.RegionId != null)
                {
                    // Notification rows are gathered apart and appended after the sort and the
                    // merge, so they stay after all other rows and are not merged by OKTMO.
                    var mfchList = new List<Form1LoPart2Task.DataForm1LoPart2Report>();
                    dataList.ForEach(w =>
                    {
                        if (w.EmergencyBeginDate != null && w.EmergencyBeginAct != null)
                        {
                            // One database query per row that has both a begin act and a begin
                            // date: type-1 notifications sent to the region from the row's
                            // district on or before the emergency began.
                            var mfchRnkEmergencyBegin = dcYasen.RNK_MFCH
                                .Where(m =>
                                    m.RNKID == this.RegionId &&
                                    m.RNKFROMID == w.RnkId &&
                                    m.NOTICETYPE == 1 &&
                                    m.DATENOTIFIE <= w.EmergencyBeginDate
                                ).ToList();
                            // Each notification becomes a row under the notifying RNK's OKTMO,
                            // carrying the begin act and using the notification date as the begin
                            // date, with zero counts and Order 1.
                            mfchRnkEmergencyBegin.ForEach(mfch =>
                                mfchList.Add(
                                    new Form1LoPart2Task.DataForm1LoPart2Report
                                    {
                                        ReportDate = new DateTime(this.DateReport.Year, 12, 31),
                                        Oktmo = mfch.RNK.OKTMO,
                                        Kpo = 0,
                                        EmergencyBeginAct = w.EmergencyBeginAct,
                                        EmergencyBeginDate = mfch.DATENOTIFIE,
                                        EmergencyEndAct = null,
                                        EmergencyEndDate = null,
                                        FirePreventionBeginAct = null,
                                        FirePreventionBeginDate = null,
                                        FirePreventionEndAct = null,
                                        FirePreventionEndDate = null,
                                        AdditionalBeginAct = null,
                                        AdditionalBeginDate = null,
                                        AdditionalEndAct = null,
                                        AdditionalEndDate = null,
                                        Dead = 0,
                                        Injured = 0,
                                        Damaged = 0,
                                        Order = 1,
                                        RnkId = ((Guid)mfch.RNKFROMID),
                                    }
                                )
                            );
                        }
                        // Runs independently of the begin check, so one row can yield both begin
                        // and end notification rows.
                        if (w.EmergencyEndDate != null && w.EmergencyEndAct != null)
                        {
                            // Type-1 notifications from the row's district dated between the
                            // emergency begin date and end date, both ends included.
                            var mfchRnkEmergencyEnd = dcYasen.RNK_MFCH
                                .Where(m =>
                                    m.RNKID == this.RegionId &&
                                    m.RNKFROMID == w.RnkId &&
                                    m.NOTICETYPE == 1 &&
                                    m.DATENOTIFIE <= w.EmergencyEndDate &&
                                    m.DATENOTIFIE >= w.EmergencyBeginDate
                                ).ToList();
                            // Each match becomes a row with only the end act and the notification
                            // date as end date set.
                            mfchRnkEmergencyEnd.ForEach(mfch =>
                                mfchList.Add(
                                    new Form1LoPart2Task.DataForm1LoPart2Report
                                    {
                                        ReportDate = new DateTime(this.DateReport.Year, 12, 31),
                                        Oktmo = mfch.RNK.OKTMO,
                                        Kpo = 0,
                                        EmergencyBeginAct = null,
                                        EmergencyBeginDate = null,
                                        EmergencyEndAct = w.EmergencyEndAct,
                                        EmergencyEndDate = mfch.DATENOTIFIE,
                                        FirePreventionBeginAct = null,
                                        FirePreventionBeginDate = null,
                                        FirePreventionEndAct = null,
                                        FirePreventionEndDate = null,
                                        AdditionalBeginAct = null,
                                        AdditionalBeginDate = null,
                                        AdditionalEndAct = null,
                                        AdditionalEndDate = null,
                                        Dead = 0,
                                        Injured = 0,
                                        Damaged = 0,
                                        Order = 1,
                                        RnkId = ((Guid)mfch.RNKFROMID),
                                    }
                                )
                            );
                        }
                    }
                    );
                    // Added to the sorted list, so these rows come after the Order 2 blank rows.
                    dataList.AddRange(mfchList);
                }
            }

            return dataList;
        }



        /// <summary>
        /// Merges rows sharing an OKTMO into one: Kpo, ReportDate, Description, Order and RnkId
        /// come from the first row of that OKTMO, each act and date is the first non-null value
        /// among them, and dead, injured and damaged are summed. An empty list gives an empty
        /// result; a null OKTMO forms its own group.
        /// </summary>
        public List<DataForm1LoPart2Report> ToDistinctOktmo(List<DataForm1LoPart2Report> dataList)
        {
            var distinctDataList = new List<DataForm1LoPart2Report>();
            // Each distinct OKTMO yields one output row.
            var oktmoList = dataList.Select(e => e.Oktmo).Distinct().ToList();

            foreach (var oktmo in oktmoList)
            {
                // Rows keep their input order, which decides whose Kpo, Order and RnkId are taken.
                var data = dataList.Where(e => e.Oktmo == oktmo).ToList();

                // Example: rows A (Order 1, Kpo 9, Dead 2) and B (Order 2, Kpo 0, Dead 0) with one
                // OKTMO merge into Order 1, Kpo 9, Dead 2.
                var distinctData = new DataForm1LoPart2Report
                {
                    ReportDate = data.FirstOrDefault().ReportDate,
                    Oktmo = data.FirstOrDefault().Oktmo,
                    Kpo = data.FirstOrDefault().Kpo,
                    EmergencyBeginAct = data
                        .Where(d => d.EmergencyBeginAct != null)
                        .Select(d => d.EmergencyBeginAct)
                        .FirstOrDefault(),
                    EmergencyBeginDate = data
                        .Where(d => d.EmergencyBeginDate != null)
                        .Select(d => d.EmergencyBeginDate)
                        .FirstOrDefault(),
                    EmergencyEndAct = data
                        .Where(d => d.EmergencyEndAct != null)
                        .Select(d => d.EmergencyEndAct)
                        .FirstOrDefault(),
                    EmergencyEndDate = data
                        .Where(d => d.EmergencyEndDate != null)
                        .Select(d => d.EmergencyEndDate)
                        .FirstOrDefault(),
                    FirePreventionBeginAct = data
                        .Where(d => d.FirePreventionBeginAct != null)
                        .Select(d => d.FirePreventionBeginAct)
                        .FirstOrDefault(),
                    FirePreventionBeginDate = data
                        .Where(d => d.FirePreventionBeginDate != null)
                        .Select(d => d.FirePreventionBeginDate)
                        .FirstOrDefault(),
                    FirePreventionEndAct = data
                        .Where(d => d.FirePreventionEndAct != null)
                        .Select(d => d.FirePreventionEndAct)
                        .FirstOrDefault(),
                    FirePreventionEndDate = data
                        .Where(d => d.FirePreventionEndDate != null)
                        .Select(d => d.FirePreventionEndDate)
                        .FirstOrDefault(),
                    AdditionalBeginAct = data
                        .Where(d => d.AdditionalBeginAct != null)
                        .Select(d => d.AdditionalBeginAct)
                        .FirstOrDefault(),
                    AdditionalBeginDate = data
                        .Where(d => d.AdditionalBeginDate != null)
                        .Select(d => d.AdditionalBeginDate)
                        .FirstOrDefault(),
                    AdditionalEndAct = data
                        .Where(d => d.AdditionalEndAct != null)
                        .Select(d => d.AdditionalEndAct)
                        .FirstOrDefault(),
                    AdditionalEndDate = data
                        .Where(d => d.AdditionalEndDate != null)
                        .Select(d => d.AdditionalEndDate)
                        .FirstOrDefault(),
                    Dead = data.Sum(d => d.Dead),
                    Injured = data.Sum(d => d.Injured),
                    Damaged = data.Sum(d => d.Damaged),
                    Description = data.FirstOrDefault().Description,
                    Order = data.FirstOrDefault().Order,
                    RnkId = data.FirstOrDefault().RnkId,
                };

                // Output rows follow the order of the distinct OKTMO list, not the Order field.
                distinctDataList.Add(distinctData);
            }
            return distinctDataList;
        }
    }
}
