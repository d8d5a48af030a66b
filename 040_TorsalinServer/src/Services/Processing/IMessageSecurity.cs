using Torsalin.Common.Querying;
using Torsalin.Interfaces.Environment;

namespace Torsalin.Server.Services.Processing {
    /// <summary>
    /// This filters change notices for each client's user before they are pushed.
    /// </summary>
    public interface IMessageSecurity {
        /// <summary>
        /// Can message be sent to client?
        /// </summary>
        bool CanSendMessageToClient(EntityStateEntry entry, IUser securityUser);
    }
}
