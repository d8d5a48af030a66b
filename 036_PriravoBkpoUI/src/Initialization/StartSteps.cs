using System.Collections.Generic;
using Torsalin.UI.StartClient;

namespace Priravo.Bkpo.UI.Initialization
{
    /// <summary>
    /// Шаги запуска БКПО в окне StartClientForm
    /// </summary>
    public static class StartSteps
    {
        /// <summary>
        /// The protection file step comes first: without it the main window is never shown
        /// (MainWindowInitialization checks the file again, as StartClientForm runs every post-stage).
        /// </summary>
        public static List<IScreenInitialization> Create()
        {
            return new List<IScreenInitialization>
            {
                new MapXFileMapInizialization(),
                new MainWindowInitialization()
            };
        }
    }
}
