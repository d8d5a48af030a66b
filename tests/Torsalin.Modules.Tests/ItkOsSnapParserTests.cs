using System.Collections.Generic;
using System.Linq;
using Torsalin.Server.ItkOs.Bridge;
using Xunit;

namespace Torsalin.Modules.Tests
{
    public class ItkOsSnapParserTests
    {
        [Fact]
        public void DataPacketSplitAcrossReadsReachesTheBridgeWithItsAcknowledge()
        {
            var sender = new ItkOsSnapParser();
            var bridge = new ItkOsSnapParser();
            var got = new List<SnapDataGotEventArgs>();
            bridge.SnapDataGot += (s, e) => got.Add(e);

            var packet = sender.SnapSendPacket("task", 300, 7, 1, 1, 0, new byte[] { 0xA1, 0xB2, 0xC3 });
            // The packet arrives in two reads of the TCP stream.
            bridge.GotData(packet.Take(6).ToArray(), "client");
            bridge.GotData(packet.Skip(6).ToArray(), "client");

            var e1 = Assert.Single(got);
            Assert.Equal(300, e1.SourceAbonent);
            Assert.Equal(7, e1.DestAbonent);
            Assert.Equal(new byte[] { 0xA1, 0xB2, 0xC3 }, e1.Data);
            Assert.Equal((byte)0x54, e1.Echo[0]);
        }

        // packet 1 to abonent 300 and packet 2 to abonent 44: each ticket gives back its own packet's fire-hazard key
        [Fact]
        public void TicketsOfPacketsToDifferentAbonentsKeepTheirOwnKeys()
        {
            var bridge = new ItkOsSnapParser();
            var abonent = new ItkOsSnapParser();
            var echoes = new List<byte[]>();
            abonent.SnapDataGot += (s, e) => echoes.Add(e.Echo);
            var tickets = new List<object>();
            bridge.SnapGotFireHazardTicket += (s, e) => tickets.Add(e.Key);

            abonent.GotData(bridge.SnapSendPacket("k1", 300, 0, 1, 1, 0, new byte[] { 1 }, "FH-A"), "bridge");
            abonent.GotData(bridge.SnapSendPacket("k2", 44, 0, 1, 1, 0, new byte[] { 2 }, "FH-B"), "bridge");
            bridge.GotData(echoes[1], "abonent");
            bridge.GotData(echoes[0], "abonent");

            Assert.Equal(new object[] { "FH-B", "FH-A" }, tickets);
        }
    }
}
