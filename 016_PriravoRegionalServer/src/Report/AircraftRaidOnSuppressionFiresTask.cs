/*
 * Builds a PDF report of aircraft flight time spent on fire suppression for a date range.
 * GenerateReport reads DateBegin and DateEnd, then takes NaletWork records from the "NaletWork"
 * value if one is supplied, or loads them from the database with their related flight, aircraft,
 * crew and fire entities. It keeps only works that have both a fire and a flight dated inside the
 * range, and turns each one into a row object. The rows, the period and the total hours are passed
 * to a Stimulsoft report, which is rendered and exported to a temporary PDF whose name and bytes
 * are copied into Report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data.Galretia.Model.Old;
using Stimulsoft.Report;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    class AircraftRaidOnSuppressionFiresTask : MessageDrivenBaseReport
    {
        #region Report Data Class

        /// <summary>
        /// One report row: every field is a preformatted string except Time, which is decimal hours
        /// so it can be summed into TotalTime.
        /// </summary>
        public class AircraftRaidOnSuppressionFiresReportData
        {
            public string FireAlo { get; set; }
            public string ReportRow { get; set; }
            public string FireNumber { get; set; }
            public string FireLeshoz { get; set; }
            public string FireLesvo { get; set; }
            public string Kvartal { get; set; }
            public string PoletDate { get; set; }
            public string Marka { get; set; }
            public string BoardNumber { get; set; }
            public decimal Time { get; set; }
            public string NaletId { get; set; }
            public string cZayavka { get; set; }
            public string LsNames { get; set; }
        }

        #endregion

        public AircraftRaidOnSuppressionFiresTask()
        {

        }

        /// <summary>
        /// Налет ВС на тушение пожаров за период [DateBegin, DateEnd] по дате полета в PDF: строка на работу
        /// налета по пожару с авиаотделением, номером пожара, лесничеством, кварталом, маркой и бортовым номером ВС,
        /// временем (ч) и экипажем. Работы берутся из параметра "NaletWork", иначе из базы.
        /// </summary>
        public override void GenerateReport()
        {
            DateTime dateBegin = GetValueCheck<DateTime>("DateBegin");
            DateTime dateEnd = GetValueCheck<DateTime>("DateEnd");

            // A supplied list still goes through the date filter below, so it may contain works
            // outside the period.
            IEnumerable<NaletWork> works = Values.ContainsKey("NaletWork")
                ? GetValueCheckType<IEnumerable<NaletWork>>("NaletWork")
                : LoadNaletWork(dateBegin, dateEnd);

            // Dropping works without a fire or flight lets the row builder dereference Fires and
            // Nalet directly; a null dPolet fails both lifted comparisons, so dPolet.Value below
            // always has a value. ReportRow is the position in this date-then-fire-number order
            // plus one, e.g. the third row gets "3".
            var rows = works
                .Where(w => w.Fires != null && w.Nalet != null && w.Nalet.dPolet >= dateBegin && w.Nalet.dPolet <= dateEnd)
                .OrderBy(w => w.Nalet.dPolet).ThenBy(w => w.Fires.nNumberLes)
                .Select((w, i) =>
                {
                    // Takes the newest fire dynamics entry up to midnight ending the flight day,
                    // e.g. a flight on 05.06 accepts entries up to 06.06 00:00; Kvartal stays
                    // empty when none exists. Time below divides nTime by 60 and rounds to two
                    // places, e.g. 95 gives 1.58.
                    Dinamika last = w.Fires.Dinamika.Where(d => d.tDateTime <= w.Nalet.dPolet.Value.Date.AddDays(1)).OrderByDescending(d => d.tDateTime).FirstOrDefault();
                    return new AircraftRaidOnSuppressionFiresReportData
                    {
                        ReportRow = (i + 1).ToString(),
                        FireAlo = w.Fires.ALO != null ? w.Fires.ALO.alo_name : "",
                        FireNumber = w.Fires.nNumberLes.ToString("0"),
                        FireLeshoz = w.Fires.Leshoz != null ? w.Fires.Leshoz.name_lesh : "",
                        FireLesvo = w.Fires.Lesvo != null ? w.Fires.Lesvo.name_lesh : "",
                        Kvartal = last != null ? last.cKvartal : "",
                        PoletDate = w.Nalet.dPolet.Value.ToString("dd.MM.yyyy"),
                        Marka = w.Nalet.VS != null && w.Nalet.VS.Marka != null ? w.Nalet.VS.Marka.Marka1 : "",
                        BoardNumber = w.Nalet.VS != null ? w.Nalet.VS.cNum : "",
                        Time = Math.Round(w.nTime / 60m, 2),
                        NaletId = w.Nalet.id,
                        cZayavka = w.Nalet.cZayavka,
                        LsNames = String.Join(", ", w.Nalet.NaletLich.Where(l => l.LS != null).Select(l => l.LS.cName)),
                    };
                })
                .ToList();

            var report = new StiReport { ReportName = "Налет ВС на тушение пожаров" };
            report.Dictionary.Variables["DateBegin"].ValueObject = dateBegin.ToString("dd.MM.yyyy");
            report.Dictionary.Variables["DateEnd"].ValueObject = dateEnd.ToString("dd.MM.yyyy");
            // The total sums the already rounded row values, so it can differ slightly from
            // rounding the sum of the raw times.
            report.Dictionary.Variables["TotalTime"].ValueObject = rows.Sum(x => x.Time);
            // NaletId is left out of this projection, so the template sees only these twelve
            // fields.
            report.RegBusinessObject("Items", rows.Select(x => new
            {
                x.ReportRow, x.FireAlo, x.FireNumber, x.FireLeshoz, x.FireLesvo, x.Kvartal, x.PoletDate, x.Marka, x.BoardNumber, x.Time, x.cZayavka, x.LsNames
            }).ToList());
            // Stimulsoft needs the report compiled before Render, and rendered before export.
            report.Compile();
            report.Render(false);

            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            Directory.CreateDirectory(directory);
            // The GUID suffix stops two runs for the same period from writing to the same file.
            string fileName = Path.Combine(directory, "Налет ВС на тушение пожаров " + dateBegin.ToString("yyyyMMdd") + "-" + dateEnd.ToString("yyyyMMdd") + " " + Guid.NewGuid().ToString("N") + ".pdf");
            report.ExportDocument(StiExportFormat.Pdf, fileName);

            Report.FileName = Path.GetFileNameWithoutExtension(fileName);
            Report.FileExtension = ".pdf";
            Report.Body = File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Работы налетов периода по пожарам из базы с налетами, ВС, экипажами и пожарами
        /// </summary>
        private static List<NaletWork> LoadNaletWork(DateTime dateBegin, DateTime dateEnd)
        {
            // The context is disposed once ToList returns, so the related entities the rows need
            // must be loaded eagerly by the Include calls rather than lazily later.
            using (var context = new YasenOldEntities())
            {
                return context.NaletWork
                    .Include("Nalet.VS.Marka").Include("Nalet.NaletLich.LS")
                    .Include("Fires.ALO").Include("Fires.Leshoz").Include("Fires.Lesvo").Include("Fires.Dinamika")
                    .Where(w => w.id_fires != null && w.Nalet.dPolet >= dateBegin && w.Nalet.dPolet <= dateEnd)
                    .ToList();
            }
        }
    }
}
