using System;

using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    class Table61Task : MessageDrivenBaseReport
    {
        public Table61Task()
        {
        }

        /// <summary>
        /// Body is empty, so this override produces no output; any filling of Table61Data rows must
        /// be added here.
        /// </summary>
        public override void GenerateReport()
        {
        }

        /// <summary>
        /// One row per forestry unit, keyed by TerCode and Rnk; the five Kpo columns split days and
        /// fires by fire-danger class.
        /// </summary>
        public class Table61Data
        {
            public string TerCode { get; set; }
            public string Rnk { get; set; }
            public int Kpo1CountDay { get; set; }
            public int Kpo2CountDay { get; set; }
            public int Kpo3CountDay { get; set; }
            public int Kpo4CountDay { get; set; }
            public int Kpo5CountDay { get; set; }
            /// <summary>
            /// Holds the total across the five fire-danger classes.
            /// </summary>
            public int KpoAllCountDay { get; set; }
            public int FiresCountKpo1 { get; set; }
            public int FiresCountKpo2 { get; set; }
            public int FiresCountKpo3 { get; set; }
            public int FiresCountKpo4 { get; set; }
            public int FiresCountKpo5 { get; set; }
            public int FiresCountKpoAll { get; set; }
            public int FoundByAircraft { get; set; }
            public DateTime BeginScale { get; set; }
            public DateTime EndScale { get; set; }
            public string PeriodScale { get; set; }
        }
    }
}
