/*
 * Builds an Excel report of patrol frequency over a date range, with one small table per calendar
 * month and a closing summary table. GenerateReport reads the parameters and loads fires, weather
 * records, flight work and scales, either from the supplied values or from a database context. It
 * then opens the writer and calls AddTables, which works out each month's figures with GetKpo,
 * writes them and returns them keyed by month. AddTotalTables then writes the summary from that
 * returned dictionary. manthDictionary and meteoscales are set in GenerateReport before either
 * table method runs, and the saved file is read back into Report.
 */
using Data.Galretia.Model.Old;
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Priravo.Regional.Server.Report
{
    internal class FrequencyOfPatrollingSverdlovskTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Keys of the dictionary built by GetStyles; Default maps to style index 0.
        /// </summary>
        private enum ExcelCelStyle : byte
        {
            Default = 0,
            Header,
            TableHeader,
            Table,
            TableBold
        }

        /// <summary>
        /// Figures for one month, or for the whole period in the summary; the five Kpo members hold
        /// day and fire counts per fire danger class 1 to 5.
        /// </summary>
        private struct TotalTableRow 
        {
            public KpoData Kpo1 { get; set; }
            public KpoData Kpo2 { get; set; }
            public KpoData Kpo3 { get; set; }
            public KpoData Kpo4 { get; set; }
            public KpoData Kpo5 { get; set; }
            public int MonitoringMinutes { get; set; }
            public int DetectionOnMonthFiresCount { get; set; }
            public decimal TravelingOnMonthArea { get; set; }
            /// <summary>
            /// Each day with a class falls into exactly one of the five buckets built in AddTables,
            /// so this equals the number of days that have data.
            /// </summary>
            public int KpoDaysSum()
            {
                return Kpo1.DaysCount + Kpo2.DaysCount + Kpo3.DaysCount + Kpo4.DaysCount + Kpo5.DaysCount;
            }
            /// <summary>
            /// Counts only fires whose nKPOob equals one of 1 to 5, so it can be lower than the
            /// number of fires in the period.
            /// </summary>
            public int FiresCountSum()
            {
                return Kpo1.FiresCount + Kpo2.FiresCount + Kpo3.FiresCount + Kpo4.FiresCount + Kpo5.FiresCount;
            }
        }

        private struct KpoData
        {
            public KpoData(int daysCount, int firesCount)
            {
                DaysCount = daysCount;
                FiresCount = firesCount;
            }

            public int DaysCount { get; set; }

            public int FiresCount { get; set; }
        }

        /// <summary>
        /// Month number 1 to 12 mapped to its Russian name; used for the table titles and the
        /// summary rows.
        /// </summary>
        private Dictionary<int, string> manthDictionary;
        /// <summary>
        /// Null on the database path, where AddTables loads the scales itself; on the values path
        /// it is an empty list when "Meteoscale" is absent, and then every GetKpo with scales
        /// returns null.
        /// </summary>
        private List<Meteoscale> meteoscales;
        /// <summary>
        /// Конструктор.
        /// </summary>
        public FrequencyOfPatrollingSverdlovskTask()
        {
        }

        #region Реализация интерфейса IReport
        /// <summary>
        /// Формирует отчет.
        /// Частота патрулирования за период [DateBegin, DateEnd] в Excel: таблица на каждый месяц и итоговая таблица
        /// с числом дней каждого класса пожарной опасности (за день наибольший класс по метеостанциям, прогнозы не
        /// учитываются; метод MeteoMethod: 0 - Нестеров, 1 - ПВ-1, 2 - ПВ-2; при IsUseMeteoscales класс считается по
        /// комплексному показателю и шкале, действующей на дату), числом пожаров при каждом классе (nKPOob), налетом
        /// на патрулировании (работы без пожара, мин), числом и площадью пожаров, обнаруженных авиацией (способ
        /// обнаружения 3). Пожары, метеоданные, работы налетов и шкалы берутся из параметров "Fires", "Meteo",
        /// "NaletWork" и "Meteoscale", иначе из базы.
        /// </summary>
        public override void GenerateReport()
        {
            DateTime beginDate = GetValueCheck<DateTime>("DateBegin").Date;
            DateTime endDate = GetValueCheck<DateTime>("DateEnd").Date;
            // Defaults to false when the key is absent; a present value is unboxed to bool.
            bool isUseMeteoscales = Values.ContainsKey("IsUseMeteoscales") && (bool)Values["IsUseMeteoscales"];
            // Any value other than 1 or 2 is treated like 0 in GetKpo.
            int selectedMeteoMethod = Values.ContainsKey("MeteoMethod") ? (int)Values["MeteoMethod"] : 0;
            // The year is only needed to build a date; only the month part is formatted.
            manthDictionary = Enumerable.Range(1, 12).ToDictionary(m => m, m => new DateTime(2000, m, 1).ToString("MMMM", new System.Globalization.CultureInfo("ru-RU")));

            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            Directory.CreateDirectory(directory);
            // The writer may add a suffix to avoid overwriting a file, so the final name is taken
            // from ew.FileName later.
            string fileName = Path.Combine(directory, "Частота патрулирования " + beginDate.ToString("yyyyMMdd") + "-" + endDate.ToString("yyyyMMdd") + ".xlsx");

            // The presence of "Fires" decides the source for all four data sets; with it, Meteo
            // and NaletWork are also read from the values.
            YasenOldEntities dcYasen = Values.ContainsKey("Fires") ? null : new YasenOldEntities();
            try
            {
                // Exclusive upper bound, so the whole end day is included; for example, an end of
                // 31.03 gives records before 01.04 00:00.
                DateTime periodEnd = endDate.AddDays(1);
                List<Fires> fires = dcYasen == null ? GetValueCheckType<IEnumerable<Fires>>("Fires").ToList()
                    : dcYasen.Fires.Include("Dinamika").Where(f => f.tSoob >= beginDate && f.tSoob < periodEnd).ToList();
                List<Meteo> meteoData = dcYasen == null ? GetValueCheckType<IEnumerable<Meteo>>("Meteo").ToList()
                    : dcYasen.Meteo.Where(m => m.Date >= beginDate && m.Date < periodEnd && m.IsForecast != true).ToList();
                List<NaletWork> naletWorks = dcYasen == null ? GetValueCheckType<IEnumerable<NaletWork>>("NaletWork").ToList()
                    : dcYasen.NaletWork.Include("Nalet").Where(w => w.Nalet.dPolet >= beginDate && w.Nalet.dPolet < periodEnd).ToList();
                meteoscales = dcYasen == null ? (Values.ContainsKey("Meteoscale") ? GetValueCheckType<IEnumerable<Meteoscale>>("Meteoscale").ToList() : new List<Meteoscale>())
                    : null;

                // The using block disposes the writer before the file bytes are read below.
                using (IExcelWriter ew = ExcelManager.CreateNew(fileName, OverwriteMode.Suffix))
                {
                    var styles = GetStyles(ew);
                    ew.SetCellValue("A", 1, "Частота патрулирования с " + beginDate.ToString("dd.MM.yyyy") + " по " + endDate.ToString("dd.MM.yyyy"));
                    ew.SetCellStyle("A", 1, styles[ExcelCelStyle.Header]);
                    var totals = AddTables(ew, styles, dcYasen, fires, meteoData, naletWorks, beginDate, endDate, isUseMeteoscales, selectedMeteoMethod);
                    AddTotalTables(ew, totals);
                    ew.Save();
                    fileName = ew.FileName;
                }
            }
            finally
            {
                // Runs even if writing fails, so the database context is released on every path
                // where it was created.
                if (dcYasen != null)
                    dcYasen.Dispose();
            }

            Report.FileName = Path.GetFileNameWithoutExtension(fileName);
            Report.FileExtension = Path.GetExtension(fileName);
            Report.Body = File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Fourteen captions in the same order as the values array in WriteRow; each caption's
        /// index becomes its column.
        /// </summary>
        private static readonly string[] tableCaptions = { "Месяц", "Дней КПО 1", "Дней КПО 2", "Дней КПО 3", "Дней КПО 4", "Дней КПО 5",
            "Пожаров КПО 1", "Пожаров КПО 2", "Пожаров КПО 3", "Пожаров КПО 4", "Пожаров КПО 5", "Налет на патрулировании, мин",
            "Обнаружено авиацией", "Площадь обнаруженных авиацией, га" };

        /// <summary>
        /// Строка таблицы: месяц (или "Итого") и его показатели
        /// </summary>
        private static void WriteRow(IExcelWriter ew, int row, string name, TotalTableRow data, uint style)
        {
            // The order here must match tableCaptions, or values land under the wrong headings.
            object[] values = { name, data.Kpo1.DaysCount, data.Kpo2.DaysCount, data.Kpo3.DaysCount, data.Kpo4.DaysCount, data.Kpo5.DaysCount,
                data.Kpo1.FiresCount, data.Kpo2.FiresCount, data.Kpo3.FiresCount, data.Kpo4.FiresCount, data.Kpo5.FiresCount,
                data.MonitoringMinutes, data.DetectionOnMonthFiresCount, data.TravelingOnMonthArea };
            for (int i = 0; i < values.Length; i++)
            {
                string column = ew.ColumnIndexToName(i);
                // The writer is chosen by boxed type: the name is a string, the area is a decimal,
                // and every other value is an int.
                if (values[i] is string)
                    ew.SetCellValue(column, row, (string)values[i]);
                else if (values[i] is decimal)
                    ew.SetCellValue(column, row, (decimal)values[i]);
                else
                    ew.SetCellValue(column, row, (int)values[i]);
                ew.SetCellStyle(column, row, style);
            }
        }

        /// <summary>
        /// Итоговая таблица: строка на месяц и строка "Итого" с суммами и проверкой, что дни классов и пожары классов сходятся
        /// </summary>
        private void AddTotalTables(IExcelWriter ew, Dictionary<int, TotalTableRow> totalTableDictionary)
        {
            // AddTables starts at row 3 and uses 5 rows per month, so with 3 months the summary
            // title goes on row 18.
            int row = 3 + totalTableDictionary.Count * 5;
            ew.SetCellValue("A", row, "Итого за период");
            for (int i = 0; i < tableCaptions.Length; i++)
                ew.SetCellValue(ew.ColumnIndexToName(i), row + 1, tableCaptions[i]);
            row += 2;
            foreach (var month in totalTableDictionary)
                WriteRow(ew, row++, manthDictionary[month.Key % 100], month.Value, 0);

            var rows = totalTableDictionary.Values.ToList();
            var total = new TotalTableRow
            {
                Kpo1 = new KpoData(rows.Sum(x => x.Kpo1.DaysCount), rows.Sum(x => x.Kpo1.FiresCount)),
                Kpo2 = new KpoData(rows.Sum(x => x.Kpo2.DaysCount), rows.Sum(x => x.Kpo2.FiresCount)),
                Kpo3 = new KpoData(rows.Sum(x => x.Kpo3.DaysCount), rows.Sum(x => x.Kpo3.FiresCount)),
                Kpo4 = new KpoData(rows.Sum(x => x.Kpo4.DaysCount), rows.Sum(x => x.Kpo4.FiresCount)),
                Kpo5 = new KpoData(rows.Sum(x => x.Kpo5.DaysCount), rows.Sum(x => x.Kpo5.FiresCount)),
                MonitoringMinutes = rows.Sum(x => x.MonitoringMinutes),
                DetectionOnMonthFiresCount = rows.Sum(x => x.DetectionOnMonthFiresCount),
                TravelingOnMonthArea = rows.Sum(x => x.TravelingOnMonthArea),
            };
            WriteRow(ew, row, "Итого", total, 0);
            // The check line lets the reader compare the day total with the days covered and the
            // fire total with the fires listed.
            ew.SetCellValue("A", row + 1, "Дней с данными: " + total.KpoDaysSum() + ", пожаров по классам: " + total.FiresCountSum());
        }

        /// <summary>
        /// Класс пожарной опасности по данным метеостанции: по полю класса выбранного метода или, при шкалах, по
        /// комплексному показателю и порогам шкалы, действующей на дату (до КПО1 - 1 класс, ..., выше КПО4 - 5 класс)
        /// </summary>
        private int? GetKpo(Meteo meteo, bool isUseMeteoscales, int selectedMeteoMethod, List<Meteoscale> scales)
        {
            // Without scales, the stored class of the chosen method is cast to int, which drops
            // the fraction (3.7 becomes 3); a null value gives null, and that record is skipped.
            if (!isUseMeteoscales)
            {
                decimal? kpo = selectedMeteoMethod == 1 ? meteo.KPOPV1 : selectedMeteoMethod == 2 ? meteo.KPOPV2 : meteo.KPONesterov;
                return kpo.HasValue ? (int?)kpo.Value : null;
            }
            decimal? value = selectedMeteoMethod == 1 ? meteo.KPPOPV1 : selectedMeteoMethod == 2 ? meteo.KPPOPV2 : meteo.KPPONesterov;
            // The first scale whose inclusive date range holds the record's date is used; if
            // ranges overlap, the first one in the list wins.
            var scale = scales.FirstOrDefault(x => x.DateBegin <= meteo.Date && meteo.Date <= x.DateEnd);
            if (!value.HasValue || scale == null)
                return null;
            // Thresholds are inclusive upper bounds checked in order; with KPO1 = 300 and KPO2 =
            // 1000, a value of 300 gives class 1 and 301 gives class 2.
            if (value <= scale.KPO1) return 1;
            if (value <= scale.KPO2) return 2;
            if (value <= scale.KPO3) return 3;
            if (value <= scale.KPO4) return 4;
            return 5;
        }

        /// <summary>
        /// Таблица на каждый месяц периода (заголовок, подписи, строка данных, пустая строка); ключ результата - год*100+месяц
        /// </summary>
        private Dictionary<int, TotalTableRow> AddTables(IExcelWriter ew, Dictionary<ExcelCelStyle, uint> styles, YasenOldEntities dcYasen, List<Fires> fires, List<Meteo> meteoData, List<NaletWork> naletWorks, DateTime beginDate, DateTime endDate, bool isUseMeteoscales, int selectedMeteoMethod)
        {
            // Scales are read from the database only when they are needed and none were supplied;
            // otherwise the list goes unused.
            List<Meteoscale> scales = isUseMeteoscales ? meteoscales ?? dcYasen.Meteoscale.ToList() : new List<Meteoscale>();
            var result = new Dictionary<int, TotalTableRow>();
            int row = 3;
            // Steps through whole calendar months from the first day of the start month; for
            // example, 15.05 to 10.07 gives May, June and July.
            for (var month = new DateTime(beginDate.Year, beginDate.Month, 1); month <= endDate; month = month.AddMonths(1))
            {
                // Clips each month to the period: May runs from 15.05 to 01.06 and July from 01.07
                // to 11.07, both with exclusive ends.
                DateTime from = month < beginDate ? beginDate : month;
                DateTime to = month.AddMonths(1) > endDate.AddDays(1) ? endDate.AddDays(1) : month.AddMonths(1);

                // Forecasts are filtered again because supplied values are not filtered on load. A
                // day's class is the highest among its records, and days with no class drop out.
                var dayClasses = meteoData
                    .Where(m => m.Date >= from && m.Date < to && m.IsForecast != true)
                    .Select(m => new { m.Date.Date, Kpo = GetKpo(m, isUseMeteoscales, selectedMeteoMethod, scales) })
                    .Where(x => x.Kpo.HasValue)
                    .GroupBy(x => x.Date)
                    .Select(g => g.Max(x => x.Kpo.Value))
                    .ToList();
                var monthFires = fires.Where(f => f.tSoob >= from && f.tSoob < to).ToList();
                // Fires with detection method code 3 count as found by aviation.
                var aviaFires = monthFires.Where(f => f.spo_kod == 3).ToList();
                // Class 1 also takes values below 1, such as a truncated 0, and class 5 takes
                // values above 5, so every day lands in one bucket.
                Func<int, KpoData> kpoData = kpo => new KpoData(
                    dayClasses.Count(c => kpo == 1 ? c <= 1 : kpo == 5 ? c >= 5 : c == kpo),
                    monthFires.Count(f => f.nKPOob == kpo));

                var data = new TotalTableRow
                {
                    Kpo1 = kpoData(1), Kpo2 = kpoData(2), Kpo3 = kpoData(3), Kpo4 = kpoData(4), Kpo5 = kpoData(5),
                    MonitoringMinutes = naletWorks.Where(w => w.Fires == null && w.id_fires == null && w.Nalet != null && w.Nalet.dPolet >= from && w.Nalet.dPolet < to).Sum(w => w.nTime),
                    DetectionOnMonthFiresCount = aviaFires.Count,
                    TravelingOnMonthArea = aviaFires.Sum(f => f.Dinamika.OrderBy(d => d.tDateTime).Select(d => (d.nPles ?? 0) + (d.nPneles ?? 0)).FirstOrDefault()),
                };
                // For example, March 2024 is stored under 202403.
                result[month.Year * 100 + month.Month] = data;

                ew.SetCellValue("A", row, manthDictionary[month.Month] + " " + month.Year);
                ew.SetCellStyle("A", row, styles[ExcelCelStyle.TableHeader]);
                for (int i = 0; i < tableCaptions.Length; i++)
                {
                    ew.SetCellValue(ew.ColumnIndexToName(i), row + 1, tableCaptions[i]);
                    ew.SetCellStyle(ew.ColumnIndexToName(i), row + 1, styles[ExcelCelStyle.TableBold]);
                }
                WriteRow(ew, row + 2, manthDictionary[month.Month], data, styles[ExcelCelStyle.Table]);
                // Each month uses a title row, a caption row and a data row, followed by two empty
                // rows; AddTotalTables relies on this step of 5.
                row += 5;
            }
            return result;
        }

        /// <summary>
        /// Style indexes are created once per writer; TableBold wraps text so the long captions
        /// fit.
        /// </summary>
        private Dictionary<ExcelCelStyle, uint> GetStyles(IExcelWriter ew)
        {
            uint border = ew.CreateBorderStyle(BorderStyle.Thin, BorderStyle.Thin, BorderStyle.Thin, BorderStyle.Thin);
            uint bold = ew.CreateFontStyle(isBold: true);
            return new Dictionary<ExcelCelStyle, uint>
            {
                { ExcelCelStyle.Default, 0 },
                { ExcelCelStyle.Header, ew.CreateStyle(ew.CreateFontStyle(fontSize: 14, isBold: true)) },
                { ExcelCelStyle.TableHeader, ew.CreateStyle(bold) },
                { ExcelCelStyle.Table, ew.CreateStyle(borderStyleIndex: border) },
                { ExcelCelStyle.TableBold, ew.CreateStyle(bold, null, border, wrapText: true) },
            };
        }
        #endregion
    }
}
