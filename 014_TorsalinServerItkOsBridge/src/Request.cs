/*
 * Holds per-client state for a TcpClient: a growing byte buffer, a command byte, expected and
 * accepted data counts, and a string-keyed dictionary for extra values. A null client is rejected
 * at construction.
 */
using System.Collections.Generic;
using System.Net.Sockets;

namespace Torsalin.Server.ItkOs.Bridge
{
    class Request
    {
        public Request(TcpClient client)
        {
            if (client == null)
            {
                throw new System.ArgumentNullException("client");
            }

            Client = client;
            Buffer = new List<byte>();
            LocalDataStoreSlot = new Dictionary<string, object>();
        }

        public TcpClient Client { get; private set; }

         public byte Command { get; set; }

        public List<byte> Buffer { get; private set; }

        public int DataCount { get; set; }

        public int DataAcceptedCount { get; set; }

        public Dictionary<string, object> LocalDataStoreSlot { get; private set; }
    }
}
