/*
 * Holds one row of the operating forest fires report as settable properties with no logic. It
 * carries the region and leshoz names, fire counts and areas, and subtotals for active fires. It
 * also carries a list of CodeNamePeople groups, equipment counts by kind, and subject and prinad
 * codes.
 */
namespace Priravo.Regional.Server.Report
{
    using System.Collections.Generic;

    internal class OperatingForestFiresReportData
    {
        #region Property methods locations

        public string RegionName { get; set; }

        public string LeshozName { get; set; }

        public int FiresCount { get; set; }

        public decimal FiresArea { get; set; }

        public decimal CoveredArea { get; set; }

        public decimal NotCoveredArea { get; set; }

        public decimal NotForestArea { get; set; }

        public int LiquidLastDayCount { get; set; }

        public int ActiveAndFoundTodayCount { get; set; }

        public int ActiveAndFoundEarlierCount { get; set; }

        public int LocalizedCount { get; set; }

        public int ActiveCount { get; set; }

        /// <summary>
        /// The three Active area fields split area the same way as CoveredArea, NotCoveredArea and
        /// NotForestArea, but for active fires only.
        /// </summary>
        public decimal ActiveCoveredArea { get; set; }

        public decimal ActiveNotCoveredArea { get; set; }

        public decimal ActiveNotForestArea { get; set; }

        /// <summary>
        /// Starts null, since nothing here creates the list; assign it before adding groups.
        /// </summary>
        public List<CodeNamePeople> People { get; set; }

        public int BuldozerTechnic { get; set; }

        public int TracktorTechnic { get; set; }

        public int AutoTechnic { get; set; }

        public int FireTrackTechnic { get; set; }

        public string SubjectCode { get; set; }

        /// <summary>
        /// The decimal code goes with PrinadName in the next property.
        /// </summary>
        public decimal PrinadCode { get; set; }

        public string PrinadName { get; set; }

        #endregion
    }
}
