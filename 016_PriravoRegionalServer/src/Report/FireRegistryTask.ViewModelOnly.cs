/*
 * Extends the fire view model with two string-keyed counts of nullable integers, assignable only
 * within the nested class.
 */
using System.Collections.Generic;
using Torsalin.Enums;
using Torsalin.Server.ItkOs.Bridge;
using Torsalin.Server.Services.Reporting;
using Priravo.Common.Model.Adjustments;
using Priravo.Common.ViewModel;
using Stimulsoft.Report;
using Stimulsoft.Report.Export;

namespace Priravo.Regional.Server.Report
{
    class FireRegistryTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// The new modifier hides any same-named member inherited from MessageDrivenBaseReport.
        /// </summary>
        public new class ReportFireViewModel : FireViewModel
        {
            /// <summary>
            /// Values may be null; the private setter stops outside code replacing the dictionary.
            /// </summary>
            public Dictionary<string, int?> PeopleCount { get; private set; }
            public Dictionary<string, int?> TechnicCount { get; private set; }
        }
    }
}
