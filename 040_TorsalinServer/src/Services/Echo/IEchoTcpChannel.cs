namespace Torsalin.Server.Services.Echo {
 /// <summary>
 /// TCP echo channel: listens on its address and port and answers what it receives.
 /// </summary>
 public interface IEchoTcpChannel {

  void Start();
  void Stop();

  string Address { get; set; }
  int Port { get; set; }
  int BufferSize { get; set; }
 }
}
