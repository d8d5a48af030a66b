/*
 * Holds one year's fire-season indicators: the season's begin and end dates and day count, fire
 * counts, areas under several headings, averages, and big-fire totals.
 */
using System;

using Torsalin.Common.Reporting;

namespace Priravo.Report.Reports.Regional
{
    class DataIndicatorsFireDangerousSeasonReport
    {
        #region Propertyes
        public int Year { get; set; }
        public DateTime FireDangerousPeriodBegin { get; set; }
        public DateTime FireDangerousPeriodEnd { get; set; }
        public int DayOfSeason { get; set; }
        public int CountFires { get; set; }
        public decimal AreaPles { get; set; }
        public decimal AreaPverh { get; set; }
        public decimal AreaPpodz { get; set; }
        public int CountVerh { get; set; }
        public int CountPodz { get; set; }
        /// <summary>
        /// No member derives any value from another, so whoever fills the object must compute
        /// DayOfSeason, AverageArea and AreaTotal.
        /// </summary>
        public decimal AverageArea { get; set; }
        public decimal AveragePlesArea { get; set; }
        public decimal AreaTotal { get; set; }
        public int CountBig { get; set; }
        public decimal AreaBig { get; set; }
        #endregion
    }
}
