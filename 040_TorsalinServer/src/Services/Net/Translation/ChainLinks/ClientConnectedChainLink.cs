/*
 * A chain link built with a target address and port. Its Connect hands the work to the base class
 * and always reports success, and on client close it closes and forgets the current TcpClient.
 */
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Net.Translation.ChainLinks
{
    public class ClientConnectedChainLink : BaseChainLink
    {
        #region Fields
        private readonly IPAddress ipAddress;
        private readonly int port;
        #endregion

        #region Constructors
        public ClientConnectedChainLink(byte chainId, int bufferLength, Logger log, IPAddress ipAddress, int port)
            : base(chainId, bufferLength, log)
        {
            this.ipAddress = ipAddress;
            this.port = port;
        }
        #endregion

        #region Implementation
        protected override bool Connect()
        {
            // Call to base class to let him dispatch connect into the active connecting thread.
            base.Connect();
            // There is no need to actually connect.
            return true;
        }
        /// <summary>
        /// Setting TcpClient to null after closing it means a later close finds null and does
        /// nothing.
        /// </summary>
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
