/*
 * Builds a fire detection Excel report for the territory in the stored message. GenerateReport
 * opens a template, fills a header with the region name, the period date and the generation time,
 * and then writes aggregated rows. Each row comes from a different subset of the territory's fires
 * that have FireTypeCode 0 and are not deleted: leased fires, state forestry fires, one row per
 * regional management institution, and other forestries. AddReportRowToExcel turns one fire list
 * into columns 2–23 and uses GetFiresCount for the size buckets. The workbook is saved under the
 * common application data folder.
 */
namespace Priravo.Regional.Server.Report
{
    using Torsalin.Server.Services.Reporting;
    using System;
    using System.Collections.Generic;
    using Data.Galretia.Model.Old;
    using System.Data.Entity;
    using Torsalin.Server;
    using System.Linq;

    internal class FireDetectionAreaReportTask : MessageDrivenBaseReport
    {
        public override void GenerateReport()
        {
            // The territory id leads to terCode, which filters fires both by TerritoryCode and by
            // the first two characters of ForestrieCode.
            Guid terId = this.StoredMessage.TerritoryId;
            string reportPath = TorsalinEnvironment.ApplicationPath + "Report\\";
            string _storagePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Torsalin\";
            string terCode = this.Context.Territory.Where(w => w.Id == terId).Select(s => s.Code).FirstOrDefault();

            var excelDoc = new Torsalin.Quartz.Services.EpplusHelper();

            excelDoc.OpenAs(reportPath + "FireDetectionAreaReportTemplate.xlsx");
            excelDoc.SetCurrentEcxel(1);

            /// Оформление шапки отчета.
            Territory _Region = this.Context.Territory.Where(w => w.Id == terId).FirstOrDefault();
            // If no territory matches terId, _Region is null and this line throws.
            excelDoc.SetCell(3, 1, _Region.ShortName);
            // If no import type has this code, _ReportImport is null and reading periodDate on the
            // next line throws.
            ImportExportTypes _ReportImport = this.Context.ImportExportTypes.Where(w => w.Code == "OperativeFinishReportCalendarPart").FirstOrDefault();
            DateTime? dateFormReceive = _ReportImport.periodDate;
            if (dateFormReceive == null)
            {
                excelDoc.SetCell(4, 1, "Начало охотсезона (еще не определено!)");
            }
            else
            {
                excelDoc.SetCell(4, 1, "Начало охотсезона: " + ((DateTime)dateFormReceive).ToString("dd.MM.yyyy"));
            }
            DateTime dateFormReceive1 = this.StoredMessage.StartTime;
            // Rebuilding the value drops the milliseconds, so the header and the file name show
            // the same whole-second time.
            DateTime reportDate = new DateTime(dateFormReceive1.Year, dateFormReceive1.Month, dateFormReceive1.Day,
                dateFormReceive1.Hour, dateFormReceive1.Minute, dateFormReceive1.Second);
            excelDoc.SetCell(5, 1, "Дата и время формирования: " + ((DateTime)reportDate).ToString("dd.MM.yyyy HH:mm:ss"));
            /// конец Оформление шапки отчета.

            List<Fires> fires = new List<Fires>();
            // Fires deleted as null or false both count as live.
            fires = this.Context.Fires.Where(w => w.TerritoryCode == terCode && w.FireTypeCode == 0 && (w.IsDeleted == null || w.IsDeleted == false)).ToList();

            var fires_ = fires.Where(w => w.TerritoryCode == terCode).ToList();

            //Аренда ===
            excelDoc.SetCell(11, 1, "Всего по ТО " + _Region.Name);
            // Row 11 takes every fire with a lease set, whatever its forestry.
            AddReportRowToExcel(excelDoc, 11, fires_.Where(w => w.LesArend != null).ToList(), 0);
            //Гос ===
            excelDoc.SetCell(12, 1, _Region.Name + " от ТО " + _Region.Name);

            //0 Получаем лесничество Район.
            var lesT = fires_.Where(w => w.ForestrieCode != null && w.ForestrieCode.Length == 5 && w.ForestrieCode.Substring(0, 2) == terCode).ToList();

            // lesT holds five-character forestry codes that start with terCode. For example, with
            // terCode "23", the code "23016" is kept. Row 12 takes those with no lease.
            AddReportRowToExcel(excelDoc, 12, lesT.Where(w => w.LesArend == null).ToList(), 0);

            //Район -> Остальные
            //Берем всего по тер для кода + сами лесничества по тер
            var ter = fires_.Where(w => w.TerritoryCode == terCode && (w.ForestrieCode == null || w.ForestrieCode.Length == 3 || w.ForestrieCode.Length == 5)).ToList();
            
            // получаем отношение выявленных к ликвидированным
            RowCalculator.AddCalculatedRow(excelDoc, 13, "Должно быть ликвидированно", "Отношение выявленных к ликвидированным", "Отношение выявленных к ликвидированным",
                excelDoc.GetCell(12, 13), excelDoc.GetCell(12, 14));

            // сумма полей 16 и 17, если поле 16>0, иначе 0
            var val16 = excelDoc.GetCell(12, 16).ToString() == "" ? "0" : excelDoc.GetCell(12, 16).ToString();
            // The text of row 12, column 16 is spliced into an R1C1 formula. An empty cell becomes
            // "0", which gives "=IF(0>0;SUM(R12C16:R12C17);0)".
            RowCalculator.AddCalculatedRow(excelDoc, 13, "Должно быть загашенно", "Должно быть загашенно", "Должно быть загашенно",
                excelDoc.GetCell(12, 18), "=IF("+ val16 + ">0;SUM(R12C16:R12C17);0)");

            //Код МИ для текущего Тер.
            var mis = this.Context.ManagementInstitution.Where(w => w.TerritoryCode == terCode && w.DefaultLevel == "Регион").ToList();
            // Row 13 is copied before each write. Institution "01" gets territory fires outside
            // this territory's own forestries that have FireLocationTypeCode other than 3. Every
            // other institution gets fires matching its DOCode.
            foreach (var mi in mis)
            {
                // Проходим по всем МИ территории
                if (mi.Code != "01")
                {
                    excelDoc.CopyRow(13, 13);
                    var fires_1 = new List<Fires>();
                    // Only fires with no forestry code or a three-character one are used, and only
                    // those with DOChange, DOReport and DORequest all null.
                    fires_1.AddRange(fires.Where(w => w.TerritoryCode == terCode && (w.ForestrieCode == null || w.ForestrieCode.Length == 3) && w.DOChange == null && w.DOReport == null && w.DORequest == null).ToList());
                    AddReportRowToExcel(excelDoc, 13, fires_1.Where(w => w.DOCode == mi.Code).ToList(), 0);
                }
                else
                {
                    excelDoc.CopyRow(13, 13);
                    AddReportRowToExcel(excelDoc, 13, ter.Where(w => w.FireLocationTypeCode != 3 && (w.ForestrieCode == null || w.ForestrieCode.Substring(0, 2) != terCode)).ToList(), 0);
                }
            }
            // Код прочих для текущего Тер.
            excelDoc.CopyRow(14, 14);
            excelDoc.SetCell(14, 1, "-");
            // lesT codes are always five characters, so Substring(3, 2) is in range. For "23016"
            // it yields "16", which puts that fire in row 14.
            AddReportRowToExcel(excelDoc, 14, lesT.Where(w => w.ForestrieCode.Substring(3, 2) == "16").ToList(), 0);

            // The file name combines the destination id, the region short name and reportDate with
            // underscores in place of colons.
            excelDoc.SaveTo(_storagePath + this.StoredMessage.Destination.Id + "_Отчет " + _Region.ShortName + " за " + ((DateTime)reportDate).ToString("dd.MM.yyyy HH_mm_ss") + ".xlsx");
            excelDoc.Close();
        }

        /// <summary>
        /// Every call shown passes squareType 0, so the size buckets count only fires with
        /// SquareTypeCode 0. Columns 2 and 3 sum Square separately for SquareTypeCode 0 and 1.
        /// </summary>
        private static void AddReportRowToExcel(dynamic ew, int rowNumber, List<Fires> fires, int squareType)
        {
            //Подсчитываем количество
            ew.SetCell(rowNumber, 2, fires.Where(w => w.SquareTypeCode == 0).Sum(s => s.Square));
            ew.SetCell(rowNumber, 3, fires.Where(w => w.SquareTypeCode == 1).Sum(s => s.Square));
            ew.SetCell(rowNumber, 4, fires.Count);
            // With squareType 0, each bucket includes its lower bound and excludes its upper one.
            // A fire of Square 3 is therefore counted in column 7 (3–10), not column 6. A fire of
            // Square 1000000 or more falls in no bucket.
            ew.SetCell(rowNumber, 5, GetFiresCount(fires, 0, 1, squareType));
            ew.SetCell(rowNumber, 6, GetFiresCount(fires, 1, 3, squareType));
            ew.SetCell(rowNumber, 7, GetFiresCount(fires, 3, 10, squareType));
            ew.SetCell(rowNumber, 8, GetFiresCount(fires, 10, 100, squareType));
            ew.SetCell(rowNumber, 9, GetFiresCount(fires, 100, 500, squareType));
            ew.SetCell(rowNumber, 10, GetFiresCount(fires, 500, 3000, squareType));
            ew.SetCell(rowNumber, 11, GetFiresCount(fires, 3000, 10000, squareType));
            ew.SetCell(rowNumber, 12, GetFiresCount(fires, 10000, 1000000, squareType));
            // Column 13 counts fires with FireDetectionTypeCode 0 and column 14 counts all the
            // rest, so together they equal the count in column 4.
            ew.SetCell(rowNumber, 13, fires.Where(w => w.FireDetectionTypeCode == 0).Count());
            ew.SetCell(rowNumber, 14, fires.Where(w => w.FireDetectionTypeCode != 0).Count());
            ew.SetCell(rowNumber, 15, fires.Where(w => w.LesExtCode != 1).Count());
            // Column 16 is the subset of column 17 whose cause code is 4, 5, 8 or 9.
            ew.SetCell(rowNumber, 16, fires.Where(w => w.LesExtCode == 1 && (new int[] { 4, 5, 8, 9 }).Contains(w.FireCauseCauseCode)).Count());
            ew.SetCell(rowNumber, 17, fires.Where(w => w.LesExtCode == 1).Count());
            //Информация отчета
            ew.SetCell(rowNumber, 18, fires.Where(w => w.FireLocationTypeCode != 3).Count());
            // Columns 18–20 and 21–23 split the count and the areas by whether
            // FireLocationTypeCode is 3.
            ew.SetCell(rowNumber, 19, fires.Where(w => w.FireLocationTypeCode != 3 && w.SquareTypeCode == 0).Sum(s => s.Square));
            ew.SetCell(rowNumber, 20, fires.Where(w => w.FireLocationTypeCode != 3 && w.SquareTypeCode == 1).Sum(s => s.Square));
            ew.SetCell(rowNumber, 21, fires.Where(w => w.FireLocationTypeCode == 3).Count());
            ew.SetCell(rowNumber, 22, fires.Where(w => w.FireLocationTypeCode == 3 && w.SquareTypeCode == 0).Sum(s => s.Square));
            ew.SetCell(rowNumber, 23, fires.Where(w => w.FireLocationTypeCode == 3 && w.SquareTypeCode == 1).Sum(s => s.Square));

            // Row 13 is fixed here whatever rowNumber is, and the call receives this row's columns
            // 4 and 12.
            RowCalculator.AddCalculatedRow(ew, 13, "Выявленные лесные (всего)", "(шт. + кв.м.) = сумма (колонок 4, 5, 6, 7, 8, 9, 10, 11, 12)", "",
                ew.GetCell(rowNumber, 4), ew.GetCell(rowNumber, 12));
        }

        private static int GetFiresCount(List<Fires> fires, int minSquare, int maxSquare, int squareType)
        {
            // For squareType 1, both bounds are strict and only SquareTypeCode 1 counts. A fire of
            // Square 1 therefore fits neither the 0–1 bucket nor the 1–3 bucket.
            var res = squareType == 1
                    ? fires.Where(w => w.SquareTypeCode == 1 && w.Square > minSquare && w.Square < maxSquare).ToList()
                    : fires.Where(w => w.SquareTypeCode == 0 && w.Square >= minSquare && w.Square < maxSquare).ToList();
            return res.Count;
        }
    }
}
