/*
 * Gathers flight work records for one territory and date window, keeping only those referenced by
 * the newest version of each NaletDataObject, and expands each work into up to three entries, one
 * per linked NaletGruppa. The entries are joined to their Podr, Board and optional Marka and
 * Firealo records, merged with Union, grouped, and copied into
 * RaidOfPilotsOnSuppressionFiresReportData rows. The rows are registered on StiReportRegional as
 * the "Items" business object. The report is then compiled and rendered with a regional footer, or
 * an empty report is produced when nothing matched.
 */
using Torsalin.Common;
using Data.Galretia.Model.Old;
using Torsalin.Server.Services.Reporting;
using System;
using Priravo.Common.Model.Adjustments;
using Data.Gis;
using Torsalin.Server;
using Stimulsoft.Report;
using System.Collections.Generic;
using System.Linq;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Report task whose whole work happens in GenerateReport, driven by TaskParams, GroupSetting
    /// and StiReportRegional from MessageDrivenBaseReport.
    /// </summary>
    class RaidOfPilotsOnSuppressionFiresTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// One printed row of the report; a list of these is passed to the Stimulsoft engine as the
        /// "Items" business object, so its property names are the fields available under Items.
        /// </summary>
        public class RaidOfPilotsOnSuppressionFiresReportData
        {
            /// <summary>
            /// 1-based position, taken from the list count at the moment the row is added.
            /// </summary>
            public int ReportRow { get; set; }
            public string Fio { get; set; }
            public DateTime PoletDate { get; set; }
            public string Marka { get; set; }
            public string BoardNumber { get; set; }
            public string PodrName { get; set; }
            /// <summary>
            /// Sum of Time1 over every grouped entry that shares this row's key.
            /// </summary>
            public decimal Time { get; set; }
            /// <summary>
            /// Copied from the grouping key, so it is the single Time2 value computed in the query,
            /// not a sum.
            /// </summary>
            public decimal TimeSum { get; set; }
            /// <summary>
            /// First FireNumber of the group's NaletActions when the work has no FireAloId,
            /// otherwise "0".
            /// </summary>
            public string FireNumber { get; set; }
            /// <summary>
            /// Name of the matching Firealo, or "0" when the work has none.
            /// </summary>
            public string FireAlo { get; set; }
            public string NaletId { get; set; }
        }

        public RaidOfPilotsOnSuppressionFiresTask()
        {
        }

        /// <summary>
        /// Works in two phases: one Session is opened only to query and build rows and is disposed
        /// before rendering, and a second short Session is opened only for the footer when there is
        /// data.
        /// </summary>
        public override void GenerateReport()
        {
            #region Запрос

            List<RaidOfPilotsOnSuppressionFiresReportData> reportData = new List<RaidOfPilotsOnSuppressionFiresReportData>();
            List<string> naletWorkIdSubset= new List<string>();
            {
                using (var session = new Session())
                {
                    Guid terIdParam = TaskParams.TerId;

                    // For the current year the requested dates are ignored and the window is the
                    // last week relative to now, time of day included: a run at 10:00 on the 20th
                    // covers the 12th 10:00 to the 19th 10:00. Other years use ReportDateBegin and
                    // ReportDateEnd, and the casts throw if those are null.
                    DateTime reportDateBegin = TaskParams.Year == DateTime.Now.Year ? DateTime.Now.AddDays(-8) : ((DateTime)TaskParams.ReportDateBegin).ToLocalTime();
                    // The end is pushed to the last second of its day, so a ReportDateEnd of the
                    // 31st covers work up to 23:59:59 on the 31st; ToLocalTime treats a value of
                    // unspecified kind as UTC.
                    DateTime reportDateEnd = TaskParams.Year == DateTime.Now.Year ? DateTime.Now.AddDays(-1) : ((DateTime)TaskParams.ReportDateEnd).Date.AddDays(1).AddSeconds(-1).ToLocalTime();

                    var naletObjectSubset = session.GetList<NaletDataObject>();
                    var naletWork = session.GetList<VidWork>();

                    
                    var naletGruppa = session.GetList<NaletGruppa>();
                    
                    var raskhodMateriala = session.GetList<RaskhodMateriala>();
                    // Keeps one NaletDataObject per NaletId, the one with the highest Version; for
                    // example versions 1, 2 and 3 of one NaletId leave only version 3.
                    var maxAvailableNaletDataObjectSubset = naletObjectSubset
                        .GroupBy(naletDataObject => naletDataObject.NaletId)
                        .Select(naletDataObject => naletDataObject.OrderByDescending(ndo => ndo.Version).First()).ToList();
                    // Picks the VidWork records referenced by those latest objects and keeps work
                    // strictly inside the window, so a DateWork exactly on either bound is
                    // excluded; the join yields a work once for each latest object pointing to it.
                    var naletWorkSubset = naletWork.Where(x => maxAvailableNaletDataObjectSubset.Any(z => x.Guid == z.NaletWorkId))
                            .ToList().Join(maxAvailableNaletDataObjectSubset, key => key.Guid, id => id.NaletWorkId, (item, param) => item).Where(x => x.DateWork > reportDateBegin &&
                            x.DateWork < reportDateEnd)
                            .ToList();
                    // A work belongs to the territory when either of its two territory ids equals
                    // TerId.
                    var naletWorkSubsetTer = naletWorkSubset.Where(x => x.Ter1Id == terIdParam || x.Ter2Id == terIdParam)
                        .ToList();
                    var podrSubset = session.GetList<Podr>();
                    var markaSubset = session.GetList<Marka>();
                    var boardSubset = session.GetList<Board>();
                    var fireAloSubset = session.GetList<Firealo>();

                    // Three near-identical queries, one per link NaletGruppa1Id, NaletGruppa2Id
                    // and NaletGruppa3Id, so a work with three groups gives up to three entries.
                    // Podr and Board are inner joins, so a group without a matching unit or board
                    // number is dropped; Marka, Firealo and RaskhodMateriala are left joins. Union
                    // compares the anonymous objects property by property, so copies produced by
                    // several RaskhodMateriala rows, which are not projected, collapse into one.
                    var poletSubset = (from nw in naletWorkSubsetTer
                                       join ng in naletGruppa on nw.NaletGruppa1Id equals ng.Guid
                                       join p in podrSubset on ng.PodrId equals p.Guid
                                       join m in markaSubset on ng.MarkaId equals m.Guid into marka
                                       from ma in marka.DefaultIfEmpty()
                                       join b in boardSubset on ng.BortNumber equals b.BortNumber
                                       join fa in fireAloSubset on nw.FireAloId equals fa.Guid into fal
                                       from fao in fal.DefaultIfEmpty()
                                       join rm in raskhodMateriala on nw.Guid equals rm.NaletWorkId
                                       into rmm
                                       from rm in rmm.DefaultIfEmpty()
                                       where nw.DateWork > reportDateBegin && nw.DateWork < reportDateEnd
                                       select new
                                       {
                                           // For the first group link Time2 is the part of Time1
                                           // above 3: Time1 5 gives 2, Time1 2 gives 0.
                                           PoletDate = nw.DateWork,
                                           PodrName = p.Name,
                                           Marka = ma == null ? null : ma.Name,
                                           BoardNumber = b.BortNumber,
                                           ng.Fio,
                                           Time1 = nw.Time1,
                                           Time2 = nw.Time1 > 3 ? nw.Time1 - 3 : 0,
                                           NaletWork = nw,
                                           NaletGruppa = ng,
                                           FireNumber = nw.FireAloId == null ? ng.NaletActions.Select(a => a.FireNumber).FirstOrDefault() : "0",
                                           FireAlo = fao == null ? "0" : fao.Name
                                       }).Union(from nw in naletWorkSubsetTer
                                                join ng in naletGruppa on nw.NaletGruppa2Id equals ng.Guid
                                                join p in podrSubset on ng.PodrId equals p.Guid
                                                join m in markaSubset on ng.MarkaId equals m.Guid into marka
                                                from ma in marka.DefaultIfEmpty()
                                                join b in boardSubset on ng.BortNumber equals b.BortNumber
                                                join fa in fireAloSubset on nw.FireAloId equals fa.Guid into fal
                                                from fao in fal.DefaultIfEmpty()
                                                join rm in raskhodMateriala on nw.Guid equals rm.NaletWorkId
                                                into rmm
                                                from rm in rmm.DefaultIfEmpty()
                                                where nw.DateWork > reportDateBegin && nw.DateWork < reportDateEnd
                                                select new
                                                {
                                                    // For the second link Time2 is instead the shortfall
                                                    // below 3: Time1 2 gives 1, Time1 5 gives 0.
                                                    PoletDate = nw.DateWork,
                                                    PodrName = p.Name,
                                                    Marka = ma == null ? null : ma.Name,
                                                    BoardNumber = b.BortNumber,
                                                    ng.Fio,
                                                    Time1 = nw.Time1,
                                                    Time2 = nw.Time1 > 3 ? 0 : 3 - nw.Time1,
                                                    NaletWork = nw,
                                                    NaletGruppa = ng,
                                                    FireNumber = nw.FireAloId == null ? ng.NaletActions.Select(a => a.FireNumber).FirstOrDefault() : "0",
                                                    FireAlo = fao == null ? "0" : fao.Name
                                                }).Union(from nw in naletWorkSubsetTer
                                                         join ng in naletGruppa on nw.NaletGruppa3Id equals ng.Guid
                                                         join p in podrSubset on ng.PodrId equals p.Guid
                                                         join m in markaSubset on ng.MarkaId equals m.Guid into marka
                                                         from ma in marka.DefaultIfEmpty()
                                                         join b in boardSubset on ng.BortNumber equals b.BortNumber
                                                         join fa in fireAloSubset on nw.FireAloId equals fa.Guid into fal
                                                         from fao in fal.DefaultIfEmpty()
                                                         join rm in raskhodMateriala on nw.Guid equals rm.NaletWorkId
                                                         into rmm
                                                         from rm in rmm.DefaultIfEmpty()
                                                         where nw.DateWork > reportDateBegin && nw.DateWork < reportDateEnd
                                                         select
                                                         new
                                                         {
                                                             // The third link uses the second link's Time2 rule.
                                                             // The merged entries are then grouped by person,
                                                             // date, unit, marka, board, Time2, NaletId and fire
                                                             // fields; Time1 is not part of the key, so entries
                                                             // differing only in Time1 or in their source work
                                                             // end up in one group.
                                                             PoletDate = nw.DateWork,
                                                             PodrName = p.Name,
                                                             Marka = ma == null ? null : ma.Name,
                                                             BoardNumber = b.BortNumber,
                                                             ng.Fio,
                                                             Time1 = nw.Time1,
                                                             Time2 = nw.Time1 > 3 ? 0 : 3 - nw.Time1,
                                                             NaletWork = nw,
                                                             NaletGruppa = ng,
                                                             FireNumber = nw.FireAloId == null ? ng.NaletActions.Select(a => a.FireNumber).FirstOrDefault() : "0",
                                                             FireAlo = fao == null ? "0" : fao.Name
                                                         }).GroupBy(x => new { Fio = x.Fio, PoletDate = x.PoletDate, PodrName = x.PodrName, Marka = x.Marka, BoardNumber = x.BoardNumber, TimeSum = x.Time2, NaletId = x.NaletWork.NaletId, FireNumber = x.FireNumber, FireAlo = x.FireAlo }).ToList();
                    var reportFire = poletSubset
                        .ToList();

                    #endregion Запрос

                    #region Внесение данных в хранимые параметры

                    // Each group becomes exactly one row, in the order groups were formed, which
                    // follows first appearance in the merged query.
                    foreach (var report in reportFire)
                    {
                        RaidOfPilotsOnSuppressionFiresReportData reportDataRow = new RaidOfPilotsOnSuppressionFiresReportData();
                        // The count is read before the add, so rows are numbered 1, 2, 3 in loop
                        // order.
                        reportDataRow.ReportRow = reportData.Count + 1;
                        reportDataRow.Fio = report.Key.Fio;
                        reportDataRow.Marka = report.Key.Marka;
                        reportDataRow.BoardNumber = report.Key.BoardNumber;
                        // The stored work date is converted to local time for display.
                        reportDataRow.PoletDate = ((DateTime)report.Key.PoletDate).ToLocalTime();
                        reportDataRow.PodrName = report.Key.PodrName;
                        // Time adds Time1 across the group, so two entries of 1.5 and 2 give 3.5,
                        // while TimeSum keeps the single Time2 value from the key.
                        reportDataRow.Time = report.Sum(x => x.Time1);
                        reportDataRow.TimeSum = report.Key.TimeSum;
                        reportDataRow.FireNumber = report.Key.FireNumber;
                        reportDataRow.FireAlo = report.Key.FireAlo;
                        reportDataRow.NaletId = report.Key.NaletId.ToString();
                        reportData.Add(reportDataRow);
                        naletWorkIdSubset.Add(report.Key.NaletId.ToString());
                    }

                    #endregion
                }
            }


            #region Формирование отчета
            try
            {
                // Registration runs before the emptiness check, so it happens on both the rendered
                // and the empty paths.
                this.StiReportRegional.RegBusinessObject("Items", reportData);

                // Footer generation, compile and render run only when at least one row exists;
                // otherwise CreateEmptyReport supplies the output.
                if (reportData.Any())
                {
                    using (var session = new Session())
                    {
                        // The footer gets its own Session because the query session was disposed
                        // when the first block ended; it is closed again before compiling.
                        ReportRegional.GenerateFooterRegional(StiReportRegional, session, GroupSetting, TaskParams.Year);
                    }
                    this.StiReportRegional.Compile();
                    // Render(false) renders the report without showing a progress window.
                    this.StiReportRegional.Render(false);
                }
                else
                {
                    CreateEmptyReport();
                }
            }
            catch (Exception ex)
            {
                // On any failure during rendering an empty report is still produced before the
                // error is rethrown wrapped as a TorsalinException.
                CreateEmptyReport();
                throw TorsalinException.Create("Disables", ex);
            }

            return;
        }
        #endregion Формирование отчета
    }
}
