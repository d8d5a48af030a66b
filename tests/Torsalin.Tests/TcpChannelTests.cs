using System;
using System.Text;
using System.Threading;
using Torsalin.Common;
using Torsalin.Common.Tcp;
using Xunit;

namespace Torsalin.Tests
{
    public class TcpChannelTests
    {
        [Fact]
        public void ChannelsExchangeDataOnLoopback()
        {
            using (var server = new TCPChannel("127.0.0.1", 0))
            using (var client = new TCPChannel("127.0.0.1", 0))
            {
                server.Start();
                client.Start();

                var gotByServer = new ManualResetEvent(false);
                var gotByClient = new ManualResetEvent(false);
                DataTransferEventArgs serverArgs = null;
                string clientText = null;

                // the server answers every block with "ok:" and the block
                server.AddDataGotEvent((s, e) =>
                {
                    serverArgs = e;
                    server.Send(e.ConnectionInfo, Encoding.UTF8.GetBytes("ok:" + Encoding.UTF8.GetString(e.Data)));
                    gotByServer.Set();
                });
                client.AddDataGotEvent((s, e) => { clientText = Encoding.UTF8.GetString(e.Data); gotByClient.Set(); });

                var sent = new ManualResetEvent(false);
                Exception sendError = new Exception("not called");
                var connection = client.Connect("127.0.0.1", server.Port);
                client.SendAsync(connection, Encoding.UTF8.GetBytes("ping"), (state, ex) => { sendError = ex; sent.Set(); }, null);

                Assert.True(sent.WaitOne(5000));
                Assert.Null(sendError);
                Assert.True(gotByServer.WaitOne(5000));
                Assert.Equal("ping", Encoding.UTF8.GetString(serverArgs.Data));
                Assert.True(gotByClient.WaitOne(5000));
                Assert.Equal("ok:ping", clientText);
                Assert.Single(server.Connections);
            }
        }

        [Fact]
        public void SendOnClosedConnectionReportsError()
        {
            using (var server = new TCPChannel("127.0.0.1", 0))
            using (var client = new TCPChannel("127.0.0.1", 0))
            {
                server.Start();
                var connection = client.Connect("127.0.0.1", server.Port);
                connection.Client.Close();

                var done = new ManualResetEvent(false);
                Exception error = null;
                client.SendAsync(connection, new byte[] { 1 }, (state, ex) => { error = ex; done.Set(); }, null);

                Assert.True(done.WaitOne(5000));
                Assert.IsType<Torsalin.Exceptions.TorsalinException>(error);
            }
        }
    }
}
