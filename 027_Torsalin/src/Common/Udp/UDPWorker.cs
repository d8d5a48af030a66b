/*
 * Runs two background threads over one UDP socket: a receive loop raises DataGot for each datagram
 * that arrives on listeningPort, and a send loop takes byte arrays queued by Send and transmits
 * them to sendingAddress:sendingPort. The send thread uses udpListener, which RecieveWork creates,
 * so outgoing datagrams leave from the listening port. Send and SendWork share dataForSend under
 * dataForSendLock, and sendEvent wakes the sender when work arrives. Call Start before Send, and
 * Stop to end both threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Torsalin.Common.Logging;

namespace Torsalin.Common.Udp
{
    /// <summary>
    /// Class for UDP(user datagram protocol) reciving/sending 
    /// </summary>
    /// <remarks>
    /// Use one port for sending packet
    /// </remarks>
    public class UDPWorker : IDisposable
    {
        /// <summary>
        /// Generate by recieve data event
        /// </summary>
        public event EventHandler<DataTransferEventArgs> DataGot;

        /// <summary>
        /// Generate by send data event
        /// </summary>
        public event EventHandler<DataTransferEventArgs> DataSend;

        #region Private member

        private Thread recieveWorkThread;
        private Thread sendWorkThread;
        private readonly int listeningPort;
        private readonly int sendingPort;
        private readonly string sendingAddress;
        /// <summary>
        /// Used as a stack: SendWork takes the last element, so the most recently queued data goes
        /// out first.
        /// </summary>
        private readonly List<byte[]> dataForSend;
        private UdpClient udpListener;
        private readonly object dataForSendLock;
        private Logger log;
        private bool disposed;
        private bool stopRecieving;
        /// <summary>
        /// Manual-reset, so it stays signalled while items remain and the sender does not block
        /// between them; only SendWork resets it, when the queue empties.
        /// </summary>
        private ManualResetEvent sendEvent;
        /// <summary>
        /// Signalled by Stop to end SendWork, both when it is waiting in WaitAny and when it checks
        /// at the top of the loop.
        /// </summary>
        private ManualResetEvent senderStopEvent;
        #endregion

        /// <summary>
        /// Constructor for UDPWorker
        /// </summary>
        /// <param name="listeningPort">Port for listening data</param>
        /// <param name="sendingPort">Port for sending data</param>
        /// <param name="sendingAddress">Address for sending data</param>
        public UDPWorker(int listeningPort, int sendingPort, string sendingAddress)
        {
            this.listeningPort = listeningPort;
            this.sendingPort = sendingPort;
            this.sendingAddress = sendingAddress;

            dataForSend = new List<byte[]>();
            dataForSendLock = new object();
            log = Logger.GetLogger(this.GetType().FullName);
            sendEvent = new ManualResetEvent(false);
            senderStopEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Start recieve worker
        /// </summary>
        public void Start()
        {
            // Clearing both stop signals lets Start run again after Stop.
            stopRecieving = false;
            senderStopEvent.Reset();
            recieveWorkThread = new Thread(RecieveWork) { IsBackground = true };
            recieveWorkThread.Start();
            
            sendWorkThread = new Thread(SendWork) { IsBackground = true };
            sendWorkThread.Start();
        }
        /// <summary>
        /// Stop recieve worker
        /// </summary>
        public void Stop()
        {
            stopRecieving = true;
            // Closing the socket makes a blocked Receive throw, which lets RecieveWork see
            // stopRecieving and leave its loop.
            if (udpListener != null) udpListener.Close();
            // Waits at most one second for the thread. Stop goes on even if the thread has not
            // finished.
            recieveWorkThread.Join(1000);
            senderStopEvent.Set();
            sendWorkThread.Join(1000);
        }
        /// <summary>
        /// Queue data for sending
        /// </summary>
        public void Send(byte[] data)
        {
            lock(dataForSendLock)
            {
                dataForSend.Add(data);
            }
            // Set outside the lock. If SendWork has just reset the event, the set here follows it
            // and wakes the sender again.
            sendEvent.Set();
        }

        /// <summary>
        /// Main recieve worker
        /// </summary>
        private void RecieveWork()
        {
            IPEndPoint listenerEP = new IPEndPoint(IPAddress.Any, listeningPort);
            // Binds to listeningPort on all local addresses. The send thread also sends through
            // this socket.
            udpListener = new UdpClient(listenerEP);
            
            while (!stopRecieving)
            {
                try
                {
                    // Blocks until a datagram arrives. It overwrites listenerEP with the sender's
                    // endpoint.
                    var recievedPackage = udpListener.Receive(ref listenerEP);
                    log.InfoFormat("Нам пришёл пакет. {0} байт.", recievedPackage.Length);
                    var dataGot = this.DataGot;
                    if (dataGot != null) dataGot(this, new DataTransferEventArgs(recievedPackage));
                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop continues. This includes the exception raised
                    // when Stop closes the socket.
                    log.ErrorFormat("Произошла ошибка. {0}", ex, ex.Message);
                }
            }
            log.InfoFormat("Завершил работу приёма UDP.");
        }

        /// <summary>
        /// Main send worker
        /// </summary>
        private void SendWork()
        {
            IPEndPoint listenerEP = new IPEndPoint(IPAddress.Parse(sendingAddress), sendingPort);
            // WaitOne with a zero timeout only polls the stop signal and does not block.
            while (!senderStopEvent.WaitOne(0, false))
            {
                if(dataForSend.Count <= 0)
                {
                    // Returns on new data or on Stop. The check below then decides whether there
                    // is anything to send.
                    WaitHandle.WaitAny(new WaitHandle[] { sendEvent, senderStopEvent });
                }
                if (dataForSend.Count > 0)
                {
                    lock (dataForSendLock)
                    {
                        byte[] data = dataForSend[dataForSend.Count - 1];
                        dataForSend.RemoveAt(dataForSend.Count - 1);
                        // With the queue empty, the next pass blocks in WaitAny until Send sets
                        // the event again.
                        if (dataForSend.Count == 0) sendEvent.Reset();
                        var dataSend = this.DataSend;
                        // Handlers run on the send thread while the lock is held, so Send calls
                        // from other threads wait until they return.
                        if (dataSend != null) dataSend(this, new DataTransferEventArgs(data));
                        try
                        {
                            // A failed send is logged and the data is discarded. It is not put
                            // back in the queue.
                            udpListener.Send(data, data.Length, listenerEP);
                        
                            log.InfoFormat("Передача успешно завершена. Передали {0} байт.", data.Length);
                            log.InfoFormat("Pass by UDP. {0} Bytes.", data.Length);
                        }
                        catch (Exception ex)
                        {
                            log.ErrorFormat("Произошла ошибка. {0}", ex, ex.Message);
                        }
                    }
                }
            }
            log.InfoFormat("Завершил работу передачи UDP.");
        }
        
        #region IDisposable
        
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only records disposal and suppresses finalization. The threads and socket are stopped by
        /// Stop.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                    GC.SuppressFinalize(this);
                disposed = true;
            }
        }
        #endregion
    }
}
