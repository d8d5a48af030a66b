/*
 * Builds a PDF register of forest fires detected within a date range. GenerateReport reads the
 * period, takes fires from the "Fires" value or loads them from the database through LoadFires,
 * and keeps and orders those whose detection time falls in the range. It turns each fire into a
 * row with GetReportData, fills the Stimulsoft report's variables and business object, and
 * compiles and renders the report. It then exports the report to a PDF file and copies the file's
 * name, extension and bytes into Report.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using Priravo.Common.Model.Adjustments;
using Priravo.Server;
using Data.Gis.Model;
using Data.Galretia.Model.Old;
using Torsalin.Server.Services.Reporting;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Inputs come through Values, GetValueCheck and GetValueCheckType, and output goes into
    /// Report, none of which are declared here.
    /// </summary>
    class SheetOfForestFiresRentenexTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// This report's key, "Yasen.SheetOfForestFiresRentenex", names the report file; the base class takes no key.
        /// </summary>
        public SheetOfForestFiresRentenexTask() : base()
        {
        }

        /// <summary>
        /// Ведомость лесных пожаров за период [DateBegin, DateEnd] (по дате обнаружения tSoob): строка на пожар
        /// с номерами, лесничеством, кварталом, зоной, датами обнаружения и ликвидации, причиной, площадями и людьми
        /// на последнюю запись динамики. Пожары берутся из параметра "Fires", иначе из базы; отчет выводится в PDF.
        /// </summary>
        public override void GenerateReport()
        {
            // Both dates are inclusive bounds, so a DateEnd at midnight leaves out fires detected
            // later that day.
            DateTime dateBegin = GetValueCheck<DateTime>("DateBegin");
            DateTime dateEnd = GetValueCheck<DateTime>("DateEnd");

            // A supplied list must already hold Dinamika, PeopleWork and the lookup objects,
            // because GetReportData reads them without loading anything.
            IEnumerable<Fires> fires = Values.ContainsKey("Fires")
                ? GetValueCheckType<IEnumerable<Fires>>("Fires")
                : LoadFires(dateBegin, dateEnd);

            // A fire with a null tSoob fails both lifted comparisons and is dropped, so supplied
            // lists are cut to the period here even when they are wider.
            var rows = fires
                .Where(f => f.tSoob >= dateBegin && f.tSoob <= dateEnd)
                .OrderBy(f => f.tSoob)
                .Select(GetReportData)
                .ToList();

            var report = new StiReport { ReportName = "Ведомость лесных пожаров" };
            // The dates go to the template as preformatted strings, not as DateTime values.
            report.Dictionary.Variables["DateBegin"].ValueObject = dateBegin.ToString("dd.MM.yyyy");
            report.Dictionary.Variables["DateEnd"].ValueObject = dateEnd.ToString("dd.MM.yyyy");
            report.Dictionary.Variables["FireCount"].ValueObject = rows.Count;
            // This total adds up each row's latest-record forest area and is 0 when no fires
            // match.
            report.Dictionary.Variables["ForestArea"].ValueObject = rows.Sum(x => x.ForestArea);
            // The template sees only this projection, so NumberKrup, ZonKod, SpoKod and
            // LastDinDate are not available to it.
            report.RegBusinessObject("Fires", rows.Select(x => new
            {
                x.Number, x.NumberLes, x.FireNumberStr, x.Leshoz, x.Lesvo, x.Kvartal, x.Zona, x.DetectionDate, x.DetectionArea,
                x.EliminationDate, x.Prich, x.Spob, x.PeopleAll, x.ForestArea, x.Pneles
            }).ToList());
            // The report must be compiled and rendered before it is exported; false turns off the
            // progress display.
            report.Compile();
            report.Render(false);

            // When no PathManager is set, the file goes to the system temp folder.
            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            Directory.CreateDirectory(directory);
            // The period plus a 32-digit GUID keeps runs for the same period from overwriting each
            // other's file.
            string fileName = Path.Combine(directory, "Yasen.SheetOfForestFiresRentenex " + dateBegin.ToString("yyyyMMdd") + "-" + dateEnd.ToString("yyyyMMdd") + " " + Guid.NewGuid().ToString("N") + ".pdf");
            report.ExportDocument(StiExportFormat.Pdf, fileName);

            // The body is read back from the exported file, and the file stays on disk afterwards.
            Report.FileName = Path.GetFileNameWithoutExtension(fileName);
            Report.FileExtension = ".pdf";
            Report.Body = File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Строка отчета по пожару: площади и люди берутся из последней записи динамики, дата ликвидации из записи
        /// с кодом состояния 7 (ликвидирован).
        /// </summary>
        private static SheetOfForestFiresRentenexReportData GetReportData(Fires fire)
        {
            // first is the earliest record and last is the latest one; an empty Dinamika leaves
            // both null, so areas, people and quarter fall back to 0 or "".
            var dinamika = fire.Dinamika.OrderBy(x => x.tDateTime).ToList();
            Dinamika first = dinamika.FirstOrDefault();
            Dinamika last = dinamika.LastOrDefault();
            // When several records have code 7, the earliest one gives the elimination date.
            Dinamika liquidated = dinamika.FirstOrDefault(x => x.kod == 7m);

            // DetectionArea adds nPles and nPneles of the earliest record, with nulls as 0, so 1.5
            // and null give 1.5. FireNumberStr rounds nNumberLes to a whole number, so 12.6 gives
            // "13". PeopleAll sums Working over the latest record's PeopleWork.
            return new SheetOfForestFiresRentenexReportData
            {
                Number = fire.nNumber ?? 0,
                NumberLes = fire.nNumberLes,
                NumberKrup = fire.nNumberKrup ?? 0,
                FireNumberStr = fire.nNumberLes.ToString("0"),
                Leshoz = fire.Leshoz != null ? fire.Leshoz.name_lesh : "",
                Lesvo = fire.Lesvo != null ? fire.Lesvo.name_lesh : "",
                Kvartal = last != null ? last.cKvartal : "",
                Zona = fire.Zona != null ? fire.Zona.zon_name : "",
                ZonKod = fire.zon_kod,
                DetectionDate = fire.tSoob.HasValue ? fire.tSoob.Value.ToString("dd.MM.yyyy HH:mm") : "",
                DetectionArea = first != null ? (first.nPles ?? 0) + (first.nPneles ?? 0) : 0,
                EliminationDate = liquidated != null ? liquidated.tDateTime.ToString("dd.MM.yyyy HH:mm") : "",
                Prich = fire.Prich != null ? fire.Prich.pr_name : "",
                Spob = fire.Spob != null ? fire.Spob.spo_name : "",
                SpoKod = fire.spo_kod ?? 0,
                PeopleAll = last != null ? last.PeopleWork.Sum(x => (decimal?)x.Working ?? 0) : 0,
                ForestArea = last != null ? last.nPles ?? 0 : 0,
                Pneles = last != null ? last.nPneles ?? 0 : 0,
                LastDinDate = last,
            };
        }

        /// <summary>
        /// Пожары периода из базы с динамикой и людьми
        /// </summary>
        private static List<Fires> LoadFires(DateTime dateBegin, DateTime dateEnd)
        {
            // Include loads the related data before the context is disposed, so GetReportData can
            // read it after the using block ends.
            using (var context = new YasenOldEntities())
            {
                // The database applies the same period filter here, and GenerateReport applies it
                // again.
                return context.Fires
                    .Include("Dinamika.PeopleWork")
                    .Include("Leshoz").Include("Lesvo").Include("Zona").Include("Prich").Include("Spob")
                    .Where(f => f.tSoob >= dateBegin && f.tSoob <= dateEnd)
                    .ToList();
            }
        }

        // Вспомогательный класс для формирования строк отчета
        public class SheetOfForestFiresRentenexReportData
        {
            /// <summary>
            /// Number and NumberKrup are 0 when the source number is null.
            /// </summary>
            public decimal Number { get; set; }
            public decimal NumberLes { get; set; }
            public decimal NumberKrup { get; set; }            
            
            public string FireNumberStr { get; set; }
            public string Alo { get; set; }
            public string Leshoz { get; set; }            
            public string Lesvo { get; set; }            
            public string Kvartal { get; set; }
            public string Zona { get; set; }
            public decimal ZonKod { get; set; }
            /// <summary>
            /// DetectionDate and EliminationDate use the "dd.MM.yyyy HH:mm" format and are empty
            /// when there is no value.
            /// </summary>
            public string DetectionDate { get; set; }
            public decimal DetectionArea { get; set; }
            public string EliminationDate { get; set; }
            public string Prich { get; set; }
            public string Vid { get; set; }            
            public string Spob { get; set; }            
            public decimal SpoKod { get; set; }
            public decimal PeopleAll { get; set; }
            public decimal PeopleAviabase { get; set; }
            public decimal PeopleGroud { get; set; }
            public decimal PeopleAppliedAndContract { get; set; }
            public decimal PlesAviabasePeopleOnly { get; set; }
            public decimal PnelesAviabasePeopleOnly { get; set; }
            public decimal Pneles2008AviabasePeopleOnly { get; set; }
            public decimal PlesAviabaseAndGroudPeople { get; set; }
            public decimal PnelesAviabaseAndGroudPeople { get; set; }
            public decimal Pneles2008AviabaseAndGroudPeople { get; set; }
            public decimal PlesAviabaseAndGroudAndAppliedPeople { get; set; }
            public decimal PnelesAviabaseAndGroudAndAppliedPeople { get; set; }
            public decimal Pneles2008AviabaseAndGroudAndAppliedPeople { get; set; }
            public decimal PlesGroudPeople { get; set; }
            public decimal PnelesGroudPeople { get; set; }
            public decimal Pneles2008GroudPeople { get; set; }
            /// <summary>
            /// ForestArea and Pneles come from the latest Dinamika record, not the earliest.
            /// </summary>
            public decimal ForestArea { get; set; }
            public decimal Pneles { get; set; }
            /// <summary>
            /// Holds the whole latest Dinamika record, not a date.
            /// </summary>
            public Dinamika LastDinDate { get; set; }
        }
        
    }
}
