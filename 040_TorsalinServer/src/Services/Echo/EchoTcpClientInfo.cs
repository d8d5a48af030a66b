/*
 * Holds one accepted client and its receive buffer. GetBuffer creates a buffer of the configured
 * size on its first call and returns that same array afterwards. GetAnswer copies the first read
 * bytes of it into a new array, or returns null when read is not positive. GetBuffer must be
 * called before GetAnswer.
 */
using System;
using System.Net.Sockets;

using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Echo {
  public class EchoTcpClientInfo {

    private TcpClient client;

    byte[] buffer;
    int bufferSize;

    object lockBuffersObject;

    Logger log;

    public EchoTcpClientInfo(TcpClient client, int bufferSize = 0) {

     log = Logger.GetLogger(GetType().Name);

     Client = client;

     lockBuffersObject = new object();
     this.bufferSize = bufferSize;
    }

    #region Свойства

    public TcpClient Client { get { return client; } set { client = value; } }
    #endregion

    #region Работа с буфером

    public byte[] GetBuffer() {

     lock (lockBuffersObject) {

      if (buffer == null)
       buffer = new byte[bufferSize];

      return buffer;
     }
    }

    public byte[] GetAnswer(int read) {
     if (read > 0) {
      byte[] Answer = new byte[read];

      Array.Copy(buffer, Answer, read);
      return Answer;
     }

     return null;
    }

    #endregion
   }
}
