using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Torsalin.Exceptions;

namespace Torsalin.Common.Tcp
{
    /// <summary>
    /// Called when an asynchronous send has ended; exception is null on success.
    /// </summary>
    public delegate void TCPChannelSendDataCallback(object state, TorsalinException exception);

    /// <summary>
    /// TCP channel: listens on an address and port, keeps its connections (accepted and opened
    /// with Connect) and raises DataGot for every block read and DataSent for every block written.
    /// </summary>
    public class TCPChannel : IDisposable
    {
        private readonly string address;
        private readonly int port;
        private TcpListener listener;
        private readonly List<TCPConnectionInfo> connections = new List<TCPConnectionInfo>();
        private event EventHandler<DataTransferEventArgs> dataGot;
        private event EventHandler<DataTransferEventArgs> dataSent;

        public TCPChannel(string address, int port)
        {
            this.address = address;
            this.port = port;
        }

        /// <summary>
        /// The port listened on; after Start with port 0 the port the system chose.
        /// </summary>
        public int Port
        {
            get { return listener != null ? ((IPEndPoint)listener.LocalEndpoint).Port : port; }
        }

        /// <summary>
        /// The open connections; lock the list while walking it.
        /// </summary>
        public List<TCPConnectionInfo> Connections
        {
            get { return connections; }
        }

        public void AddDataGotEvent(EventHandler<DataTransferEventArgs> handler) { dataGot += handler; }
        public void RemoveDataGotEvent(EventHandler<DataTransferEventArgs> handler) { dataGot -= handler; }
        public void AddDataSentEvent(EventHandler<DataTransferEventArgs> handler) { dataSent += handler; }
        public void RemoveDataSentEvent(EventHandler<DataTransferEventArgs> handler) { dataSent -= handler; }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Parse(address), port);
            listener.Start();
            listener.BeginAcceptTcpClient(AcceptCallback, listener);
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Stop();
                listener = null;
            }
            lock (connections)
            {
                foreach (TCPConnectionInfo connection in connections)
                {
                    connection.Client.Close();
                }
                connections.Clear();
            }
        }

        /// <summary>
        /// Opens a connection to another channel; data it sends back raises DataGot.
        /// </summary>
        public TCPConnectionInfo Connect(string host, int remotePort)
        {
            return AddConnection(new TcpClient(host, remotePort));
        }

        public void Send(TCPConnectionInfo connection, byte[] data)
        {
            connection.Client.GetStream().Write(data, 0, data.Length);
            EventHandler<DataTransferEventArgs> handler = dataSent;
            if (handler != null)
                handler(this, new DataTransferEventArgs(connection, data));
        }

        /// <summary>
        /// Sends on a pool thread and reports the end through the callback.
        /// </summary>
        public void SendAsync(TCPConnectionInfo connection, byte[] data, TCPChannelSendDataCallback callback, object state)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                TorsalinException error = null;
                try
                {
                    Send(connection, data);
                }
                catch (Exception ex)
                {
                    error = new TorsalinException(ex.Message, ex);
                }
                if (callback != null)
                    callback(state, error);
            });
        }

        private void AcceptCallback(IAsyncResult result)
        {
            TcpListener current = (TcpListener)result.AsyncState;
            try
            {
                AddConnection(current.EndAcceptTcpClient(result));
                current.BeginAcceptTcpClient(AcceptCallback, current);
            }
            catch (ObjectDisposedException)
            {
                // the listener was stopped
            }
            catch (SocketException)
            {
            }
        }

        private TCPConnectionInfo AddConnection(TcpClient client)
        {
            TCPConnectionInfo connection = new TCPConnectionInfo(client);
            lock (connections)
            {
                connections.Add(connection);
            }
            BeginRead(connection);
            return connection;
        }

        private void BeginRead(TCPConnectionInfo connection)
        {
            try
            {
                connection.Client.GetStream().BeginRead(connection.Buffer, 0, connection.Buffer.Length, ReadCallback, connection);
            }
            catch (Exception)
            {
                RemoveConnection(connection);
            }
        }

        private void ReadCallback(IAsyncResult result)
        {
            TCPConnectionInfo connection = (TCPConnectionInfo)result.AsyncState;
            int count;
            try
            {
                count = connection.Client.GetStream().EndRead(result);
            }
            catch (Exception)
            {
                count = 0;
            }
            if (count == 0)
            {
                // the other side closed the connection
                RemoveConnection(connection);
                return;
            }

            connection.LastGotPingOrDataTime = DateTime.Now;
            byte[] data = new byte[count];
            Array.Copy(connection.Buffer, data, count);
            EventHandler<DataTransferEventArgs> handler = dataGot;
            if (handler != null)
                handler(this, new DataTransferEventArgs(connection, data));

            BeginRead(connection);
        }

        private void RemoveConnection(TCPConnectionInfo connection)
        {
            lock (connections)
            {
                connections.Remove(connection);
            }
            connection.Client.Close();
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
