using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Torsalin.Exceptions;
using Torsalin.Snap;
using Xunit;

namespace Torsalin.Modules.Tests
{
    public class SnapChannelTests
    {
        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void SnapPacketFromClientOnLoopbackReachesChannelAndParser()
        {
            int port = FreePort();
            var channel = new SnapTCPChannel("127.0.0.1", port);
            var parser = new SnapParser();
            var got = new List<SnapDataGotEventArgs>();
            var done = new ManualResetEvent(false);
            channel.DataReceived += (connection, data) => parser.GotData(data, connection);
            parser.SnapDataGot += (s, e) => { got.Add(e); done.Set(); };
            channel.Start();
            try
            {
                var packet = new SnapParser().SnapSendPacket("k", 2, 1, 1, 1, 0, new byte[] { 0x20, 0x20, 0x01, 0x05, 0xAA });
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    client.GetStream().Write(packet, 0, packet.Length);
                    Assert.True(done.WaitOne(30000));
                }

                var e1 = Assert.Single(got);
                Assert.Equal(2, e1.SourceAbonent);
                Assert.Equal(1, e1.DestAbonent);
                Assert.Equal(new byte[] { 0xAA }, new SnapDataPacker(0x05).Unpack(e1.Data, 0x01));
                Assert.IsType<SnapTCPConnectionInfo>(e1.Key);
            }
            finally
            {
                channel.Stop();
            }
        }

        [Fact]
        public void SendGoesToTheConnectedClientAndReportsUnknownEndpoint()
        {
            int port = FreePort();
            var channel = new SnapTCPChannel("127.0.0.1", port);
            var results = new List<Tuple<object, TorsalinException>>();
            var connected = new ManualResetEvent(false);
            channel.SendDataCallback += (state, error) => results.Add(Tuple.Create(state, error));
            channel.DataReceived += (connection, data) => connected.Set();
            channel.Start();
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    client.GetStream().Write(new byte[] { 0 }, 0, 1);
                    Assert.True(connected.WaitOne(30000));
                    var local = (IPEndPoint)client.Client.LocalEndPoint;

                    channel.Send(new byte[] { 0x84, 8 }, local.Address, local.Port, "msg");
                    var buffer = new byte[2];
                    client.GetStream().ReadTimeout = 30000;
                    Assert.Equal(2, client.GetStream().Read(buffer, 0, 2));
                    Assert.Equal(new byte[] { 0x84, 8 }, buffer);

                    channel.Send(new byte[] { 1 }, IPAddress.Loopback, 1, "lost");
                }

                Assert.Equal(2, results.Count);
                Assert.Equal("msg", results[0].Item1);
                Assert.Null(results[0].Item2);
                Assert.Equal("lost", results[1].Item1);
                Assert.NotNull(results[1].Item2);
            }
            finally
            {
                channel.Stop();
            }
        }
    }
}
