/*
 * Builds an Excel workbook describing completed crew work for one territory, covering rows from a
 * fixed start date up to the chosen report date. GenerateReport loads the matching NaletWork rows
 * with their related entities, then groups them by ALO, by aircraft mark and finally by Naldat
 * plus territory. It creates one worksheet for each innermost group, writes the header cells and
 * fills the two training tables through ЗаполнитьТаблицуТренажерногоОбучения. A single set of
 * sheet names is shared by every group so that names stay unique across the workbook. Once all
 * sheets exist, it sets the page layout, saves a temporary file and records a success message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data.Entity;
using System.Linq;


using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;

using ServerHelper = Priravo.Server.PROMD.Helper;

using Data.Galretia.Model.Old;
using Data.GalnoLin.Model.Old;
using Data.Galretia.Client;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Отчет "Сведения о выполненных работах в экипажах"
    /// </summary>
    internal class AircraftWorkInformationEkaterinburgTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Генерация отчета
        /// </summary>
        public override void GenerateReport()
        {
            // Single throws if the territory parameter is missing or appears more than once, and
            // the cast throws if its Value is not a Guid.
            Guid terIdParam = (Guid)Parameters.Single(item => item.Id == ParameterTererraId.TerId).Value;
            // The same Single rule applies to the date parameter, whose Value must be a DateTime.
            var dateTimeParam = ((DateTime)Parameters.Single(item => item.Id == ParameterTererraId.Date).Value);
            // Dropping the time of day lets the upper bound compare against the TruncateTime
            // values in the query. For example, a parameter of 15:30 on some day becomes midnight
            // of that day, so rows dated that day still satisfy the <= check and are included.
            DateTime reportDate = new DateTime(dateTimeParam.Year, dateTimeParam.Month, dateTimeParam.Day);            
            // This fixed lower bound is compared with the truncated appointment date, so the range
            // is inclusive at both ends.
            DateTime startReportDate = new DateTime(2018, 7, 1);

            // The query keeps only rows whose work-type mark is in this list. Later, the list also
            // decides whether a sheet gets its training tables.
            string[] workTypes = new string[] { "Регул", "Руковод", "Тест", "Инструктор", "Экзамен", "Проверка"};

            // These styles are created once and reused on every sheet. The border styles further
            // down are instead built inside the loop because their colour depends on the ALO
            // group.
            var styleCenter = AddStyle((HorizontalAlignment)xlHAlign.xlHAlignCenter);
            var styleFontBold = AddStyle(true, 0, "");
            var styleFontNotBold = AddStyle(false, 0, "");
            // Границы для таблиц
            var mainTableBorder = AddStyle
                (
                    AddColor(System.Drawing.Color.FromArgb(0, 0, 0)),
                    new BorderStyle(xlLineStyle.xlContinuous,
                                    xlBorderWeight.xlMedium)
                    );
            var firstStickLineRightBorder = AddStyle
                (
                    AddColor(System.Drawing.Color.FromArgb(0, 0, 0)),
                    new BorderStyle(xlLineStyle.xlContinuous, null, null, xlLineStyle.xlContinuous, null)
                    );

            // Достаем необходимые данные
            var naletWorks = Session.NaletWorks
                    .Include("AppointmentEw")                   // Перегоночная работа
                    .Include("AppointmentEw.AircraftEw")        // ВС
                    .Include("Crew")                            // Экипаж
                    .Include("VsMark")                          // Марка ВС
                    .Include("PilotYasen")                      // Экипаж ВС
                    .Include("BordoperatorYasen")               // Бортоператор ВС
                    .Include("AppointmentEw.AircraftEw.ALO")    // АЛО                                                                    
                    .Where(nw => nw.AppointmentEw.TerId == terIdParam
                                 && DbFunctions.TruncateTime(nw.AppointmentEw.Datev) >= startReportDate && DbFunctions.TruncateTime(nw.AppointmentEw.Datev) <= reportDate                                                              
                                                               
                                 && workTypes.Contains(nw.VsWorkType.Mark)
                                 // Выбор значения в поле Расчет времени
                                 && nw.VsRtime.Mark == "Факт"
                                 && nw.Stat == false)
                    .OrderBy(nw => nw.AppointmentEw.Datev).ToList();

            // Создание книги excel
            var ew = CreateExcelWorkbook();

            // Добавление шрифта
            var fontId = AddFont(new Font("Arial", Torsalin.Common.Reporting.FontFamily.Swiss, 10, 0, false, false, false, System.Drawing.Color.FromArgb(0, 0, 0)));

            // Добавление русского жирного шрифта
            var styleRuBold = AddStyle(FontAdd(ew, new Font("Arial", Torsalin.Common.Reporting.FontFamily.Swiss, 10, 700, false, false, false, System.Drawing.Color.FromArgb(0, 0, 0), "Arial", "Arial", 204)));

            // Групирировка ресурсов по ALO, mark ВС, время отправления (в одну перегонную работу заходят разные бортоператоры, и рабочих таблицы на каждого)
            var gpAlo = naletWorks.ToList().GroupBy(w => (Guid?)w.AppointmentEw.AircraftEw.ALO?.Id);
            // Collects every sheet name used so far across all nested groups, so a name clash is
            // detected even between different ALO or mark groups.
            var usedSheetNames = new HashSet<string>();
            {
                // The key is null for rows whose aircraft has no ALO, because of the ?. access in
                // the grouping, so all such rows fall into one shared group.
                foreach (var iAlo in gpAlo)
                {
                    // This groups by the raw mark string. Marks that differ only by surrounding
                    // spaces form separate groups, but the Trim in the sheet name can give them
                    // the same base name.
                    var gpVsMark = iAlo.GroupBy(w => (string)w.VsMark.VsMark1);
                    foreach (var iVsMark in gpVsMark)
                    {
                        // Each group of this level becomes one worksheet. Naldat is compared with
                        // its full value, so two times on the same day form two groups even though
                        // they produce the same day.month.year name.
                        var gpDateNaldat = iVsMark.GroupBy(x => new { x.Naldat, x.AppointmentEw.TerId });
                        foreach (var iDateNaldat in gpDateNaldat)
                        {
                            // The border colour is blue when the aircraft has an ALO and black
                            // otherwise. The same rule is repeated in each of the following border
                            // styles, so each sheet gets its own set.
                            var borderTop = AddStyle
                                 (
                                        AddColor(iAlo.Key == null ? System.Drawing.Color.FromArgb(0, 0, 0) : System.Drawing.Color.FromArgb(0, 0, 255)),
                                        null,
                                        null,
                                        new BorderStyle(xlLineStyle.xlContinuous,
                                        xlBorderWeight.xlMedium),
                                        new BorderStyle(xlLineStyle.xlContinuous,
                                        xlBorderWeight.xlMedium)
                                     );

                            var borderBottom = AddStyle
                                (
                                       AddColor(iAlo.Key == null ? System.Drawing.Color.FromArgb(0, 0, 0) : System.Drawing.Color.FromArgb(0, 0, 255)),
                                       new BorderStyle(xlLineStyle.xlContinuous,
                                       xlBorderWeight.xlMedium),
                                       null,
                                       new BorderStyle(xlLineStyle.xlContinuous,
                                       xlBorderWeight.xlMedium),
                                       new BorderStyle(xlLineStyle.xlContinuous,
                                       xlBorderWeight.xlMedium)
                                    );

                            // Differs from borderTop only in its first border argument, which uses
                            // the thick weight instead of medium.
                            var borderTopBold = AddStyle
                                (
                                       AddColor(iAlo.Key == null ? System.Drawing.Color.FromArgb(0, 0, 0) : System.Drawing.Color.FromArgb(0, 0, 255)),
                                       null,
                                       null,
                                       new BorderStyle(xlLineStyle.xlContinuous,
                                       xlBorderWeight.xlThick),
                                       new BorderStyle(xlLineStyle.xlContinuous,
                                       xlBorderWeight.xlMedium)
                                    );

                            var borderTopRight = AddStyle
                                (
                                       AddColor(iAlo.Key == null ? System.Drawing.Color.FromArgb(0, 0, 0) : System.Drawing.Color.FromArgb(0, 0, 255)),
                                       null,
                                       new BorderStyle(xlLineStyle.xlContinuous,
                                       xlBorderWeight.xlMedium),
                                       new BorderStyle(xlLineStyle.xlContinuous,
                                       xlBorderWeight.xlMedium),
                                       new BorderStyle(xlLineStyle.xlContinuous,
                                       xlBorderWeight.xlMedium)
                                    );

                            var borderBottomRight = AddStyle
                                (
                                       AddColor(iAlo.Key == null ? System.Drawing.Color.FromArgb(0, 0, 0) : System.Drawing.Color.FromArgb(0, 0, 255)),
                                       new BorderStyle(xlLineStyle.xlContinuous,
                                       xlBorderWeight.xlMedium),
                                       new BorderStyle(xlLineStyle.xlContinuous,
                                       xlBorderWeight.xlMedium),
                                       new BorderStyle(xlLineStyle.xlContinuous,
                                       xlBorderWeight.xlMedium),
                                       new BorderStyle(xlLineStyle.xlContinuous,
                                       xlBorderWeight.xlMedium)
                                    );

                            // The sheet name is day.month.year-mark with no zero padding, so day 5
                            // of month 3 gives "5.3.<year>-<mark>". The mark is trimmed, so
                            // surrounding spaces do not end up in the name. A name already used
                            // by another sheet gets a numbered suffix such as " (2)".
                            var sheetName = iDateNaldat.Key.Naldat == null
                                        ? "Даты нет" + "-" + (iVsMark.Key == null ? "ВС не указан" : iVsMark.Key.Trim())
                                        : iDateNaldat.Key.Naldat.Value.Day + "." + iDateNaldat.Key.Naldat.Value.Month + "." + iDateNaldat.Key.Naldat.Value.Year + "-" + (iVsMark.Key == null ? "ВС не указан" : iVsMark.Key.Trim());
                            // The base name is kept so each retry appends one suffix to the
                            // original name, giving "(3)" rather than stacking suffixes such as
                            // "(2) (3)".
                            var baseSheetName = sheetName;
                            // HashSet.Add returns false when the name is already taken, so the
                            // loop tries " (2)", " (3)" and so on until Add succeeds, and that
                            // name is recorded at the same moment.
                            for (int n = 2; !usedSheetNames.Add(sheetName); n++)
                                sheetName = baseSheetName + " (" + n + ")";
                            // The sheet is created under the final unique name. The two empty
                            // strings are passed to AddSheet as they are.
                            var sheet = AddSheet(CreateSheet(ew, sheetName), 
                                        String.Empty, String.Empty);                            

                            // Подразделение, ВС и т.д
                            ExcelApi.SetCellValue(ew, sheet, 1, 1, "Подразделение:", styleFontBold);
                            // Maps the group's territory id to a unit label from a fixed list of
                            // ids. Any id not in the list leaves the cell with an empty string.
                            ExcelApi.SetCellValue(ew, sheet, 1, 2,
                                iDateNaldat.Key.TerId == Guid.Parse("c716fbf6-85eb-441f-94ea-0ed5e72a21e1") ? "25 ОАЭ ЦПТ Екатеринбург" :
                                iDateNaldat.Key.TerId == Guid.Parse("7b6e56fa-7e6a-40e2-8d8e-0a4fb76def27") ? "27 ОАЭ ЦПТ Калуга" :
                                iDateNaldat.Key.TerId == Guid.Parse("193f28da-2b2a-45ea-8ab6-482df8ed41d3") ? "28 ОАЭ ЦПТ Владивосток" :
                                iDateNaldat.Key.TerId == Guid.Parse("d0964965-a461-432e-aad7-7a816ebf57fb") ? "21 ОАЭ ЦПТ Новосибирск" :
                                iDateNaldat.Key.TerId == Guid.Parse("f969d420-128e-4bf8-85ce-cf1aa55a3b99") ? "29 ОАЭ ЦПТ Актобе" : "", styleFontBold);

                            // The query kept only rows whose TerId equals terIdParam, so the group
                            // key matches it and this label is written on every sheet.
                            ExcelApi.SetCellValue(ew, sheet, 2, 2, iDateNaldat.Key.TerId == terIdParam ?  "ЦПТ Екатеринбург" : "", styleFontBold);

                            ExcelApi.SetCellValue(ew, sheet, 4, 1, "ВС", styleFontBold);                                                        
                            // Writes the untrimmed mark key, so the cell can keep spaces that the
                            // sheet name drops.
                            ExcelApi.SetCellValue(ew, sheet, 4, 2, iVsMark.Key,                                 
                                                    styleFontNotBold);


                            // A non-null ALO key means every row in the group has an ALO, and
                            // GroupBy never yields an empty group. FirstOrDefault therefore
                            // returns a row whose ALO number can be read without a null check.
                            ExcelApi.SetCellValue(ew, sheet, 6, 1, "АЛО:", styleFontBold);
                            ExcelApi.SetCellValue(ew, sheet, 6, 2, iAlo.Key == null ? "ВС не аренда" : (string)iAlo.FirstOrDefault().AppointmentEw.AircraftEw.ALO.Alonumb,
                                                    styleFontBold);


                            // Если есть сб/вс, то заездом переходит на следующую страницу
                            var svPages = SvPages(iDateNaldat.ToArray(), reportDate);
                            // Receives the page count from each table fill. Each later call
                            // overwrites it.
                            int countPages;
                            
                            // Таблица тренажерной подготовки
                            if (workTypes.Intersect(iDateNaldat.Select(w => w.VsWorkType.Mark).Distinct()).Any())
                            {
    
                                // The last constant selects the first table. It is filled from the
                                // same group rows as the second table.
                                ЗаполнитьТаблицуТренажерногоОбучения(iDateNaldat.ToArray(), ew, sheet, fontId, styleFontNotBold, styleFontBold, styleCenter, 1, out countPages);

                                // The footer row sits eight rows below FirstColumnIndent.
                                int rowNum = FirstColumnIndent + 4 + 1 + 3;
                                ExcelApi.SetCellValue(ew, sheet, rowNum, 1, "Дата построения графика:", styleFontBold);
                                // The date is padded with zeros, so day 5 of month 3 is written as
                                // "05.03" followed by the four-digit year.
                                ExcelApi.SetCellValue(ew, sheet, rowNum, 2, reportDate.ToString("dd.MM.yyyy"), styleFontNotBold);
                                // The note is added only when SvPages reports page 1 among its
                                // pages.
                                if (svPages.Contains(1))
                                    ExcelApi.SetCellValue(ew, sheet, rowNum, 3, "* Составлен до конца сб / вс", styleFontNotBold);

                                if (workTypes.Intersect(iDateNaldat.Select(w => w.VsWorkType.Mark).Distinct()).Any() && svPages.Max() == 2)
                                {
                                    // 2 Таблица ВС 
                                    ЗаполнитьТаблицуТренажерногоОбучения(iDateNaldat.ToArray(), ew, sheet, fontId, styleFontNotBold, styleFontBold,
                                        styleCenter, 2, out countPages);
                                }
                                else
                                {
                                    // 2 Таблица ВС 
                                    ЗаполнитьТаблицуТренажерногоОбучения(iDateNaldat.ToArray(), ew, sheet, fontId, styleFontNotBold, styleFontBold,
                                        styleCenter, 2, out countPages);
                                }

                                // Only sheets that receive the training tables get these print
                                // settings: A3 paper, the flag and the 0.59 value passed as shown.
                                SetPrintSettings(ew, sheet, XlPaperSize.XlPaperA3, true, 0.59);
                            }

                            // Перенос строк
                            for (int i = 1; i <= 34; i++)
                            {
                                // Wrapping is set on rows 1 to 34 of every sheet, including sheets
                                // that did not receive the training tables.
                                ExcelApi.SetRowWrappingCells(ew, sheet, i, true);
                            }
                        }
                    }

                }
            }
            // Runs once after all sheets exist. The layout is set before the workbook is saved.
            SetPageLayoutView(ew);
            // Сохраним созданный документ во временный файл
            SaveAsTemporaryFile(ew);
            // The success message is recorded only after SaveAsTemporaryFile returns without
            // throwing.
            Session.StateDescriptions.Add("Отчёт успешно сформирован");
        }

        /// <summary>
        /// Метод добавления таблицы
        /// </summary>
        /// <param name="ew">Excel</param>
        /// <param name="naletWorks">Данные из БД</param>
        /// <param name="rowNumber">номер строки</param>
        /// <param name="reportDate">Дата отчета</param>
        /// <param name="style1">Полужирный(не жирный всего 2)</param>
        /// <param name="style2">Полужирный + границы (сверху + справа + слева)</param>
        /// <param name="style3">Полужирный + границы </param>
        /// <param name="style4">Полужирный + границы (снизу)</param>
        private static int AddReportData(object ew, List<NaletWork> naletWorks, int rowNumber, DateTime reportDate,
            uint style1, uint style2, uint style3, uint style4)
        {
            return 0;
        }


        /// <summary>
        /// Заполнение ячеек таблицы тренажерного обучениия
        /// </summary>
        /// <param name="naletWorks">Данные из БД</param>
        /// <param name="rowNumber">номер строки</param>
        /// <param name="reportDate">Дата отчета</param>
        /// <param name="vsMmark"> ВС </param>
        private static void InsertTimeReportDataRow(object ew, List<NaletWork> naletWorks, int rowNumber, DateTime reportDate, object vsMmark)
        {
        }

    }
}
