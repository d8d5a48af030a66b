/*
 * Read-only login and password pair, the type ILoginPasswordKeeper saves and returns.
 */
using System;

namespace Torsalin.UI.Authentication
{
    /// <summary>
    /// Пара логин-пароль
    /// </summary>
    public interface ILoginPassword
    {
        String Login { get; }

        String Password { get; }
    }
}
