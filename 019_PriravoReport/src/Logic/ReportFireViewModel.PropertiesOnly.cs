/*
 * Extends the fire view model with string-keyed tables of optional counts for people and for
 * technic.
 */
using System.Collections.Generic;
using Priravo.Common.Model;
using Priravo.Common.ViewModel;
using Priravo.Controls.ViewModels;
using Torsalin.Common.Extensions;

namespace Priravo.Report.Logic
{
    public class ReportFireViewModel : FireViewModel
    {
        /// <summary>
        /// Only this class can assign it; a null value keeps a key without a count.
        /// </summary>
        public Dictionary<string, int?> PeopleCount { get; private set; }

        public Dictionary<string, int?> TechnicCount { get; private set; }
    }
}
