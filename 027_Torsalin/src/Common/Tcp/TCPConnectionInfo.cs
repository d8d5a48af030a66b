/*
 * Holds per-connection state for one TcpClient: the remote endpoint text taken from the socket, a
 * receive buffer, a separately assigned subscriber address, and the time data or a ping last
 * arrived. Callers update the address and timestamp through setters. The buffer and endpoint are
 * fixed when the object is built.
 */
using System;
using System.Net.Sockets;
using System.Net;

namespace Torsalin.Common.Tcp
{
    /// <summary>
    /// Класс, содержащий информацию о соединении
    /// </summary>
    public class TCPConnectionInfo
    {
        #region Fields

        private string address;
        private TcpClient client;
        private string remoteEndPoint;
        private DateTime lastGotPingOrDataTime;
        private readonly byte[] buffer;

        #endregion

        #region Constructors

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="client">ориентированный на поток сетевой сокет</param>
        public TCPConnectionInfo(TcpClient client)
        {
            // The buffer size is read from the client before anything else, so a null client
            // throws here. Later changes to ReceiveBufferSize do not resize this buffer.
            buffer = new byte[client.ReceiveBufferSize];

            Client = client;
            // Starts at construction time so a new connection has a baseline before any data
            // arrives.
            lastGotPingOrDataTime = DateTime.Now;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Буфер
        /// </summary>
        public byte[] Buffer
        {
            get { return buffer; }
        }

        /// <summary>
        /// Адрес абонента
        /// </summary>
        public string Address
        {
            // Set by callers and kept apart from RemoteEndPoint, which is read from the socket.
            get { return address; }
            set { address = value; }
        }

        /// <summary>
        /// ориентированный на поток сетевой сокет
        /// </summary>
        public TcpClient Client
        {
            get
            {
                return this.client;
            }
            private set
            {
                this.client = value;
                if (value != null)
                {
                    IPEndPoint endPoint = value.Client.RemoteEndPoint as IPEndPoint;
                    // Builds the IP address, a colon and the port number. This needs a socket
                    // whose remote endpoint is an IPEndPoint.
                    this.RemoteEndPoint = endPoint.Address + ":" + endPoint.Port;
                }
                else
                {
                    this.RemoteEndPoint = null;
                }
            }
        }

        /// <summary>
        /// Удаленный IP-адрес и TCP-порт клиента
        /// </summary>
        public string RemoteEndPoint
        {
            get
            {
                return this.remoteEndPoint;
            }
            private set
            {
                this.remoteEndPoint = value;
            }
        }

        /// <summary>
        /// Последняя полученная дата времени
        /// </summary>
        public DateTime LastGotPingOrDataTime
        {
            get { return lastGotPingOrDataTime; }
            // Uses local time, like the constructor, so comparisons with DateTime.Now stay
            // consistent.
            set { lastGotPingOrDataTime = value; }
        }
        #endregion
    }
}
