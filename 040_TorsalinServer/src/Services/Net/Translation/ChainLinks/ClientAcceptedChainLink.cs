/*
 * A chain link that works over a TCP client handed to it; when that client closes, the link closes
 * the client and drops its own reference.
 */
using System.IO.Ports;
using System.Net.Sockets;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Net.Translation.ChainLinks
{
    public class ClientAcceptedChainLink : BaseChainLink
    {
        #region Constructors
        public ClientAcceptedChainLink(byte chainId, int bufferLength, Logger log)
            : base(chainId, bufferLength, log)
        {
        }
        #endregion

        #region Implementation
        protected override void DoAfterClientClose()
        {
            // The null check makes a repeated close do nothing.
            if (TcpClient != null)
            {
                TcpClient.Close();
                TcpClient = null;
            }
        }
        #endregion
    }
}
