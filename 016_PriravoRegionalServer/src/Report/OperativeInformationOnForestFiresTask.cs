/*
 * Builds a daily report of forest fires for one territory. It reads the territory id and the start
 * date, takes the end of the window from the database server clock, and loads the fires linked to
 * that territory through the forestry tables. For each loaded fire it writes one row of totals
 * into the report and then compiles and renders it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Server.Services.Reporting;
using Data.Galretia.Model.Old;
using Stimulsoft.Report;
using System.Data;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    ///Розділ 18. Оперативна інформація про лісові пожежі за добу
    /// </summary>
    class OperativeInformationOnForestFiresTask : MessageDrivenBaseReport
    {
        public OperativeInformationOnForestFiresTask()
        {

        }

        public override void GenerateReport()
        {
            List<Fires> fires = new List<Fires>();

            var report = StiReport.CreateNewReport();
            var terIdParam = GetParam("terid", "1cdab09e-a1b0-40ac-b3ae-32ad84f8f1fc", "ТЕР", "ter", "Region");


            Guid terId = Guid.Parse(terIdParam.value);

            System.DateTime dateFrom = this.DateFrom;

            using (DBModel db = new DBModel(ormConnString))
            {
                // The window ends at the database server's current time rather than the
                // application host's, so both query bounds are judged by the same clock.
                DateTime reportDate = (from w in db.Database.SqlQuery<DateTime>("select getdate()")
                                       select w).FirstOrDefault();


                // Fires reach the territory through two joins: fire to leshoz, leshoz to
                // lisnichoz, and lisnichoz to territory. Only fires whose start falls between
                // dateFrom and reportDate inclusive are kept, ordered by place.
                fires = (from w in db.Fires
                         join f in db.Leshozs on w.leshozid equals f.id
                         join l in db.Lisnichoz on f.lisnichozid equals l.id
                         join p in db.Ter on l.terid equals p.id
                         where p.id == terId
                         join t in db.Obj on p.objid equals t.id
                         where w.startdate >= dateFrom
                         where w.startdate <= reportDate
                         orderby w.place
                         select w).ToList();

                int rowNumberInExcel;

                int rowAddToExcel = 7;

                foreach (var item in fires)
                {

                    // Report rows start at offset 7, and one is subtracted in the call below. For
                    // example, the fire at index 0 is written to row 6.
                    rowNumberInExcel = fires.IndexOf(item) + rowAddToExcel;

                    // The whole list is passed on each pass, so every row receives totals over all
                    // loaded fires.
                    AddReportRow(report, rowNumberInExcel - 1, fires, reportDate);



                    report.Compile();
                    report.Render(false);


                }
            }
        }
        /// <summary>
        /// Pads any value up to 9 with a leading "0", so 5 becomes "05" and 12 stays "12".
        /// </summary>
        private string Add0(int number)
        {
            if (number <= 9)
            {
                return "0" + number;
            }
            return number.ToString();
        }
        private static void AddReportRow(dynamic ew, int rowNumber, List<Fires> fires, DateTime reportDate)
        {
            ew.SetCellValue(rowNumber, 0, fires.Count);
            ew.SetCellValue(rowNumber, 1, reportDate);

            ew.SetCellValue(rowNumber, 3, fires.Where(w => reportDate >= w.startdate).Count());
            // Counts fires that started from 1 January up to, but not including, 1 July of their
            // own start year.
            ew.SetCellValue(rowNumber, 4, fires.Where(w => reportDate >= w.startdate && w.startdate.Value >= new DateTime(w.startdate.Value.Year, 01, 01) && w.startdate.Value < new DateTime(w.startdate.Value.Year, 07, 01)).Count());
            ew.SetCellValue(rowNumber, 5, fires.Where(w => reportDate >= w.startdate && w.startdate.Value >= new DateTime(w.startdate.Value.Year, 07, 1) && w.startdate.Value < new DateTime(w.startdate.Value.Year + 1, 01, 01)).Count());
            // The ?? 0 turns an empty or all-null sum into 0.
            ew.SetCellValue(rowNumber, 6, fires.Where(w => reportDate >= w.startdate).Sum(s => (decimal?)s.area) ?? 0);
            ew.SetCellValue(rowNumber, 10, fires.Where(w => reportDate >= w.startdate).Sum(s => (decimal?)s.fireplace) ?? 0);
            ew.SetCellValue(rowNumber, 22, fires.Where(w => reportDate >= w.startdate).Sum(s => (decimal?)s.peopleworkcount) ?? 0);
            ew.SetCellValue(rowNumber, 23, fires.Where(w => reportDate >= w.startdate).Sum(s => (decimal?)s.technicworkcount) ?? 0);

            // These three sums have no ?? 0, so an empty list writes null.
            ew.SetCellValue(rowNumber, 27, fires.Where(w => reportDate >= w.startdate).Sum(s => (decimal?)s.forestservicesize));
            ew.SetCellValue(rowNumber, 28, fires.Where(w => reportDate >= w.startdate).Sum(s => (decimal?)s.miscservicesize));
            ew.SetCellValue(rowNumber, 29, fires.Where(w => reportDate >= w.startdate).Sum(s => (decimal?)s.professionalescape / 1000));
            // Because && binds tighter than ||, this counts fires started by reportDate that have
            // any of the three damage values above zero.
            ew.SetCellValue(rowNumber, 30, fires.Count(w => reportDate >= w.startdate && w.fouldamage > 0 || reportDate >= w.startdate && w.stoorywarddamage > 0 || reportDate >= w.startdate && w.underwooddamage > 0));
            // A null in either damage field makes that fire's term null, and Sum skips it before
            // the total is scaled by 1000.
            ew.SetCellValue(rowNumber, 31, fires.Where(w => reportDate >= w.startdate).Sum(s => (decimal?)s.forestwarddamage + s.lifestockwarddamage) * 1000);
        }
    }
}
