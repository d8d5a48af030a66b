/*
 * Signs in to the management authentication service and registers the resulting user and a
 * PriravoIASConfigurer for later startup stages, reading the paths that UriInitialization stores.
 * Execute calls ManagemntUser, which retries the sign-in, then builds the configurer from the root
 * WCF address and that user; failures become a ScreenInitStruct rather than escaping.
 * SettingsLinkClick lets the user choose a new root address, reruns UriInitialization with it,
 * saves it and asks the form to repeat the current stage.
 */
using System;
using System.Threading;
using Priravo.Client.Interfaces;
using Priravo.Client.Logic;
using Torsalin.Common.Querying;
using Torsalin.Environment;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Management.Client;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;

namespace Priravo.Client.Initialization
{
    /// <summary> Инициализация подключения к менеджменту  </summary>
    public class ManagementContextInitialization : IScreenInitialization
    {
        const string DevLogin = "Developer";
        const string DevPass = "<management-password>";
        /// <summary>
        /// Copied into ShowSettingsLink only on the UIException path, so other failures never show
        /// the settings link.
        /// </summary>
        bool showSettingsLink;

        public ManagementContextInitialization(bool showSettingsLink = false)
        {
            this.showSettingsLink = showSettingsLink;
        }

        /// <summary> Получает название экрана инициализации </summary>
        public string Name { get { return "Настройка взаимодействия с сервером..."; } }

        /// <summary> Выполняет инициализацию </summary>
        /// <param name="form"> Основная форма, ассоциированная с экраном инициализации</param>
        /// <returns> После выполнения возвращает результат выполнения</returns>
        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            // A registered IPathManager of another type also yields null here and ends in the
            // UIException path.
            var pathManager = RC.Get<IPathManager>() as PathManager;
            try
            {
                progress = 10;
                if (pathManager == null)
                    throw new UIException("Ошибка работы с менеджером путей, обратитесь к разработчику.");
                progress = 30;
                var user = ManagemntUser(pathManager);
                RC.Register(new PriravoIASConfigurer(pathManager.GetPath("uriWcfRoot"), user));
                progress = 100;
                return new ScreenInitStruct { Result = true };
            }
            catch (UIException ex)
            {
                // pathManager is null only when the first check threw, so its own UIMessage is
                // shown then; otherwise the message shows the root address that failed.
                return new ScreenInitStruct
                {
                    ErrorMessage = pathManager != null ? string.Format("Ошибка соединения с сервером. Строка подключения: {0}", pathManager.GetPath("uriWcfRoot")) : ex.UIMessage,
                    Result = false,
                    DescriptionMessage = "Возможно, сервер не запущен либо неправильная строка подключения.",
                    ShowSettingsLink = showSettingsLink
                };
            }
            catch (Exception ex)
            {
                if (RC.IsRegistered<ILog>())
                    RC.Get<ILog>().Error(ex, true);
                return new ScreenInitStruct { ErrorMessage = "Ошибка соединения с сервером", Result = false };
            }
        }

        /// <summary>
        /// Up to ten attempts with a fresh client each time: a UIException waits three seconds and
        /// retries, and after the tenth it is rethrown, so an unreachable server costs at least 30
        /// seconds; any other exception stops the loop at once. Success registers the user under
        /// the key ManagementUser and breaks out.
        /// </summary>
        private static Torsalin.Interfaces.Environment.IUser ManagemntUser(PathManager pathManager)
        {
            Torsalin.Interfaces.Environment.IUser user = null;
            for (var i = 1; i <= 10; i++)
            {
                try
                {
                    using (var managementClient = new ManagementAuthentication(pathManager.GetPath("uriManagementAuthentication"), string.Empty))
                    {
                        managementClient.Open();
                        user = managementClient.Authenticate(DevLogin, DevPass);
                        RC.Register(user, "ManagementUser");
                    }
                }
                catch (UIException ex)
                {
                    Thread.Sleep(3000);
                    if (i >= 10)
                        throw ex;
                    continue;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                break;
            }
            return user;
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return Execute(form);
        }

        /// <summary>
        /// Advances 10, 30, 100 in Execute and is not reset, so a failed run keeps the last value
        /// reached.
        /// </summary>
        int progress;
        public int Progress { get { return progress; } }

        public bool IsPostAuthentication { get { return false; } }

        public void SettingsLinkClick(IAuthenticationForm form)
        {
            // A null dialog result means no change; the border is turned back off in both cases.
            var prevWcfUri = new Uri((RC.Get<IPathManager>() as PathManager).GetPath("uriWcfRoot"));
            form.SetBorderEnabled(true);
            var newWcfUri = RC.Get<IAppManager>().ShowIasIpSettings(form as System.Windows.Window, prevWcfUri);
            if (newWcfUri != null)
            {
                // Reruns the path setup with the new address, which takes priority over the
                // configuration file, before the form repeats the current stage against the new
                // paths.
                new UriInitialization(newWcfUri.ToString()).Execute(null);
                var appSettings = RC.Get<System.Configuration.ApplicationSettingsBase>();
                if (appSettings != null)
                {
                    appSettings["RootWcfAddress"] = newWcfUri.ToString();
                    appSettings.Save();
                }
                form.TryExecuteFromCurrentStage();
            }
            form.SetBorderEnabled(false);
        }
    }
}
