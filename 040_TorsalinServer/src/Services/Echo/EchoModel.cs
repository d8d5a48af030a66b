using System.Collections.Generic;

namespace Torsalin.Server.Services.Echo {
 /// <summary>
 /// The packets the echo channels have received.
 /// </summary>
 public class EchoModel {

  static readonly EchoModel instance = new EchoModel();

  public static EchoModel Get() { return instance; }

  public List<EchoTcpPacketInfo> ReceivingData { get { return receivingData; } }

  readonly List<EchoTcpPacketInfo> receivingData = new List<EchoTcpPacketInfo>();
 }
}
