/*
 * Builds a report from the FlightTimeByAircraftOnMonthAndYear.mrt template for the territory and
 * period given in the request. GenerateReport reads the period and TerGuid and loads the rows of
 * clientContext.VSs for that territory that have Closed equal to 0 and fall in the calendar year
 * of the begin date. It turns each row into a ResultRecord1 with hour totals taken from the nalets
 * whose DateIst lies in the period, plus a limit derived from the NaletGoal values of rows with
 * the same DogovorId. It then sorts the records, registers them as DataSource, sets header
 * variables and hands the filled report to SetResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Torsalin.Common;
using Torsalin.Server;
using Torsalin.Server.Services.Reporting;
using Stimulsoft.Report;

namespace Priravo.Regional.Server.Report
{
    [Guid("673455A0-4F82-43B9-A147-898F9530CDD0")]
    public class FlightTimeByAircraftOnMonthTask : MessageDrivenBaseReport
    {
        public override void GenerateReport()
        {
            var clientContext = this.Settings.Get<YasenClientContext>();
            // The template is read as code page 1251, the Windows Cyrillic encoding.
            var reportName = "FlightTimeByAircraftOnMonthAndYear.mrt";

            // Получение отчета и параметров
            var report = GetReport(reportName, Encoding.GetEncoding(1251));

            // Получить данные из запроса
            var beginDate = this.EntryInfo.Get<DateTime>(nameof(this.EntryInfo.QueryFilter.Begin));
            var endDate = this.EntryInfo.Get<DateTime>(nameof(this.EntryInfo.QueryFilter.End));

            var terGuid = this.EntryInfo.Get<Guid>("TerGuid");

            // Извлекаем данные из БД / Получаем список
            var currentYear = beginDate.Year;
            // The upper bound is exclusive, so only rows dated in the begin date's year are
            // fetched. A period of 2023-11-01 to 2024-02-29 loads only the 2023 rows.
            var nextYear = currentYear + 1;
            var dataFromBd = clientContext.VSs
                .Where(x => x.TerId == terGuid && x.Month.Year >= currentYear &&
                            x.Month.Year < nextYear && x.Closed == 0)
                .Select(x => new
                {
                    Year = x.Month.Year,
                    Month = x.Month,
                    VS = x,
                    Dogovor = x.Dogovor,
                    ContractorName = x.Dogovor.Contract.Contractor.FullName,
                    ContractNumber = x.Dogovor.Contract.Number,
                    VSId = x.VSId,
                    DogovorId = x.Dogovor.DogovorId,
                    VremWorkType = x.VremWorkType.Name,
                    MarkaId = x.Dogovor.MarkaId,
                    MarkaName = x.Dogovor.Marka.Name
                }).ToList();
            var contractorRecords = new List<ResultRecord1>();
            foreach (var alo in dataFromBd)
            {
                var monthStart = beginDate.Date;
                var monthEnd = endDate.Date;

                // RowNumber1 is set to 1 on every record, and AoName holds the row's month as
                // "yyyy-MM".
                var contractorRecord = new ResultRecord1
                {
                    RowNumber1 = 1,
                    MarkaId = alo.MarkaId.ToString(),
                    AoName = alo.Month.ToString("yyyy-MM"),
                    ContractorName = alo.ContractorName,
                    ContractNumber = alo.ContractNumber,
                    DogovorId = alo.DogovorId.ToString(),
                    VremWorkType = alo.VremWorkType,
                    MarkaName = alo.MarkaName
                };

                // Hours are whole days times 24 plus the Hours component, so minutes are dropped:
                // 1 day 3 h 40 min gives 27. The key is the "yyyy-MM-dd" date directly followed by
                // AOId. A later nalet with the same date and AOId replaces the earlier value
                // instead of adding to it.
                foreach (var n in alo.VS.GetNalets(nalets => nalets.Where(v => v.DateIst >= monthStart && v.DateIst <= monthEnd)))
                {
                    var naletTime = (n.NaletTime.GetValueOrDefault().Days * 24) +
                                    n.NaletTime.GetValueOrDefault().Hours;
                    if (!contractorRecord.NaletTimeByDateAndAo.ContainsKey(n.DateIst.ToString("yyyy-MM-dd") + n.AOId))
                        contractorRecord.NaletTimeByDateAndAo.Add(n.DateIst.ToString("yyyy-MM-dd") + n.AOId,
                            naletTime.ToString());
                    else
                        contractorRecord.NaletTimeByDateAndAo[n.DateIst.ToString("yyyy-MM-dd") + n.AOId] =
                            naletTime.ToString();
                }

                int totalForAOInMonth = 0;
                // Uses the same filter and formula as the loop above, but sums every nalet, so
                // duplicate keys are counted here.
                foreach (var nalet in alo.VS.GetNalets(nalets =>
                    nalets.Where(v => v.DateIst >= monthStart && v.DateIst <= monthEnd)))
                    totalForAOInMonth += (nalet.NaletTime.GetValueOrDefault().Days*24) +
                                         nalet.NaletTime.GetValueOrDefault().Hours;

                contractorRecord.TotalForAOInMonthValue = totalForAOInMonth;
                // всего за сезон
                var terGuid1 = terGuid;
                var beginDate1 = beginDate;
                var endDate1 = endDate;
                // The lambdas below capture these local copies rather than the loop variables
                // themselves.
                var alo1 = alo;

                // This query is deferred. It only runs when it is enumerated with ToList further
                // down.
                var data = clientContext.VSs.Where(x =>
                        x.TerId == terGuid1 && x.Month >= beginDate1 && x.Month <= endDate1 && x.Closed == 0 &&
                        x.VSId == alo1.VSId)
                    .Select(x => new
                    {
                        Year = x.Month.Year,
                        Month = x.Month,
                        VS = x,
                        DogovorId = x.Dogovor.DogovorId
                    });

                int totalForAOForSeason = 0;
                foreach (var nalet in alo.VS.GetNalets(nalets =>
                    nalets.Where(v => v.DateIst >= beginDate1 && v.DateIst <= endDate1)))
                    totalForAOForSeason += (nalet.NaletTime.GetValueOrDefault().Days*24) +
                                           nalet.NaletTime.GetValueOrDefault().Hours;

                contractorRecord.TotalForAOForSeasonValue = totalForAOForSeason;
                // Each found row triggers its own query against VSs. Its NaletGoal values are
                // added to the same limit.
                var foundDogovors = data.Where(x => x.DogovorId == alo.DogovorId).ToList();
                decimal limit = 0;
                foreach (var dogovor in foundDogovors)
                {
                    var terGuid2 = terGuid1;
                    var beginDate2 = beginDate1;
                    var endDate2 = endDate1;
                    var dogovor1 = dogovor;

                    var abobadata = clientContext.VSs.Where(x =>
                        x.TerId == terGuid2 && x.Month >= beginDate2 && x.Month <= endDate2 && x.Closed == 0 &&
                        x.DogovorId == dogovor1.DogovorId);
                    foreach (var ddd in abobadata)
                    {
                        // Rows without a NaletGoal add nothing. A goal of 300 in a 30-day month
                        // adds 10.
                        if (ddd.NaletGoal.HasValue)
                            limit += (ddd.NaletGoal.Value/ddd.Month.DaysInMonth);
                    }
                }

                // The cast truncates any fraction toward zero. Rest is negative when the season
                // total exceeds the limit, for example a limit of 10 and a total of 12 gives -2.
                contractorRecord.LimitForAOInSeasonValue = (int) limit;
                contractorRecord.RestForAOInSeasonValue = (int) limit - (int) contractorRecord.TotalForAOForSeasonValue;

                contractorRecords.Add(contractorRecord);
            }

            // AoName is "yyyy-MM", so sorting it as a string within each MarkaName puts the months
            // in chronological order.
            var modified1 = contractorRecords.OrderBy(x => x.MarkaName)
                                            .ThenBy(y => y.AoName).ToList();

            // Picks a single DogovorId for the header. Groups are ordered by MarkaId descending as
            // strings, then DogovorId, month and contract number. With no records FirstOrDefault
            // returns null, and the header is just the prefix.
            var contractorNumber1 = contractorRecords.GroupBy(x => new {x.DogovorId, x.MarkaId})
                .OrderByDescending(x => x.Key.MarkaId)
                .ThenBy(x => x.Key.DogovorId)
                .ThenBy(x => x.First().AoName)
                .ThenByDescending(x => x.First().ContractNumber)
                .Select(x => x.Key.DogovorId).FirstOrDefault();


            this.SetVariableValue("organization", this.Settings.Get<ITerritorialManagement>().GetName(terGuid));
            this.SetVariableValue("contractorNumber", "Договор № " + contractorNumber1);
            this.SetVariableValue("filter",
                " за период с " + this.EntryInfo.Get<DateTime>(nameof(this.EntryInfo.QueryFilter.Begin))
                    .ToString("yyyy-MM-dd") + " по " + this.EntryInfo
                    .Get<DateTime>(nameof(this.EntryInfo.QueryFilter.End)).ToString("yyyy-MM-dd"));
            this.SetVariableValue("organizationAddress",
                "Режим работы: понедельник - пятница с 9.00 до 18.00 часов по местному времени");
            this.SetVariableValue("organizationPhone", "тел.:(000)000-00-00, (000)000-00-01(вн.0000)");
            this.SetVariableValue("organizationEmailWeb", "e-mail: " + "reports@mail.example" + "");

            // The cast throws InvalidCastException if the context is of another type.
            var context = (ReportEntryContext) this.EntryInfo.ReportEntryContext;
            var mrt = context.NameSpace;
            this.SetVariableValue("nameSpace", mrt);

            // The template's own database entries are removed before the sorted record list is
            // registered under the name DataSource.
            report.Dictionary.Databases.Clear();
            report.RegData("DataSource", modified1);

            this.SetResult(report, EntryResultType.Report);
        }

        /// <summary>
        /// One report row per fetched row. Its public properties are what the template's DataSource
        /// exposes.
        /// </summary>
        public class ResultRecord1
        {
            /// <summary>
            /// Created per instance and exposed only through a getter, so callers fill it but
            /// cannot replace it.
            /// </summary>
            private Dictionary<string, string> naletTimeByDateAndAo = new Dictionary<string, string>();

            public List<Nalet> NaletsMonth;
            public List<Nalet> NaletsYear;

            public string MarkaId { get; set; }
            public string AoName { get; set; }
            public string ContractorName { get; set; }
            public string ContractNumber { get; set; }
            public string DogovorId { get; set; }
            public string VremWorkType { get; set; }
            public string MarkaName { get; set; }
            public int RowNumber1 { get; set; }

            // определения для nalets:
            public Dictionary<string, string> NaletTimeByDateAndAo
            {
                get { return this.naletTimeByDateAndAo; }
            }

            /// <summary>
            /// Hours from nalets in the request period, summed as whole days times 24 plus hours.
            /// </summary>
            public int TotalForAOInMonthValue { get; set; }
            public int TotalForAOForSeasonValue { get; set; }
            public int LimitForAOInSeasonValue { get; set; }
            /// <summary>
            /// Limit minus the season total, and it can be negative.
            /// </summary>
            public int RestForAOInSeasonValue { get; set; }
        }
    }
}
