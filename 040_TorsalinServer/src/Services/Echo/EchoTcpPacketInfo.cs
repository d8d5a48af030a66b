/*
 * Plain record of one parsed incoming packet, filled in by the echo channel.
 */
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Echo {
 public class EchoTcpPacketInfo {

  public int Length;
  public int BodyPos;
  public int BinDataPos;
  public string AbonentUid;
  public byte Id; //Вид абонента
  public byte No;

 }
}
