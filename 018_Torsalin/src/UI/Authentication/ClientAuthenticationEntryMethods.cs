using System;
using System.Collections.Generic;

namespace Torsalin.UI.Authentication
{
    /// <summary>
    /// Способы входа с этого компьютера для дополнительного списка окна запуска: ключ - способ, значение - подпись
    /// </summary>
    public static class ClientAuthenticationEntryMethods
    {
        public static Dictionary<Object, String> ASLANXDSystemUser
        {
            get { return new Dictionary<Object, String> { { "SystemUser", System.Environment.UserName } }; }
        }

        public static Dictionary<Object, String> ASLANXConstSystemLogin
        {
            get { return new Dictionary<Object, String> { { "PreviousLogin", System.Environment.UserDomainName + "\\" + System.Environment.UserName } }; }
        }
    }
}
