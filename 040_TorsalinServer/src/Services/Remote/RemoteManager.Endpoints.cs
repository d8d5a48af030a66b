using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Torsalin.Server.Services.Remote
{
    /// <summary>
    /// Address and port of remote access.
    /// </summary>
    public class IpEndpoint
    {
        public IpEndpoint(string host, int port)
        {
            Host = host;
            Port = port;
        }

        public string Host { get; private set; }
        public int Port { get; private set; }
    }

    /// <summary>
    /// Remote access endpoints: each listens on its port and gives every client that connects the
    /// current picture.
    /// </summary>
    public partial class RemoteManager
    {
        private readonly List<IpEndpoint> endPoints = new List<IpEndpoint>();
        private readonly List<TcpListener> listeners = new List<TcpListener>();

        public void AddEndPoint(IpEndpoint endPoint)
        {
            endPoints.Add(endPoint);
        }

        public void Start()
        {
            foreach (IpEndpoint endPoint in endPoints)
            {
                IPAddress address = endPoint.Host == "localhost" ? IPAddress.Loopback : IPAddress.Parse(endPoint.Host);
                TcpListener listener = new TcpListener(address, endPoint.Port);
                listener.Start();
                listeners.Add(listener);
                listener.BeginAcceptTcpClient(Accept, listener);
            }
        }

        public void ShutDown()
        {
            foreach (TcpListener listener in listeners)
            {
                listener.Stop();
            }

            listeners.Clear();
        }

        private void Accept(IAsyncResult result)
        {
            TcpListener listener = (TcpListener)result.AsyncState;
            try
            {
                using (TcpClient client = listener.EndAcceptTcpClient(result))
                {
                    listener.BeginAcceptTcpClient(Accept, listener);
                    byte[] picture = GetPicture();
                    if (picture != null)
                    {
                        client.GetStream().Write(picture, 0, picture.Length);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // the listener was stopped
            }
        }
    }
}
