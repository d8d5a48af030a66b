using System;
using System.Configuration;
using System.Runtime.CompilerServices;
using Torsalin.Common.Querying;
using Torsalin.Environment;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;
using Torsalin.Common.Notification;
using Torsalin.Security.Dongle;
using Torsalin.Security.Dongle.Model;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;

namespace Torsalin.UI.WPF.StartClient
{
    /// <summary>
    /// Login start-up step that reports itself as a post-authentication step: it checks the login
    /// and password typed in the start form on the authentication service and registers the user
    /// (IUser).
    /// </summary>
    public class DbConnect : IScreenInitialization
    {
        private int progress;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DbConnect()
        {
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "Вход пользователя..."; }
        }

        /// <summary>
        /// Each call builds a new ScreenInitStruct, so no result object is shared between Execute
        /// calls or with TryRepair. Without a typed login the step fails, and the form shows its
        /// sign-in panel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            var result = new ScreenInitStruct();
            progress = 0;
            ILoginPassword lp = form.LoginPassword;
            if (lp == null || string.IsNullOrEmpty(lp.Login))
            {
                result.ErrorMessage = StartClientStrings.EnterPassword;
                return result;
            }

            try
            {
                // The authentication client type is named in the configuration (AuthenticationClientType).
                Type clientType = Type.GetType(ConfigurationManager.AppSettings["AuthenticationClientType"] ?? string.Empty);
                if (clientType == null)
                    throw new UIException("Не найден клиент службы аутентификации (AuthenticationClientType).");
                string address = (RC.GetUnsafe<IPathManager>() as PathManager)?.GetPath("uriAuthentication");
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
                {
                    result.ErrorMessage = "Неверное имя пользователя или пароль.";
                    return result;
                }

                RC.Register<IUser>(user);
                progress = 100;
                result.Result = true;
            }
            catch (UIException e)
            {
                result.ErrorMessage = e.UIMessage;
            }
            catch (Exception e)
            {
                if (RC.IsRegistered<Torsalin.Interfaces.Logging.ILog>())
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                result.ErrorMessage = "Ошибка входа: " + e.Message;
            }

            return result;
        }

        /// <summary>
        /// Repair asks for the login again: the form shows its sign-in panel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            var result = new ScreenInitStruct();
            result.ErrorMessage = StartClientStrings.EnterPassword;
            return result;
        }

        public int Progress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return progress; }
        }

        public bool IsPostAuthentication
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return true; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SettingsLinkClick(IAuthenticationForm form)
        {
        }
    }
}
