using Torsalin.Common.Querying;
using Torsalin.Interfaces.Environment;

namespace Torsalin.UI.Authentication
{
    /// <summary>
    /// Клиентский контекст вместе с пользователем
    /// </summary>
    interface IUserClientContext
    {
        /// <summary>
        /// Both members are set-only, so nothing reads them back through this interface.
        /// </summary>
        IClientContext ClientContext { set; }

        IUser User { set; }
    }
}
