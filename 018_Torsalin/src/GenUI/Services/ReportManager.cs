using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using Torsalin.Common.Querying.Progress;
using Torsalin.Exceptions;
using Torsalin.GenUI.Interfaces;
using Torsalin.GenUI.Services;
using Torsalin.UI.WPF.Controls.Progress;

namespace Torsalin.GenUI.Services
{
    /// <summary>
    /// Execute ignores the action it is given and never fills the actions list.
    /// </summary>
    public class ReportManager : IActionExecutor
    {
        private List<IActionUnit> actions;

        public void Execute(IActionUnit action)
        {
        }

        /// <summary>
        /// Has no effect for any name, null included.
        /// </summary>
        private void ReportCancelMethod(string name)
        {
        }

        /// <summary>
        /// Ignores the path, exception and state, so a failed report raises nothing here.
        /// </summary>
        private void ReportCallback(string path, ReportException ex, object state)
        {
        }
    }
}
