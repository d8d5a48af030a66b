using System.Collections.Generic;
using Priravo.Client.Initialization;
using Torsalin.UI.StartClient;

namespace Priravo.Bkpo.UI.Initialization
{
    /// <summary>
    /// Шаги запуска БКПО в окне StartClientForm
    /// </summary>
    public static class StartSteps
    {
        /// <summary>
        /// The services the windows take from RC and the management login (for the server's GPS source
        /// manager) come before login; the protection file step comes first after it: without the file
        /// the main window is never shown (StartClientForm stops at the first failed stage, and
        /// MainWindowInitialization checks the file again).
        /// </summary>
        public static List<IScreenInitialization> Create()
        {
            return new List<IScreenInitialization>
            {
                new BkpoServicesInitialization(),
                new ManagementContextInitialization(),
                new MapXFileMapInizialization(),
                new MainWindowInitialization()
            };
        }
    }
}
