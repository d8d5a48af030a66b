using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Torsalin.Common.SnapProtocol;
using Torsalin.Common.Tools;
using Torsalin.Snap;
using Xunit;

namespace Torsalin.Modules.Tests
{
    public class SnapPacketParserTests
    {
        [Fact]
        public void RoutedPacketsSplitAcrossChunksAreParsedWithAddressesModesAndTicketIds()
        {
            var parser = new SnapPacketParser(IPAddress.Loopback, 17190);
            var got = new List<SnapDataGotEventArgs>();
            var tickets = new List<DataSendTicketEventArgs>();
            parser.SnapDataGot += (s, e) => got.Add(e);
            parser.SnapGotTicket += (s, e) => tickets.Add(e);

            var data = new SnapPacket
            {
                PackType = (byte)SnapPackTypes.SNAP_DATA_72H,
                DestinationMode = (byte)Modes.FromDevice | SnapPacket.ReadModFlag,
                DestinationAddress = 0xE005,
                SourceOffset = SnapPacket.SourceBlockOffset,
                SourceMode = (byte)Modes.ToDevice | SnapPacket.WriteModFlag,
                SourceAddress = 0xE007,
                SourceIndex = 2,
                Data = new byte[] { 1, 2, 3 }
            }.ToArray();
            var ticket = new SnapPacket { PackType = (byte)SnapPackTypes.SNAP_SEND_PACK_TICKET, Data = BitConverter.GetBytes(7).Concat(BitConverter.GetBytes(9)).ToArray() }.ToArray();

            // Noise before the sync byte is skipped; the first packet is cut in the middle.
            var stream = new byte[] { 0x00, 0x13 }.Concat(data).Concat(ticket).ToArray();
            parser.GotData(stream.Take(10).ToArray());
            Assert.Empty(got);
            parser.GotData(stream.Skip(10).ToArray());

            Assert.Equal(2, got.Count);
            var e1 = got[0];
            Assert.Equal(data, e1.SourceBuffer);
            Assert.Equal((byte)Modes.FromDevice, e1.DestinationWithoutReadMod);
            Assert.Equal((byte)Modes.ToDevice, e1.SourceWithoutWriteMod);
            Assert.Equal(0xE005, e1.DestinationAddress);
            Assert.Equal(0xE007, e1.SourceAddress);
            Assert.Equal(2, e1.SourceIndex);
            Assert.Equal(3, e1.LengthWithoutService);
            Assert.Equal(new[] { 7, 9 }, Assert.Single(tickets).Ids);
            Assert.Equal(IPAddress.Loopback, Converter.ToIPAddress(parser.PackageAddress));
        }
    }
}
