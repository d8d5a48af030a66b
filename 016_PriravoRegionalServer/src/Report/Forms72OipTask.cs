/*
 * Builds the daily 7-OIP forest-fire report as an Excel workbook and stores it in Report.
 * GenerateReport gets the fires and writes the title and the caption row. It then calls
 * FillingForm7, which writes a day row and a year-to-date row through FillRow. The saved file is
 * read back into Report as its name, extension and bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report {
    /// <summary>
    /// Суточная оперативная информация о лесных пожарах
    /// и их последствиях (Форма 7-ОИП)
    /// </summary>
    internal class Forms72OipTask : MessageDrivenBaseReport {
        public Forms72OipTask() { }

        /// <summary>
        /// Форма 7-ОИП на дату ReportDate в Excel: пожары берутся из параметра "Fires", иначе из базы (с начала года по
        /// конец дня отчета).
        /// </summary>
        public override void GenerateReport() {
            // Dropping the time means a ReportDate at 14:30 gives midnight of that day, and end is
            // the next midnight, an exclusive bound covering the whole report day.
            DateTime reportDate = GetValueCheck<DateTime>("ReportDate").Date;
            DateTime end = reportDate.AddDays(1);
            List<Fires> fires;
            if (Values.ContainsKey("Fires"))
                fires = GetValueCheckType<IEnumerable<Fires>>("Fires").ToList();
            else {
                DateTime yearBegin = new DateTime(reportDate.Year, 1, 1);
                // Dinamika is loaded with the fires so FillRow can read it after the context is
                // disposed.
                using (var context = new YasenOldEntities())
                    fires = context.Fires.Include("Dinamika").Where(f => f.tSoob >= yearBegin && f.tSoob < end).ToList();
            }

            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            Directory.CreateDirectory(directory);
            string fileName = Path.Combine(directory, "Форма 7-ОИП " + reportDate.ToString("yyyyMMdd") + ".xlsx");
            using (IExcelWriter ew = ExcelManager.CreateNew(fileName, OverwriteMode.Suffix)) {
                ew.SetCellValue("A", 1, "Суточная оперативная информация о лесных пожарах и их последствиях (Форма 7-ОИП) на " + reportDate.ToString("dd.MM.yyyy"));
                string[] captions = { "Период", "Пожаров", "Площадь лесная, га", "Потери древесины, м3", "Потери древесины, руб.",
                    "Молодняки, га", "Молодняки, руб.", "Заготовленная древесина, м3", "Заготовленная древесина, руб.", "Потери продукции, руб.", "Затраты на тушение, руб." };
                // The eleven captions in row 3 line up with the eleven values FillRow writes in
                // each row.
                for (int i = 0; i < captions.Length; i++)
                    ew.SetCellValue(ew.ColumnIndexToName(i), 3, captions[i]);
                FillingForm7(ew, fires, end, 4);
                ew.Save();
                // With the Suffix mode the written name may differ from fileName, so it is read
                // back before the writer is disposed.
                fileName = ew.FileName;
            }

            Report.FileName = Path.GetFileNameWithoutExtension(fileName);
            Report.FileExtension = Path.GetExtension(fileName);
            Report.Body = File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Each row filters the list by tSoob itself, so fires outside the period, including any
        /// passed through the "Fires" parameter, are not counted.
        /// </summary>
        public void FillingForm7(IExcelWriter iew, List<Fires> fires, DateTime end, int baseRow) {
            // Строка baseRow - за сутки (обнаруженные за последние сутки до end), baseRow + 1 - с начала года end.
            DateTime dayBegin = end.AddDays(-1);
            // The year comes from dayBegin, not end: for a report on the last day of the year, end
            // falls in the next year, but this row still counts from the start of the report's
            // year.
            DateTime yearBegin = new DateTime(dayBegin.Year, 1, 1);
            FillRow(iew, baseRow, "За сутки", fires.Where(f => f.tSoob >= dayBegin && f.tSoob < end).ToList(), end);
            FillRow(iew, baseRow + 1, "С начала года", fires.Where(f => f.tSoob >= yearBegin && f.tSoob < end).ToList(), end);
        }

        private static void FillRow(IExcelWriter iew, int row, string caption, List<Fires> fires, DateTime end) {
            // Площадь - по последней динамике пожара до end.
            double area = fires.Sum(f => (double)(f.Dinamika.Where(d => d.tDateTime < end).OrderBy(d => d.tDateTime).Select(d => d.nPles).LastOrDefault() ?? 0m));
            var wood = new Pair { Damage = fires.Sum(f => f.LossOfWoodM3 ?? 0), Cost = fires.Sum(f => f.LossOfWoodRub ?? 0) };
            var young = new Pair { Damage = fires.Sum(f => f.YoungForestLossHa ?? 0), Cost = fires.Sum(f => f.YoungForestLossRub ?? 0) };
            var harvested = new Pair { Damage = fires.Sum(f => f.IncludingHarvestedWoodM3 ?? 0), Cost = fires.Sum(f => f.IncludingHarvestedWoodRub ?? 0) };
            iew.SetCellValue("A", row, caption);
            iew.SetCellValue("B", row, fires.Count);
            iew.SetCellValue("C", row, area);
            iew.SetCellValue("D", row, wood.Damage);
            iew.SetCellValue("E", row, wood.Cost);
            iew.SetCellValue("F", row, young.Damage);
            iew.SetCellValue("G", row, young.Cost);
            iew.SetCellValue("H", row, harvested.Damage);
            iew.SetCellValue("I", row, harvested.Cost);
            iew.SetCellValue("J", row, fires.Sum(f => f.ProductsLossRub ?? 0));
            iew.SetCellValue("K", row, fires.Sum(f => f.CostTotal ?? 0m));
        }

        #region Nested classes

        /// <summary>
        /// Pairs a physical loss with its money value for the wood, young-forest and harvested-wood
        /// columns.
        /// </summary>
        private class Pair {
            public double Damage { get; set; }
            public double Cost { get; set; }
        }

        #endregion
    }
}
