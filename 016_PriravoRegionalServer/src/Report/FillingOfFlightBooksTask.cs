/*
 * Builds a yearly PDF report of flight hours per crew member and aircraft marka, split by month.
 * Flights come from the "Nalets" value when present, otherwise from the database for that year.
 * They are expanded into crew entries, grouped by person name and marka, and their work minutes
 * are summed into hours for each month. The rows are bound to a Stimulsoft report, which is
 * rendered, exported to a temporary PDF and then copied into Report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Priravo.Common;
using Torsalin.Server.Services.Reporting;

using Stimulsoft.Report;
using Stimulsoft.Report.StiEnums;
using Data.Galretia.Model.Old;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// "Заполнение полетных книжек"
    /// </summary>
    internal class FillingOfFlightBooksTask
        : MessageDrivenBaseReport
    {
        public FillingOfFlightBooksTask()
        {
        }

        /// <summary>
        /// Налет за год Year по месяцам (часы, из минут работ налетов) на каждого члена летного состава
        /// и марку воздушного судна, по дате полета dPolet. Налеты берутся из параметра "Nalets", иначе из базы;
        /// отчет выводится в PDF.
        /// </summary>
        public override void GenerateReport()
        {
            int year = GetValueCheck<int>("Year");

            // A supplied collection is filtered by year again below, so it may also hold flights
            // from other years.
            IEnumerable<Nalet> nalets = Values.ContainsKey("Nalets")
                ? GetValueCheckType<IEnumerable<Nalet>>("Nalets")
                : LoadNalets(year);

            // Each flight yields one entry per crew member whose LS is set. Flights without a VS
            // or Marka are grouped under an empty marka, and people with the same cName merge into
            // one row.
            var rows = nalets
                .Where(n => n.dPolet.HasValue && n.dPolet.Value.Year == year)
                .SelectMany(n => n.NaletLich.Where(l => l.LS != null).Select(l => new { Nalet = n, Ls = l.LS }))
                .GroupBy(x => new { FioLs = x.Ls.cName, MarkaVs = x.Nalet.VS != null && x.Nalet.VS.Marka != null ? x.Nalet.VS.Marka.Marka1 : "" })
                .Select(g =>
                {
                    var time = new decimal[12];
                    foreach (var item in g)
                        time[item.Nalet.dPolet.Value.Month - 1] += item.Nalet.NaletWork.Sum(w => w.nTime) / 60m;
                    return new DataFillingOfFlightBooksReport { FioLs = g.Key.FioLs, MarkaVs = g.Key.MarkaVs, TimeArray = time };
                })
                .OrderBy(x => x.FioLs).ThenBy(x => x.MarkaVs)
                .ToList();

            var report = new StiReport { ReportName = "Заполнение полетных книжек" };
            report.Dictionary.Variables["Year"].ValueObject = year;
            report.RegBusinessObject("FlightBooks", rows.Select(x => new
            {
                x.FioLs, x.MarkaVs,
                Jan = x.TimeArray[0], Feb = x.TimeArray[1], Mar = x.TimeArray[2], Apr = x.TimeArray[3], May = x.TimeArray[4], Jun = x.TimeArray[5],
                Jul = x.TimeArray[6], Aug = x.TimeArray[7], Sep = x.TimeArray[8], Oct = x.TimeArray[9], Nov = x.TimeArray[10], Dec = x.TimeArray[11],
                Total = x.TimeArray.Sum()
            }).ToList());
            report.Compile();
            report.Render(false);

            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            Directory.CreateDirectory(directory);
            // The Guid suffix keeps two runs for the same year from writing to the same file.
            string fileName = Path.Combine(directory, "Заполнение полетных книжек " + year + " " + Guid.NewGuid().ToString("N") + ".pdf");
            report.ExportDocument(StiExportFormat.Pdf, fileName);

            // FileName keeps the Guid suffix.
            Report.FileName = Path.GetFileNameWithoutExtension(fileName);
            Report.FileExtension = ".pdf";
            Report.Body = File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Налеты года из базы с летным составом, воздушными судами и работами
        /// </summary>
        private static List<Nalet> LoadNalets(int year)
        {
            // The range runs from January 1 of the year up to, but not including, January 1 of the
            // next year.
            DateTime begin = new DateTime(year, 1, 1);
            DateTime end = begin.AddYears(1);
            using (var context = new YasenOldEntities())
            {
                // The Includes load crew, marka and work data before the context is disposed,
                // because GenerateReport reads them afterwards.
                return context.Nalet
                    .Include("NaletLich.LS").Include("VS.Marka").Include("NaletWork")
                    .Where(n => n.dPolet >= begin && n.dPolet < end)
                    .ToList();
            }
        }
    }
}
