using System.Collections.Generic;
using System.Windows.Threading;
using Priravo.Client.Initialization;
using Priravo.Report.Initialization;
using Torsalin.UI.StartClient;
using Torsalin.UI.WPF.StartClient;

namespace Selmenia
{
    /// <summary>
    /// Шаги запуска клиента в порядке их зависимостей.
    /// </summary>
    public static class StartSteps
    {
        /// <summary>
        /// Addresses; management login (registers the IAS configurer); wait for the server's
        /// services; database update progress; login (DbConnect) registers IUser; DbDisconnect (the
        /// licence message check) needs the entity monitor and registers the association, which the
        /// data contexts step reads; subsystem rights give "LinkingDisabled", which linking reads;
        /// the regional settings read the territories through the contexts; reports are registered
        /// after them; then the main window opens (registering the settings saver over the common
        /// context) and the last step builds its ribbon from the server's menu layout.
        /// </summary>
        /// <param name="changeDb">start with the database settings (restart by ChangeDb)</param>
        /// <param name="dispatcher">the application's dispatcher, for the linking message process</param>
        public static List<IScreenInitialization> Create(bool changeDb, Dispatcher dispatcher)
        {
            return new List<IScreenInitialization>
            {
                new UriInitialization(),
                new ManagementContextInitialization(true),
                new WaitForStartServices(),
                new DbUpdateInitialization(changeDb),
                new DbConnect(),
                new DbDisconnect(),
                new ClientContextInitialization(),
                new CheckSubsytemRightsInitialization("default", "Linking"),
                new LinkingInitialization(dispatcher),
                new RegionalServicesConfigureInitialization(),
                new ReportRegistrationInitialization(),
                new MainWindowInitialization(),
                new MainWindowRibbonInitialization()
            };
        }
    }
}
