using System;
using System.Collections.Generic;
using Torsalin.UI.Authentication;

namespace Torsalin.UI.WPF.Classes
{
    /// <summary>
    /// Хранитель логина и пароля на время работы процесса, по имени приложения
    /// </summary>
    public class DefaultLpkeeper : ILoginPasswordKeeper
    {
        private static readonly Dictionary<String, ILoginPassword> saved = new Dictionary<String, ILoginPassword>();

        public DefaultLpkeeper(String applicationName)
        {
            ApplicationName = applicationName ?? String.Empty;
        }

        public String ApplicationName { get; private set; }

        public void Save(String applicationName, String login, String password)
        {
            Save(applicationName, new LoginPassword(login, password));
        }

        public void Save(String applicationName, ILoginPassword iLoginPassword)
        {
            lock (saved) saved[applicationName ?? String.Empty] = iLoginPassword;
        }

        public ILoginPassword Get(String applicationName)
        {
            ILoginPassword lp;
            lock (saved) return saved.TryGetValue(applicationName ?? String.Empty, out lp) ? lp : null;
        }

        public void Reset(String applicationName)
        {
            lock (saved) saved.Remove(applicationName ?? String.Empty);
        }
    }

    /// <summary>
    /// Пара логин-пароль
    /// </summary>
    public class LoginPassword : ILoginPassword
    {
        public LoginPassword(String login, String password)
        {
            Login = login;
            Password = password;
        }

        public String Login { get; private set; }

        public String Password { get; private set; }
    }
}
