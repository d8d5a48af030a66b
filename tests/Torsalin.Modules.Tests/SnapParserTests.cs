using System.Collections.Generic;
using System.Linq;
using Torsalin.Snap;
using Xunit;

namespace Torsalin.Modules.Tests
{
    public class SnapParserTests
    {
        [Fact]
        public void ReplySplitAcrossChunksIsParsedAndMatchedToItsRequest()
        {
            var station = new SnapParser();
            var remote = new SnapParser();
            var got = new List<SnapDataGotEventArgs>();
            station.SnapDataGot += (s, e) => got.Add(e);

            // The station sends request "req-1" from abonent 1 to abonent 3; abonent 3 answers with packet id 0.
            // (Abonents stay below 4: the header keeps only two low bits of the source's last six.)
            station.SnapSendPacket("req-1", 1, 3, 1, 1, 0, new byte[] { 0x10 });
            var reply = remote.SnapSendPacket("answer", 3, 1, 1, 1, 0, new byte[] { 1, 2, 3 });

            // Noise before the sync byte is skipped; the tail of the packet comes in a second chunk.
            station.GotData(new byte[] { 0x00, 0x17 }.Concat(reply.Take(5)).ToArray(), "conn");
            Assert.Empty(got);
            station.GotData(reply.Skip(5).ToArray(), "conn");

            var e1 = Assert.Single(got);
            Assert.Equal(3, e1.SourceAbonent);
            Assert.Equal(1, e1.DestAbonent);
            Assert.Equal(new byte[] { 1, 2, 3 }, e1.Data);
            Assert.Equal("conn", e1.Key);
            Assert.Equal("req-1", e1.RequestKey);
        }
    }
}
