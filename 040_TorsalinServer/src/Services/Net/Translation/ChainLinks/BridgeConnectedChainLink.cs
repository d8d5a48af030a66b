using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Net.Translation.ChainLinks
{
    /// <summary>
    /// Link that opens its own outbound connection on a background thread and reconnects after the
    /// client closes.
    /// </summary>
    public class BridgeConnectedChainLink : BaseChainLink
    {
        #region Fields
        private readonly IPAddress ipAddress;
        private readonly int port;
        private Thread connectionThread;
        #endregion

        #region Constructors
        public BridgeConnectedChainLink(byte chainId, int bufferLength, Logger log, IPAddress ipAddress, int port)
            : base(chainId, bufferLength, log)
        {
            this.ipAddress = ipAddress;
            this.port = port;
        }
        #endregion

        #region Implementation
        public override void Start()
        {
            // The write and packet threads run the link; IsStarted holds while they do.
            base.Start();
            // A background thread keeps a hung connect from blocking process shutdown.
            connectionThread = new Thread(DoConnect);
            connectionThread.IsBackground = true;
            connectionThread.Start();
        }
        public override void Stop()
        {
            base.Stop();
            // Join relies on base.Stop clearing IsStarted; otherwise the connect loop never ends
            // and Join blocks.
            connectionThread.Join();
            connectionThread = null;

            TcpClient = null;
        }
        private void DoConnect()
        {
            // Polls while started, connecting only when TcpClient is null, so a live connection is
            // left alone.
            while (IsStarted)
            {
                // Try to connect.
                if (TcpClient == null)
                {
                    TcpClient = new TcpClient(ipAddress.AddressFamily);
                    try
                    {
                        TcpClient.Connect(ipAddress, port);
                    }
                    catch
                    { 
                        // do not log exceptions here - if service is disabled everything is ok.
                        TcpClient = null;
                    }
                    if (TcpClient != null)
                        // The connecetion is successfull!
                        DoClientConnected(TcpClient);
                }
                // Pause between attempts keeps an unreachable peer from spinning the loop.
                Thread.Sleep(400);
            }
        }
        protected override bool Connect()
        {
            // Don't use this method with this link!
            // Custom connection logic is implemented in thread.
            return true;
        }
        protected override void DoAfterClientClose()
        {
            // The base calls this from Stop, after its stop event is set, so IsStarted is false there
            // and a stopped link (which the base cannot restart) is not stopped and started again.
            if (IsStarted)
            {
                Stop();
                Start();
            }
        }
        #endregion

    }
}
