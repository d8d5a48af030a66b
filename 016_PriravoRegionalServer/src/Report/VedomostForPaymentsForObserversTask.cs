/*
 * Builds the data for a report of payments by account and grade from the work records of the ids
 * requested in Parameters. GenerateReport loads each record's works from WorkDb and links them to
 * their groups, rates and files. It merges them into one ReportItem per file and account, then
 * picks one ReportItem per grade under a ResReportItem per account. Date, work type, status and
 * operation filters from Parameters narrow the works in several passes, and each pass sees only
 * what the earlier ones left. The result and a single ReportInfo are handed on through SetData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Data.Galretia.Model.Old;
using Torsalin.Server.Services.Reporting;
using Stimulsoft.Report;


namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Report task whose work is done in GenerateReport, which reads Parameters and WorkDb and ends
    /// with two SetData calls.
    /// </summary>
    [Guid("B4EDBFF9-17DA-4974-96AB-783D44557A3E")]
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    public class VedomostForPaymentsForObserversTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// One report line per account, holding its grades in MarkaNalets and the totals across
        /// them.
        /// </summary>
        public class ResReportItem
        {
            public string LsId { get; set; }
            public decimal Coef { get; set; }
            public string NaletLichId { get; set; }
            public string LesNum { get; set; }
            public string LsName { get; set; }
            public NaletWork NaletWork { get; set; }
            public List<ReportItem> MarkaNalets { get; set; }
            /// <summary>
            /// Both totals are summed over the grades' current NaletWorks, so they reflect every
            /// filter applied before they are read; a null MarkaNalets throws.
            /// </summary>
            public int TotalNalet => MarkaNalets.Sum(o => o.MarkaTotalNalet);
            public decimal TotalSumma => MarkaNalets.Sum(o => o.MarkaSumma);
        }

        /// <summary>
        /// Working row for one record or file, one account and one grade, carrying that grade's
        /// works, groups and rate.
        /// </summary>
        public class ReportItem
        {
            public decimal Coef { get; set; }
            public string NaletLichId { get; set; }

            public string LsId { get; set; }
            public string LsName { get; set; }

            public decimal MarkaCode { get; set; }
            public string MarkaName { get; set; }

            public NaletWork NaletWork { get; set; }
            public List<NaletWork> NaletWorks { get; set; }
            public NaletGruppa NaletGruppa { get; set; }
            public List<NaletGruppa> NaletGrupps { get; set; }
            public StavkaNalet StavkaNalets { get; set; }

            /// <summary>
            /// Each work counts CountPasport units priced at Cena, so works of 3 at 10 and 2 at 5
            /// give MarkaTotalNalet 5 and MarkaSumma 40.
            /// </summary>
            public int MarkaTotalNalet => NaletWorks.Sum(o => o.CountPasport);
            public decimal MarkaSumma => NaletWorks.Sum(o => o.CountPasport * o.Cena);
        }

        /// <summary>
        /// Single-row data set with the signer and organization taken from Parameters.
        /// </summary>
        public class ReportInfo
        {
            public string FioMaster { get; set; }
            public string PostMaster { get; set; }
            public string OrganizationName { get; set; }
        }

        public override void GenerateReport()
        {
            var lsIds = Parameters.LsIds;
            var naletLichIds = Parameters.NaletLichIds;

            // Expands each requested record into one ReportItem per work of its first group with
            // WorkTypeCode 1. Records without such a group, with an account outside lsIds, or with
            // an account fixed after FixationDate are dropped. The Single lookup throws when a
            // record's LsId matches no account or several.
            var res = naletLichIds.
                Join(WorkDb.NaletLiches, o => o, x => x.Id, (o, x) => x).
                Select(o => new { o.Id, NaletGrup = o.NaletGruppas.FirstOrDefault(x => x.WorkTypeCode == 1), Ls = WorkDb.Lses.Single(x => x.Id == o.LsId) }).
                Where(o =>
                    o.NaletGrup != null &&
                    (lsIds == null || lsIds.Contains(o.Ls.Id)) &&
                    (Parameters.FixationDate == null || o.Ls.FixationDate <= Parameters.FixationDate)
                    ).
                Select(o => new
                {
                    o.Id,
                    o.Ls,
                    NaletGruppas = new[] { o.NaletGrup }.ToList()
                }).
                Select(o => new
                {
                    o,
                    NaletWorks = o.NaletGruppas.
                        Select(x => new { NaletGruppa = x, NaletWork = WorkDb.NaletWorks.Where(s => s.NaletGruppaId == x.Id).ToList() })
                        .SelectMany(
                            s => s.NaletWork.
                                Select(d => new { s.NaletGruppa, NaletWork = d })).
                        ToList(),
                    o.Id
                }).
                SelectMany(o => o.NaletWorks.Select(x => new ReportItem
                {
                    Coef = 0,
                    NaletLichId = o.Id.ToString(),
                    NaletWork = x.NaletWork,
                    NaletGruppa = x.NaletGruppa,
                    MarkaCode = x.NaletWork.Pasport?.MarkaCode ?? 0,
                    MarkaName = x.NaletWork.Pasport?.MarkaName ?? "",
                    LsId = o.o.Ls.Id.ToString(),
                    LsName = o.o.Ls.SearchValue
                })).
                ToList();

            // Adds one placeholder per requested id, with no account and grade 0, ahead of the
            // real rows; the loop below fills it with that record's works that have no Pasport.
            var ores = naletLichIds.Select(x => new ReportItem
            {
                Coef = 0,
                NaletLichId = x.ToString(),
                NaletWork = new NaletWork { },
                MarkaCode = 0,
                MarkaName = "",
            }).
                ToList();

            ores.AddRange(res);
            res = ores;

            {
                // Only groups already reached by some row are loaded, and only their works with
                // NaletWorkTypeCode 0 are matched to rows.
                var naletGrupps = res.Where(o => o.NaletGruppa != null).Select(o => o.NaletGruppa.Id).Distinct().
                    Join(WorkDb.NaletGrupps, k => k, x => x.Id, (k, x) => x).ToArray();

                var naletWorks = naletGrupps.Select(o => o.Id).Distinct().
                    Join(WorkDb.NaletWorks, k => k, x => x.NaletGruppaId, (k, x) => x).
                    Where(o => o.NaletWorkTypeCode == 0).
                    ToArray();

                foreach (var item in res)
                {
                    // MarkaCode 0 matches works without a Pasport, so the placeholder rows collect
                    // the unpassported works of their record; other rows take only their record's
                    // works of their own grade.
                    item.NaletWorks = naletWorks.
                        Where(o => string.Equals(o.NaletLichId, item.NaletLichId, StringComparison.OrdinalIgnoreCase)).
                        Where(o => item.MarkaCode == 0 ? o.Pasport == null : o.Pasport != null && o.Pasport.MarkaCode == item.MarkaCode)
                        .ToList();

                    // A group is kept when every work of the row lies in it; a row with no works
                    // keeps all loaded groups, since an empty set minus anything is empty.
                    item.NaletGrupps = naletGrupps.Where(o => !item.NaletWorks.Select(x => x.NaletGruppaId).Distinct().Except(new[] { o.Id }).Any()).ToList();
                    // A row with no group, which happens when works span more than one group or
                    // no groups were loaded, gets no rate; it throws when a group has no rate or
                    // more than one.
                    item.StavkaNalets = item.NaletGrupps.Any() ? WorkDb.StavkaNalets.Single(o => o.NaletGruppaId == item.NaletGrupps.First().Id) : null;
                }
            }

            // Placeholder rows have a null LsId and so sort first.
            var resItems = res.OrderBy(x => x.LsId).ToList();

            foreach (var o in resItems)
            {
                // WorkTypeCode 0 leaves the works as they are; any other value keeps only works of
                // that type and the groups those works still reference.
                if (Parameters.WorkTypeCode != 0)
                {
                    o.NaletWorks = o.NaletWorks.Where(x => x.WorkTypeCode == (int)Parameters.WorkTypeCode).ToList();

                    var ids = o.NaletWorks.Select(x => x.NaletGruppaId).Distinct().ToArray();

                    o.NaletGrupps = o.NaletGrupps.Where(x => ids.Contains(x.Id)).ToList();
                }
            }

            {
                // Swaps each record id for the id of each file of that record. A record with no
                // file drops out here, and one with two files yields two rows. Coef is not copied
                // and stays 0.
                resItems = (from o in resItems
                            join k in from a in WorkDb.NaletFiles select new { a.NaletLichId, a.Id } on o.NaletLichId equals k.NaletLichId
                            select new ReportItem
                            {
                                NaletLichId = k.Id.ToString(),
                                LsId = o.LsId,
                                LsName = o.LsName,
                                MarkaCode = o.MarkaCode,
                                MarkaName = o.MarkaName,
                                NaletWork = o.NaletWork,
                                NaletWorks = o.NaletWorks,
                                NaletGruppa = o.NaletGruppa,
                                NaletGrupps = o.NaletGrupps,
                                StavkaNalets = o.StavkaNalets
                            }).ToList();

                // Rows are merged per file and account; the first row's grade is kept while the
                // works of every grade are concatenated without repeats, and the groups are
                // concatenated, so duplicate groups are possible.
                resItems = resItems.GroupBy(o => o.NaletLichId + "/" + o.LsId).Select(
                    o =>
                    {
                        var first = o.First();

                        return new ReportItem
                        {
                            NaletLichId = first.NaletLichId,
                            LsId = first.LsId,
                            LsName = first.LsName,
                            MarkaCode = first.MarkaCode,
                            MarkaName = first.MarkaName,
                            NaletWork = first.NaletWork,
                            NaletWorks = new List<NaletWork>().Concat(o.SelectMany(x => x.NaletWorks)).Distinct().ToList(),
                            NaletGruppa = first.NaletGruppa,
                            NaletGrupps = new List<NaletGruppa>().Concat(o.SelectMany(x => x.NaletGrupps)).ToList(),
                            StavkaNalets = first.StavkaNalets
                        };
                    }).ToList();
            }

            // Rows left with no works, such as placeholders of records whose works all have a
            // Pasport, are dropped here.
            var notNullOrEmptyReportItems = resItems.Where(x => x.NaletWorks.Any()).ToList();

            // Groups rows by account; the null LsId of placeholder rows forms its own account with
            // an empty name and number. NaletLichId lists the distinct file ids joined by
            // semicolons, and every account gets Coef 1.7.
            var resList = (from o in notNullOrEmptyReportItems
                           group o by o.LsId
                into oGroup
                           select new ResReportItem
                           {
                               // int.Parse throws when a key is not an integer. For each grade
                               // only one row is chosen: the first whose NaletWork has StatusCode
                               // 1, or else the first. The works of the other rows of that grade
                               // are not carried into the account.
                               LsId = oGroup.Key,
                               Coef = 1.7m,
                               NaletLichId = string.Join(";", oGroup.Select(o => o.NaletLichId).Distinct()),
                               LsName =
                                   Parameters.ExistFiz && oGroup.Key != null
                                       ? WorkDb.FindLsIdToName(int.Parse(oGroup.Key))
                                       : ""
                               ,
                               LesNum = Parameters.ExistLesnum && oGroup.Key != null
                                   ? WorkDb.LesnoyLesaNdsNumLsIdList(int.Parse(oGroup.Key))
                                   : "",
                               MarkaNalets = oGroup.GroupBy(x => x.MarkaCode).Select(o => o.First(o.Any(x => x.NaletWork.StatusCode == 1) ? (Func<ReportItem, bool>)(reportItem => reportItem.NaletWork.StatusCode == 1) : reportItem => true)).ToList()
                           }).ToList();
            // Keeps works with DateAct from StartDate to EndDate inclusive and StatusCode 0. This
            // changes the chosen ReportItems in place.
            resList.ForEach(
               o =>
               {
                   foreach (var x in o.MarkaNalets)
                   {
                       x.NaletWorks = x.NaletWorks.Where(d => Parameters.StartDate <= d.DateAct && d.DateAct <= Parameters.EndDate && d.StatusCode == 0).ToList();
                   }
               });

            // Unless ShowNull is set, grades left without works are removed, and then accounts
            // left without grades.
            if (!Parameters.ShowNull)
            {
                resList.ForEach(o =>
                {
                    o.MarkaNalets = o.MarkaNalets.Where(x => x.NaletWorks.Any()).ToList();
                });
                resList = resList.Where(x => x.MarkaNalets.Any()).ToList();
            }

            // Unless ShowAll is set, a work must belong to a requested id, have CodeOperation 0
            // and an ActCode equal to EisClosed. Guid.Parse throws when a work's NaletLichId is
            // not a GUID.
            if (!Parameters.ShowAll)
            {
                var ids = Parameters.NaletLichIds;
                resList.ForEach(o =>
                {
                    o.MarkaNalets.ForEach(x =>
                    {
                        x.NaletWorks = x.NaletWorks.Where(y => ids.Contains(Guid.Parse(y.NaletLichId))
                                                               && y.CodeOperation == 0 &&
                                                               y.ActCode ==
                                                               (int?)Enums.ActCode
                                                                   .EisClosed).ToList();
                    });
                });
                // An account stays if any of its grades still has units; grades emptied by this
                // pass are kept inside it.
                resList = resList.Where(x => x.MarkaNalets.Any(o => o.TotalNalet > 0)).ToList();
            }

            {
                // Both data sets are registered under their class names through nameof, so
                // renaming either class changes the name under which its data is set.
                SetData(nameof(ResReportItem), resList);
                SetData(nameof(ReportInfo), new[]
                {
                    new ReportInfo
                    {
                        FioMaster = Parameters.Fio,
                        PostMaster = Parameters.Post,
                        OrganizationName = Parameters.OrganizationName,
                    }
                });
            }


        }

        private string GetColumnName(int offset)
        {
            return "A";
        }
    }
}
