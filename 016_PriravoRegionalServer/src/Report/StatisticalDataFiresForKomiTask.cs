/*
 * Fills an Excel report template with counts of fire dynamics records for a date range, grouped by
 * territory and prinad. SetTemplateMarks queries the fires context, then writes one row per group,
 * starting at rowNumberIns and formatted like the row above it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using Torsalin.Server;
using Torsalin.Common.Reporting;
using if_Platform = Torsalin.Server.Services.Platform;
using Torsalin.Server.Services.Reporting;
using S = Data.Galretia.Model.Old;
using U = Data.Common.Model;
using G = Data.Gis.Model;
using F = Data.FormLo.Model;


namespace Priravo.Regional.Server.Report
{
    class StatisticalDataFiresForKomiTask : MessageDrivenBaseReport
    {
        public override void GenerateReport()
        {

        }
        public String SetTemplateMarks
    (
        List<S.Prinad> prinadDistinctName,
        IExcelWriter templateReport,
        DateTime beginDateRange,
        DateTime endDateRange,
        string terName,
        int itogForReport2Count,
        int firesAndDinamikaCount,
        int rowNumberIns,
        int copyColCount
    )
        {

            // Turns each fire into one pair per dinamika record and keeps records whose DateObr
            // lies in the range, both ends included. It counts records per prinad, territory name,
            // prinad name and device name, and a missing device name becomes an empty string.
            // Sorting by prinad Number, then by count, runs in memory after ToList.
            var firesAndDinamika = _context.Fires.Include(f => f.Dinamika)
                                .SelectMany(f => f.Dinamika.Select(x => new { f, Dinamika = x }))
                                .Where(x => (x.Dinamika.DateObr >= beginDateRange && x.Dinamika.DateObr <= endDateRange))
                                .GroupBy(x => new { Prinad = x.Dinamika.Prinad, Name = x.f.Ter.Name, PrinadName = x.Dinamika.Prinad.Name, Dev = x.Dinamika.Device.Name })
                                .Select(x => new
                                {
                                    Prinad = x.Key.Prinad,
                                    terName = x.Key.Name,
                                    PrinadName = x.Key.PrinadName,
                                    DeviceName = x.Key.Dev == null ? "" : x.Key.Dev,
                                    DinamikaCount = x.Count()
                                })
                                .ToList().OrderBy(x => x.Prinad.Number)
                                .ThenBy(x => x.DinamikaCount);

            // tableInRow is the next row to fill, and the row just above rowNumberIns serves as
            // the template.
            var tableInRow = rowNumberIns;
            foreach (var group in firesAndDinamika)
            {
                // Each group first copies the template row into its own row, then gets values in
                // columns 1, 2 and 4. For example, with rowNumberIns 10 and three groups, row 9 is
                // copied to rows 10, 11 and 12.
                templateReport.CopyRowAndPaste(rowNumberIns - 1, tableInRow, copyColCount, true);
                templateReport.SetValue(1, tableInRow, group.terName);
                templateReport.SetValue(2, tableInRow, group.PrinadName);
                templateReport.SetValue(4, tableInRow, group.DinamikaCount);
                tableInRow++;
            }

            return null;

        }





    }
}
