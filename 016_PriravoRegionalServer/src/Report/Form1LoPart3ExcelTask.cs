/*
 * Gathers the source data for an XLSX report of aviation work for a single report date. It sets
 * the output file details, reads the "ReportDate" parameter and turns it into a one-day window,
 * then loads the target organisation, the first GIS whose name contains "ФПП", all aircraft marks,
 * and the aircraft work records that fall in that window. For each distinct mark code among works
 * whose base code is "2", it gathers that mark's code and the codes of marks whose primary key
 * matches it. A separate static helper formats one worksheet row through a dynamically typed range
 * API.
 */
using System;
using System.Drawing;
using System.Linq;
using Data.FormLo.Model.Models;
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;
using System.Collections.Generic;

namespace Priravo.Regional.Server.Report
{
    using Data.Galretia.Model.Old;
    using Torsalin.Common;

    class Form1LoPart3ExcelTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Per-mark figures for the report; flight time is held as separate whole hours and minutes
        /// for monitoring and for firefighting.
        /// </summary>
        public class DataForm1LoPart3Report
        {
            #region Текущее состояние

            public DataForm1LoPart3Report()
            {
              
            }
            /// <summary>
            /// Дата, на которую сформирован отчет
            /// </summary>
            public DateTime ReportDate { get; set; }

            /// <summary>
            /// код марки в шаблоне
            /// </summary>
            public string MarkaCodeTemplete { get; set; }

            /// <summary>
            /// Марка ВС
            /// </summary>
            public string Marka { get; set; }

            /// <summary>
            /// id  марки ВС
            /// </summary>
            public string MarkaId { get; set; }

            /// <summary>
            /// кнтроль полета число вылетов
            /// </summary>
            public int MonitoringVsCount { get; set; }

            /// <summary>
            /// кнтроль полета число летных часов
            /// </summary>
            public int MonitoringHours { get; set; }

            /// <summary>
            /// кнтроль полета мин
            /// </summary>
            public int MonitoringMinutes { get; set; }

            /// <summary>
            /// тушение пожара число вылетов
            /// </summary>
            public int TushVsCount { get; set; }

            /// <summary>
            /// тушение пожара число летных часов
            /// </summary>
            public int TushHours { get; set; }

            /// <summary>
            /// тушение пожара мин
            /// </summary>
            public int TushMinutes { get; set; }

            /// <summary>
            /// Кол во ВС
            /// </summary>
            public int AircraftCount { get; set; }
      
            #endregion

        }
        public override void GenerateReport()
        {
            // The file name and XLSX format are fixed, so each run produces a file with the same
            // name.
            FileStats = new FileStats
            {
                Format = ExportSupportedFormats.XLSX,
                FileName = "ДАННЫЕ ВЫПОЛНЕНИЯ АВИАЦИОННЫХ РАБОТ ЛО.XLSX",
            };
            DateTime startRepDateTime = DateTime.Now;
            var rows = new List<string[]>();


            //дата сводки
            var reportDate = GetParam<DateTime>("ReportDate");
            // Formatting the date as day.month.year and parsing it back drops the time of day, so
            // day 5 of month 3 at 14:30 becomes "05.03.<year>" at midnight; the parse relies on
            // the current culture reading that day-first order.
            var reportDateMinTime = DateTime.Parse(
               string.Format(
                   "{0:00}.{1:00}.{2}",
                   reportDate.Day,
                   reportDate.Month,
                   reportDate.Year));
            // Exclusive upper bound: the window runs from midnight up to, but not including, the
            // next midnight.
            var reportDateMaxTime = reportDateMinTime.AddDays(1);
            //инофрмация об организации
            Organisation targetOrg = requestLogger.ExecuteRequest("RegLocalhost", SessionData.YasenKey,
               () => yasenClient.GetRegItReferDataRequest().Organisations.First(
                   org => org.mIsTarget));
            //ГИС ФПП
            var gisFPP = requestLogger.ExecuteRequest("RegLocalhost", SessionData.YasenKey,
               () => yasenClient.GetRegItReferDataRequest().Gises.FirstOrDefault(
                   gis => gis.Name.ToUpper().Contains("ФПП")));
            //марки ВС
            var allMarks = requestLogger.ExecuteRequest(
                "ReferenceService",
                SessionData.YasenKey,
                () => referenceDataClient.GetMarkas(new int[0])).ToArray();


            #region работы raw

            // The query runs through the request logger under the FormLo session key rather than
            // the Yasen key used for the reference calls above.
            var allWorksDb =
               requestLogger.ExecuteRequest("DbSyncService", SessionData.FormLoKey, () =>
               {

                   var yasenDbClientSync = SessionData.GetYasenDbClientSync();
                   // Disposing the opened client ends the session once the query has run, so
                   // results must be loaded before the block exits.
                   using (yasenDbClientSync.Open())
                   {
                       // Both bounds are converted to UTC before comparison; Fetch eagerly loads
                       // Gis, Organisation, Base and Operator, and ToArray loads everything inside
                       // the using block, which later lets w.Base.Code be read after the session
                       // is closed.
                       var works =
                           yasenDbClientSync.Repository<AircraftWork>().Where(
                               w => w.ReportDate >= reportDateMinTime.ToUniversalTime() && w.ReportDate < reportDateMaxTime.ToUniversalTime())
                               .Fetch(w => w.Gis)
                               .Fetch(w => w.Organisation)
                               .Fetch(w => w.Base)
                               .Fetch(w => w.Operator)
                               .ToArray();
                       return works;
                   }
               });
            //Перечень кодов дочерних марок
           var childMarksCodeList = new List<decimal>();
            //марка код
            foreach (decimal markCode in allWorksDb.Where(w => w.Base.Code == "2").Select(w => w.MarkaCode).Distinct().ToList())
            {
                //данные по работам марки
                var worksByMark = allWorksDb.Where(w => w.MarkaCode == markCode).ToList();
                //марка
                var markaEtalon = allMarks.FirstOrDefault(m => m.Code == markCode);
                
                //список кодов дочерних марок
                if (markaEtalon != null)
                {
                    // The mark's own code is added before its children; the list is never
                    // deduplicated, so a code can appear more than once when it is reached through
                    // several base-2 marks.
                    childMarksCodeList.Add(markaEtalon.Code);
                    childMarksCodeList.AddRange(
                        allMarks.Where(m =>
                        {
                            int newPrimaryKey;
                            // The primary key goes through its string form; marks whose key does
                            // not parse as an int are skipped, and a key of 12 matches a code of
                            // 12 but not 12.5.
                            if (!int.TryParse(m.Primarykey.ToString(), out newPrimaryKey))
                                return false;

                            return newPrimaryKey == markaEtalon.Code;
                        }).Select(s => s.Code));
                }

            }

            #endregion
        }


        #region ExcelTask

    
        /// <summary>
        /// Formats columns A through K of the given row: black Times New Roman at size 12 with
        /// continuous borders, then applies the remaining range helpers to the same cells.
        /// </summary>
        private static void AddStyleToDataRow(dynamic iew, int rowNumber)
        {

            var rowRange = iew.get_Range(string.Format("A{0}", rowNumber), string.Format("K{0}", rowNumber));

            rowRange.Font.Name = "Times New Roman";
            rowRange.Font.Size = 12;
            rowRange.Font.Color = ColorFromRgb(0, 0, 0).ToArgb();
           

            rowRange.Borders.LineStyle = 1;
            rowRange.Borders.Color = SetBorders(
                BorderStyle.Continuous,
                BorderStyle.Continuous,
                BorderStyle.Continuous,
                BorderStyle.Continuous);
            // SetDrukType and InsertRow each take the same A:K range of this row.
            SetDrukType(iew.get_Range(string.Format("A{0}:K{0}", rowNumber)), 3);
            InsertRow(iew.get_Range(string.Format("A{0}:K{0}", rowNumber)));
            // Выравнивание колонок
            SetHorizontalAlignment(iew.Range[string.Format("A{0}:K{0}", rowNumber), string.Format("G{0}", rowNumber)], 2);
        }
        #endregion

    }
}
