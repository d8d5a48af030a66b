using System.IO.Ports;
using System.Net.Sockets;

namespace Torsalin.Server.Services.Net.Translation.ChainLinks
{
    /// <summary>
    /// Link for a client accepted by a listener; closing just releases the socket.
    /// </summary>
    public class ClientAcceptedChainLink : BaseChainLink
    {
        #region Implementation
        protected override void DoAfterClientClose()
        {
            if (TcpClient != null)
            {
                TcpClient.Close();
                TcpClient = null;
            }
        }
        #endregion
    }
}
