/*
 * Builds a monthly Excel workbook with three tables of flight time per aviation unit and returns
 * it as the report body. GenerateReport takes flights from the "Nalets" parameter or from
 * LoadNalets and keeps only those dated in the month. It groups them by unit and aircraft into
 * days, and by unit into work types. It then writes the three tables one below another, moving a
 * single running row counter whose offsets come from ConstReport. TimeStr formats every minute
 * total shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    class CardAccountingWorkOfAviaofficeTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Layout positions for the sheet, set once in the static constructor: the row of the Table
        /// 1 header, the column index where work-type columns start, the number of header rows in
        /// Table 2, the number of blank rows between tables, and the column index of the
        /// flight-time column in Table 3.
        /// </summary>
        public static class ConstReport
        {
            public static int RowDay;

            public static int Table2ColumnFirst;
            public static int Table2LineHeight;
            public static int Table2LineTitle;
            public static int Table2ColumnTitle;
            public static int Table2NumberLinesOfHeading;
            public static int Table2NumberLineBetween;

            public static int Table3ColumnFioWidth;

            static ConstReport()
            {
                RowDay = 6;

                Table2ColumnFirst = 2;
                Table2LineHeight = 15;
                Table2LineTitle = 13;
                Table2ColumnTitle = 11;
                Table2NumberLinesOfHeading = 2;
                Table2NumberLineBetween = 3;
                Table3ColumnFioWidth = 5;
            }
        }

        /// <summary>
        /// Карта учета работы авиаотделений за месяц Month в Excel. Таблица 1 (с строки RowDay): строка на авиаотделение и
        /// воздушное судно, в колонках дни месяца с налетом за день (ч:мм). Таблица 2 (через Table2NumberLineBetween строк):
        /// строка на авиаотделение, в колонках виды работ с налетом (ч:мм). Таблица 3: летный состав авиаотделений с налетом
        /// за месяц. Налеты берутся из параметра "Nalets", иначе из базы.
        /// </summary>
        public override void GenerateReport()
        {
            DateTime month = GetValueCheck<DateTime>("Month");
            DateTime begin = new DateTime(month.Year, month.Month, 1);
            DateTime end = begin.AddMonths(1);
            int daysInMonth = DateTime.DaysInMonth(begin.Year, begin.Month);

            IEnumerable<Nalet> nalets = Values.ContainsKey("Nalets")
                ? GetValueCheckType<IEnumerable<Nalet>>("Nalets")
                : LoadNalets(begin, end);
            // Flights with a null dPolet fail both lifted comparisons and are dropped here, so
            // dPolet.Value below cannot throw. Supplied flights are filtered to the month as well.
            var monthNalets = nalets.Where(n => n.dPolet >= begin && n.dPolet < end).ToList();
            // Flights without a unit get "" and so fall into one shared group that sorts first.
            Func<Nalet, string> aloName = n => n.ALO != null ? n.ALO.alo_name : "";

            // The aircraft key is the Marka1 name, a space, then cNum, or cNum alone when there is
            // no Marka, or "" when there is no aircraft. Line numbers are assigned after sorting
            // by unit, then aircraft.
            var daysData = monthNalets
                .GroupBy(n => new { Alo = aloName(n), Vs = n.VS != null ? (n.VS.Marka != null ? n.VS.Marka.Marka1 + " " : "") + n.VS.cNum : "" })
                .OrderBy(g => g.Key.Alo).ThenBy(g => g.Key.Vs)
                .Select((g, i) => new DaysDataCardAccountingWorkOfAviaofficeReport
                {
                    AloName = g.Key.Alo,
                    TitleOfLine = g.Key.Alo,
                    SubtitleOfLine = g.Key.Vs,
                    OrderLine = i + 1,
                    DataOnDays = Enumerable.Range(1, daysInMonth).Select(day =>
                    {
                        // Sums all work minutes of the group's flights on that day. A zero total
                        // leaves the cell empty rather than showing "0:00".
                        int minutes = g.Where(n => n.dPolet.Value.Day == day).Sum(n => n.NaletWork.Sum(w => w.nTime));
                        return new DaysDataElement { DateMonth = begin, DayNumber = day, DataInDay = minutes == 0 ? "" : TimeStr(minutes) };
                    }).ToList(),
                })
                .ToList();

            // Work-type columns are the distinct type names used anywhere in the month, sorted,
            // with a missing type counted as "". Every unit gets an element for every type, so
            // Table 2 shows "0:00" where Table 1 would leave a blank.
            var workTypes = monthNalets.SelectMany(n => n.NaletWork).Select(w => w.Vrem != null ? w.Vrem.vrem1 : "").Distinct().OrderBy(x => x).ToList();
            var typesData = monthNalets
                .GroupBy(aloName)
                .OrderBy(g => g.Key)
                .Select(g => new TypesOfFlightsDataCardAccountingWorkOfAviaofficeReport
                {
                    TitleOfLine = g.Key,
                    DataElement = workTypes.Select((type, i) =>
                    {
                        int minutes = g.SelectMany(n => n.NaletWork).Where(w => (w.Vrem != null ? w.Vrem.vrem1 : "") == type).Sum(w => w.nTime);
                        return new TypesOfFlightsDataElement { TitleColumn = type, SubtitleColumn = "ч:мм", TimeInMinutes = minutes, TimeStr = TimeStr(minutes), OrderElement = i + 1 };
                    }).ToList(),
                })
                .ToList();

            // CreateDirectory does nothing when the folder already exists.
            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            Directory.CreateDirectory(directory);
            string fileName = Path.Combine(directory, "Карта учета работы авиаотделений " + begin.ToString("yyyyMM") + ".xlsx");

            // The writer is opened with OverwriteMode.Suffix. The name actually used is read back
            // from ew.FileName after saving and replaces the requested one.
            using (IExcelWriter ew = ExcelManager.CreateNew(fileName, OverwriteMode.Suffix))
            {
                var styles = new StyleCellsCardAccountingWorkOfAviaofficeReport
                {
                    LineTitleStyle = ew.CreateStyle(ew.CreateFontStyle(isBold: true)),
                    ColumnTitleStyle = ew.CreateStyle(ew.CreateFontStyle(isBold: true), null, ew.CreateBorderStyle(BorderStyle.Thin, BorderStyle.Thin, BorderStyle.Thin, BorderStyle.Thin), wrapText: true),
                    DataStyle = ew.CreateStyle(borderStyleIndex: ew.CreateBorderStyle(BorderStyle.Thin, BorderStyle.Thin, BorderStyle.Thin, BorderStyle.Thin)),
                    DateAndSignatureOfHeadStyle = ew.CreateStyle(ew.CreateFontStyle(isItalic: true)),
                };
                ew.SetCellValue("A", 1, "Карта учета работы авиаотделений за " + begin.ToString("MM.yyyy"));
                ew.SetCellStyle("A", 1, styles.LineTitleStyle);

                // Таблица 1: налет по дням
                int row = ConstReport.RowDay;
                ew.SetCellValue("A", row, "Авиаотделение, ВС");
                ew.SetCellStyle("A", row, styles.ColumnTitleStyle);
                for (int day = 1; day <= daysInMonth; day++)
                {
                    ew.SetCellValue(ew.ColumnIndexToName(day), row, day);
                    ew.SetCellStyle(ew.ColumnIndexToName(day), row, styles.ColumnTitleStyle);
                }
                foreach (var line in daysData)
                {
                    row++;
                    // A line with no aircraft shows only the unit name, without the ", "
                    // separator.
                    ew.SetCellValue("A", row, line.TitleOfLine + (String.IsNullOrEmpty(line.SubtitleOfLine) ? "" : ", " + line.SubtitleOfLine));
                    ew.SetCellStyle("A", row, styles.LineTitleStyle);
                    foreach (var day in line.DataOnDays)
                    {
                        ew.SetCellValue(ew.ColumnIndexToName(day.DayNumber), row, day.DataInDay);
                        ew.SetCellStyle(ew.ColumnIndexToName(day.DayNumber), row, styles.DataStyle);
                    }
                }

                // Таблица 2: налет по видам работ
                row += ConstReport.Table2NumberLineBetween + 1;
                ew.SetCellValue("A", row, "Авиаотделение");
                ew.SetCellStyle("A", row, styles.ColumnTitleStyle);
                for (int i = 0; i < workTypes.Count; i++)
                {
                    // Header and data use the same column index, i+1. For the first type, the
                    // header gives 2-1+0 = 1 and the data line gives 2-2+OrderElement(1) = 1.
                    string column = ew.ColumnIndexToName(ConstReport.Table2ColumnFirst - 1 + i);
                    ew.SetCellValue(column, row, workTypes[i]);
                    ew.SetCellValue(column, row + 1, "ч:мм");
                    ew.SetCellStyle(column, row, styles.ColumnTitleStyle);
                    ew.SetCellStyle(column, row + 1, styles.ColumnTitleStyle);
                }
                // Skips the two header rows (names and the "ч:мм" units) to reach the first data
                // row.
                row += ConstReport.Table2NumberLinesOfHeading;
                foreach (var line in typesData)
                {
                    ew.SetCellValue("A", row, line.TitleOfLine);
                    ew.SetCellStyle("A", row, styles.LineTitleStyle);
                    foreach (var element in line.DataElement)
                    {
                        string column = ew.ColumnIndexToName(ConstReport.Table2ColumnFirst - 2 + element.OrderElement);
                        ew.SetCellValue(column, row, element.TimeStr);
                        ew.SetCellStyle(column, row, styles.DataStyle);
                    }
                    row++;
                }

                // Таблица 3: летный состав
                row += ConstReport.Table2NumberLineBetween;
                ew.SetCellValue("A", row, "Летный состав");
                ew.SetCellValue(ew.ColumnIndexToName(ConstReport.Table3ColumnFioWidth), row, "Налет, ч:мм");
                // Each crew member on a flight is credited with that flight's full work minutes.
                // Totals are grouped by unit name and crew name, so the same name in two units
                // appears on two lines.
                foreach (var crew in monthNalets.SelectMany(n => n.NaletLich.Where(l => l.LS != null).Select(l => new { Alo = aloName(n), l.LS.cName, Minutes = n.NaletWork.Sum(w => w.nTime) }))
                    .GroupBy(x => new { x.Alo, x.cName }).OrderBy(g => g.Key.Alo).ThenBy(g => g.Key.cName))
                {
                    row++;
                    ew.SetCellValue("A", row, crew.Key.Alo + ": " + crew.Key.cName);
                    ew.SetCellValue(ew.ColumnIndexToName(ConstReport.Table3ColumnFioWidth), row, TimeStr(crew.Sum(x => x.Minutes)));
                }

                // The date and signature line goes two rows below the last crew line, leaving one
                // blank row.
                ew.SetCellValue("A", row + 2, "Дата " + DateTime.Now.ToString("dd.MM.yyyy") + "        Подпись руководителя ____________");
                ew.SetCellStyle("A", row + 2, styles.DateAndSignatureOfHeadStyle);

                ew.Save();
                fileName = ew.FileName;
            }

            // The file is read only after the using block has disposed the writer.
            Report.FileName = Path.GetFileNameWithoutExtension(fileName);
            Report.FileExtension = Path.GetExtension(fileName);
            Report.Body = File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Минуты в виде ч:мм, 135 дает "2:15"
        /// </summary>
        private static string TimeStr(int minutes)
        {
            // Integer division gives whole hours and the remainder is padded to two digits, so 605
            // gives "10:05" and 59 gives "0:59".
            return (minutes / 60) + ":" + (minutes % 60).ToString("00");
        }

        /// <summary>
        /// Налеты месяца из базы с авиаотделениями, ВС, экипажами и работами
        /// </summary>
        private static List<Nalet> LoadNalets(DateTime begin, DateTime end)
        {
            // The includes load the unit, aircraft with its Marka, crew with LS, and work with
            // Vrem, which are all the relations GenerateReport reads. ToList runs the query before
            // the context is disposed, so those relations are already loaded when used.
            using (var context = new YasenOldEntities())
            {
                return context.Nalet
                    .Include("ALO").Include("VS.Marka").Include("NaletLich.LS").Include("NaletWork.Vrem")
                    .Where(n => n.dPolet >= begin && n.dPolet < end)
                    .ToList();
            }
        }
    }
}
