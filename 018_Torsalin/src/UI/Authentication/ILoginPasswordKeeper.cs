/*
 * Keeps login and password pairs under an application name.
 */
using System;

namespace Torsalin.UI.Authentication
{
    /// <summary>
    /// Хранилище сохраненных логинов и паролей приложений
    /// </summary>
    public interface ILoginPasswordKeeper
    {
        /// <summary>
        /// Takes the two strings directly; the next overload takes a ready ILoginPassword pair.
        /// </summary>
        void Save(String applicationName, String login, String password);

        void Save(String applicationName, ILoginPassword iLoginPassword);

        ILoginPassword Get(String applicationName);

        void Reset(String applicationName);
    }
}
