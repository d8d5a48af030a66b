/*
 * Builds a forest-fire situation report for the calendar month before the current one.
 * GenerateReport works out that month's bounds and, only when a territory filter is selected, goes
 * through every territory id returned by GetAllTer for it. For each territory it reads the cover
 * for the period from the service, then its fires and survey records, and adds fire counts,
 * workers, equipment and burned area into one data object. A template found by control id is then
 * loaded, and the totals are written into fixed cells.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Priravo.Common;
using Torsalin.Common;
using Torsalin.Server.Services.Reporting;
using Data.Galretia.Model.Old;
using Data.GalnoLin.Model.Old;
using MessageAvia=Priravo.Server.General.Messages;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Отчет анализа лесопожарной обстановки
    /// </summary>
    [SuppressMessage("ReSharper", "once InconsistentNaming")]
    internal class AnalysisOfFireWoodSituationTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Carries the period and the running totals; the counters start at zero and are only added
        /// to, so they hold sums over all territories handled.
        /// </summary>
        public class AnalysisOfFireWoodSituationData
        {
            /// <summary>
            /// Дата начала предыдущего месяца
            /// </summary>
            public DateTime PeriodBegin { get; set; }

            /// <summary>
            /// Дата окончания предыдущего месяца
            /// </summary>
            public DateTime PeriodEnd { get; set; }

            /// <summary>
            /// Дата для формирования отчета
            /// </summary>
            public string PeriodEndStr { get; set; }

            /// <summary>
            /// Количество пожаров
            /// </summary>
            public int FiresCount { get; set; }

            /// <summary>
            /// Количество рабочих
            /// </summary>
            public int People { get; set; }

            /// <summary>
            /// Количество техники
            /// </summary>
            public int Technic { get; set; }

            /// <summary>
            /// Общая площадь пожаров
            /// </summary>
            public decimal AreaTotal { get; set; }
        }

        /// <inheritdoc/>
        public override void GenerateReport()
        {
            // Removes data left from an earlier call so that only this run's values reach the
            // document.
            DocFormer.Data.Clear();
            var currentDate = DateTime.Now;
            var reportDate = currentDate.AddMonths(-1); // предыдущий месяц
            // For a run on the 15th of March, reportDate falls on the 15th of February, the period
            // begins on the 1st of February at midnight, and ends on the last day of February,
            // also at midnight rather than at the end of that day.
            var reportDateBegin = new DateTime(reportDate.Year, reportDate.Month, 1, 0, 0, 0);
            var reportDateEnd = reportDateBegin.AddMonths(1).AddDays(-1); // последний день предыдущего месяца
            var data = new AnalysisOfFireWoodSituationData();
            data.PeriodBegin = reportDateBegin;
            data.PeriodEnd = reportDateEnd;
            // The heading date comes from the computed period, so it names the month that was
            // totalled.
            data.PeriodEndStr = reportDateEnd.ToString("yyyy.MM");
            var leshozIdParam = MyConvert.GetGuid(DocFormer.SelectedLHOrLPUFilter());
            var terIdParam = MyConvert.GetGuid(DocFormer.SelectedTreeFilter());
            // With no territory chosen the loop is skipped entirely, yet the template is still
            // loaded and filled with zero totals.
            if (terIdParam != Guid.Empty)
            {
                var ter1 = KuznecManager.GetTerByGuid(terIdParam, null);
                // Only the ids are kept here; each territory is fetched again by id inside the
                // loop.
                var terIdSet = KuznecManager.GetAllTer(ter1, true, true).Select(y => y.Id).ToList();
                var leshozName = KuznecManager.Leshoz.GetLeshozById(leshozIdParam).Title + " участковое лесничество";
                foreach (var terId in terIdSet)
                {
                    var ter = KuznecManager.GetTerByGuid(terId, null);
                    var cover = YasenServiceClient.GetCoverForDynamicsByTer(reportDateBegin, reportDateEnd, ter.Id);
                    // A territory with no cover for the period adds nothing to any total.
                    if (cover == null)
                    {
                        continue;
                    }

                    var dyns = YasenServiceClient.GetDinamikaByCover(cover.Id).ToList();
                    var fires = YasenServiceClient.GetFiresByCover(cover.Id).ToList();
                    // With no survey records at all, the default date is used.
                    var lastDate = dyns.Select(x => x.DateOfServey).DefaultIfEmpty().Max();
                    var date = lastDate.Date;
                    var endDate = reportDateEnd.Date;
                    // For each fire, the records linked through DinIdFire are searched for the
                    // latest survey date, and the first record with that date is kept. A fire with
                    // no linked records gets a null date and a null DINAMIKA, so the worker and
                    // equipment counts leave it out.
                    var firesData = fires.Select(f =>
                    {
                        var dyn = dyns.Where(x => x.DinIdFire == f.Id);
                        var dynDate = dyn.Select(x => (DateTime?)x.DateOfServey).Max();
                        return new
                        {
                            f.Area_aff,
                            DINAMIKA= dyn.Where(x => x.DateOfServey == dynDate).FirstOrDefault()
                        };
                    })
                    .ToList();
                    // For each fire with a latest survey record, people are grouped by
                    // organisation and only the largest recorded count per organisation is kept.
                    // For example, entries of 5, 8 and 8 from one organisation and 3 from another
                    // give 8 + 3 = 11. Entries with no count are skipped inside a group, and if
                    // every entry in a group lacks a count, that group adds zero.
                    var countPeople = firesData.Where(x => x.DINAMIKA != null).Select(d => YasenServiceClient.GetPeopleWorkByDin(d.DINAMIKA.Id)
                            .Select(pw => new
                            {
                                d,
                                pw
                            })
                            .ToArray()
                            .GroupBy(a => MyConvert.ToDecimal(a.pw.OrganisationPeopleWork))
                            .Select(pwg => pwg.Where(p => p.pw.CountPeopleWork.HasValue)
                                .GroupBy(p => p.pw.CountPeopleWork.Value)
                                .OrderByDescending(p => p.Key)
                                .Select(p => p.Key)
                                .FirstOrDefault())
                            .Sum(x => x))
                        .Sum(x => x);
                    // Counted the same way as people, except that entries with an empty
                    // TechnicWrite are dropped before grouping, so they never count toward any
                    // organisation.
                    var countTechnique = firesData.Where(x => x.DINAMIKA != null).Select(d => YasenServiceClient.GetTechnicWorkByDin(d.DINAMIKA.Id)
                            .Where(tw => !string.IsNullOrEmpty(tw.TechnicWrite))
                            .Select(tw => new
                            {
                                d,
                                tw
                            })
                            .ToArray()
                            .GroupBy(a => MyConvert.ToDecimal(a.tw.OrganisationTechnicWork))
                            .Select(twg => twg.Where(p => p.tw.CountTechnic.HasValue)
                                .GroupBy(p => p.tw.CountTechnic.Value)
                                .OrderByDescending(p => p.Key)
                                .Select(p => p.Key)
                                .FirstOrDefault())
                            .Sum(x => x))
                        .Sum(x => x);
                    // Area is summed over every fire of the cover, including fires with no survey
                    // record, which the worker and equipment counts exclude.
                    var sumSqr = firesData.Sum(a => MyConvert.ToDecimal(a.Area_aff));
                    // Counts all fires returned for the cover, whether or not they have survey
                    // records.
                    data.FiresCount += fires.Count;
                    data.People += countPeople;
                    data.Technic += countTechnique;
                    data.AreaTotal += sumSqr;
                }
            }

            // The template must be loaded before any WriteData call, so that the values are
            // written into its layout.
            var definition = MessageAvia.GetDefinitionByControlId("AnalysisOfFireWoodSituationReport");
            DocFormer.LoadFromTemplates(
                definition.PathToTemplate,
                definition.Title,
                GetType().Assembly);

            // The heading reads "за", then the year and month in the yyyy.MM form, then "г.", and
            // is centred.
            DocFormer.WriteData(new WriteCell("B", 1, "за " + data.PeriodEndStr + " г.", WriteCell.TextCellStyle.Default, 1, 9) { Align = Torsalin.Common.Align.Center });
            // Fire count, people and equipment go to rows 7, 9 and 10 of column H, and total area
            // goes to row 7 of column F; these positions must match the template.
            DocFormer.WriteData(new WriteCell(data.FiresCount) { Index = 7, Column = "H" });
            DocFormer.WriteData(new WriteCell(data.People) { Index = 9, Column = "H" });
            DocFormer.WriteData(new WriteCell(data.Technic) { Index = 10, Column = "H" });
            DocFormer.WriteData(new WriteCell(data.AreaTotal) { Index = 7, Column = "F" });
        }
    }
}
