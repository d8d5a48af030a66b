/*
 * Builds a flight-time and cost control report from the inherited Year and Month values. It
 * selects active contracts for the year that have aircraft cost-by-type entries. For each entry it
 * sums planned and actual minutes from flight records whose Still flag is false, dated from the
 * report month up to one year after Year. Minutes become money through the entry's rate. Rows are
 * then merged into one per work type and aircraft name and passed to ExportToReport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mime;
using System.Runtime.InteropServices;
using Torsalin.Server.Services.Reporting;
using Data.Galretia.Model.Old;

namespace Priravo.Regional.Server.Report
{
    [Guid("C7DC7734-39E8-4E37-A322-9DFF1EA07BA0")]
    public class FlightTimeAndCostControlReportTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Сгенерировать отчет.
        /// </summary>
        public override void GenerateReport()
        {
            // Month is 1-based, so Month 1 leaves Year unchanged; with Year at 1 January and Month
            // 3 the window starts on 1 March.
            var reportDate = Year.Value.AddMonths((Month.Value - 1));
            // Exclusive upper bound, one year after Year rather than after reportDate, so the
            // window shrinks as Month grows.
            var nextYear = Year.Value.AddYears(1);
            // A contract matches when its DogovorYear text contains the year number as text, so a
            // value naming several years also matches; contracts without cost-by-type entries are
            // dropped here.
            var dogovorList = CommonDataContext.Dogovor.Include(z=>z.VSCostByType).Include(z=>z.VSCostByType.Select(x=>x.VS)).Where(z => z.DogovorYear.Contains(this.Year.Value.Year.ToString()) && z.IsActive && z.VSCostByType.Count > 0);
            var selectedDogovorList = dogovorList.Select(x => new {Dogovor = x, VSCostByType = x.VSCostByType, ContractorName = x.Contractor.Name,  Number = x.PlusKn, Vs = x.VS, ExecutionDate = x.ExecuteDate});
            var results = new List<ResultRecord>();
            foreach (var item in selectedDogovorList)
            {
                foreach (var t in item.VSCostByType)
                {
                    var vs = t.VS;
                    // Only NaletWork rows that point back to this entry's Id are counted, taken
                    // from records dated inside the window.
                    var planValue = t.Nalet.Where(z => z.DateWork >= reportDate && z.DateWork < nextYear && z.Still ==false )
                                                .SelectMany(z => z.NaletWork.Where(y => y.VSCostByType_ID == t.Id))
                                                .Select(z=>z.TimePlanMinutes)
                                                .Sum();
                    // Actual cost: each row's TimeFact is divided by 60, multiplied by the entry's
                    // rate, then summed.
                    var factValue = t.Nalet.Where(z => z.DateWork >= reportDate && z.DateWork < nextYear && z.Still == false )
                                                .SelectMany(z => z.NaletWork.Where(y => y.VSCostByType_ID == t.Id))
                                                .Sum(z => z.TimeFact / (decimal)60 * t.TimeRateVS);
                    // Despite the name, this is the total of actual minutes; it fills SumTimeFact,
                    // and the remaining time is derived from it below.
                    var restValue = t.Nalet.Where(z => z.DateWork >= reportDate && z.DateWork < nextYear && z.Still == false )
                                                .SelectMany(z => z.NaletWork.Where(y => y.VSCostByType_ID == t.Id))
                                                .Select(z =>z.TimeFactMinutes)
                                                .Sum();
                    // Example: 600 planned and 450 actual minutes at rate 1500 give SumPlan 15000,
                    // SumTimeRest 150 and SumRest 3750; the rest goes negative when actual time
                    // exceeds the plan.
                    results.Add(new ResultRecord()
                    {
                        ContractorName = item.ContractorName,
                        ContractNumber = item.Number,
                        VsCostByType = t,
                        VsCostByTypeId = t.Id,
                        DogovorId = item.Dogovor.Id.ToString(),
                        VremWorkType = t.VremWorkType,
                        VsName = vs.Name,
                        SumTimePlanMinutes = planValue,
                        SumPlan = planValue / (decimal)60 * t.TimeRateVS,
                        SumFact = factValue,
                        SumTimeFact = restValue,
                        SumTimeRest = planValue - restValue,
                        SumRest = (planValue - restValue) * t.TimeRateVS / 60,
                        RowNumber1 = 1
                    });

                }
            }

            // Rows from different contracts with the same work type and aircraft name fall into
            // one group; the key joins the two with a comma.
            var resultSum = from r in results.GroupBy(x => x.VremWorkType + ", " + x.VsName)
                select new
                {
                    // Text fields come from the group's first row, while every sum covers the
                    // whole group; ContractorName, DogovorId and RowNumber1 are not copied and
                    // stay at their defaults.
                    R = r.Select(z => new ResultRecord()
                    {
                        ContractNumber = z.ContractNumber,
                        VsName = z.VsName,
                        VsCostByType = z.VsCostByType,
                        VremWorkType = z.VremWorkType,
                        SumPlan = r.Sum(x => x.SumPlan),
                        SumFact = r.Sum(x => x.SumFact),
                        SumRest = r.Sum(x => x.SumRest),
                        SumTimePlanMinutes = r.Sum(x => x.SumTimePlanMinutes),
                        SumTimeFact = r.Sum(x => x.SumTimeFact),
                        SumTimeRest = r.Sum(x => x.SumTimeRest)
                    }).FirstOrDefault()
                };
            // The grouping query is lazy and is evaluated when ExportToReport enumerates it.
            ExportToReport(resultSum.Select(x => x.R));
        }

        /// <summary>
        /// One report row; holds per-entry values first, then the per-group totals.
        /// </summary>
        private class ResultRecord
        {

            public string ContractorName { get; set; }
            /// <summary>
            /// Номер контракта
            /// </summary>
            public string ContractNumber { get; set; }
            /// <summary>
            /// Тип ВС
            /// </summary>
            public VSCostByType VsCostByType { get; set; }
            public Guid VsCostByTypeId { get; set; }
            public string DogovorId { get; set; }
            /// <summary>
            /// Вид работ
            /// </summary>
            public string VremWorkType { get; set; }
            public string VsName { get; set; }
            public int SumTimeFact { get; set; }
            public decimal? SumFact { get; set; }
            public int SumTimePlanMinutes { get; set; }
            public decimal SumPlan { get; set; }
            public int SumTimeRest { get; set; }
            public decimal? SumRest { get; set; }
            public int RowNumber1 { get; set; }
            /// <summary>
            /// Integer division drops the remainder, so 150 minutes shows as 2.
            /// </summary>
            public string SumTimePlan => (SumTimePlanMinutes/60).ToString();

        }
    }
}
