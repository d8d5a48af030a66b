using Priravo.Common.Model.Adjustments;
using Torsalin.Enums;
using Torsalin.Server.Services.Reporting;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Priravo.Regional.Server.Report
{
    internal class FireRegistryTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Fire view model extended with per-category counts for the registry report; the keys are
        /// category names and a null value means no figure.
        /// </summary>
        public class ReportFireViewModel : Priravo.Common.ViewModel.FireViewModel
        {
            /// <summary>
            /// The setters are private, so these dictionaries are filled only inside this class.
            /// </summary>
            public Dictionary<string, int?> PeopleCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)]  private set; }
            public Dictionary<string, int?> TechnicCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)]  private set; }
        }
    }
}
