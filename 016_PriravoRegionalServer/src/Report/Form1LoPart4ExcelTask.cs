using System;
using Data.FormLo.Model.Models;
using DateTime = System.DateTime;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Builds part 4 of the form as a spreadsheet. Being internal, it is visible only inside this
    /// assembly.
    /// </summary>
    internal class Form1LoPart4ExcelTask : Torsalin.Server.Services.Reporting.MessageDrivenBaseReport
    {


        #region constructor

        public Form1LoPart4ExcelTask()
            : base()
        {

        }

        #endregion

        #region public methods

        public override void GenerateReport()
        {

        }

        #endregion

        #region internal class columns

        /// <summary>
        /// One spreadsheet row per formation: its work and its available resources, both held as
        /// text.
        /// </summary>
        public class ColumnForm1LoPart4Report
        {
            /// <summary>
            /// An int, so it reads zero when not set.
            /// </summary>
            public int FormationCode { get; set; }

            public string ColumnWork { get; set; }

            public string ColumnAvailability { get; set; }
        }
        #endregion
    }
}
