/*
 * Builds a spreadsheet of maintenance costs grouped by rent type, from cost records dated between
 * two parameter dates and filtered by a parameter id. GenerateReport loads the matching records,
 * maps each to a NaletWork-based tuple ending in an integer, and turns it into two aggregates:
 * detail rows per work description and totals per rent type and Marka. It then writes both into a
 * template workbook, details on sheet 2 and totals on sheet 1, and lays out rows whose positions
 * depend on how many total and detail rows were written. ReportMergeEqualCellsInColumn and
 * FindWordAndLineInBoldType are the merge helpers used in that final layout pass.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Data.Gis.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;
using Priravo.Calculation.Model;
using Data.Common.Model;


namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Report task driven by the MessageDrivenBaseReport base; all of its work happens in
    /// GenerateReport.
    /// </summary>
    class CostsRentOfAircraftsTask :
        MessageDrivenBaseReport
    {
        /// <summary>
        /// Fixes the report's config: type key, "Yasen" database type, default category, a fixed
        /// Russian display name not suffixed by date, and an .xls output file.
        /// </summary>
        public CostsRentOfAircraftsTask()
            : base(new ReportConfig
            {
                ReportType = "CostsRentOfAircraftsTask",
                DatabaseType = "Yasen",
                ReportCategory = ReportCategoryConstants.Default,
                ReportName = "Затраты на ТО по видам аренды",
                ReportNameByDate = false,
                ReportFileExtension = ".xls",
            })
        { }

        /// <summary>
        /// Reads the form parameters, queries the context, builds both aggregates, then writes and
        /// formats the workbook, all while the context is still open.
        /// </summary>
        public override void GenerateReport()
        {
            // The three values below are looked up by key in the submitted form; the date pair
            // bounds the range inclusively at both ends.
            var parameters = GetParametersForm();
            var reportDateBegin = parameters.GetFrom("dateBeginReport");
            var reportDateEnd = parameters.GetFrom("dateEndReport");
            var prinadIdParam = parameters.GetFrom("prinadId");

            // The SP9 lookups inside the later mapping lambdas query this context for each record,
            // so every step that runs them must stay inside this using block.
            using (var dcYasen = new YasenOldEntities())
            {

                // Keeps records in the date range that have both SP81 and SP82, whose SP82 is not
                // out of service and whose owner id matches the parameter; ToList loads them so
                // later steps run in memory.
                var vsCost = dcYasen
                    .Set<VSCostByType>()
                    .Where(x => x.DATE >= reportDateBegin && x.DATE <= reportDateEnd)
                    .Where(x => x.SP81 != null 
                    && x.SP82 != null 
                    && x.SP82.OutOfService == false 
                    && x.SP82.Prinad.PRINAD_ID == prinadIdParam)
                    .ToList();
                

                // An empty result stops the report with an exception whose message says there is
                // no data for the period, so no workbook is produced.
                if (vsCost == null || vsCost.Count == 0)
                    throw new Exception("За указанный период нет данных !");

                // Records with no MainRentType are dropped. Internal repair takes the first Krp
                // NaletWork. Any other type takes the first NaletWork of SP72.
                var dataReportGroup = vsCost
                    .Where(x => x.Works.OperType.MainRentType != null)

                    .Select(x => new
                    {
                        dataNalet = Mapper.ToSingleSafe<NaletWork, Tuple<NaletWork, string>, Tuple<Tuple<NaletWork, string>, string>, Tuple<Tuple<Tuple<NaletWork, string>, string>, int>>
                            ((x.Works.OperType.MainRentType == "Внутренний ремонт" && x.SP72 != null)
                                ? x.SP72.NaletWorks.Where(q => q.RemontType == RemontType.Krp).FirstOrDefault()
                                : x.SP72 == null
                                    ? null
                                    : x.SP72.NaletWorks.FirstOrDefault(),
                         q => new Tuple<NaletWork, string>(q, "EkspRem"),
                         q => new Tuple<Tuple<NaletWork, string>, string>(q, "AviacionMeeting1"),
                         q => new Tuple<Tuple<Tuple<NaletWork, string>, string>, int>(q, dcYasen.SP9.Where(s => s.ObjectID == q.Item1.Item1.AirplaneID && s.PARAM_ID == 203).FirstOrDefault()==null
                             ?0
                             : dcYasen.SP9.Where(s => s.ObjectID == q.Item1.Item1.AirplaneID && s.PARAM_ID == 203).FirstOrDefault().VALUE_I
                             )),
                        dataVs = new 
                            {
                                WorkDescr = x.Works.Description,
                                PodrMag = x.SP81.SP64Podr.Podr.PODR_NAME_SHORT,
                                RentType = x.Works.OperType.MainRentType,
                                Marka = x.SP71.SP9.FirstOrDefault(q => q.PARAM_ID == 203) != null ? x.SP71.SP9.FirstOrDefault(q => q.PARAM_ID == 203).VALUE_S : "НЕТ НОМЕНКЛАТУРЫ",
                            },
                    })
                    .GroupBy(x => new {dataNalet  = x.dataNalet, dataVs  = x.dataVs})
                    .Select(x => new
                    {
                        WorkDescr = x.Key.dataVs.WorkDescr,
                        PodrMag = x.Key.dataVs.PodrMag,
                        RentType = x.Key.dataVs.RentType,
                        Marka = x.Key.dataVs.Marka,
                        Price = x.Count() * (x.Max(q => q.dataNalet == null ? 0 : q.dataNalet.Item2)),
                    })
                    .GroupBy(x => new { WorkDescr = x.WorkDescr, PodrMag = x.PodrMag, RentType = x.RentType, Marka = x.Marka })
                    .Select(x => new
                    {
                        WorkDescr = x.Key.WorkDescr,
                        PodrMag = x.Key.PodrMag,
                        RentType = x.Key.RentType,
                        Marka = x.Key.Marka,
                        PriceWait = x.Sum(q => q.Price),
                        Price = x.Sum(q => q.Price),
                    })
                    .OrderBy(x=>x.WorkDescr)
                    .ToList();

                // Repeats the detail pipeline step for step, then sums once more per RentType and
                // Marka. In each (dataNalet, dataVs) group, Price is the group size times the
                // integer at the end of the mapped tuple, or 0 when dataNalet is null. For
                // example, 3 records sharing a tuple whose integer is 50 give 150. The inner SP9
                // lookup yields 0 when no row with PARAM_ID 203 exists for the airplane.
                var dataReportGroupTotal = vsCost
                    .Where(x => x.Works.OperType.MainRentType != null)

                    .Select(x => new
                    {
                        dataNalet = Mapper.ToSingleSafe<NaletWork, Tuple<NaletWork, string>, Tuple<Tuple<NaletWork, string>, string>, Tuple<Tuple<Tuple<NaletWork, string>, string>, int>>
                            ((x.Works.OperType.MainRentType == "Внутренний ремонт" && x.SP72 != null)
                                ? x.SP72.NaletWorks.Where(q => q.RemontType == RemontType.Krp).FirstOrDefault()
                                : x.SP72 == null
                                    ? null
                                    : x.SP72.NaletWorks.FirstOrDefault(),
                         q => new Tuple<NaletWork, string>(q, "EkspRem"),
                         q => new Tuple<Tuple<NaletWork, string>, string>(q, "AviacionMeeting1"),
                         q => new Tuple<Tuple<Tuple<NaletWork, string>, string>, int>(q , dcYasen.SP9.Where(s => s.ObjectID == q.Item1.Item1.AirplaneID && s.PARAM_ID == 203).FirstOrDefault() == null
                             ? 0
                            : dcYasen.SP9.Where(s => s.ObjectID == q.Item1.Item1.AirplaneID && s.PARAM_ID == 203).FirstOrDefault().VALUE_I
                            )),
                        dataVs = new
                        {
                            WorkDescr = x.Works.Description,
                            PodrMag = x.SP81.SP64Podr.Podr.PODR_NAME_SHORT,
                            RentType = x.Works.OperType.MainRentType,
                            Marka = x.SP71.SP9.FirstOrDefault(q => q.PARAM_ID == 203) != null ? x.SP71.SP9.FirstOrDefault(q => q.PARAM_ID == 203).VALUE_S : "НЕТ НОМЕНКЛАТУРЫ",
                        },
                    })
                    .GroupBy(x => new { dataNalet = x.dataNalet, dataVs = x.dataVs })
                    .Select(x => new
                    {
                        WorkDescr = x.Key.dataVs.WorkDescr,
                        PodrMag = x.Key.dataVs.PodrMag,
                        RentType = x.Key.dataVs.RentType,
                        Marka = x.Key.dataVs.Marka,
                        Price = x.Count() * (x.Max(q => q.dataNalet == null ? 0 : q.dataNalet.Item2)),
                    })
                    .GroupBy(x => new { WorkDescr = x.WorkDescr, PodrMag = x.PodrMag, RentType = x.RentType, Marka = x.Marka })
                    .Select(x => new
                    {
                        WorkDescr = x.Key.WorkDescr,
                        PodrMag = x.Key.PodrMag,
                        RentType = x.Key.RentType,
                        Marka = x.Key.Marka,
                        PriceWait = x.Sum(q => q.Price),
                        Price = x.Sum(q => q.Price),
                    })
                    .GroupBy(x => new {  RentType = x.RentType, Marka = x.Marka })
                    .Select(x => new
                    {
                        RentType = x.Key.RentType,
                        Marka = x.Key.Marka,
                        PriceWait = x.Sum(q => q.Price),
                        Price = x.Sum(q => q.Price),
                    })
                    .OrderBy(x => x.RentType)
                    .ToList();                    

                // Opens the CostsRentOfAircrafts.xls template with a title that joins both dates
                // through their default string form.
                using (var ew = this.GetTemplateExcelWriter("CostsRentOfAircrafts.xls",
                    "Затраты на ТО по видам аренды  с " + reportDateBegin + " по " + reportDateEnd))
                {
                    ew.OpenBook(true);

                    // Builds one entry per work description. Its PodrMeg list holds one entry per
                    // (PodrMag, Marka) pair, and each level's sums are split into internal and
                    // external repair. A row with any other rent type adds to neither sum; for
                    // example, internal 100 and external 40 under one work give InnerPrice 100 and
                    // ExtPrice 40.
                    var dataReports =
                        from i in dataReportGroup
                        group i by new { i.WorkDescr } into g1
                        select new WorkDataCostsRentOfAircraftsReport
                        {
                            WorkDescr = g1.Key.WorkDescr,
                            PodrMeg = (from i in g1
                                       group i by new { i.PodrMag, i.Marka } into g2
                                       select new PodrDataCostsRentOfAircraftsReport
                                       {
                                           // The label joins both keys with a comma, giving the
                                           // form "PodrName,Marka".
                                           PodrMag = g2.Key.PodrMag + "," + g2.Key.Marka,
                                           InnerPrice = (from i in g2
                                                         where i.RentType == "Внутренний ремонт"
                                                         select i.Price).Sum(),
                                           ExtPrice = (from i in g2
                                                       where i.RentType == "Внешний ремонт"
                                                       select i.Price).Sum(),
                                           InnerWaitPrice = (from i in g2
                                                             where i.RentType == "Внутренний ремонт"
                                                             select i.PriceWait).Sum(),
                                           ExtWaitPrice = (from i in g2
                                                           where i.RentType == "Внешний ремонт"
                                                           select i.PriceWait).Sum(),
                                       }).ToList(),
                            InnerPrice = g1.Where(i => i.RentType == "Внутренний ремонт").Sum(i=>i.Price),
                            ExtPrice = g1.Where(i => i.RentType == "Внешний ремонт").Sum(i => i.Price),
                            InnerWaitPrice = g1.Where(i => i.RentType == "Внутренний ремонт").Sum(i => i.PriceWait),
                            ExtWaitPrice = g1.Where(i => i.RentType == "Внешний ремонт").Sum(i => i.PriceWait),
                        };


                    // Builds one entry per rent type, with a MargaWorks list holding the summed
                    // PriceWait and Price of each Marka under that type.
                    var dataReportGroupTotalQuery = from i in dataReportGroupTotal
                                         group i by new { i.RentType } into g1
                                         select new RentDataCostsRentOfAircraftsReport
                                         {
                                             RentType = g1.Key.RentType,
                                             MargaWorks = (from i in g1
                                                       group i by new { i.Marka} into g2
                                                       select new MargaDataCostsRentOfAircraftsReport
                                                       {
                                                           Marka = g2.Key.Marka,
                                                           PriceWait = (from i in g2
                                                                    select i.PriceWait).Sum(),
                                                           Price = (from i in g2
                                                                        select i.Price).Sum(),
                                                       }).ToList(),
                                             PriceWait = g1.Sum(i => i.PriceWait),
                                             Price = g1.Sum(i => i.Price),
                                         };

                    // Details go to sheet 2 starting at row 1, column 1, and totals go to sheet 1
                    // starting at row 4; the row arithmetic further down depends on these anchors.
                    ew.SetActiveSheet(2);
                    ew.SetDataSource(dataReports.ToList());
                    ew.WriteDataSource(1, 1);

                    // dataReports is a deferred query, so Count and Max each enumerate and rebuild
                    // it from dataReportGroup.
                    var numberOfRows = dataReports.Count();
                    // Widest PodrMeg list among the work entries. If every record was dropped for
                    // having no rent type, the sequence is empty and Max throws
                    // InvalidOperationException.
                    var numberOfColumns = (from i in dataReports
                                           select i.PodrMeg.Count()).Max();
                    

                    ew.SetActiveSheet(1);

                    ew.SetActiveSheet(1);
                    ew.SetDataSource(dataReportGroupTotalQuery.ToList());
                    ew.WriteDataSource(4, 1);

                    // Same deferred re-enumeration as above: the total row count and the largest
                    // number of Marka entries under one rent type, with the same exception when
                    // the sequence is empty.
                    var numberOfRowsTotal = dataReportGroupTotalQuery.Count();
                    var numberOfColumnsTotal = (from i in dataReportGroupTotalQuery
                                                select i.MargaWorks.Count()).Max();

                    // Both arguments are derived from the total counts: the offset is 23 minus the
                    // widest Marka count, so 5 Markas give 18, and the row is 6 plus the number of
                    // total rows.
                    Test2(ew, "B", 15 - (numberOfColumnsTotal - 8), 4 + (numberOfRowsTotal + 2), 1000);
                    // Merges runs of equal cells in row 3 between columns B and P.
                    ew.MergeEqualCellsInRow(3, "B", "P");

                    ew.SetDataSource(1, 1);
                                 
                        // Row 1 + numberOfRowsTotal + 5 is the first detail row in the layout
                        // below; with 3 total rows it is row 9.
                        var row = (xlRow)ew.GetRow(1 + numberOfRowsTotal + 5);

                        row.Height = 500;


                    // With 4 detail rows and 3 total rows, this addresses row 13 in column 15.
                    var newCell = ew.GetCellValue(1 + numberOfRows + 5 + numberOfRowsTotal, 15);
                    // The formula uses the Russian-locale function name СУММ and starts at the
                    // first detail row. With 4 detail rows and 3 total rows the range is U9:U13.
                    newCell.Formula = "=СУММ(U" + (1 + numberOfRowsTotal + 5) + ":U" + (numberOfRows + 1 + numberOfRowsTotal + 5) + ")";

                    // Each call merges runs of equal values down one column over the same row
                    // span, which is 9 to 17 with 4 detail rows and 3 total rows. Columns H to J
                    // and O onward are left unmerged.
                    ReportMergeEqualCellsInColumn("B", ew, 1 + numberOfRowsTotal + 5, 6 + numberOfRowsTotal + 5 + numberOfRows - 1);
                    ReportMergeEqualCellsInColumn("C", ew, 1 + numberOfRowsTotal + 5, 6 + numberOfRowsTotal + 5 + numberOfRows - 1);
                    ReportMergeEqualCellsInColumn("D", ew, 1 + numberOfRowsTotal + 5, 6 + numberOfRowsTotal + 5 + numberOfRows - 1);
                    ReportMergeEqualCellsInColumn("E", ew, 1 + numberOfRowsTotal + 5, 6 + numberOfRowsTotal + 5 + numberOfRows - 1);
                    ReportMergeEqualCellsInColumn("F", ew, 1 + numberOfRowsTotal + 5, 6 + numberOfRowsTotal + 5 + numberOfRows - 1);
                    ReportMergeEqualCellsInColumn("G", ew, 1 + numberOfRowsTotal + 5, 6 + numberOfRowsTotal + 5 + numberOfRows - 1);
                    ReportMergeEqualCellsInColumn("K", ew, 1 + numberOfRowsTotal + 5, 6 + numberOfRowsTotal + 5 + numberOfRows - 1);
                    ReportMergeEqualCellsInColumn("L", ew, 1 + numberOfRowsTotal + 5, 6 + numberOfRowsTotal + 5 + numberOfRows - 1);
                    ReportMergeEqualCellsInColumn("M", ew, 1 + numberOfRowsTotal + 5, 6 + numberOfRowsTotal + 5 + numberOfRows - 1);
                    ReportMergeEqualCellsInColumn("N", ew, 1 + numberOfRowsTotal + 5, 6 + numberOfRowsTotal + 5 + numberOfRows - 1);

                    // Starts at the first detail row and uses a column offset of 23 minus the
                    // widest PodrMeg count, passing a bold, italic, centered style.
                    ew.FindWordAndLine(2, "B", 15 - (numberOfColumns - 8), 1 + numberOfRowsTotal + 5, 1000, new StyleInfo(new FontSettings() { Bold = true, IsItalic = true }, new HorizontalTextAlignmentSettings() { Horisontal = HorisontalTextAlignmentType.Center}));
                    // Scans rows 1 to 7 in columns 3 to 10 for the per-work total caption, and
                    // merges each row where it is found across columns 3 to 10.
                    FindWordAndLineInBoldType(3, ew, "Итого по работе:", 8, 8);

                }
            }
        }



        /// <summary>
        /// Merges each vertical run of two or more equal cell values in one column, between
        /// rowBegin and rowEnd inclusive. For values A,A,B,C,C in rows 9 to 13 it merges 9:10 and
        /// 12:13 and leaves B alone.
        /// </summary>
        public void ReportMergeEqualCellsInColumn(string columnName, IExcelWriter ew, int rowBegin, int rowEnd)
        {
            // Tracks the value of the current run and the row where that run began.
            var value = ew.GetCellValue(rowBegin, columnName).Value;
            var rowBeginMerge = rowBegin;

            for (int i = rowBegin + 1; i <= rowEnd; i++)
            {
                var newValue = ew.GetCellValue(i, columnName).Value;
                // Equal values extend the run. When this is the last row, the run must be merged
                // here, because the loop ends before another value could close it.
                if (newValue == value)
                {
                    if (i == rowEnd)
                        ew.MergeCells(columnName + rowBeginMerge.ToString(), columnName + i.ToString(), MergeType.Combine);
                    continue;
                }

                // A differing value ends the run, but a run of a single row is not merged.
                if (rowBeginMerge != i - 1)
                    ew.MergeCells(columnName + rowBeginMerge.ToString(), columnName + (i - 1).ToString(), MergeType.Combine);
                // The current row starts a new run with its own value.
                rowBeginMerge = i;
                value = newValue;
           }
        }



        /// <summary>
        /// For each cell whose display text equals wordForComparison, merges that cell's row from
        /// columnNumber across numberOfColumnsOfSearch columns. A row with several matching cells
        /// is merged once for each match.
        /// </summary>
        public void FindWordAndLineInBoldType(int columnNumber, IExcelWriter ew, string wordForComparison,
            int numberOfLinesOfSearch, int numberOfColumnsOfSearch)
        {
            // A zero or negative size gives nothing to scan, so the method returns before touching
            // the sheet.
            if (numberOfLinesOfSearch <= 0 || numberOfColumnsOfSearch <= 0)
                return;

            // Scans columns columnNumber to columnNumber + numberOfColumnsOfSearch - 1.
            for (int columnCounter = columnNumber; columnCounter < columnNumber + numberOfColumnsOfSearch; columnCounter++)
            {
                // Rows start at 1 and stop before numberOfLinesOfSearch, so a value of 8 scans
                // rows 1 to 7 only.
                for (int lineCounter = 1; lineCounter < numberOfLinesOfSearch; lineCounter++)
                {

                    // The match is exact on the cell text produced with the default format, so
                    // extra spaces or different casing do not match.
                    if (ew.GetCellValue(lineCounter, columnCounter).GetStringValue(CellValue.DefaultFormat) == wordForComparison)
                    {
                        ew.MergeCells(lineCounter, columnNumber, lineCounter, columnNumber + numberOfColumnsOfSearch - 1, MergeType.Combine);
                    }
                   
                }
            }
        }
    }
}
