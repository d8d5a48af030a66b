/*
 * Holds one report row as settable properties with no logic: a fire count with forest and
 * non-forest areas, the same triple per zone and for a year ago, plus an indicator label and
 * subject code.
 */
namespace Priravo.Regional.Server.Report
{
    internal class DataIndicatorsAnAccruingResultReport
    {
        public string Indicator { get; set; }

        public int FiresCount { get; set; }

        public decimal ForestArea { get; set; }

        public decimal NotForestArea { get; set; }

        public int Zona1FiresCount { get; set; }

        public decimal Zona1ForestArea { get; set; }

        public decimal Zona1NotForestArea { get; set; }

        public int Zona2FiresCount { get; set; }

        public decimal Zona2ForestArea { get; set; }

        public decimal Zona2NotForestArea { get; set; }

        public int Zona3FiresCount { get; set; }

        public decimal Zona3ForestArea { get; set; }

        public decimal Zona3NotForestArea { get; set; }

        public int YearAgoFiresCount { get; set; }

        public decimal YearAgoForestArea { get; set; }

        public decimal YearAgoNotForestArea { get; set; }

        public string SubjectCode { get; set; }

        /// <summary>
        /// Counts and areas start at zero and both strings at null until set.
        /// </summary>
        public DataIndicatorsAnAccruingResultReport()
        {
        }
    }
}
