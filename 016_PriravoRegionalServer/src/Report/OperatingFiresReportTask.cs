/*
 * Builds a fire liquidation report from a Stimulsoft template for the period held in
 * StatisticsForFiresF. Fires on the liquidation page are queried and joined with FormLo records,
 * then grouped by territory, creation date and status. Three time spans are averaged per group and
 * written into the dialog's data table, next to optimal values taken from Prognoz_Inc rows. The
 * report is then prepared and saved only when a formatter is set.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Priravo.Calculation;
using Priravo.Common;
using Priravo.Common.ViewModel;
using Data.Common.Model;
using Data.FormLo.Model;
using Data.Galretia.Model.Old;
using Data.GalnoLin.Model.Old;
using Torsalin.Server.Services.Reporting;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Chart;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Dictionary;

namespace Priravo.Regional.Server.Report
{
    internal class OperatingFiresReportTask : MessageDrivenBaseReport
    {

        /// <summary>
        /// Fills the table and renders the report; both statistics objects must be set or nothing
        /// runs.
        /// </summary>
        public override void GenerateReport()
        {

            // Both null checks return before base.GenerateReport, so a missing object leaves the
            // report untouched.
            if (StatisticsForFires == null)
            {
                return;
            }

            if (StatisticsForFiresF == null)
            {
                return;
            }
            // The territory equals the constant tested below, so the table-filling branch runs.
            Guid terIdParam = Common.Constants.RusTerId;

            base.GenerateReport();

            // The stored template string is turned into bytes and loaded through a memory stream,
            // so the fixed layout comes from the template and only the data table changes.
            StatisticsForFires.StimulsoftReport.Load(new MemoryStream(StimulsoftSupport.GetBinaryFromString(StimulsoftSupport.GetReportTemplate(Constants.OperatingFiresReportTaskTemplate))));

            DateTime periodBegin = StatisticsForFiresF.period_begin;
            DateTime periodEnd = StatisticsForFiresF.period_end;

            // The query gets date and time-of-day parts separately, and the Where then keeps only
            // liquidation-page fires not in the second status with data_obr inside the inclusive
            // period.
            var fires = QueryGetter
                .GoToBdGetAll<Fires>(Queries.FireSelectForSecondTable, new
                {
                    id_page = Common.Constants.Yasen.IdPageLiquidation,
                    periodBegin = periodBegin.Date,
                    periodEnd = periodEnd.Date,
                    timeEnd = periodEnd.TimeOfDay,
                    timeBegin = periodBegin.TimeOfDay
                }).Where(w => w.id_page == Common.Constants.Yasen.IdPageLiquidation &&
                    w.id_status != Common.Constants.Yasen.IdSecondStatus &&
                    w.data_obr.Value >= periodBegin && w.data_obr.Value <= periodEnd);

            // Forecast rows are loaded once and searched again for each output row.
            var prData = QueryGetter.GoToBdGetAll<Prognoz_Inc>(Queries.Prognoz_IncSelectAll);

            // Clearing first stops repeated generation from stacking old rows.
            StatisticsForFires.tableToDilogAverageFires.Table.Rows.Clear();
            if (terIdParam == Common.Constants.RusTerId)
            {
                // A fire is kept only if a FormLo record's v12 equals its id_fire, and matching
                // twice counts it twice. The group key holds the full date_create, time included,
                // so equal days with different times form separate groups. Example: two matches
                // with creation spans of 30 and 50 minutes give t_creat 40 and count_all "2".
                var fireGroupsRegion = fires.Join(QueryGetter.GoToBdGetAll<FormLo>(Queries.Form303BySetId,
                        new { ids = fires.Select(f => f.id_fire) }), f => f.id_fire, din => din.v12,
                                            (f, m) => new
                                            {
                                                ter = f.StatusF.Territory.t_name,
                                                date_create = f.data_create,
                                                stat = f.id_status,
                                                stat_name = f.StatusF.status_name,
                                                time_period_down = FormLoCalculation.KRPeriodForLiquidation(f, m),
                                                time_period_on = FormLoCalculation.KRPeriodForLiquidation2(f, m),
                                                time_creat = FormLoCalculation.KRPeriodCreateToSignalForSecondTable(f, m),
                                                count_all = f.id_fire
                                            }).ToList().GroupBy(g => new
                                            {
                                                ter = g.ter,
                                                date_create = g.date_create,
                                                stat_name = g.stat_name
                                            }).Select(row => new
                                            {
                                                ter = row.Key.ter,
                                                date_create = row.Key.date_create,
                                                stat_name = row.Key.stat_name,
                                                t_real_back_down = row.Average(x => x.time_period_down),
                                                t_real_back_on = row.Average(x => x.time_period_on),
                                                t_creat = row.Average(x => x.time_creat),
                                                count_all = Convert.ToString(row.Count())
                                            }).Where(w => (w.date_create >= periodBegin && w.date_create <= periodEnd)).ToList();

                if (fireGroupsRegion.Count > 0)
                {
                    foreach (var row in fireGroupsRegion)
                    {
                        // Averages are cut to whole minutes by the int casts. Optimal values use
                        // the first type-6 forecast row whose sost1 matches at or below
                        // added_time, or whose sost2 matches above it. The loading check adds 1440
                        // minutes: with added_time 60, an average of 1550 exceeds 1500 and needs
                        // sost2. With no match the cell stays null.
                        StatisticsForFires.tableToDilogAverageFires.Table.Rows.Add(
                            row.ter, //Муниципальное образование
                            row.stat_name, //Статус
                            row.date_create.Date, //Дата
                            Functions.ConvertMinutesToSmallTime((int)row.t_creat), //Время создания
                            prData.Where(x => x.t_create == 6).FirstOrDefault(x => (x.sost1 == row.stat_name && (int)row.t_creat <= x.added_time) || (x.sost2 == row.stat_name && (int)row.t_creat > x.added_time))?.ConvertMinutesToSmallTimeStyle(), //Продолжительность оптимальная
                            Functions.ConvertMinutesToSmallTime((decimal)row.t_real_back_on), // Загрузка мобильных сил
                            prData.Where(x => x.t_create == 6).FirstOrDefault(x => (x.sost1 == row.stat_name && (int)row.t_real_back_on <= x.added_time + 1440) || (x.sost2 == row.stat_name && (int)row.t_real_back_on > x.added_time + 1440))?.ConvertMinutesToSmallTimeStyle(), //Оптимальная загрузка
                            row.count_all, //Количество
                            null,
                            null);
                    }
                }
            }

            // Prepare renders the template with the filled table.
            StatisticsForFires.Prepare();

            // An empty Formatter skips saving, leaving only the prepared report.
            if (Formatter.Length > 0)
            {
                Save();
            }
        }



    }
}
