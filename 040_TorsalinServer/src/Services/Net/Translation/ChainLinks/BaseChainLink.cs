using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Torsalin.Common.Logging;
using Torsalin.Common.Net.Translation;

namespace Torsalin.Server.Services.Net.Translation.ChainLinks
{
    /// <summary>
    /// One chain: a TCP client plus a write thread, a packet thread and an async read loop. Data
    /// read is passed to DataGot, and a closed or failing socket raises Disconnected with the chain
    /// id.
    /// </summary>
    public class BaseChainLink : IDisposable
    {
        #region Members
        
        protected TcpClient innerClient;
        /// <summary>
        /// Guards every use of innerClient across the read callback, write thread and public
        /// senders.
        /// </summary>
        protected readonly object innerClientLock = new Object();
        protected readonly Logger log;

        protected string name;

        protected byte chainId;

        /// <summary>
        /// Once set, every loop and callback stops; it is never reset, so a stopped link cannot be
        /// restarted.
        /// </summary>
        protected ManualResetEvent stopEvent = new ManualResetEvent(false);
        protected AutoResetEvent connectEvent = new AutoResetEvent(false);

        protected int bufferLength;

        readonly ConcurrentQueue<byte[]> sendQueue = new ConcurrentQueue<byte[]>();
        readonly ConcurrentQueue<byte[]> packetQueue = new ConcurrentQueue<byte[]>();
        readonly ConcurrentQueue<byte[]> ackQueue = new ConcurrentQueue<byte[]>();

        Thread writeThread;
        Thread sendPacketThread;

        readonly AutoResetEvent sendPacketEvent = new AutoResetEvent(false);

        readonly AutoResetEvent writeEvent = new AutoResetEvent(false);

        volatile bool isReadStarted;

        /// <summary>
        /// Parts of a split packet keyed by part number, until they can be forwarded in order; key
        /// 255 is added on receipt of a part numbered 255.
        /// </summary>
        readonly Dictionary<byte, byte[]> packetsCache = new Dictionary<byte, byte[]>();
        readonly object packetsCacheLock = new object();

        int totalReadByteCount;
        int totalWriteByteCount;

        #endregion

        #region Constructors

        public BaseChainLink(byte chainId, int bufferLength, Logger log)
        {
            this.chainId = chainId;
            this.bufferLength = bufferLength;
            this.log = log;

            // The receive buffer is reused by every read, so each read is copied out before the
            // next BeginRead.
            receiveBuffer = new byte[bufferLength];
            
            writeThread = new Thread(DoWrite);
            writeThread.Name = "Write Thread";
            writeThread.IsBackground = true;
            
            sendPacketThread = new Thread(DoSendPacket);
            sendPacketThread.Name = "Send Packet Thread";
            sendPacketThread.IsBackground = true;
        }

        #endregion

        #region Connecting link of the SBC-poll relay (BaseConnectionWorker)

        readonly IPAddress connectAddress;
        readonly int connectPort;
        /// <summary>
        /// The bytes this link writes go to trafficLog (the first mode), its own messages to
        /// relayLog (the second).
        /// </summary>
        readonly Util.Logger trafficLog;
        readonly Util.Logger relayLog;

        /// <summary>
        /// A link that connects to ipAddress:port itself (StartMainWork) and reads up to 256 bytes
        /// at a time, a relay packet's most.
        /// </summary>
        public BaseChainLink(IPAddress ipAddress, int port, byte chainId, Util.Mode mode, Util.Mode logMode)
            : this(chainId, 256, Logger.GetLogger("Translation"))
        {
            connectAddress = ipAddress;
            connectPort = port;
            trafficLog = new Util.Logger(mode) { Name = "chain " + chainId + " " + ipAddress + ":" + port + " traffic" };
            relayLog = new Util.Logger(logMode) { Name = "chain " + chainId + " " + ipAddress + ":" + port };
        }

        public event Action<byte, byte[]> DataGotEventHandler
        {
            add { DataGot += value; }
            remove { DataGot -= value; }
        }

        public event Action<byte> DisconnectedEventHandler
        {
            add { Disconnected += value; }
            remove { Disconnected -= value; }
        }

        /// <summary>
        /// Starts the link's threads and connects on a background thread, retrying every 400 ms
        /// until connected or stopped; CanSendData tells when the socket is up.
        /// </summary>
        public void StartMainWork()
        {
            Start();
            var connectThread = new Thread(() =>
            {
                while (!stopEvent.WaitOne(0))
                {
                    var client = new TcpClient(connectAddress.AddressFamily);
                    try
                    {
                        client.Connect(connectAddress, connectPort);
                    }
                    catch (SocketException)
                    {
                        client.Close();
                        stopEvent.WaitOne(400);
                        continue;
                    }
                    relayLog.WriteInformation("Connected.");
                    DoClientConnected(client);
                    return;
                }
            });
            connectThread.Name = "Connect Thread";
            connectThread.IsBackground = true;
            connectThread.Start();
        }

        public bool CanSendData()
        {
            return IsClientActive();
        }

        /// <summary>
        /// Writes the bytes as they are; false when the link is not connected or the write fails.
        /// </summary>
        public bool SendDataAndCheck(byte[] data)
        {
            lock (innerClientLock)
            {
                if (!IsClientActive())
                    return false;
                try
                {
                    innerClient.GetStream().Write(data, 0, data.Length);
                }
                catch (IOException) { return false; }
                catch (ObjectDisposedException) { return false; }
                catch (InvalidOperationException) { return false; }
            }
            totalWriteByteCount += data.Length;
            trafficLog.WriteInformation(">> " + BitConverter.ToString(data));
            return true;
        }

        /// <summary>
        /// Sends one part of a chain's data as a relay packet (Packet) through this link.
        /// </summary>
        public bool SendDataAndCheck(byte viaChainId, byte senderChainId, byte packetNumber, int packetsCount, byte[] payload)
        {
            relayLog.WriteInformation("Packet " + packetNumber + " of " + packetsCount + " of chain " + senderChainId + " via chain " + viaChainId);
            var packet = new Packet { ChainId = senderChainId, PacketNumber = packetNumber, TotalPacketsCount = (byte)packetsCount, Command = TranslatorCommand.Data, Payload = payload };
            return SendDataAndCheck(packet.Bytes);
        }

        public void CloseAll()
        {
            Stop();
        }

        /// <summary>
        /// A copy of the receive buffer: the last read's bytes stand at its start.
        /// </summary>
        public byte[] GetBodyBuffer()
        {
            return (byte[])receiveBuffer.Clone();
        }

        public string GetInfo()
        {
            return GetType() + " chain " + chainId + " " + connectAddress + ":" + connectPort + ": active " + IsClientActive()
                + ", read " + totalReadByteCount + " bytes, written " + totalWriteByteCount + " bytes";
        }

        #endregion

        #region Properties

        public ConcurrentQueue<byte[]> SendQueue
        {
            get
            {
                return sendQueue;
            }
        }

        public ConcurrentQueue<byte[]> PacketQueue
        {
            get
            {
                return packetQueue;
            }
        }

        public ConcurrentQueue<byte[]> AckQueue
        {
            get
            {
                return ackQueue;
            }
        }

        public int TotalReadByteCount
        {
            get { return totalReadByteCount; }
        }

        public int TotalWriteByteCount
        {
            get { return totalWriteByteCount; }
        }

        public byte ChainId
        {
            get { return chainId; }
        }

        public byte[] IncompleteBuffer { get; set; }

        /// <summary>
        /// The link's socket, as the derived links set and clear it.
        /// </summary>
        public TcpClient TcpClient
        {
            get { return innerClient; }
            set
            {
                lock (innerClientLock)
                {
                    innerClient = value;
                }
            }
        }

        /// <summary>
        /// True from Start until Stop: the write thread runs and stopEvent is not set.
        /// </summary>
        public bool IsStarted
        {
            get { return writeThread.IsAlive && !stopEvent.WaitOne(0); }
        }

        #endregion

        #region Handlers

        public Action<byte, byte[]> DataGot;
        byte[] receiveBuffer;

        public Action<byte> Disconnected;

        #endregion

        #region Public methods

        /// <summary>
        /// Threads can be started only once; a second Start throws.
        /// </summary>
        public virtual void Start()
        {
            sendPacketThread.Start();
            writeThread.Start();
        }

        /// <summary>
        /// Closes the socket first, then sets stopEvent and wakes both threads so their waits
        /// return and they exit.
        /// </summary>
        public virtual void Stop()
        {
            lock (innerClientLock)
            {
                if (innerClient != null && innerClient.Connected)
                {
                  SafeCloseTcpClient();
                }
            }

            stopEvent.Set();

            writeEvent.Set();
            sendPacketEvent.Set();

            DoAfterClientClose();
        }

        public bool IsClientActive()
        {
            lock (innerClientLock)
            {
                // Stop's SafeCloseTcpClient leaves the client without its socket
                if (innerClient == null || innerClient.Client == null)
                    return false;

                if (innerClient.Connected == false)
                    return false;

                try
                {
                    // A readable socket with nothing available means the peer closed, so Poll plus
                    // Available == 0 detects disconnect without reading.
                    if (innerClient.Client.Available == 0 && innerClient.Client.Poll(1, SelectMode.SelectRead))
                        return false;
                }
                catch (ObjectDisposedException)
                {
                    return false;
                }
                catch (SocketException ex)
                {
                    return false;
                }

                return true;
            }
        }

        #region ChainLinkData

        public void ClearPacketCache()
        {
            lock (packetsCacheLock)
            {
                packetsCache.Clear();
            }
        }

        #endregion

        #endregion

        #region Virtual methods

        /// <summary>
        /// Waits by polling Connected every 500 ms; a stop during the wait aborts the calling
        /// thread instead of returning false.
        /// </summary>
        protected virtual bool Connect()
        {
            log.Info("Connecting to :" + innerClient.Client.RemoteEndPoint);

            innerClient.BeginConnect(((IPEndPoint)innerClient.Client.RemoteEndPoint).Address,
                ((IPEndPoint)innerClient.Client.RemoteEndPoint).Port, null, null);

            while (innerClient.Connected == false)
            {
                if (stopEvent.WaitOne(500))
                    Thread.CurrentThread.Abort();
            }

            log.Info("Connected to :" + innerClient.Client.RemoteEndPoint);

            return true;
        }

        protected virtual void DoAfterClientClose()
        {

        }

        /// <summary>
        /// Takes the socket a derived link has connected or accepted and starts the read loop on
        /// it.
        /// </summary>
        protected virtual void DoClientConnected(TcpClient client)
        {
            TcpClient = client;

            log.Info(GetLogMessage("Client connected: " + client.Client.RemoteEndPoint));

            BeginRead();
        }

        #endregion

        #region ThreadsMethods

        #region Send packet thread

        /// <summary>
        /// Turns each queued chain packet into a main-chain packet (chain id ChainIdMain, packet id
        /// ChainPacketId) and passes it to DataGot under this chain's id.
        /// </summary>
        void DoSendPacket()
        {
            while (true)
            {
                if (stopEvent.WaitOne(0)) 
                    break;

                if (packetQueue.Count > 0)
                {
                    byte[] data;
                    // Drains the whole queue per wake-up, since one event Set can cover several
                    // enqueues.
                    while (packetQueue.Count > 0 && packetQueue.TryDequeue(out data))
                    {
                        ushort packetId = data.ReadUInt16(0);
                        byte packetNumber = data[2];
                        byte packetsCount = data[3];

                        // Replaces the chain header with the shorter generic header, keeping the
                        // payload.
                        var packet = new byte[data.Length - NetworkController.ChainPacketHeaderSize + NetworkController.HeaderSize];
                        packet[0] = ServerController.ChainIdMain;
                        packet[1] = NetworkController.ChainPacketId;
                        Array.Copy(data, NetworkController.ChainPacketHeaderSize, packet, NetworkController.HeaderSize, packet.Length - NetworkController.HeaderSize);

                        DataGot(chainId, packet);

                        if (stopEvent.WaitOne(0))
                            return;

                        lock (packetsCacheLock)
                        {
                            if (packetNumber == 255)
                            {
                                // Add throws if key 255 is already cached; ClearPacketCache must
                                // run between uses.
                                packetsCache.Add(255, null);
                            } 
                        }

                        if (stopEvent.WaitOne(0)) 
                            return;

                        log.Info(SettinngsCommon.LogTags[SettinngsCommon.LogDirection.READ] + "<< Got packet id to send: " + packetId + " packet Number " + packetNumber);
                    }
                }

                if (stopEvent.WaitOne(0)) 
                    break;

                // Blocks until AddPacket or Stop signals; Stop sets the event so this wait
                // returns.
                sendPacketEvent.WaitOne();
            }

            Thread.CurrentThread.Abort();
        }

        #endregion

        #region Read Thread

        void BeginRead()
        {
            // Starts the read loop only once; later reads are chained from ReadCallback.
            if (!isReadStarted)
            {
                lock (innerClientLock)
                {
                    isReadStarted = true;
                    innerClient.GetStream().BeginRead(receiveBuffer, 0, receiveBuffer.Length, ReadCallback, null);
                }
            }
        }
        #endregion

        #region Packet Handling

        public void AddPacket(byte[] packet, byte packetNumber, byte packetsCount)
        {
            if (packet == null || packet.Length < NetworkController.ChainPacketHeaderSize)
                return;

            // Copies the payload at the same offset it has in the incoming packet; the part number
            // and count go into bytes 2 and 3 of the header area.
            var newData = new byte[packet.Length + NetworkController.ChainPacketHeaderSize - NetworkController.HeaderSize];

            Array.Copy(packet, NetworkController.ChainPacketHeaderSize, newData, NetworkController.ChainPacketHeaderSize, packet.Length - NetworkController.ChainPacketHeaderSize);

            newData[2] = packetNumber;
            newData[3] = packetsCount;

            packetQueue.Enqueue(newData);
            sendPacketEvent.Set();
        }

        public void SendData(byte[] packet)
        {
            if (packet == null || packet.Length < NetworkController.ChainPacketHeaderSize || packet.Length < NetworkController.HeaderSize)
                return;

            if (IsClientActive())
            {
                
                lock (innerClientLock)
                {
                    if (innerClient != null)
                    {
                        var header = new byte[NetworkController.ChainPacketHeaderSize];
                        Array.Copy(packet, header, NetworkController.ChainPacketHeaderSize);

                        // Sent straight through only when the word at offset 6 is zero and the
                        // value at offset 2 fits in a byte; otherwise the packet is a part held in
                        // the cache.
                        bool needTransport = header.ReadUInt16(6) == 0 && header.ReadUInt16(2) <= 255;

                        if (needTransport)
                        {
                            var data = new byte[header.Length + packet.Length - NetworkController.HeaderSize];

                            Array.Copy(header, data, header.Length);
                            Array.Copy(packet, NetworkController.HeaderSize, data, header.Length, packet.Length - NetworkController.HeaderSize);

                            sendQueue.Enqueue(data);

                            log.Info(SettinngsCommon.LogTags[SettinngsCommon.LogDirection.WRITE] + ">> Adding packet id to send: " + header.ReadUInt16(0) + " chainId: " + packet[0] + " packet Number: " + header[2]);
                        }
                        else if (packetsCache.ContainsKey(header[2]))
                        {
                            lock (packetsCacheLock)
                            {
                                packetsCache[header[2]] = packet;
                                var canSend = true;
                                var toSend = new List<byte[]>();
                                // Collects parts from 0 up to the highest key until the first gap
                                // below it; collected parts leave the cache, later ones wait. E.g.
                                // keys {0,1,3}: 0 and 1 go out, 3 stays.
                                for (int i = 0; i <= packetsCache.Keys.Max(); i++)
                                {
                                    var inCache = packetsCache.ContainsKey((byte)i);

                                    if (i < packetsCache.Keys.Max() && canSend && inCache == false)
                                    {
                                        canSend = false;
                                        continue;
                                    }

                                    if (canSend && inCache)
                                    {
                                        toSend.Add(packetsCache[(byte)i]);
                                        log.Info(SettinngsCommon.LogTags[SettinngsCommon.LogDirection.WRITE] + ">> Getting packet from Cache id: " + header.ReadUInt16(0) + " chainId: " + packet[0] + " packet Number: " + i);
                                        packetsCache.Remove((byte)i);
                                    }
                                }

                                if (toSend.Count > 0)
                                {
                                    var dataLength = 0;
                                    toSend.ForEach((xx) => dataLength += xx.Length);

                                    var data = new byte[dataLength];
                                    int length = 0;
                                    toSend.ForEach((x) =>
                                    {
                                        x.CopyTo(data, length);
                                        length += x.Length;
                                    });

                                    var writeData = new byte[data.Length + NetworkController.HeaderSize];
                                    writeData.WriteUInt16(0, NetworkController.ChainPacketId);
                                    // The word at offset 2 carries the count of joined parts,
                                    // truncated to 16 bits.
                                    writeData.WriteUInt16(2, (ushort)toSend.Count);
                                    data.CopyTo(writeData, NetworkController.HeaderSize);

                                    sendQueue.Enqueue(writeData);
                                }
                            }
                        }
                    }
                }

                // Wakes the write thread even when nothing was queued.
                writeEvent.Set();
            }
        }

        public void Ack()
        {
            if (IsClientActive())
            {
                var data = new byte[NetworkController.HeaderSize];

                data[1] = NetworkController.ChainAckPacketId;

                lock (innerClientLock)
                {
                    if (innerClient != null)
                    {
                        // Sent synchronously on the caller's thread, bypassing the write queue, so
                        // it can overtake queued data.
                        innerClient.Client.Send(data);
                    }
                }
            }
        }

        public void SendAckMessage()
        {
            lock (innerClientLock)
            {
                if (innerClient != null)
                {
                    // Ack messages are all-zero headers; the write thread sends them ahead of
                    // queued data.
                    ackQueue.Enqueue(new byte[NetworkController.HeaderSize]);
                    writeEvent.Set();
                }
            }
        }

        #endregion

        #region ReadCallback

        /// <summary>
        /// A completed read hands a copy of the bytes to DataGot and then posts the next read; zero
        /// bytes means the peer closed and triggers Disconnected once.
        /// </summary>
        void ReadCallback(IAsyncResult ar)
        {
            if (IsClientActive())
            {
                try
                {
                    // Checked before EndRead, so a stop leaves this read unended and ends the
                    // loop.
                    if (stopEvent.WaitOne(0))
                        return;

                    int readByteCount;

                    lock (innerClientLock)
                    {
                        if (innerClient == null)
                            return;

                        readByteCount = innerClient.GetStream().EndRead(ar);
                    }

                    if (readByteCount > 0)
                    {
                        // Updated only from this callback, which runs one at a time because the
                        // next read is posted after it.
                        totalReadByteCount += readByteCount;

                        var readBuffer = new byte[readByteCount];

                        Array.Copy(receiveBuffer, readBuffer, readByteCount);

                        log.Info(SettinngsCommon.LogTags[SettinngsCommon.LogDirection.READ] + "<< Got data chainlinkId: " + chainId + ", bytes count: " + readByteCount);

                        #region DataGot 

                        DataGot(chainId, readBuffer);

                        log.Info(SettinngsCommon.LogTags[SettinngsCommon.LogDirection.READ] + "<< Invoked \"DataGot\" chain id: " + chainId);

                        #endregion

                        if (stopEvent.WaitOne(0)) 
                            return;

                        // Failures to post the next read are swallowed, which quietly ends the
                        // loop without raising Disconnected.
                        lock (innerClientLock)
                        {
                            try
                            {
                                innerClient.GetStream().BeginRead(receiveBuffer, 0, receiveBuffer.Length, ReadCallback, null);
                            }
                            catch (ObjectDisposedException) { }
                            catch (InvalidOperationException) { }
                            catch (IOException) { }
                            catch (ArgumentNullException) { }
                        }
                    }
                    else
                    { 
                        // stopEvent is set before Disconnected so the other threads stop even if
                        // the handler throws.
                        stopEvent.Set();
                        try
                        {
                            log.Info(SettinngsCommon.LogTags[SettinngsCommon.LogDirection.READ] + "<< Read Thread send \"Disconnected\" chainId: " + chainId);

                            Disconnected(chainId);
                        }
                        catch (StackOverflowException) { }
                        catch (OutOfMemoryException) { }
                        catch (ThreadAbortException) { }
                    }
                }
                catch (ObjectDisposedException)
                {
                    stopEvent.Set();
                    Disconnected(chainId);
                }
                catch (SocketException)
                {
                    stopEvent.Set();
                    Disconnected(chainId);
                }
                catch (IOException)
                {
                    stopEvent.Set();
                    Disconnected(chainId);
                }
            }
        }

        #endregion

        #region Write Thread


        /// <summary>
        /// Write loop: acks first, then queued data; sleeps on writeEvent when both queues are
        /// empty.
        /// </summary>
        void DoWrite()
        {
            while (true)
            {
                if (stopEvent.WaitOne(0))
                    break;

                if (sendQueue.Count == 0 && ackQueue.Count == 0)
                {
                    writeEvent.WaitOne();

                    continue;
                }

                if (IsClientActive())
                {
                    // Acks go first so they are not held back by bulk data.
                    if (ackQueue.Count > 0)
                    {
                        while (ackQueue.Count > 0)
                        {
                            byte[] value;

                            if (ackQueue.TryDequeue(out value))
                            {
                                try
                                {
                                    lock (innerClientLock)
                                    {
                                        innerClient.Client.Send(value);
                                    }

                                    log.Info(SettinngsCommon.LogTags[SettinngsCommon.LogDirection.WRITE] + ">> Send Ack packet, chainId: " + chainId);
                                }
                                catch (ObjectDisposedException)
                                {
                                    stopEvent.Set();
                                    Disconnected(chainId);
                                }
                                catch (SocketException)
                                {
                                    stopEvent.Set();
                                    Disconnected(chainId);
                                }
                                catch (IOException)
                                {
                                    stopEvent.Set();
                                    Disconnected(chainId);
                                }
                                catch (InvalidOperationException)
                                {
                                    stopEvent.Set();
                                    Disconnected(chainId);
                                }
                            }
                        }
                    }
                }

                while (sendQueue.Count > 0)
                {
                    byte[] data;
                    if (sendQueue.TryDequeue(out data))
                    {
                        if (IsClientActive())
                        {
                            try
                            {
                                lock (innerClientLock)
                                {
                                    // Writes are asynchronous and not awaited, so several
                                    // BeginWrite calls can be outstanding at once.
                                    innerClient.GetStream().BeginWrite(data, 0, data.Length, WriteCallback, data.Length);
                                }


                                log.Info(SettinngsCommon.LogTags[SettinngsCommon.LogDirection.WRITE] + ">> Send chain id: " + data[0] + " packet id: " + data.ReadUInt16(2));

                                // A new signal breaks out so the outer loop can send newly queued
                                // acks first.
                                if (writeEvent.WaitOne(0))
                                    break;
                            }
                            catch (SocketException)
                            {
                                stopEvent.Set();
                                Disconnected(chainId);
                                break;
                            }
                            catch (IOException)
                            {
                                stopEvent.Set();
                                Disconnected(chainId);
                                break;
                            }
                            catch (ObjectDisposedException)
                            {
                                stopEvent.Set();
                                Disconnected(chainId);
                                break;
                            }
                            catch (InvalidOperationException)
                            {
                                stopEvent.Set();
                                Disconnected(chainId);
                                break;
                            }

                            log.Info(SettinngsCommon.LogTags[SettinngsCommon.LogDirection.WRITE] + ">> Invoked \"DataGot\" chain id: " + chainId);
                        }
                    }
                }
            }

            Thread.CurrentThread.Abort();
        }

        void WriteCallback(IAsyncResult ar)
        {
            if (IsClientActive())
            {
                try
                {
                    int writeByteCount;
                    lock (innerClientLock)
                    {
                        innerClient.GetStream().EndWrite(ar);
                        writeByteCount = (int)ar.AsyncState;
                    }

                    if (ar.IsCompleted)
                    {
                        totalWriteByteCount += writeByteCount;
                    }
                }
                catch (ObjectDisposedException)
                {
                    stopEvent.Set();
                    Disconnected(chainId);
                }
                catch (SocketException)
                {
                    stopEvent.Set();
                    Disconnected(chainId);
                }
                catch (IOException)
                {
                    stopEvent.Set();
                    Disconnected(chainId);
                }
                catch (InvalidOperationException)
                {
                    stopEvent.Set();
                    Disconnected(chainId);
                }
            }
        }
       
        #endregion

        #endregion

        #region Helpers

        protected string GetLogMessage(string innerMessage) 
        {
            return SettinngsCommon.LogTags[SettinngsCommon.LogDirection.OPERATION] +
                   "ChainId: " + chainId +
                   " thread: " + Thread.CurrentThread.Name +
                   "("+ Thread.CurrentThread.ManagedThreadId +") " +
                   innerMessage;
        } 

        /// <summary>
        /// Every step is in one try; the first exception skips the rest, and all errors are
        /// ignored.
        /// </summary>
        protected void SafeCloseTcpClient()
        {
            try
            {
                innerClient.Client.Shutdown(SocketShutdown.Both);
                innerClient.Client.Disconnect(true);
                innerClient.Client.Close();
                innerClient.Client = null;
                innerClient.Client.Dispose();

                innerClient.GetStream().Flush();
                innerClient.GetStream().Close();
                innerClient.GetStream().Dispose();

                innerClient.Close();

                IDisposable d = innerClient as IDisposable;
                if (d != null)
                    d.Dispose();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Disposing

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the socket is closed; threads and wait handles are left as they are.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                if (innerClient != null)
                    innerClient.Client.Close();
            }

            disposed = true;
        }

        bool disposed = false;
        #endregion
    }
}
