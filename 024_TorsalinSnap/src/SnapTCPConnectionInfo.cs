/*
 * Holds the state kept for one accepted TCP client: the TcpClient, its remote endpoint captured as
 * text, a caller-set integer address, the time of the last ping or data, and a receive buffer
 * sized to the socket.
 */
using System;
using System.Net.Sockets;
using System.Collections.Concurrent;
using Torsalin.Common;

namespace Torsalin.Snap
{
    /// <summary>
    /// Class which contains every info about a TCP connection to client
    /// </summary>
    public class SnapTCPConnectionInfo
    {
        private int _address = 0;
        /// <summary>
        /// Address
        /// </summary>
        public int Address
        {
            get { return _address; }
            set { _address = value; }
        }

        private TcpClient _client = null;
        public TcpClient Client
        {
            get
            {
                return _client;
            }
            private set
            {
                _client = value;
            }
        }

        private string _remoteEndpoint = null;
        public string RemoteEndPoint
        {
            get
            {
                return _remoteEndpoint;
            }
            private set
            {
                _remoteEndpoint = value;
            }
        }

        /// <summary>
        /// Stays DateTime.MinValue until a caller sets it.
        /// </summary>
        private DateTime _lastGotPingOrDataTime;
        public DateTime LastGotPingOrDataTime
        {
            get
            {
                return _lastGotPingOrDataTime;
            }
            set
            {
                _lastGotPingOrDataTime = value;
            }
        }

        private readonly byte[] buffer;
        /// <summary>
        /// Returns the same array each time, so every reader and writer shares one buffer.
        /// </summary>
        public byte[] Buffer { get { return buffer; } }

        public SnapTCPConnectionInfo(TcpClient client)
        {
            this.Client = client;
            // Captured once here, so the text stays readable after the socket closes; a null
            // client throws at this line.
            this.RemoteEndPoint = client.Client.RemoteEndPoint.ToString();
            // The length is fixed from ReceiveBufferSize at construction, so later changes to that
            // size do not resize this buffer.
            this.buffer = new byte[client.ReceiveBufferSize];
        }
    }
}
