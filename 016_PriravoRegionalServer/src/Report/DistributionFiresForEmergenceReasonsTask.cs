/*
 * Builds an XLSX report that counts fires by emergence reason over a date range. GenerateReport
 * writes header cells with the territory name, the period, and the counts of territories and fire
 * depots. It then selects fires in the period, optionally limited to one region, joins them to
 * reasons and groups the result by reason name. The counts go to WriteTable1, and the row value it
 * returns, minus one, goes with the exclusive end date to WriteTable2 before the workbook is
 * saved.
 */
using System;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Распределение пожаров по причинам возникновения
    /// </summary>
    class DistributionFiresForEmergenceReasonsTask : MessageDrivenBaseReport
    {
        public DistributionFiresForEmergenceReasonsTask()
        {
        }

        public override void GenerateReport()
        {
            var rb = new ReportXlsxBuilder("ReportDistributionFiresForEmergenceReasonsTask");
            rb.SetPageName("Лист 1");
            rb.SetCellValue(0, 0, "Распределение пожаров по причинам возникновения");
            rb.SetCellValue(2, 0, "Всего регионов:УДПРВО 77 шт.");
            var terIdParam = (Guid)this.Reporter.TerritoryId;
            // This writes to the same cell as the fixed text above, so the territory name replaces
            // it.
            rb.SetCellValue(2, 0, ((TerritorialEntities)this.Db).Territory.Find(terIdParam).Name);

            var reportDateBegin = Convert.ToDateTime(this["Param_DateBegin"]);
            // The end is made exclusive: an end at 14:00 on some day becomes midnight of the next
            // day, so fires from that whole day pass the less-than test below.
            var reportDateEnd = Convert.ToDateTime(this["Param_DateEnd"]).Date.AddDays(1);
            rb.SetCellValue(0, 6, "Составлен за период с");
            rb.SetCellValue(1, 6, reportDateBegin.ToString(CultureInfo.InvariantCulture));
            rb.SetCellValue(2, 6, "по");
            rb.SetCellValue(3, 6, reportDateEnd.AddDays(-1).ToString(CultureInfo.InvariantCulture));
            rb.SetCellValue(4, 0, $"Количество населенных пунктов: {((TerritorialEntities)this.Db).Territory.Count()} шт.");
            rb.SetCellValue(5, 0, $"Количество пожарных депо: {((TerritorialEntities)this.Db).FireDepo.Count()} шт.");

            rb.SetCellValue(6, 0, "Причины возникновения");
            rb.SetCellValue(8, 0, 0);
            rb.SetCellValue(7, 1, "Всего репондентов");
            rb.SetCellValue(8, 1, "Количество");

            // Выборка для таблицы 1
            var fires = ((TerritorialEntities)this.Db).Fires.AsNoTracking()
                .Where(f => f.rDate >= reportDateBegin && f.rDate < reportDateEnd);
            // For territory type 1, only fires whose territory code starts with the reporter's
            // two-character code are kept.
            if (this.Reporter.TerritoryType == 1)
                fires = fires.Where(x => x.Territory.FullCode.Substring(0, 2) == this.Reporter.TerritoryCode);

            var reason = ((TerritorialEntities)this.Db).EmergenceReason.AsNoTracking();

            // The inner join drops fires that have no matching reason row.
            var table1 = (from f in fires
                from r in reason
                where f.EmergenceReasonId == r.EmergenceReasonId
                select new TempEntity<string, string>
                {
                    Key = f.EmergenceReasonId != null ? r.Name : null,
                    Key1 = null
                })
                .GroupBy(x => x.Key)
                .Select(x => new TempEntity<string, int>
                {
                    Key = x.Key,
                    Value = x.Count()
                })
                .Select(x => new TempEntity<string, string>
                {
                    Key = x.Key,
                    Key1 = x.Value.ToString()
                });

            var middleRowIndex = $"{rb.WriteTable1(table1, 6)}";
            // A returned 12 becomes "11" for WriteTable2.
            middleRowIndex = (Convert.ToInt32(middleRowIndex) - 1).ToString();

            rb.WriteTable2(this.Db, reportDateEnd, middleRowIndex);

            // Column widths are set after all writes, just before saving.
            rb.SetWidth(0, 65);
            rb.SetWidth(1, 25);
            rb.Save();
        }
    }
}
