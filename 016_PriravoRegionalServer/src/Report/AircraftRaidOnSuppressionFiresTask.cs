using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    class AircraftRaidOnSuppressionFiresTask : MessageDrivenBaseReport
    {
        #region Report Data Class

        /// <summary>
        /// One row of the aircraft flight-time report. Every field except Time is held as text, so
        /// dates and numbers reach the report already formatted.
        /// </summary>
        public class AircraftRaidOnSuppressionFiresReportData
        {
            public string FireAlo { get; set; }
            public string ReportRow { get; set; }
            public string FireNumber { get; set; }
            public string FireLeshoz { get; set; }
            public string FireLesvo { get; set; }
            public string Kvartal { get; set; }
            public string PoletDate { get; set; }
            public string Marka { get; set; }
            public string BoardNumber { get; set; }
            /// <summary>
            /// This is the only numeric field, so it is the one value the report can total or
            /// format as a number.
            /// </summary>
            public decimal Time { get; set; }
            public string NaletId { get; set; }
            public string cZayavka { get; set; }
            public string LsNames { get; set; }
        }

        #endregion

        public AircraftRaidOnSuppressionFiresTask()
        {

        }

        public override void GenerateReport()
        {
        }
    }
}
