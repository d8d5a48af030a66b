using System;
using System.Configuration;
using Torsalin.Common.Querying;
using Torsalin.Environment;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;

namespace Selmenia
{
    /// <summary>
    /// Вход пользователя: проверяет введённые в окне запуска логин и пароль на сервере аутентификации
    /// и регистрирует вошедшего пользователя (IUser).
    /// </summary>
    public class LoginInitialization : IScreenInitialization
    {
        private int progress;

        public string Name { get { return "Вход пользователя..."; } }

        public int Progress { get { return progress; } }

        public bool IsPostAuthentication { get { return false; } }

        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            progress = 0;
            ILoginPassword lp = form.LoginPassword;
            // Without a typed login the step fails, and the form shows its sign-in panel.
            if (lp == null || string.IsNullOrEmpty(lp.Login))
                return new ScreenInitStruct { Result = false, ErrorMessage = StartClientStrings.EnterPassword };
            try
            {
                // The authentication client type is named in the configuration (AuthenticationClientType).
                Type clientType = Type.GetType(ConfigurationManager.AppSettings["AuthenticationClientType"] ?? string.Empty);
                if (clientType == null)
                    throw new UIException("Не найден клиент службы аутентификации (AuthenticationClientType).");
                var pathManager = RC.Get<IPathManager>() as PathManager;
                string address = pathManager?.GetPath("uriAuthentication");
                if (string.IsNullOrEmpty(address))
                    address = ConfigurationManager.AppSettings["RootWcfAddress"] + ConfigurationManager.AppSettings["AuthAddress"];
                progress = 30;
                IUser user;
                using (var authentication = new ClientAuthentication(clientType, address))
                {
                    authentication.Open();
                    user = authentication.Authenticate(lp.Login, lp.Password);
                }
                if (user == null)
                    return new ScreenInitStruct { Result = false, ErrorMessage = "Неверное имя пользователя или пароль." };
                RC.Register<IUser>(user);
                progress = 100;
                return new ScreenInitStruct { Result = true };
            }
            catch (UIException e)
            {
                return new ScreenInitStruct { Result = false, ErrorMessage = e.UIMessage };
            }
            catch (Exception e)
            {
                if (RC.IsRegistered<Torsalin.Interfaces.Logging.ILog>())
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                return new ScreenInitStruct { Result = false, ErrorMessage = "Ошибка входа: " + e.Message };
            }
        }

        /// <summary>Repair asks for the login again: the form shows its sign-in panel.</summary>
        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return new ScreenInitStruct { Result = false, ErrorMessage = StartClientStrings.EnterPassword };
        }

        public void SettingsLinkClick(IAuthenticationForm form) { }
    }
}
