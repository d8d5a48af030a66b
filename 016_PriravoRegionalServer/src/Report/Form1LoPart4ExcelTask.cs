/*
 * Builds section 4 of form 1-LO as an Excel sheet, with one row per fire-fighting formation code.
 * The "working" column totals people and equipment from the latest dynamics record, up to the end
 * of the report day, of each fire whose latest record does not have kod 7. The "ready" column
 * totals people and equipment from the latest availability record of each territory up to that
 * moment. Data comes from the "Fires" and "AvailabilityResources" parameters when "Fires" is
 * present, and from the database otherwise. The saved workbook is read back into the Report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data.FormLo.Model.Models;
using Data.Galretia.Model.Old;
using Torsalin.Common.Reporting;
using DateTime = System.DateTime;

namespace Priravo.Regional.Server.Report
{
    internal class Form1LoPart4ExcelTask : Torsalin.Server.Services.Reporting.MessageDrivenBaseReport
    {


        #region constructor

        public Form1LoPart4ExcelTask()
            : base()
        {

        }

        #endregion

        #region public methods

        /// <summary>
        /// Раздел 4 формы 1-ЛО на дату ReportDate в Excel: строка на подразделение пожаротушения (по коду) с силами,
        /// работающими на пожарах (люди и техника последней до конца суток записи динамики каждого неликвидированного
        /// пожара), и силами, готовыми к работе (последние до конца суток данные о наличии сил и средств). Пожары и
        /// наличие берутся из параметров "Fires" и "AvailabilityResources", иначе из базы.
        /// </summary>
        public override void GenerateReport()
        {
            // dayEnd is midnight after the report date; every cutoff below is strictly before it.
            DateTime reportDate = GetValueCheck<DateTime>("ReportDate").Date;
            DateTime dayEnd = reportDate.AddDays(1);

            List<Fires> fires;
            List<AvailabilityResources> availability;
            // Both lists are read from parameters only when "Fires" is present;
            // "AvailabilityResources" is then requested as well.
            if (Values.ContainsKey("Fires"))
            {
                fires = GetValueCheckType<IEnumerable<Fires>>("Fires").ToList();
                availability = GetValueCheckType<IEnumerable<AvailabilityResources>>("AvailabilityResources").ToList();
            }
            else
            {
                using (var context = new YasenOldEntities())
                {
                    // This pre-filter keeps fires reported before dayEnd that have any record
                    // before dayEnd without kod 7. The final kod check happens later, on the
                    // latest record only.
                    fires = context.Fires
                        .Include("Dinamika.PeopleWork.FireFightingFormation").Include("Dinamika.TechnicWork.FireFightingFormation")
                        .Where(f => f.tSoob < dayEnd && f.Dinamika.Any(d => d.tDateTime < dayEnd && d.kod != 7m))
                        .ToList();
                    availability = context.AvailabilityResources
                        .Include("AvailabilityPeople.FireFightingFormation").Include("AvailabilityTechnic.FireFightingFormation")
                        .Where(a => a.Date < dayEnd)
                        .ToList();
                }
            }

            // Each fire contributes only its latest record before dayEnd. A fire with no such
            // record, or whose latest record has kod 7, is dropped even if earlier records had
            // other codes.
            var lastStates = fires
                .Where(f => f.tSoob < dayEnd)
                .Select(f => f.Dinamika.Where(d => d.tDateTime < dayEnd).OrderByDescending(d => d.tDateTime).FirstOrDefault())
                .Where(d => d != null && d.kod != 7m)
                .ToList();
            // Working people are summed per formation code across all kept fires, with a null
            // count taken as 0. For example, formation 12 with 5 people on one fire and 3 on
            // another totals 8.
            var people = lastStates.SelectMany(d => d.PeopleWork).Where(p => p.FireFightingFormation != null)
                .GroupBy(p => p.FireFightingFormation.Code).ToDictionary(g => g.Key, g => g.Sum(p => (int?)p.Working ?? 0));
            var technic = lastStates.SelectMany(d => d.TechnicWork).Where(t => t.FireFightingFormation != null)
                .GroupBy(t => t.FireFightingFormation.Code).ToDictionary(g => g.Key, g => g.Sum(t => (int?)t.Amount ?? 0));

            // Наличие сил и средств: последние данные каждой территории до конца суток отчета
            var lastAvailability = availability.Where(a => a.Date < dayEnd)
                .GroupBy(a => a.TerId).Select(g => g.OrderByDescending(a => a.Date).First()).ToList();
            // Only the newest availability record per territory counts. If two records share the
            // newest date, the first in input order wins, because OrderByDescending is stable.
            var readyPeople = lastAvailability.SelectMany(a => a.AvailabilityPeople).Where(p => p.FireFightingFormation != null)
                .GroupBy(p => p.FireFightingFormation.Code).ToDictionary(g => g.Key, g => g.Sum(p => (int)p.Count));
            var readyTechnic = lastAvailability.SelectMany(a => a.AvailabilityTechnic).Where(t => t.FireFightingFormation != null)
                .GroupBy(t => t.FireFightingFormation.Code).ToDictionary(g => g.Key, g => g.Sum(t => t.Count));

            // Returns 0 for a code missing from a dictionary, so a formation with only working or
            // only ready forces still gets both columns filled.
            Func<Dictionary<int, int>, int, int> get = (d, code) => d.ContainsKey(code) ? d[code] : 0;
            // The row set is the union of codes from all four totals, sorted numerically. A row
            // might read "людей 8, техники 0" in the working column.
            var rows = people.Keys.Union(technic.Keys).Union(readyPeople.Keys).Union(readyTechnic.Keys).Distinct().OrderBy(c => c)
                .Select(code => new ColumnForm1LoPart4Report
                {
                    FormationCode = code,
                    ColumnWork = "людей " + get(people, code) + ", техники " + get(technic, code),
                    ColumnAvailability = "людей " + get(readyPeople, code) + ", техники " + get(readyTechnic, code),
                })
                .ToList();

            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            Directory.CreateDirectory(directory);
            string fileName = Path.Combine(directory, "Форма 1-ЛО раздел 4 " + reportDate.ToString("yyyyMMdd") + ".xlsx");

            // After saving, the writer's FileName, not the requested name, is used to read the
            // file back.
            using (IExcelWriter ew = ExcelManager.CreateNew(fileName, OverwriteMode.Suffix))
            {
                ew.SetCellValue("A", 1, "Форма 1-ЛО, раздел 4, на " + reportDate.ToString("dd.MM.yyyy"));
                ew.SetCellValue("A", 3, "Код подразделения");
                ew.SetCellValue("B", 3, "Работают");
                ew.SetCellValue("C", 3, "Готовы к работе");
                // Row 1 holds the title and row 3 the headers; data starts at row 4.
                int row = 4;
                foreach (var item in rows)
                {
                    ew.SetCellValue("A", row, item.FormationCode);
                    ew.SetCellValue("B", row, item.ColumnWork);
                    ew.SetCellValue("C", row, item.ColumnAvailability);
                    row++;
                }
                ew.Save();
                fileName = ew.FileName;
            }

            Report.FileName = Path.GetFileNameWithoutExtension(fileName);
            Report.FileExtension = Path.GetExtension(fileName);
            Report.Body = File.ReadAllBytes(fileName);
        }

        #endregion

        #region internal class columns

        /// <summary>
        /// One sheet row: the formation code and two preformatted text cells, built in
        /// GenerateReport and written as columns A, B and C.
        /// </summary>
        public class ColumnForm1LoPart4Report
        {
            public int FormationCode { get; set; }

            public string ColumnWork { get; set; }

            public string ColumnAvailability { get; set; }
        }
        #endregion
    }
}
