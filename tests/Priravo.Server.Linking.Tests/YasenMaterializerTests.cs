using System;
using Data.Galretia.Model.Old;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.ParsersAndMaterializers;
using Priravo.Server.Linking.Services;
using Torsalin.ReferenceCollector;
using Xunit;

namespace Priravo.Server.Linking.Tests
{
    public class YasenMaterializerTests
    {
        [Fact]
        public void PacketOfAGraphReadsBackAsTheSameObject()
        {
            RC.Register<IRawMessageKnownTypeHelper>(new YasenServicesKnownTypes());
            var materializer = new YasenMaterializer("Yasen");
            var point = new gpsPoint { id = "p-1", nLat = 55.75, nLon = 37.62, dDate = new DateTime(2020, 7, 1, 12, 0, 0) };

            object[] packets = materializer.SerializeData(point);

            Assert.Single(packets);
            var packet = (byte[])packets[0];
            // header: marker 32 32 35 2, part 1 of 1 (two bytes each), send number, 66
            Assert.Equal(new byte[] { 32, 32, 35, 2, 0, 1, 0, 1 }, new ArraySegment<byte>(packet, 0, 8));
            Assert.Equal(66, packet[9]);

            var back = (gpsPoint)materializer.Deserialize(packet, typeof(gpsPoint).FullName);
            Assert.Equal("p-1", back.id);
            Assert.Equal(55.75, back.nLat);
            Assert.Equal(point.dDate, back.dDate);
        }
    }
}
