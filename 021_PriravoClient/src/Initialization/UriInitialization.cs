/*
 * Builds every service address the client uses from one root WCF address and a set of relative
 * addresses in the application configuration, stores them in the PathManager, and restarts the
 * dongle watcher against the new authentication address. The root comes from the constructor
 * argument when given, otherwise from the RootWcfAddress setting, which is how SettingsLinkClick
 * in ManagementContextInitialization applies a user-chosen address. All settings are checked
 * before any path is written, so a missing one leaves the earlier paths untouched. Later stages
 * read these paths by their keys, such as uriWcfRoot and uriManagementAuthentication.
 */
using System;
using System.Configuration;
using Torsalin.Common.Querying;
using Torsalin.Environment;
using Torsalin.ReferenceCollector;
using Torsalin.Security.Dongle.Client;
using Torsalin.Security.Dongle.Model;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;
using Priravo.Client.Interfaces;
using Torsalin.Common.Notification;

namespace Priravo.Client.Initialization
{
    public class UriInitialization : IScreenInitialization
    {
        int progress;
        /// <summary>
        /// Optional override for the root address; null or whitespace falls back to the
        /// configuration file.
        /// </summary>
        private string rootWcfAddress;

        /// <summary> Получает название экрана инициализации </summary>
        public string Name { get { return "Инициализация строк подключения..."; } }

        public UriInitialization(string rootWcfAddress = null)
        {
            this.rootWcfAddress = rootWcfAddress;
        }

        /// <summary> Выполняет инициализацию </summary>
        /// <param name="form"> Основная форма, ассоциированная с экраном инициализации</param>
        /// <returns> После выполнения возвращает результат выполнения</returns>
        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            try
            {
                progress = 10;
                var pathManager = RC.GetUnsafe<IPathManager>() as PathManager;
                if (pathManager == null)
                    return new ScreenInitStruct { Result = false, ErrorMessage = "Не найден правльный менеджер путей." };
                string wcfAddress = !string.IsNullOrWhiteSpace(rootWcfAddress) ? rootWcfAddress : ConfigurationManager.AppSettings["RootWcfAddress"];
                if (string.IsNullOrWhiteSpace(wcfAddress))
                    return new ScreenInitStruct { Result = false, ErrorMessage = "Пустая строка подключения (RootWcfAddress)." };
                wcfAddress += wcfAddress.EndsWith(@"/") ? "" : "/";
                // Each following setting is required; the first empty one returns a failure naming
                // its key, with progress left at 10.
                string authAddress = ConfigurationManager.AppSettings["AuthAddress"];
                if (string.IsNullOrWhiteSpace(authAddress))
                    return new ScreenInitStruct { Result = false, ErrorMessage = "Пустая строка подключения (AuthAddress)." };
                string managementAuthAddress = ConfigurationManager.AppSettings["ManagementAuthAddress"];
                if (string.IsNullOrWhiteSpace(managementAuthAddress))
                    return new ScreenInitStruct { Result = false, ErrorMessage = "Пустая строка подключения (ManagementAuthAddress)." };
                string contextAddress = ConfigurationManager.AppSettings["ContextAddress"];
                if (string.IsNullOrWhiteSpace(contextAddress))
                    return new ScreenInitStruct { Result = false, ErrorMessage = "Пустая строка подключения (ContextAddress)." };
                string linkingAddress = ConfigurationManager.AppSettings["WcfLinking"];
                if (string.IsNullOrWhiteSpace(linkingAddress))
                    return new ScreenInitStruct { Result = false, ErrorMessage = "Пустая строка подключения (WcfLinking)." };
                string dataLinkingAddress = ConfigurationManager.AppSettings["WcfDataLinking"];
                if (string.IsNullOrWhiteSpace(dataLinkingAddress))
                    return new ScreenInitStruct { Result = false, ErrorMessage = "Пустая строка подключения (WcfDataLinking)." };
                string commonAddress = ConfigurationManager.AppSettings["WcfCommon"];
                if (string.IsNullOrWhiteSpace(commonAddress))
                    return new ScreenInitStruct { Result = false, ErrorMessage = "Пустая строка подключения (WcfCommon)." };
                string updateAddress = ConfigurationManager.AppSettings["UpdateServer"];
                if (string.IsNullOrWhiteSpace(updateAddress))
                    return new ScreenInitStruct { Result = false, ErrorMessage = "Пустая строка подключения (UpdateServer)." };

                // Reached only when all eight values are present; uriWcfRoot keeps the
                // slash-terminated root, and the other paths combine it with their relative parts.
                pathManager.SetPath("uriWcfRoot", wcfAddress);
                pathManager.SetPath("uriAuthentication", CCHelper.CombineUri(wcfAddress, authAddress));
                pathManager.SetPath("uriManagementAuthentication", CCHelper.CombineUri(wcfAddress, managementAuthAddress));
                pathManager.SetPath("uriDataYasen", CCHelper.CombineUri(wcfAddress, contextAddress));
                pathManager.SetPath("uriLinking", CCHelper.CombineUri(wcfAddress, linkingAddress));
                pathManager.SetPath("uriDataLinking", CCHelper.CombineUri(wcfAddress, dataLinkingAddress));
                pathManager.SetPath("uriDataCommon", CCHelper.CombineUri(wcfAddress, commonAddress));

                pathManager.SetPath("uriUpdate",
                    CCHelper.CombineUri(
                        wcfAddress.Replace(@"net.tcp://", @"http://")
                            .Replace(@"2666", @"3666")
                            .Replace(@"Intranet", @"Internet"), updateAddress));

                // A watcher from an earlier run is stopped and unsubscribed from ChkQ
                // notifications so it does not keep checking against the old address; only a
                // WatchDongle instance is handled this way.
                var oldWatcher = RC.Get<IWatchDongle>() as WatchDongle;
                if (oldWatcher != null)
                {
                    oldWatcher.StopWatchDongle();
                    RC.Get<IEntityMonitor>().Unsubscribe<ChkQ>(oldWatcher);
                }
                var newWatcher = new WatchDongle(typeof(Data.Galretia.Client.WcfAuthenticationYasen.WcfAuthenticationClient), pathManager.GetPath("uriAuthentication"));
                var appManager = RC.Get<IAppManager>();
                // Without an app manager the new watcher is still registered but never started.
                if (appManager != null)
                    newWatcher.StartWatchDongle(appManager.ApplicationShutdown);
                RC.Register<IWatchDongle>(newWatcher);
                progress = 100;
            }
            catch (Exception ex)
            {
                // Any failure, including one from the watcher swap after the paths are already
                // set, is logged and reported with the same generic message.
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                return new ScreenInitStruct { Result = false, ErrorMessage = "Не удалось считать файлы." };
            }
            return new ScreenInitStruct { Result = true };
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return Execute(form);
        }

        public int Progress { get { return progress; } }

        public bool IsPostAuthentication { get { return false; } }

        public void SettingsLinkClick(IAuthenticationForm form)
        {
        }
    }
}
