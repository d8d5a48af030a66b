namespace Priravo.Regional.Server.Report
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Torsalin.Common.Reporting;
    using Torsalin.Server.Services.Reporting;

    using Stimulsoft.Report;
    using Stimulsoft.Report.Components;

    using Data.FormLo.Model;
    using Data.FormLo.Model.Models;
    using Data.Galretia.Model.Old;

    /// <summary>
    /// Форма 3-ЛО
    /// </summary>
    internal class Form3LoExcelTask : MessageDrivenBaseReport
    {
        /// <inheritdoc />
        public Form3LoExcelTask()
        {
        }

        /// <summary>
        /// Форма 3-ЛО за год Year в Excel: строка на марку ВС с числом ВС и налетом (часы и минуты из минут работ
        /// налетов) отдельно по классам ВС 1 (к-1) и 2 (к-2) и средневзвешенной по налету ценой часа ВС.
        /// Налеты берутся из параметра "Nalets", иначе из базы.
        /// </summary>
        public override void GenerateReport()
        {
            int year = GetValueCheck<int>("Year");

            IEnumerable<Nalet> nalets = Values.ContainsKey("Nalets")
                ? GetValueCheckType<IEnumerable<Nalet>>("Nalets")
                : LoadNalets(year);

            var rows = nalets
                .Where(n => n.dPolet.HasValue && n.dPolet.Value.Year == year && n.VS != null && n.VS.Marka != null)
                .GroupBy(n => n.VS.Marka)
                .Select(g =>
                {
                    var k1 = g.Where(n => n.VS.Marka.Class == 1).ToList();
                    var k2 = g.Where(n => n.VS.Marka.Class == 2).ToList();
                    int k1Minutes = k1.Sum(n => n.NaletWork.Sum(w => w.nTime));
                    int k2Minutes = k2.Sum(n => n.NaletWork.Sum(w => w.nTime));
                    var priced = g.Where(n => n.VS.Price.HasValue).Select(n => new { n.VS.Price, Minutes = n.NaletWork.Sum(w => w.nTime) }).ToList();
                    int pricedMinutes = priced.Sum(x => x.Minutes);
                    return new DataForm3LoReport
                    {
                        ReportYear = year,
                        MarkaCodeTemplete = Code000(g.Key.MarkaCode.ToString("0")),
                        Marka = g.Key.Marka1,
                        MarkaId = g.Key.id_marka,
                        K1VsCount = k1.Select(n => n.Id_VS).Distinct().Count(),
                        K1Hours = k1Minutes / 60,
                        K1Minutes = k1Minutes % 60,
                        K2VsCount = k2.Select(n => n.Id_VS).Distinct().Count(),
                        K2Hours = k2Minutes / 60,
                        K2Minutes = k2Minutes % 60,
                        AvgPrice = pricedMinutes == 0
                            ? (priced.Any() ? priced.Average(x => x.Price.Value) : 0)
                            : priced.Sum(x => x.Price.Value * x.Minutes) / pricedMinutes,
                    };
                })
                .OrderBy(x => x.MarkaCodeTemplete)
                .ToList();

            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            Directory.CreateDirectory(directory);
            string fileName = Path.Combine(directory, "Форма 3-ЛО " + year + ".xlsx");

            using (IExcelWriter ew = ExcelManager.CreateNew(fileName, OverwriteMode.Suffix))
            {
                ew.SetCellValue("A", 1, "Форма 3-ЛО за " + year + " год");
                string[] captions = { "Код марки", "Марка ВС", "ВС к-1", "Часы к-1", "Минуты к-1", "ВС к-2", "Часы к-2", "Минуты к-2", "Стоимость часа" };
                for (int i = 0; i < captions.Length; i++)
                    ew.SetCellValue(ew.ColumnIndexToName(i), 3, captions[i]);

                int row = 4;
                foreach (var item in rows)
                {
                    ew.SetCellValue("A", row, item.MarkaCodeTemplete);
                    ew.SetCellValue("B", row, item.Marka ?? String.Empty);
                    ew.SetCellValue("C", row, item.K1VsCount);
                    ew.SetCellValue("D", row, item.K1Hours);
                    ew.SetCellValue("E", row, item.K1Minutes);
                    ew.SetCellValue("F", row, item.K2VsCount);
                    ew.SetCellValue("G", row, item.K2Hours);
                    ew.SetCellValue("H", row, item.K2Minutes);
                    ew.SetCellValue("I", row, item.AvgPrice);
                    row++;
                }

                ew.Save();
                fileName = ew.FileName;
            }

            Report.FileName = Path.GetFileNameWithoutExtension(fileName);
            Report.FileExtension = Path.GetExtension(fileName);
            Report.Body = File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Код марки из трех цифр с ведущими нулями: "7" дает "007".
        /// </summary>
        private string Code000(string code)
        {
            return code == null ? null : code.PadLeft(3, '0');
        }

        /// <summary>
        /// Налеты года из базы с воздушными судами, марками и работами
        /// </summary>
        private static List<Nalet> LoadNalets(int year)
        {
            DateTime begin = new DateTime(year, 1, 1);
            DateTime end = begin.AddYears(1);
            using (var context = new YasenOldEntities())
            {
                return context.Nalet
                    .Include("VS.Marka").Include("NaletWork")
                    .Where(n => n.dPolet >= begin && n.dPolet < end)
                    .ToList();
            }
        }

        /// <summary>
        /// One row of the report per aircraft model, with separate totals for categories K1 and K2.
        /// Minutes stay within 0 to 59, so a total of 130 minutes is stored as 2 hours and 10
        /// minutes. AvgPrice is taken from the yearly archive. Without an archive it comes from the
        /// report year's data, and without a price there it is the calculated price for the model
        /// over all years.
        /// </summary>
        public class DataForm3LoReport
        {
            /// <summary>
            /// Leaves the counts, hours, minutes and price at zero and the model strings null until
            /// they are set.
            /// </summary>
            public DataForm3LoReport()
            {
            }

            /// <summary>
            /// Год, за который составлена 3-ЛО
            /// </summary>
            public int ReportYear { get; set; }

            /// <summary>
            /// Код марки ВС
            /// </summary>
            public string MarkaCodeTemplete { get; set; }

            /// <summary>
            /// Название марки ВС
            /// </summary>
            public string Marka { get; set; }

            /// <summary>
            /// Идентификатор марки из базы KPEO АРСП
            /// </summary>
            public string MarkaId { get; set; }

            /// <summary>
            /// Общее количество ВС к-1
            /// </summary>
            public int K1VsCount { get; set; }

            /// <summary>
            /// Общее количество часов к-1
            /// </summary>
            public int K1Hours { get; set; }

            /// <summary>
            /// Общее количество минут к-1 (0 - 59)
            /// </summary>
            public int K1Minutes { get; set; }

            /// <summary>
            /// Общее количество ВС к-2
            /// </summary>
            public int K2VsCount { get; set; }

            /// <summary>
            /// Общее количество часов к-2
            /// </summary>
            public int K2Hours { get; set; }

            /// <summary>
            /// Общее количество минут к-2 (0 - 59)
            /// </summary>
            public int K2Minutes { get; set; }

            /// <summary>
            /// Средневзвешенная стоимость часа (Если архива за год нет, то берем из данного года. Если в данных года расчета цены вс нет то берем расчетную для каждой марки за все года)
            /// </summary>
            public decimal AvgPrice { get; set; }
        }
    }
}
