using System.Collections.Generic;
using Torsalin.Snap;
using Xunit;

namespace Torsalin.Modules.Tests
{
    public class SnapParserPacketIdTests
    {
        [Fact]
        public void ReplyAfterThePacketIdWrapsIsMatchedToTheNewestRequest()
        {
            var station = new SnapParser();
            var remote = new SnapParser();
            var got = new List<SnapDataGotEventArgs>();
            station.SnapDataGot += (s, e) => got.Add(e);

            // Ids run 0..15, so the 17th request to abonent 3 goes out with id 0 again.
            for (int i = 0; i <= 16; i++)
                station.SnapSendPacket("req-" + i, 1, 3, 1, 1, 0, new byte[] { 0x10 });
            // The answer carries id 0.
            station.GotData(remote.SnapSendPacket("answer", 3, 1, 1, 1, 0, new byte[] { 1 }), "conn");

            Assert.Equal("req-16", Assert.Single(got).RequestKey);
        }
    }
}
