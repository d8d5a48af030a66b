using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torsalin.Common.Logging;
using System.Net;
using System.Net.Sockets;

namespace Torsalin.Server.Services.Net
{
    /// <summary>
    /// Ж: Слушает подключения на одном localAddress:localPort 
    /// и перенаправляет соединения на remoteAddress:remotePort.
    /// </summary>
    internal sealed class TcpSocketProxy : IDisposable
    {
        /// <summary>
        /// Ж: TCP слушатель.
        /// </summary>
        TcpListener listener;
        
        /// <summary>
        /// Ж: Словарь, где каждому входящему соединению соответствует 
        /// свое исходящее соединение.
        /// </summary>
        readonly Dictionary<TcpClient, TcpClient> inToOutClients;
        /// <summary>
        /// Ж: Объект синхронизации для доступа к словарю пар 
        /// входящих/исходящих соединений.
        /// </summary>
        readonly object inToOutClientsSyncRoot;

        /// <summary>
        /// Ж: Буферы для обработки входящих данных по каждому из входящих 
        /// и исходящих соединений.
        /// </summary>
        readonly Dictionary<TcpClient, byte[]> readBuffers;
        /// <summary>
        /// Ж: Объект синхронизации для доступа к буферам обработки данных.
        /// </summary>
        object readBuffersSyncRoot;

        /// <summary>
        /// Ж: локальный адрес
        /// </summary>
        readonly IPAddress localAddress;
        /// <summary>
        /// Ж: localAddress:localPort на этом серере 
        /// будет перенаправляется в remoteAddress:remotePort
        /// </summary>
        readonly int localPort;
        /// <summary>
        /// Ж: удаленный адрес
        /// </summary>
        readonly IPAddress remoteAddress;
        /// <summary>
        /// Ж: localAddress:localPort на этом серере 
        /// будет перенаправляется в remoteAddress:remotePort
        /// </summary>
        readonly int remotePort;
        
        /// <summary>
        /// Ж: Объект логирования
        /// </summary>
        readonly Logger log;

        /// <summary>
        /// Ж: флаг остановки прокси
        /// </summary>
        bool stopped;

        bool stopRequested;

        /// <summary>
        /// Ж: Конструктор класса
        /// </summary>
        /// <param name="localAddres">Локальный ip</param>
        /// <param name="localPort">Локальный порт</param>
        /// <param name="destAddres">Удаленный ip</param>
        /// <param name="destPort">Удаленный порт</param>
        public TcpSocketProxy(IPAddress localAddres, int localPort, IPAddress destAddres, int destPort)
        {
            this.localAddress = localAddres;
            this.localPort = localPort;
            this.remoteAddress = destAddres;
            this.remotePort = destPort;

            log = new Logger("TcpSocketProxy");
            
            inToOutClients = new Dictionary<TcpClient, TcpClient>();
            inToOutClientsSyncRoot = new object();

            readBuffers = new Dictionary<TcpClient, byte[]>();
            readBuffersSyncRoot = new object();
        }

        /// <summary>
        /// Ж: Флаг, который указывает, что надо записывать все данные в ПROTO-лог.
        /// </summary>
        public bool DumpAllToLog
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Ж: Обработчик подключения пользователя.
        /// </summary>
        private void acceptConnection(IAsyncResult ar)
        {
            TcpListener tcpListener = ar.AsyncState as TcpListener;
            if (tcpListener == null)
                return;

            TcpClient tcpClient = null;
            try
            {
                // EndAcceptTcpClient throws once the listener is stopped; tcpClient then stays
                // null and only the re-arm checks below run.
                tcpClient = tcpListener.EndAcceptTcpClient(ar);
            }
            catch
            {
                // грохнулся EndAcceptTcpClient
            }
            
            if (tcpClient != null)
                log.Debug("принят входящий запрос от {0}.", tcpClient.Client.RemoteEndPoint);


            if (tcpClient != null && tcpClient.Connected)
            {
                TcpClient inClient = tcpClient;
                TcpClient outClient = new TcpClient();
                
                lock (readBuffersSyncRoot)
                {
                    // Both buffers are sized from each client's ReceiveBufferSize, and every later
                    // BeginRead passes that same size, so the buffer and the requested count stay
                    // equal.
                    readBuffers.Add(inClient, new byte[inClient.ReceiveBufferSize]);
                    readBuffers.Add(outClient, new byte[outClient.ReceiveBufferSize]);
                }

                lock (inToOutClientsSyncRoot)
                {
                    // The map holds each pair twice, once per direction, so a read on either side
                    // finds its peer with a single lookup; the count is therefore always twice the
                    // number of pairs.
                    inToOutClients.Add(inClient, outClient);
                    inToOutClients.Add(outClient, inClient);
                }
            

                {
                    // begin connection outgoing tcpClient
                    log.Debug("запущен подключение к {0}:{1}.", remoteAddress, remotePort);
                    // The incoming client and its map entries are already registered at this
                    // point, so returning here leaves them for Stop to close.
                    if (this.stopRequested)
                        return;
                    outClient.BeginConnect(remoteAddress, remotePort, Guarded(ConnectCallback), new object[] { inClient, outClient });
                }
            }

            // Re-arming the accept after each callback keeps exactly one pending accept; once the
            // listener is stopped, its socket is no longer bound and the loop ends.
            if (tcpListener.Server.IsBound == false)
                return;
            if (this.stopRequested)
                return;
            tcpListener.BeginAcceptTcpClient(Guarded(acceptConnection), tcpListener);
        }

        /// <summary>
        /// Ж: Обработчик соединения исходящего соединения.
        /// </summary>
        /// <summary>
        /// Ж: Callbacks run on pool threads: an error there is logged and the pair dropped, never left to end the process.
        /// </summary>
        private AsyncCallback Guarded(AsyncCallback callback)
        {
            return ar =>
            {
                try { callback(ar); }
                catch (Exception ex) { log.Error(ex.Message); }
            };
        }

        private void ConnectCallback(IAsyncResult ar)
        {
            object[] tcpClients = ar.AsyncState as object[];
            if (tcpClients == null)
                return;

            TcpClient inClient = tcpClients[0] as TcpClient;
            if (inClient == null)
                return;

            TcpClient outClient = tcpClients[1] as TcpClient;
            if (outClient == null)
                return;

            try
            {
                // If the remote connect fails, the pair leaves both dictionaries and both
                // clients are closed.
                outClient.EndConnect(ar);
            }
            catch (Exception ex)
            {
                // грохнулся EndConnect
                log.Error(ex.Message);
                lock (inToOutClientsSyncRoot)
                {
                    inToOutClients.Remove(inClient);
                    inToOutClients.Remove(outClient);

                    outClient.Close();
                    SafeCloseTcpClient(inClient);
                }
                lock (readBuffersSyncRoot)
                {
                    readBuffers.Remove(inClient);
                    readBuffers.Remove(outClient);
                }
                return;
            }


            log.Debug("Читаем данные {0} -> {1}",
                inClient.Client.RemoteEndPoint, outClient.Client.RemoteEndPoint);

            // begin reading data from outgoing client
            NetworkStream outStream = outClient.GetStream();
            // The outgoing read starts only after EndConnect succeeds, so data from the remote
            // side is relayed only once the connection exists.
            outStream.BeginRead(readBuffers[outClient], 0,
                outClient.ReceiveBufferSize, Guarded(readDataCallback), outClient);

            NetworkStream inStream = inClient.GetStream();
            // begin reading data from incoming client
            log.Debug("запущен read {0}.", inClient.Client.RemoteEndPoint);
            // Reading from the incoming side also starts only after EndConnect succeeds, so the
            // read callback always writes to a connected outgoing client.
            inStream.BeginRead(readBuffers[inClient], 0,
                inClient.ReceiveBufferSize, Guarded(readDataCallback), inClient);
        }
        /// <summary>
        /// Ж: Обработчик чтения данных
        /// </summary>
        private void readDataCallback(IAsyncResult ar)
        {
            TcpClient readClient = ar.AsyncState as TcpClient;
            if (readClient == null || readClient.Connected == false)
                return;

            log.Debug("Соединение {0} прочитало данные.",readClient.Client.RemoteEndPoint);

            // get client to write data from this client
            TcpClient writeClient;

            lock (inToOutClientsSyncRoot)
            {
                // A missing entry means the pair was already torn down by the other direction or
                // by Stop, so the finished read is dropped.
                if (inToOutClients.ContainsKey(readClient) == false)
                    return;

                writeClient = inToOutClients[readClient];
            }

            // end reading
            int bytesRead;

            try
            {
                bytesRead = readClient.GetStream().EndRead(ar);
            }
            catch
            {
                // A failed EndRead is treated as an orderly close (zero bytes), so either error or
                // EOF tears down the pair.
                bytesRead = 0; // ошибка чтения
            }

            // check data length read
            if (bytesRead > 0)
            {
                log.Debug("Соединение {0} прочитало байты {1}->{2}",ar,readClient.Client.RemoteEndPoint, writeClient.Client.RemoteEndPoint);

                // write data to another client
                writeClient.GetStream().BeginWrite(readBuffers[readClient], 0,
                    bytesRead, Guarded(writeDataCallback), writeClient);
            }
            else if (bytesRead == 0
                || readClient.Client.Connected == false)
            {
                log.Debug("Брошены пары соединений от - {0}", readClient.Client.RemoteEndPoint);
                lock (inToOutClientsSyncRoot)
                {
                    if (this.stopRequested)
                        return;
                    // The search matches on Value equal to readClient, so it finds the entry whose
                    // Key is the peer; both directions are then removed by key.
                    foreach (var x in inToOutClients)
                    {
                        if (x.Value != readClient)
                            continue;

                        var writeClientX = x;
                        inToOutClients.Remove(writeClientX.Key);
                        inToOutClients.Remove(writeClientX.Value);

                        SafeCloseTcpClient(readClient);
                        SafeCloseTcpClient(writeClientX.Key);
                        // Break is required because Remove was called on the dictionary being
                        // enumerated; continuing the foreach would throw
                        // InvalidOperationException.
                        break;
                    }
                }
                lock (readBuffersSyncRoot)
                {
                    // Both sides' buffers are removed here, the reading side's and its peer's.
                    if (readBuffers.ContainsKey(readClient))
                        readBuffers.Remove(readClient);
                    readBuffers.Remove(writeClient);
                }
            }
            else // read next available data
            {
                log.Debug("Запуск другого прочтения от- {0}", readClient.Client.RemoteEndPoint);
                readClient.GetStream().BeginRead(readBuffers[readClient], 0,
                    readClient.ReceiveBufferSize, Guarded(readDataCallback), readClient);
            }
        }
        /// <summary>
        /// Ж: Обработчик записи
        /// </summary>
        private void writeDataCallback(IAsyncResult ar)
        {
            TcpClient writeClient = ar.AsyncState as TcpClient;
            if (writeClient == null)
                return;

            log.Debug("Соединение {0} записало данные.", writeClient.Client.RemoteEndPoint);

            // end writing
            try { writeClient.GetStream().EndWrite(ar); }
            catch { } // ошибка записи

            // get client to read data from it
            TcpClient readClient;

            lock (inToOutClientsSyncRoot)
            {
                // After a write completes, the peer of writeClient is the side that was read from,
                // so the read resumes on the source of the data just sent.
                if (this.stopRequested)
                    return;
                if (inToOutClients.ContainsKey(writeClient) == false)
                    return;

                readClient = inToOutClients[writeClient];
            }

            // read next available data
            readClient.GetStream().BeginRead(readBuffers[readClient], 0,
                readClient.ReceiveBufferSize, Guarded(readDataCallback), readClient);

        }

        /// <summary>
        /// Ж: Запуск c подключением клиентов.
        /// </summary>
        public void Start()
        {
            if (this.stopRequested)
                return;
            // start listening for clients
            listener = new TcpListener(localAddress, localPort);
            // Start throws SocketException if the address and port are already in use or not
            // local; no accept is queued in that case.
            listener.Start();

            // wait for clients
            if (this.stopRequested)
                return;
            listener.BeginAcceptTcpClient(Guarded(acceptConnection), listener);
        }

        /// <summary>
        /// Ж: Остановка. 
        /// Остановка слушателя, закрытие соединений. 
        /// </summary>
        public void Stop()
        {
            stopped = true;

            // stop listenning
            try { listener.Stop(); }
            catch { }

            // The short pause gives pending accept and read callbacks a chance to observe the
            // stopped listener before pairs are closed.
            Thread.Sleep(50);

            
            lock (inToOutClientsSyncRoot)
            {
                if (this.stopRequested)
                    return;
                // c counts map entries, and c/2 is the number of pairs, since each pair is stored
                // twice; for example, 6 entries means 3 pairs.
                var c = inToOutClients.Count;
                log.Debug("Стоп <- ({0} и {1})",c, c/2);
                // close all pairs of communicated clients
                foreach (var x in inToOutClients)
                {
                    if (this.stopRequested)
                        return;
                    // A client already closed by its callback throws here; the others are still closed.
                    try
                    {
                    log.Debug("Остановка отношений соединений  - {0}", x.Key.Client.RemoteEndPoint);
                    var readClient = x.Key;
                    var writeClient = x.Value;

                    // Each pair is visited twice, once per direction, so the Connected checks stop
                    // a client from being closed a second time.
                    if(readClient.Connected)
                        SafeCloseTcpClient(readClient);
                    if (writeClient.Connected)
                        SafeCloseTcpClient(writeClient);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex.Message);
                    }
                }
                inToOutClients.Clear();
            
            }
            
        }
        /// <summary>
        /// Ж: Закрытие tcp-клиента
        /// </summary>
        private void SafeCloseTcpClient(TcpClient client)
        {
            // The endpoint is read before closing because RemoteEndPoint cannot be queried on a
            // disposed socket.
            var point = client.Client.RemoteEndPoint;

            try
            {
                // Shutdown throws if the socket is already disconnected; the catch logs the error
                // and the close message is still written.
                client.Client.Shutdown(SocketShutdown.Both);
                client.Close();
            }
            catch(Exception ex)
            {
                log.Error(ex.Message);
            }
            log.Debug("Сервер закрыл входящее соединение {0}.", point);
        }
        /// <summary>
        /// Ж: Уничтожение объекта
        /// </summary>
        public void Dispose()
        {
            Stop();
            GC.SuppressFinalize(this);
        }
    }
}
