/*
 * Builds an operational summary of forest fires as of a given moment and exports it through each
 * matching report template. Fires are filtered by detection time and grouped by address, territory
 * and management. Their still-burning area is summed into a "TVP" table, which may be enriched
 * with forestry data. Each template found under the product folders is processed once, its
 * matching data sources are bound to that table, and it is exported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using Torsalin.Server.ItkOs.Bridge;
using Torsalin.Server.Management;
using Torsalin.Server.Services.Reporting;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Оперативные сводки
    /// </summary>
    [Guid("617E718A-F045-482D-A03F-DD85275757B8")]
    public class OperativeNoteForestFiresMoscowReportTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// The override has an empty body, so calling it produces no report output.
        /// </summary>
        public override void GenerateReport()
        {
        }

        /// <summary>
        /// A non-empty terId takes precedence: the territory's Nash and TheTip replace the th and
        /// prinad that were passed in.
        /// </summary>
        private void Report_OperSvod(DateTime dDate, decimal prinad, int th, Guid terId)
        {
            if (terId != Guid.Empty)
            {
                var ter = PriravoHelper.GetTerritory(terId);
                th = ter.Nash;
                prinad = ter.TheTip;
            }

            DataSet ds = new DataSet();
            var fires = GetForestFires(prinad, th == 0);
            // Times are cut to whole seconds before comparing, so a fire detected at 10:00:00.700
            // still counts when dDate is 10:00:00. Square adds only fires still open at dDate,
            // either unclosed or closed later, and counts a null area as 0. For example, open
            // fires of 2.5 and of null area plus one closed earlier give 2.5.
            var fireGroup = fires.Where(x => x.DateDetect.AddTicks(-(x.DateDetect.Ticks % TimeSpan.TicksPerSecond)) <= new TimeLocal(dDate))
                                             .GroupBy(x => new { Name = x.Address, Id = x.TheTer, x.Management })
                                             .Select(lh => new
                                             {
                                                 PlaceName = lh.Key.Name,
                                                 Id = lh.Key.Id,
                                                 LforestId = lh.Key.Management,
                                                 FireStreet = 0,
                                                 Square = lh.Sum(fire => (fire.CloseDate == null || ((TimeLocal)fire.CloseDate).AddTicks(-(((TimeLocal)fire.CloseDate).Ticks % TimeSpan.TicksPerSecond)) > new TimeLocal(dDate)) ? fire.Area ?? 0 : 0)
                                             })
                                             .ToArray();
            var dtTVP = DsHelper.Fill(ds, fireGroup, "TVP");
            // The query receives the task's instances as Guids, and forestry rows are filled only
            // when it returns a value.
            var tvp = ReportHelper.DBReportEngine.SqlDbManager.GetScalar<Guid?>("Territory_SelP", GetInstances().Cast<Guid>().ToArray());
            if (tvp != null)
            {
                FillLforests(dtTVP, tvp.Value);
            }
            var ReportProcessed = new List<string>();
            // Templates are tracked by file path, ignoring case, so one reached through several
            // masks is exported once.
            foreach (string mask in constDBReportProduct)
            {
                foreach (StiReport stiReport in Report.FindReportInFolder("ProductionReports\\" + mask + "\\OperSvod", ".mrt"))
                {
                    if (!ReportProcessed.Exists(x => x.Equals(stiReport.ReportFile, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        ReportProcessed.Add(stiReport.ReportFile);
                        bool More = false;
                        // The sources are copied to a list because the loop adds new sources to
                        // the same dictionary. The first source whose name matches a DataSet table
                        // is only registered. Each later match also gets a new StiDataTable with
                        // that table's columns and the original's filter, alias, timeout and
                        // dictionary settings.
                        foreach (StiDataTable tab in stiReport.Dictionary.DataSources.OfType<StiDataTable>().ToList())
                        {
                            if (ds.Tables.Contains(tab.Name))
                            {
                                if (More)
                                {
                                    StiDataTable val = default;
                                    DataTable asdasdasdas = new DataTable();
                                    asdasdasdas = ds.Tables[tab.Name];

                                    val = new StiDataTable();
                                    val.Columns.AddRange(asdasdasdas.Columns.Cast<System.Data.DataColumn>().Select(cName => new StiDataColumn(cName.ColumnName, cName.DataType)).Cast<StiDataColumnBase>().ToArray<StiDataColumnBase>());
                                    val.Name = tab.Name;
                                    foreach (var tt in tab.FilterData)
                                    {
                                        val.FilterData.Add(tt);
                                    }
                                    val.FilterMode = tab.FilterMode;
                                    val.FilterEngine = tab.FilterEngine;
                                    val.FilterExpression = tab.FilterExpression;
                                    val.Alias = tab.Alias;
                                    val.CommandTimeout = tab.CommandTimeout;
                                    val.Dictionary = tab.Dictionary;
                                    val.ReconnectOnEachRow = tab.ReconnectOnEachRow;
                                    stiReport.Dictionary.DataSources.Add(val);
                                }
                                // Whatever name matched, the data registered under it is dtTVP.
                                stiReport.RegData(tab.Name, dtTVP);
                                More = true;
                            }
                        }
                        // Each template is exported on its own to the log file named in the
                        // download parameters.
                        ReportHelper.ReportExport(stiReport, GetDownloadParameters().LogFileName, false, false);
                    }
                }
            }
        }
        #region constructor
        public OperativeNoteForestFiresMoscowReportTask()
        {
        }
        #endregion
    }
}
