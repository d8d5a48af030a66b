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
        /// The protection file step comes first: without it the main window is never shown.
        /// The main window step (MainWindowInitialization) follows it once it builds and once
        /// StartClientForm stops its post-stages at the first failed one (request in 018).
        /// </summary>
        public static List<IScreenInitialization> Create()
        {
            return new List<IScreenInitialization>
            {
                new MapXFileMapInizialization()
            };
        }
    }
}
