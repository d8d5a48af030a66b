namespace Priravo.Regional.Server.Report {
    using Torsalin.Server.Services.Reporting;

    /// <summary>
    /// Server task behind the daily report on forest fires still burning in a chosen territory,
    /// built on the shared message-driven report base.
    /// </summary>
    internal class InfoForestFiresServerTask : MessageDrivenBaseReport {
        /// <summary>
        /// One report row per fire; numeric fields sit beside their preformatted string forms,
        /// FireNumber with FireNumberStr and the areas with their Str twins.
        /// </summary>
        public class DataInfoForestFiresReport {
            public string Alo { get; set; }

            public string FireNumberStr { get; set; }

            public string LeshozLesvoPrinad { get; set; }

            public string DinDate { get; set; }

            public decimal ForestArea { get; set; }

            public string ForestAreaStr { get; set; }

            public decimal NotForestArea { get; set; }

            public string NotForestAreaStr { get; set; }

            public string PeopleWorked { get; set; }

            public string TechnicWorked { get; set; }

            public string PeopleRequired { get; set; }

            public string TechnicRequired { get; set; }

            public decimal Zona { get; set; }

            public decimal FireNumber { get; set; }

            public decimal FireNumberLes { get; set; }

            public string Pstate { get; set; }

            /// <summary>
            /// Position of the row in the report output.
            /// </summary>
            public int OrderElement { get; set; }
        }
    }
}
