/*
 * Builds a one-line Russian text summary of forest fires for a report date, saves it as a UTF-8
 * text file and puts the file's name and bytes on the report. GenerateReport takes fires passed in
 * Values under "Fires", or otherwise loads them from the database. GetForFires then adds them up
 * into DataFiresReport, and the totals are formatted with the ru-RU culture. Each fire adds one
 * area to every category it falls into, so the categories can overlap.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Data.Galretia.Model.Old;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Формирование отчета по пожарам уровня Регионал для отправки по СМС
    /// </summary>
    internal class SmsReportTask : Torsalin.Server.Services.Reporting.MessageDrivenBaseReport
    {  
        /// <summary> Формирование отчета </summary>
        public override void GenerateReport()
        {
            // Taking .Date removes the time of day, so every day bound below starts at midnight.
            DateTime reportDate = GetValueCheck<DateTime>("ReportDate").Date;

            // Fires passed in Values are used without filtering. The liquidated, localized and
            // active counts can then include fires reported outside the year, which the loaded
            // list never has.
            List<Fires> fires = Values.ContainsKey("Fires")
                ? GetValueCheckType<IEnumerable<Fires>>("Fires").ToList()
                : LoadFires(reportDate);

            DataFiresReport data = GetForFires(fires, reportDate);

            // ru-RU uses a comma as the decimal separator, and "0.##" drops trailing zeros: an
            // area of 12.50 prints as "12,5" and 3 prints as "3".
            CultureInfo ru = CultureInfo.GetCultureInfo("ru-RU");
            string text = String.Format(ru,
                "Лесные пожары на {0:dd.MM.yyyy}: зафиксировано {1} ({2:0.##} га), ликвидировано {3} ({4:0.##} га), локализовано {5} ({6:0.##} га), " +
                "действует на конец суток {7} ({8:0.##} га); с начала года {9} ({10:0.##} га)",
                reportDate, data.FoundedCnt, data.FoundedArea, data.LiquidatedCnt, data.LiquidatedArea, data.LocalizedCnt, data.LocalizedArea,
                data.ActiveCnt, data.ActiveArea, data.CumulativelyCnt, data.CumulativelyArea);

            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            Directory.CreateDirectory(directory);
            // The Guid keeps two runs for the same date from overwriting each other's file.
            string fileName = Path.Combine(directory, "SMS " + reportDate.ToString("yyyyMMdd") + " " + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(fileName, text, Encoding.UTF8);

            Report.FileName = Path.GetFileNameWithoutExtension(fileName);
            Report.FileExtension = ".txt";
            // The body is read back from the file, so it includes the byte order mark that
            // Encoding.UTF8 writes.
            Report.Body = File.ReadAllBytes(fileName);
        }
        
        /// <summary> Сформировать данные для отчета  по заданному списку пожаров</summary>
        private DataFiresReport GetForFires(List<Fires> fires, DateTime reportDate)
        {
            // This is the exclusive end of the report day: for 15.05, dayEnd is 16.05 00:00, so
            // 15.05 23:59 still counts.
            DateTime dayEnd = reportDate.Date.AddDays(1);
            DateTime yearBegin = new DateTime(reportDate.Year, 1, 1);
            var result = new DataFiresReport();

            foreach (Fires fire in fires)
            {
                // Состояние пожара на конец суток: последняя запись динамики до конца дня отчета
                Dinamika last = fire.Dinamika.Where(d => d.tDateTime < dayEnd).OrderByDescending(d => d.tDateTime).FirstOrDefault();
                // Null parts count as zero: 1.5 + null + 0.25 gives 1.75. A fire with no record
                // adds 0 ha.
                decimal area = last == null ? 0 : (last.nPles ?? 0) + (last.nPneles ?? 0) + (last.nPneles2008 ?? 0);

                // Only fires reported during the report day itself count as recorded.
                if (fire.tSoob >= reportDate.Date && fire.tSoob < dayEnd)
                {
                    result.FoundedCnt++;
                    result.FoundedArea += area;
                }
                // 7 - ликвидирован, 5 - локализован
                if (fire.Dinamika.Any(d => d.kod == 7m && d.tDateTime.Date == reportDate.Date))
                {
                    result.LiquidatedCnt++;
                    result.LiquidatedArea += area;
                }
                if (fire.Dinamika.Any(d => d.kod == 5m && d.tDateTime.Date == reportDate.Date))
                {
                    result.LocalizedCnt++;
                    result.LocalizedArea += area;
                }
                // A fire with no dynamics before the end of the day is not counted as active.
                if (last != null && last.kod != 5m && last.kod != 7m)
                {
                    result.ActiveCnt++;
                    result.ActiveArea += area;
                }
                // Every fire reported from 1 January through the report day counts here, whatever
                // its status.
                if (fire.tSoob >= yearBegin && fire.tSoob < dayEnd)
                {
                    result.CumulativelyCnt++;
                    result.CumulativelyArea += area;
                }
            }

            return result;
        }

        /// <summary> Пожары года отчета из базы с их динамикой </summary>
        private static List<Fires> LoadFires(DateTime reportDate)
        {
            DateTime yearBegin = new DateTime(reportDate.Year, 1, 1);
            DateTime dayEnd = reportDate.Date.AddDays(1);
            using (var context = new YasenOldEntities())
            {
                // Include loads the dynamics together with the fires, and ToList runs the query
                // while the context is still open, so GetForFires can read Dinamika after the
                // context is disposed.
                return context.Fires.Include("Dinamika")
                    .Where(f => f.tSoob >= yearBegin && f.tSoob < dayEnd)
                    .ToList();
            }
        }

        /// <summary> Данные для отчета по пожарам </summary>
        public class DataFiresReport
        {
            /// <summary> Зафиксировано, очагов </summary>
            public double FoundedCnt { get; set; }
            
            /// <summary> Зафиксировано, общая площадь га </summary>
            public decimal FoundedArea { get; set; }
            
            /// <summary> Ликвидировано, очагов </summary>
            public double LiquidatedCnt { get; set; }
            
            /// <summary> Ликвидированно, площадь га</summary>
            public decimal LiquidatedArea { get; set; }
            
            /// <summary> Действующих пожаров (на конец суток), очагов </summary>
            public double ActiveCnt { get; set; }
            
            /// <summary> Действующих пожаров (на конец суток), площадь га </summary>
            public decimal ActiveArea { get; set; }
            
            /// <summary> Локализовано, очагов </summary>
            public double LocalizedCnt { get; set; }
            
            /// <summary> Локализовано, площадь га </summary>
            public decimal LocalizedArea { get; set; }
            
            /// <summary> Действующих пожаров нарастающим итогом (на конец суток), очагов  </summary>
            public double CumulativelyCnt { get; set; }
            
            /// <summary> Действующих пожаров нарастающим итогом (на конец суток), площадь га </summary>
            public decimal CumulativelyArea { get; set; }
        }
    }
}
