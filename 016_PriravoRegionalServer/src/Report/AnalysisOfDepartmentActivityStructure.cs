/*
 * Holds one named row of report figures in which every measure is a pair of decimal properties,
 * one suffixed CurYear and one suffixed 5Year.
 */
namespace Priravo.Regional.Server.Report
{
    internal class AnalysisOfDepartmentActivityStructure
    {
        public string Name { get; set; }
        /// <summary>
        /// Decimals left unset read as zero, which cannot be told apart from a real zero.
        /// </summary>
        public decimal BigFirePartCurYear { get; set; }
        public decimal BigFirePart5Year { get; set; }
        public decimal oneFireSquarePartCurYear { get; set; }
        public decimal oneFireSquarePart5Year { get; set; }
        public decimal liquidFirstDayPartCurYear { get; set; }
        public decimal liquidFirstDayPart5Year { get; set; }
        public decimal oneMillionHectareFireCountPartCurYear { get; set; }
        public decimal oneMillionHectareFireCountPart5Year { get; set; }
        public decimal oneFireAverageSquarePartCurYear { get; set; }
        public decimal oneFireAverageSquarePart5Year { get; set; }
    }
}
