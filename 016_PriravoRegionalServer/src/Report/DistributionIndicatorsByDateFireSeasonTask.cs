/*
 * Builds a two-table PDF report of fire figures up to a chosen end date and registers it with the
 * report service. The method reads a territory parameter and begin and end dates, then turns
 * territory id lists into four GIS entity filters. It fetches fires up to the end date, keeps the
 * latest record per territory and sums their areas. The first table gets one summary row with
 * count, areas, Kpo and Kpp. The second gets one row per calculatable territory. Both are bound to
 * a Stimulsoft template loaded from disk, rendered to PDF and passed to RegisterReport.
 */
using FastMember;
using Torsalin.Common;
using Torsalin.Server.Services.Reporting;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;

namespace Priravo.Regional.Server.Report
{
    class DistributionIndicatorsByDateFireSeasonTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Shape of a row in both tables; second-table rows never set Kpo or Kpp, so those stay at
        /// the decimal default of zero.
        /// </summary>
        public class DataReportDistributionIndicatorsByDateFireSeason
        {
            public DateTime PeriodBegin { get; set; }
            public DateTime PeriodEnd { get; set; }
            /// <summary>
            /// End date as text from FormatRu with the date-time-hour format, filled next to the
            /// raw PeriodEnd.
            /// </summary>
            public string PeriodEndStr { get; set; }
            public int FiresCount { get; set; }
            public decimal ForestArea { get; set; }
            public decimal NotForestArea { get; set; }
            public decimal TotalArea { get; set; }

            public decimal Kpo { get; set; }
            public decimal Kpp { get; set; }
        }

        /// <summary>
        /// Steps run strictly in order; if the template file is missing, the method returns after
        /// every query has run, without rendering or registering anything.
        /// </summary>
        public override void GenerateReport()
        {
            #region A

            var source = (ServiceSource)Parameters.Source;

            #endregion
            #region P

            // The branches below treat the territory as absent when Defs.IsNotNull reports false
            // for this Guid.
            var terIdParam = (Guid)Parameters[(int)RegionReportParams.pLesnich];

            // Unboxing casts: each throws if the context value is null or not a DateTime.
            var reportDateBegin = (DateTime)ClientContext.GetProperty("reportDateBegin");
            var reportDateEnd = (DateTime)ClientContext.GetProperty("reportDateEnd");

            #endregion

            #region Т.[5] Теротчет 1

            var terList1 = new List<Guid>();

            // With a territory, the list holds its ancestors including itself plus its
            // non-archived children; without one, it holds the ids from GetTownAndNordJSC and
            // GetLesnoyOrgList.
            if (Common.Utils.Defs.IsNotNull(terIdParam))
            {
                terList1.AddRange(REG.Territory.GetParentsIncludeSelfIdSet(source, terIdParam));
                terList1.AddRange(REG.Territory.GetIdSetByParent(ManagerContexts.GalnoLin, terIdParam, notArchive: true));
            }
            else
            {
                terList1.AddRange(REG.Territory.GetTownAndNordJSC(source));

                terList1.AddRange(REG.Territory.GetLesnoyOrgList(source));
            }

            // Each Guid is wrapped in single quotes and joined with ", " so the list can sit
            // inside the IN (...) of the filter text.
            var terList1Str = terList1.Select(x => $"'{x}'").MergeIntoJoinedStr(", ");

            #endregion

            #region Т.[5] теротчет 2

            // Built only when a territory is chosen; when null, appending it to the third and
            // fourth filters adds nothing.
            var terFilter = Common.Utils.Defs.IsNotNull(terIdParam) ? FormLO.MapAreaClient.GetMapAreaLesnichFilter(terIdParam, ManagerContexts.GalnoLin) : null;

            #endregion

            #region Entities

            #region  Территории из терлиста - для заполнения первой страницы

            string queryEntity = $"Класс = '{Common.Utils.TypeX.Name.Territory}' and "
                + $"Количество != 0 and "
                + $"ПараметрИД in ({terList1Str}) and "
                + $"Вкладка = '{EntityClass.ActiveArea}'";

            // All four entity queries use the same ETRS89 / UTM35 bounds; entities 1 and 2 feed
            // the summary fire lookup, 3 and 4 the per-territory lookup.
            var mapinfoEntities1 = ManagerContexts.GalnoLin.GetGisEntities(new ProjectionBounds { GeoCS = Common.Gis.Enums.GeoCS.ETRS89, ProjectionCS = Common.Gis.Enums.ProjectionCS.UTM35 }, filter: queryEntity);

            #endregion

            #region Территории из лесхоза - для заполнения первой страницы

            string queryEntity2 = $"Класс = '{Common.Utils.TypeX.Name.Territory}' and Количество != 0 and "
                + $"ПараметрИД in "
                + $"({REG.Territory.GetIdSetEqualClassAndLesnich(ManagerContexts.GalnoLin, Common.Utils.TypeX.Name.Lesnich).Select(x => $"'{x}'").MergeIntoJoinedStr(", ")})";

            // Only without a territory is the second filter also limited to the active-area tab.
            if (!Common.Utils.Defs.IsNotNull(terIdParam))
                queryEntity2 += $"and Вкладка = '{EntityClass.ActiveArea}'";

            var mapinfoEntities2 = ManagerContexts.GalnoLin.GetGisEntities(new ProjectionBounds { GeoCS = Common.Gis.Enums.GeoCS.ETRS89, ProjectionCS = Common.Gis.Enums.ProjectionCS.UTM35 }, filter: queryEntity2);

            #endregion

            #region Территории из терлиста2 - для заполнения второй страницы

            // The child id list comes from terIdParam in both cases; the active-area tab and
            // terFilter are appended only when a territory is chosen.
            string queryEntity3 = $"Тип = 'Competent' and "
                + $"Класс in ('Local Forest', 'Lesnich', 'Forestry', 'Lesnichyi', 'Non Forest') and "
                + $"Количество != 0 and "
                + $"ПараметрИД in "
                + $"({REG.Territory.GetChildrenIdSetByClass(ManagerContexts.GalnoLin, terIdParam, new List<string> { Common.Utils.TypeX.Name.Lesnichyi }).Select(x => $"'{x}'").MergeIntoJoinedStr(", ")})";
            if (Common.Utils.Defs.IsNotNull(terIdParam))
            {
                queryEntity3 += $" and Вкладка = '{EntityClass.ActiveArea}'";
                queryEntity3 += terFilter;
            }
            var mapinfoEntities3 = ManagerContexts.GalnoLin.GetGisEntities(
                new ProjectionBounds
                {
                    GeoCS = Common.Gis.Enums.GeoCS.ETRS89,
                    ProjectionCS = Common.Gis.Enums.ProjectionCS.UTM35
                },
                filter: queryEntity3);

            #endregion

            #region Территории из Лесничеств  - для заполнения второй страницы

            string queryEntity4 = $"Тип = 'Competent' and Класс = '{Common.Utils.TypeX.Name.Competent}' and Количество != 0 ";

            // An id restriction is added only when the chosen territory's class is Lesnich;
            // otherwise the fourth filter has no ПараметрИД condition.
            if (Common.Utils.Defs.IsNotNull(terIdParam)
                && REG.Territory.Find(ManagerContexts.GalnoLin, terIdParam).Class == Common.Utils.TypeX.Name.Lesnich)
                queryEntity4 += $"and ПараметрИД in ({REG.Territory.GetChildrenIdSetByClass(ManagerContexts.GalnoLin, terIdParam, new List<string> { Common.Utils.TypeX.Name.Lesnichyi }).Select(x => $"'{x}'").MergeIntoJoinedStr(", ")})";

            if (Common.Utils.Defs.IsNotNull(terIdParam))
            {
                queryEntity4 += $"and Вкладка = '{EntityClass.ActiveArea}'";
                queryEntity4 += terFilter;
            }

            var mapinfoEntities4 = ManagerContexts.GalnoLin.GetGisEntities(
                new ProjectionBounds
                {
                    GeoCS = Common.Gis.Enums.GeoCS.ETRS89,
                    ProjectionCS = Common.Gis.Enums.ProjectionCS.UTM35
                },
                filter: queryEntity4);

            #endregion

            #endregion
            #region Г.[5] Теротчет 1

            var data1 = new List<DataReportDistributionIndicatorsByDateFireSeason>();

            var endDate = reportDateEnd;

            // Records are ordered by Item2.DateEvent, grouped by Item2.TerId, and Last keeps each
            // group's latest one, since grouping preserves order. For one territory with events on
            // days 1, 3 and 2, the day-3 record is kept.
            var firesMainList = REG.Fires.GetListData(source, isOpen: true,
                filter: f => f.DateBegin <= endDate, filterDinamika: d => d.DateEvent <= endDate, maketMapinfoEntities: new[] { mapinfoEntities1, mapinfoEntities2 }).OrderBy(x => x.Item2.DateEvent).GroupBy(x => x.Item2.TerId).Select(x => x.Last());


            // For the KPO input, OZolii-source records survive only if their Item4 event is on or
            // after the begin date; records from other sources are kept regardless of date, after
            // the OZolii part.
            var firesMainList2 = firesMainList.Where(x => x.Item4.Source == (int)FS.Source.OZolii && x.Item4.DateEvent >= reportDateBegin).ToList().Concat(
                firesMainList.Where(x => x.Item4.Source != (int)FS.Source.OZolii).ToList());

            // Forest and non-forest areas sum every coordinate entry of each kept record, while
            // totalArea sums Item5, so it is computed separately from the other two.
            var forestArea = firesMainList.Sum(x => x.Item2.CoordsList.Sum(y => y.ForestArea));
            var notForestArea = firesMainList.Sum(x => x.Item2.CoordsList.Sum(y => y.NotForestArea));
            var totalArea = firesMainList.Sum(x => x.Item5);

            // KPO takes the date-filtered list; KPP gets only the end date, passed as both date
            // arguments.
            var kpo = KPO.Calculate(source, reportDateEnd, firesMainList2).Value;
            var kpp = KPP.Calculate(source, reportDateEnd, reportDateEnd).Value;

            data1.Add(new DataReportDistributionIndicatorsByDateFireSeason()
            {
                PeriodBegin = reportDateBegin,
                PeriodEnd = reportDateEnd,
                PeriodEndStr = endDate.FormatRu(EnumX.Format.DateTimeStrHour),
                FiresCount = firesMainList.Count(),
                ForestArea = forestArea,
                NotForestArea = notForestArea,
                TotalArea = totalArea,

                Kpo = kpo,
                Kpp = kpp

            });

            #endregion
            #region Д.[5] Теротчет 2

            // Default is the calculatable children of the chosen territory; it is replaced below
            // without a territory, and for a Lesnich-class territory extended with every
            // calculatable territory sorted by name.
            var calculatable = REG.Territory.Calculatable.GetIdSetByParent(ManagerContexts.GalnoLin, terIdParam, ActionX.None);

            if (Common.Utils.Defs.IsNotNull(terIdParam))
            {
                if (REG.Territory.Find(ManagerContexts.GalnoLin, terIdParam).Class == Common.Utils.TypeX.Name.Lesnich)
                    calculatable = REG.Territory.Calculatable.GetIdSetByParent(ManagerContexts.GalnoLin, terIdParam, ActionX.None).Concat(REG.Territory.Calculatable.GetIdSet(ManagerContexts.GalnoLin, ActionX.None).OrderBy(x => x.Value.Name).Select(x => x.Key)).ToList();
            }
            else
            {
                calculatable = REG.Territory.Calculatable.GetIdSet(ManagerContexts.GalnoLin, ActionX.None).OrderBy(x => x.Value.Name).Select(x => x.Key).ToList();
            }

            var data2 = new List<DataReportDistributionIndicatorsByDateFireSeason>();

            foreach (var hostedTerritoryId in calculatable)
            {
                // Repeats the summary query per territory, filtered by TerId and using entities 3
                // and 4, but drops OZolii records before picking the latest per territory.
                var firesMainList2List = REG.Fires.GetListData(source, isOpen: true,
                    filter: f => f.TerId == hostedTerritoryId && f.DateBegin <= endDate,
                    filterDinamika: d => d.DateEvent <= endDate,
                    maketMapinfoEntities: new[] { mapinfoEntities3, mapinfoEntities4 })
                    .Where(x => x.Item4.Source != (int)FS.Source.OZolii)
                    .OrderBy(x => x.Item2.DateEvent)
                    .GroupBy(x => x.Item2.TerId).Select(x => x.Last());


                var forestArea2 = firesMainList2List.Sum(x => x.Item2.CoordsList.Sum(y => y.ForestArea));
                var notForestArea2 = firesMainList2List.Sum(x => x.Item2.CoordsList.Sum(y => y.NotForestArea));
                var totalArea2 = firesMainList2List.Sum(x => x.Item5);

                data2.Add(new DataReportDistributionIndicatorsByDateFireSeason()
                {
                    PeriodBegin = new DateTime(reportDateEnd.Year, REG.GetSesonBeginDate(source).Month, REG.GetSesonBeginDate(source).Day),
                    PeriodEnd = reportDateEnd,
                    PeriodEndStr = endDate.FormatRu(EnumX.Format.DateTimeStrHour),
                    FiresCount = firesMainList2List.Count(),
                    ForestArea = forestArea2,
                    NotForestArea = notForestArea2,
                    TotalArea = totalArea2

                });
            }

            #endregion

            var doc = new StiReport();

            // Without a local template file nothing is rendered, exported or registered.
            var localReportFile = GetLocalReportProfile().FilePath;
            if (File.Exists(localReportFile))
                doc.Load(localReportFile);
            else
                return;
            var dataSet = new DataSet();

            // Tables are added in the order data1, data2 and registered together through RegData.
            using (var tableData1 = data1.ToDataTable())
                dataSet.Tables.Add(tableData1);

            using (var tableData2 = data2.ToDataTable())
                dataSet.Tables.Add(tableData2);

            doc.RegData(dataSet);

            // The callback converts the image and assigns it to the template variable logoImage.
            var imageFile = CreateReportImage((imageWork) =>
            {
                Image im = imageWork.ToImage();

                doc.Dictionary.Variables["logoImage"].Value = im;
            });

            doc.Render(false);
            // The rendered report is exported as a PDF byte array, which is wrapped in a
            // MemoryStream and passed to RegisterReport as imageFilePath.
            var pdfData = doc.ExportDocument(StiExportFormat.Pdf);

            // The parameter table carries only the begin and end dates, each formatted as a date
            // string.
            var newReportParams = new System.Collections.Hashtable();

            newReportParams.Add("PeriodBegin", reportDateBegin.FormatRu(EnumX.Format.Date));
            newReportParams.Add("PeriodEnd", reportDateEnd.FormatRu(EnumX.Format.Date));

            var profileLocal = GetLocalReportProfile();

            // The end date is passed before the begin date here.
            RegisterReport(source, reportDateEnd, reportDateBegin, profileLocal, isPlan: false, parameters: newReportParams, isSpatial: true, imageFilePath: new MemoryStream(pdfData));

            // The image file is written and closed only after registration, and only when
            // CreateReportImage returned one.
            if (imageFile != null)
                imageFile.ToFileAndClose();
        }
    }
}
