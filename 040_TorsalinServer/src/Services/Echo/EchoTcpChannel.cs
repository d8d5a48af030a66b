/*
 * Runs a TCP echo server. Start spawns a thread that opens the listener and then polls a stop
 * event every 100 ms, while accepting clients and reading from them happen on asynchronous
 * callbacks. Each accepted client is stored in a synchronized table keyed by its TcpClient. Its
 * read loop writes the received bytes straight back and then re-arms itself, and frames that pass
 * a length check become packet records in the model's receiving list. Both callbacks and the
 * shutdown path serialize on one lock, and Stop signals the thread, which closes every connection
 * before stopping the listener.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using Torsalin.Common.Logging;
using Torsalin.Server.Management;

namespace Torsalin.Server.Services.Echo {
 public class EchoTcpChannel: IEchoTcpChannel, IDisposable {

  string address;

  int port;
  int bufferSize;

  Logger log;

  TcpListener listener;

  /// <summary>
  /// Set to true by every catch block in this class and never cleared here.
  /// </summary>
  bool isError;

  object connectionsLock;
  /// <summary>
  /// Maps each TcpClient to its EchoTcpClientInfo. The accept, read and close-all paths hold
  /// connectionsLock, so they never interleave, even though the table is synchronized on its own.
  /// </summary>
  Hashtable connections;

  bool disposed; //Для Dispose

  //Поток прослушивания
  protected Thread workThread;
  protected ManualResetEvent stopEvent;
  protected ManualResetEvent tcpClientConnected;

  public EchoTcpChannel(string address, int port, int bufferSize = 0) {

   Address = address;
   Port = port;
   BufferSize = bufferSize;

   log = Logger.GetLogger(GetType().Name);

   listener = null;

   isError = false;

   connectionsLock = new object();
   connections = Hashtable.Synchronized(new Hashtable());

   workThread = null;
   stopEvent = null;
   tcpClientConnected = new ManualResetEvent(false);
  }

  public void Dispose () {

   Dispose(true);

   GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The disposed flag makes a second Dispose a no-op, so the wait-handle is disposed only once.
  /// </summary>
  private void Dispose(bool disposing) {

   if (disposed)
    return;

   Stop();
   tcpClientConnected.Dispose();

   disposed = true;
  }

  public void Start() {

   log.Md(() => "Старт канала связи <ECHO>");

   StartInternalThread();
  }

  public void Stop() {

   log.Md(() => "Остановка канала связи <ECHO>");

   StopInternalThread(Timeout.Infinite);
  }

  #region Свойства

  public string Address { get { return address; } set { address = value; } }
  public int Port { get { return port; } set { port = value; } }
  public int BufferSize { get { return bufferSize; } set { bufferSize = value; } }

  #endregion

  #region Работа с потоком

  void StartInternalThread() {

   stopEvent = new ManualResetEvent(false);
   workThread = new Thread(new ThreadStart(ThreadProc));
   workThread.Start();
  }

  /// <summary>
  /// With no thread running, because Start was never called or Stop already ran, this does nothing,
  /// so repeated Stop calls and Dispose before Start return at once.
  /// </summary>
  void StopInternalThread(int waitTimeout) {

   if (workThread != null) {

    stopEvent.Set();
    workThread.Join(waitTimeout);

    workThread = null;
   }
  }

  #endregion

  #region Реализация потока

  void ThreadProc() {

   try {

    // a port already taken fails here and is logged below rather than ending the process
    StartListener();

    log.Md(() => string.Format("Прослушивание порта: {0}", Port));

    while (true) {

     // A zero timeout only checks the event, so a stop request is noticed within about one 100 ms
     // sleep.
     if (stopEvent.WaitOne(0, false)) {

      StopListener();

      log.Md(() => "Остановка прослушивания");

      break;
     }

     Thread.Sleep(100);
    }
   }
   catch (Exception e) { isError = true; log.Er(() => e); }
  }

  void StartListener() {

   // A null or empty Address binds all interfaces; any other value must parse as an IP address or
   // the exception is logged by ThreadProc.
   listener = new TcpListener(string.IsNullOrEmpty(Address) ? IPAddress.Any : IPAddress.Parse(Address), Port);
   listener.Start();

   listener.BeginAcceptTcpClient(AcceptTcpClient, listener);
  }

  void StopListener() {

   CloseAllConnections();

   if (listener != null)
    listener.Stop();
  }

  void AcceptTcpClient(IAsyncResult asyncResult) {

   // Monitor locks are reentrant, so SafeCloseTcpClient can be called while this lock is already
   // held.
   lock (connectionsLock) {

    if (asyncResult.IsCompleted) {

     TcpListener listener = (TcpListener)asyncResult.AsyncState;

     try {

      // Следующий приём запускается первым: сбой приёма одного соединения не останавливает приём
      listener.BeginAcceptTcpClient(AcceptTcpClient, listener);

      // Each connection gets its own EchoTcpClientInfo buffer, sized by BufferSize, that its reads
      // fill.
      EchoTcpClientInfo info = new EchoTcpClientInfo(listener.EndAcceptTcpClient(asyncResult), BufferSize);

      connections.Add(info.Client, info);

      log.Md(() => string.Format("Открыто соединение c {0}", info.Client.Client.RemoteEndPoint.ToString()));

      if (info.Client.GetStream().CanRead) {

       info.Client.GetStream().BeginRead(info.GetBuffer(), 0, BufferSize, ReadCallback, info);
      }
     }
     catch (Exception e) { isError = true; log.Er(() => e); }
    }
   }
  }

  void ReadCallback(IAsyncResult asyncResult) {

   lock (connectionsLock) {

    if (asyncResult.IsCompleted) {

     EchoTcpClientInfo info = asyncResult.AsyncState as EchoTcpClientInfo;

     try {

      int read = info.Client.GetStream().EndRead(asyncResult);

      // A read of zero bytes means the peer closed its side, so the client is closed, dropped from
      // the table, and not read again.
      if (read <= 0) {

       SafeCloseTcpClient(info.Client);
       return;
      }

      string answer = CommonUtility.ByteArrayToHexString(info.GetAnswer(read));
      byte[] data = info.GetAnswer(read);

      // Эхо: полученные данные отправляются обратно
      info.Client.GetStream().Write(data, 0, data.Length);
      log.Md(() => string.Format("Эхо {0}", answer));

      int length = (data.Length - 2) / 2;
      byte No = data[0];

      // A packet is built only when length is at least 5, equals byte 2, and equals half the frame
      // length minus 4; any other data is only echoed.
      if (!((length < 5) || ((length + 4) != (data.Length / 2)) || (length != data[2]))) {

        EchoTcpPacketInfo packet = new EchoTcpPacketInfo();
        packet.Length = length;
        packet.Id = (byte)data[3];
        packet.BodyPos = (byte)4;
        packet.AbonentUid = string.Format("000{0:X8}", CommonUtility.FastBytesToUInt32(data, 4));
        packet.BinDataPos = packet.BodyPos + CommonUtility.FastGetInt32(data, packet.BodyPos) * 2 + 2;

       EchoModel.Get().ReceivingData.Add(packet);
      }

      // Reading is re-armed only after the echo write, so a client never has two reads pending; an
      // exception above skips this call.
      info.Client.GetStream().BeginRead(info.GetBuffer(), 0, BufferSize, ReadCallback, info);

     }
     catch (Exception e) { isError = true; log.Er(() => e); }
    }
   }
  }

  void SafeCloseTcpClient(TcpClient client) {

   if (client != null) {

    try {

     if (client.Connected) {

      client.Close();

      log.Md(() => "Закрытие соединения");
     }
    }
    catch (Exception e) { isError = true; log.Er(() => e); }
   }

   ((IDictionary)connections).Remove(client);
  }

  void CloseAllConnections() {

   lock (connectionsLock) {

    EchoTcpClientInfo info;

    // Enumerates a copy, because SafeCloseTcpClient removes entries and changing the table during
    // enumeration would throw.
    IDictionaryEnumerator enumerator = new Hashtable(connections).GetEnumerator();

    while (enumerator.MoveNext()) {

     info = (EchoTcpClientInfo)enumerator.Value;

     SafeCloseTcpClient(info.Client);
    }

    connections.Clear();
   }
  }

  #endregion
 }
}
