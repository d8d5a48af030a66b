/*
 * Hosts one EchoTcpChannel as a managed service. InitializeService builds the channel from
 * Address, Port and BufferSize, and StartService and StopService forward to it. The properties
 * must be set before initialization, because their values reach the channel only once and later
 * changes have no effect. Start and stop also need initialization to have run first.
 */
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Echo {
  public class EchoTcpChannelService : ServiceBasis {

    string address;

    int port;
    int bufferSize;

    Logger log;

    EchoTcpChannel channel;

    public EchoTcpChannelService() {
    }

    protected override void InitializeService() {

      log = Logger.GetLogger("EchoTcpChannel");
      channel = new EchoTcpChannel(Address, Port, BufferSize);

    }

    protected override void StartService() {

      log.Md(() => "Старт канала связи <ECHO>");

      channel.Start();
    }

    protected override void StopService() {

      log.Md(() => "Остановка канала связи <ECHO>");

      channel.Stop();
    }

    protected override void UnInitializeService() {
    }

    #region Свойства

    public string Address { get { return address; } set { address = value; } }
    public int Port { get { return port; } set { port = value; } }
    public int BufferSize { get { return bufferSize; } set { bufferSize = value; } }

    #endregion
  }
}
