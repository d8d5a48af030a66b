/*
 * Pairs a TcpClient with a fixed 4096-byte buffer and a last-activity time, which starts as the
 * local time at construction; a null client throws.
 */
using System;
using System.Net.Sockets;

namespace Torsalin.Server.ItkOs.Bridge
{
    internal class TcpConnectionInfo
    {
        public byte[] Buffer = new byte[4096];

        public TcpConnectionInfo(TcpClient client)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            Client = client;
            LastActivityTime = DateTime.Now;
        }

        public TcpClient Client { get; private set; }

        public DateTime LastActivityTime { get; set; }
    }
}
