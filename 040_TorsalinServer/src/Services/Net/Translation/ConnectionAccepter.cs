using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Torsalin.Common.Logging;
using Torsalin.Server.Services.Net.Translation.ChainLinks;

namespace Torsalin.Server.Services.Net.Translation
{
    /// <summary>
    /// Accepts client connections and bridge connections on two separate ports and registers each
    /// as a chain link keyed by its one-byte chain id.
    /// </summary>
    public class ConnectionAccepter : BaseConnectionWorker
    {
        #region Members

        TcpListener newClientAccepter;
        TcpListener bridgeClientAccepter;

        #endregion

        public override void Start()
        {
            base.Start();

            newClientAccepter = new TcpListener(IPAddress.Any, Settings.Default.NewClientPort);
            newClientAccepter.Start();
            // Each accept callback re-arms the next accept itself, so only one accept is
            // outstanding per listener at a time.
            newClientAccepter.BeginAcceptTcpClient(AcceptNewClientConnection, null);

            bridgeClientAccepter = new TcpListener(IPAddress.Any, Settings.Default.BridgeClientPort);
            bridgeClientAccepter.Start();
            bridgeClientAccepter.BeginAcceptTcpClient(AcceptBridgeClientConnection, null);
        }

        public override void Stop()
        {
            base.Stop();

            newClientAccepter.Stop();
            bridgeClientAccepter.Stop();
        }

        #region Private Methods

        void AcceptNewClientConnection(IAsyncResult asyncResult)
        {
            // After Stop the pending accept still completes; it must be ended here and no further
            // accept is queued.
            if (Working)
            {
                var newTcpClient = newClientAccepter.EndAcceptTcpClient(asyncResult);

                var newClientChainLink = new ClientAcceptedChainLink(Logger.Instance);
                newClientChainLink.ChangeInnerClient(newTcpClient);

                Logger.Instance.Info(Tag + "New client accepted");

                var readBuffer = new byte[Settings.Default.ReadBufferLength];
                // The read is started before the link is registered, so the first callback can
                // arrive before the id is in chainLinks.
                newTcpClient.GetStream().BeginRead(readBuffer, 0, Settings.Default.ReadBufferLength, newClientChainLink.ReadCallbackContinueChainRead, null);

                // TryAdd keeps the existing link if the id is already present, and the new link is
                // then not tracked.
                chainLinks.TryAdd(newClientChainLink.ChainId, newClientChainLink);

                // The client learns its chain id from this single byte, sent before any relayed
                // data.
                newTcpClient.Client.Send(new byte[] { newClientChainLink.ChainId });

                newClientAccepter.BeginAcceptTcpClient(AcceptNewClientConnection, null);
            }
            else
            {
                try
                {
                    newClientAccepter.EndAcceptTcpClient(asyncResult);
                }
                catch (ObjectDisposedException) { }
                catch (SocketException) { }
            }
        }

        void AcceptBridgeClientConnection(IAsyncResult asyncResult)
        {
            if (Working)
            {
                var newTcpClient = bridgeClientAccepter.EndAcceptTcpClient(asyncResult);

                bridgeClientAccepter.BeginAcceptTcpClient(AcceptBridgeClientConnection, null);

                var bufferForChainId = new byte[Settings.Default.ChainIdLength];
                // Blocks this accept callback until the whole chain id has arrived; the next
                // bridge accept is already queued.
                newTcpClient.ReceiveEntirely(bufferForChainId);

                // Only the first byte of the received id is used, whatever ChainIdLength is.
                var currentChainLink = new BridgeAcceptedChainLink(bufferForChainId[0], Logger.Instance);

                Logger.Instance.Info(Tag + "New bridge accepted");

                chainLinks.TryAdd(currentChainLink.ChainId, currentChainLink);

                // Handlers are attached before the client is set and reading starts, so the first
                // read already has somewhere to deliver data.
                currentChainLink.DataGot = DataGot;
                currentChainLink.Disconnected = Disconnected;

                currentChainLink.ChangeInnerClient(newTcpClient);
                currentChainLink.BeginRead();
            }
            else
            {
                try
                {
                    bridgeClientAccepter.EndAcceptTcpClient(asyncResult);
                }
                catch (ObjectDisposedException) { }
                catch (SocketException) { }
            }
        }

        #endregion

        #region Mehtods which will be called from "Main" chain link"

        /// <summary>
        /// This side never creates a chain on demand; an unknown id yields null.
        /// </summary>
        protected override BaseChainLink DoIfChainNotExist(byte chainId)
        {
            return null;
        }

        /// <summary>
        /// Returns the smallest successor of a used id that is itself unused, e.g. {1,2,5} gives 3.
        /// If every successor wraps to 0 or none is found, 1 is used. Sorts the caller's list in
        /// place.
        /// </summary>
        byte GetChainId(List<byte> chainIds)
        {
            chainIds.Sort();
            var id = chainIds.Select(x => (byte)(x + 1)).FirstOrDefault(x => chainIds.Contains(x) == false);

            if (id == 0)
                id = 1;

            return id;
        }

        #endregion
    }
}
