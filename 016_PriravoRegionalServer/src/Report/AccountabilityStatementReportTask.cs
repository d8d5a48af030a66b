/*
 * Builds an Excel statement of FirePreventionLiability records for the RosForestryOrganization
 * given by terId over a date period. GenerateReport reads the id and period bounds from Arguments,
 * loads the records that overlap the period and whose Leshoz belongs to that organization, then
 * fills a downloaded template through one IExcelWriter. AddReportRowToExcel writes the grouped
 * table and its totals row, and AddExplanationText places the organization's contact lines below
 * it. Group aggregation and the upload both happen inside the writer's using block, so they run
 * before the writer is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torsalin.Server.Services.Reporting;
using Torsalin.Common.Reporting;
using Torsalin.Common;

using Data.Galretia.Model.Old;
using Data.GalnoLin.Model.Old;
using Data.FormLo.Model;
using Data.Gis.Model;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Report task whose whole output is produced by GenerateReport, using the DataClient,
    /// Arguments and SELECTED_PERIOD members of its base report.
    /// </summary>
    class AccountabilityStatementReportTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Fetches the data, writes the header, table and footer in that order, then aggregates and
        /// uploads the workbook.
        /// </summary>
        public override void GenerateReport()
        {
            // The terId, beginPeriod and endPeriod arguments are parsed without checks, so a
            // missing key or a malformed value throws before any data is read.
            var terId = new Guid(Arguments["terId"]);
            var reportStartDate = DateTime.Parse(Arguments["beginPeriod"]);
            var reportFinishDate = DateTime.Parse(Arguments["endPeriod"]);

            // The two clauses keep every record whose interval overlaps the period: it starts on
            // or before the period end and ends on or after its start. A record running past
            // either bound is still included.
            var firePreventionLiabilitys = DataClient
                .Gets<FirePreventionLiability>(new List<ClauseInfo>
                {
                    ClauseInfo.And<FirePreventionLiability>(w => w.DateFrom <= reportFinishDate),
                    ClauseInfo.And<FirePreventionLiability>(w => w.DateTo >= reportStartDate)
                })
                .Where(w =>
                {
                    // Records with no LesnichestvoId are dropped before any lookup is made.
                    if (!w.LesnichestvoId.HasValue)
                        return false;
                    // One Leshoz lookup is made per remaining record, so the number of calls grows
                    // with the record count.
                    var leshoz = DataClient.Get<Leshoz>(w.LesnichestvoId.Value);
                    // A record whose Leshoz is not found, or belongs to another organization, is
                    // excluded.
                    return leshoz.IsNotNull() && leshoz.TerOrgId == terId;
                })
                .ToList();


            // The template is chosen by a fixed file-kind constant, and its file is downloaded to
            // a local folder that is combined with FileName below.
            var excelReportTemplate = DataClient.Get<EntireFile>(Constants.FILE_KIND_REPORTS_STATEMENT_PAASK);
            var templatePath = DataClient.DownloadFile(excelReportTemplate.Uploaded);
            #region Выгрузка в EXCEL

            var filters = new List<ClauseInfo>
            {
                ClauseInfo.And<RosForestryOrganization>(w => w.Id == terId)
            };
            // The organization is read even when no records match, because its name, address,
            // phone and fax are used in the footer lines.
            var teror = DataClient.GetFirst<RosForestryOrganization>(filters);

            using (IExcelWriter ew = ExcelWriterManager.GetExcelWriter(string.Format($@"{templatePath}\{excelReportTemplate.FileName}")))
            {
                if (firePreventionLiabilitys != null && firePreventionLiabilitys.Count > 0)
                {
                    // G2 gets the record count plus 7, e.g. 3 records write 9; B7 gets the
                    // organization name. Neither is written for an empty list.
                    ew.SetCell("G2", firePreventionLiabilitys.Count + 7);
                    ew.SetCell("B7", teror.Name);

                    // Row 10 is passed, but the first group row lands on 11, because the row is
                    // increased before it is written.
                    AddReportRowToExcel(ew, 10, firePreventionLiabilitys);
                }

                // These lines are written even when no records were found. Their rows come from
                // the record count plus the liability count, not the group count: 3 records with
                // one liability each put them on rows 20 and 21, and an empty list puts them on
                // rows 14 and 15.
                int tableRows = firePreventionLiabilitys.Count + firePreventionLiabilitys.Sum(p => p.FireLiabilities.Count());
                AddExplanationText(ew, tableRows + 10 + 4, $@"Т {teror.Name} {teror.Address}",  Style.Bold);
                AddExplanationText(ew, tableRows + 10 + 5, $@"Тел: Т {teror.Phone} {teror.Fax}", Style.Bold);

                // Runs after both the table and the footer are written, so it sees every group
                // created by AggregateGroupAuto.
                ew.AggregateGroupsAuto();
                UploadFile(ew, DataClient);
            }

            #endregion
        }

        /// <summary>
        /// Writes one row per period group in column A and one row per liability below it in
        /// columns B to Q. It then writes a totals row right after the last row it used.
        /// </summary>
        private void AddReportRowToExcel(IExcelWriter ew, int rowNumber, List<FirePreventionLiability> firePreventionLiabilitys)
        {
            #region Отрисовка таблицы

                    // Day mode groups by the exact DateFrom. Other modes use a key parsed from a
                    // month-and-year string, so all records of one month share a group. Groups
                    // follow the order in which their first record appears in the list, not date
                    // order.
                    foreach (var w in firePreventionLiabilitys
                            .GroupBy(w => SELECTED_PERIOD == ESelectedPeriod.День ? w.DateFrom : DateTime.Parse(w.DateFrom.Month.ToString() + "." + w.DateFrom.Year.ToString()))
                            .ToList())
                    {
                        ++rowNumber;

                        string valueA = String.Empty;

                        // Month mode writes the key as two-digit month and four-digit year, e.g.
                        // month 3 becomes "03." followed by the year. Any mode other than day or
                        // month leaves column A empty.
                        if(SELECTED_PERIOD == ESelectedPeriod.День)
                            valueA = w.Key.ToString();
                            else if(SELECTED_PERIOD == ESelectedPeriod.Месяц)
                            valueA = String.Format($@"{w.Key.Month:00}.{w.Key.Year:0000}");

                        ew.SetCell("A" + rowNumber, valueA, Style.CellBorder);

                        // Liabilities of all records in the group are flattened into one list, so
                        // the group's rows do not show which record they came from.
                        var fireLiabilities = w.SelectMany(sm => sm.FireLiabilities).ToList();

                        // Each liability in the group gets its own row below the period row.
                        foreach(var s in fireLiabilities.Select(fl => fl))
                        {
                            ++rowNumber;
                            // Every cell is read through isNotNull with an empty-string or 0
                            // default argument, including the nested ActionCategoryAr lookups for
                            // columns B and C.
                            ew.SetCell("B" + rowNumber, s.isNotNull(f => f.ActionCategoryAr.isNotNull(a => a.AccountStatisticsGroup.Name, String.Empty)), Style.CellBorder);
                            ew.SetCell("C" + rowNumber, s.isNotNull(f => f.ActionCategoryAr.isNotNull(a => a.Name, String.Empty)), Style.CellBorder);

                            ew.SetCell("D" + rowNumber, s.isNotNull(f => f.VatnFieldWorkAndStudyQuantity, 0), Style.CellBorder);
                            ew.SetCell("E" + rowNumber, s.isNotNull(f => f.FgKsumDaily, 0), Style.CellBorder);
                            ew.SetCell("F" + rowNumber, s.isNotNull(f => f.FgKsumTemporary, 0), Style.CellBorder);
                            ew.SetCell("G" + rowNumber, s.isNotNull(f => f.InspectorTotalCount, 0), Style.CellBorder);
                            ew.SetCell("H" + rowNumber, s.isNotNull(f => f.IncidentsCount, 0), Style.CellBorder);
                            ew.SetCell("I" + rowNumber, s.isNotNull(f => f.MfgroupTotalCount, 0), Style.CellBorder);
                            ew.SetCell("J" + rowNumber, s.isNotNull(f => f.CrashedLfCount, 0), Style.CellBorder);
                            ew.SetCell("K" + rowNumber, s.isNotNull(f => f.RkeskCount, 0), Style.CellBorder);
                            ew.SetCell("L" + rowNumber, s.isNotNull(f => f.LibHeavyMilAreaSize, 0), Style.CellBorder);
                            ew.SetCell("M" + rowNumber, s.isNotNull(f => f.LibStrongMilAreaSize, 0), Style.CellBorder);
                            ew.SetCell("N" + rowNumber, s.isNotNull(f => f.LibHardRankMilAreaSize, 0), Style.CellBorder);
                            ew.SetCell("O" + rowNumber, s.isNotNull(f => f.LibNo13WoodWorkArea, 0), Style.CellBorder);
                            ew.SetCell("P" + rowNumber, s.isNotNull(f => f.LibNo13ConiferousWoodWorkArea, 0), Style.CellBorder);
                            ew.SetCell("Q" + rowNumber, s.isNotNull(f => f.LibNo13DeciduousWoodWorkArea, 0), Style.CellBorder);
                        }

                        // The value returned by AggregateGroupAuto replaces the current row, so
                        // the next group's row is placed relative to what it returns.
                        rowNumber
                        = ew.AggregateGroupAuto(rowNumber);
                    }

                // The totals row sits one below the last row used, with the label in column 1.
                ew.SetCell(rowNumber + 1, 1, "Всего:", Style.BoldCellBorder);
                ew.SetAutomaticHeight(rowNumber + 1);
                // Each total sums a field over every liability of every record, not over one
                // group. These sums read the fields directly, without the isNotNull defaults used
                // in the rows.
                ew.SetCell("D" + (rowNumber + 1), firePreventionLiabilitys.Sum(p =>p.FireLiabilities.Sum(fl => fl.VatnFieldWorkAndStudyQuantity)), Style.BoldCellBorder);
                ew.SetCell("E" + (rowNumber + 1), firePreventionLiabilitys.Sum(p =>p.FireLiabilities.Sum(fl => fl.FgKsumDaily)), Style.BoldCellBorder);
                ew.SetCell("F" + (rowNumber + 1), firePreventionLiabilitys.Sum(p =>p.FireLiabilities.Sum(fl => fl.FgKsumTemporary)), Style.BoldCellBorder);
                ew.SetCell("G" + (rowNumber + 1), firePreventionLiabilitys.Sum(p =>p.FireLiabilities.Sum(fl => fl.InspectorTotalCount)), Style.BoldCellBorder);
                ew.SetCell("H" + (rowNumber + 1), firePreventionLiabilitys.Sum(p =>p.FireLiabilities.Sum(fl => fl.IncidentsCount)), Style.BoldCellBorder);
                ew.SetCell("I" + (rowNumber + 1), firePreventionLiabilitys.Sum(p =>p.FireLiabilities.Sum(fl => fl.MfgroupTotalCount)), Style.BoldCellBorder);
                ew.SetCell("J" + (rowNumber + 1), firePreventionLiabilitys.Sum(p =>p.FireLiabilities.Sum(fl => fl.CrashedLfCount)), Style.BoldCellBorder);
                ew.SetCell("K" + (rowNumber + 1), firePreventionLiabilitys.Sum(p =>p.FireLiabilities.Sum(fl => fl.RkeskCount)), Style.BoldCellBorder);
                ew.SetCell("L" + (rowNumber + 1), firePreventionLiabilitys.Sum(p =>p.FireLiabilities.Sum(fl => fl.LibHeavyMilAreaSize)), Style.BoldCellBorder);
                ew.SetCell("M" + (rowNumber + 1), firePreventionLiabilitys.Sum(p =>p.FireLiabilities.Sum(fl => fl.LibStrongMilAreaSize)), Style.BoldCellBorder);
                ew.SetCell("N" + (rowNumber + 1), firePreventionLiabilitys.Sum(p =>p.FireLiabilities.Sum(fl => fl.LibHardRankMilAreaSize)), Style.BoldCellBorder);
                ew.SetCell("O" + (rowNumber + 1), firePreventionLiabilitys.Sum(p =>p.FireLiabilities.Sum(fl => fl.LibNo13WoodWorkArea)), Style.BoldCellBorder);
                ew.SetCell("P" + (rowNumber + 1), firePreventionLiabilitys.Sum(p =>p.FireLiabilities.Sum(fl => fl.LibNo13ConiferousWoodWorkArea)), Style.BoldCellBorder);
                ew.SetCell("Q" + (rowNumber + 1), firePreventionLiabilitys.Sum(p =>p.FireLiabilities.Sum(fl => fl.LibNo13DeciduousWoodWorkArea)), Style.BoldCellBorder);
        
            #endregion
        }

        /// <summary>
        /// Writes the text into column 1 of the given row with the given style, using the
        /// row-and-column SetCell overload.
        /// </summary>
        private void AddExplanationText(IExcelWriter ew, int rowNumber, string text, uint style)
        {
            ew.SetCell(rowNumber, 1, text, style);
        }
    }
}
