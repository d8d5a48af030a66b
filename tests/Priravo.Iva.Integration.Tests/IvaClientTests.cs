using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Priravo.Common.Iva;
using Priravo.Common.Model.Adjustments;
using Priravo.Iva.Integration;
using Priravo.Iva.Integration.Pdo;
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;
using Xunit;

namespace Priravo.Iva.Integration.Tests
{
    /// <summary>
    /// ПОО запрашиваются у HTTP API системы ИВА, поднятого в тесте на 127.0.0.1.
    /// </summary>
    public class IvaClientTests : IDisposable
    {
        /// <summary>
        /// Заполняет настройки ИВА адресом тестового сервера
        /// </summary>
        class TestAdjustmentSaver : IAdjustmentSaver
        {
            public string Address;
            public void Save(object adjustmentControl, Guid? userId = null, string hardwareId = null) { }
            public void Fill(object adjustmentControl, Guid? userId = null, string hardwareId = null)
            {
                var adj = (IvaAdjustmentModel)adjustmentControl;
                adj.HttpAddress = Address;
                adj.UserLogin = "operator";
            }
        }

        readonly HttpListener listener = new HttpListener();
        readonly List<string> requests = new List<string>();
        readonly string address;
        bool loginAccepted = true;

        public IvaClientTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            address = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(address);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            RC.Register<IAdjustmentSaver>(new TestAdjustmentSaver { Address = address });
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                string path = Uri.UnescapeDataString(ctx.Request.Url.PathAndQuery);
                lock (requests) requests.Add(ctx.Request.HttpMethod + " " + path);
                string body = "";
                if (path.StartsWith("/api/auth/login"))
                {
                    if (!loginAccepted) ctx.Response.StatusCode = 401;
                    else body = "{}";
                }
                else if (path.StartsWith("/api/pdo") && path.Contains("page=1"))
                    body = "{\"Data\":[{\"PotentiallyDangerousObjectId\":\"11111111-1111-1111-1111-111111111111\",\"Discovered\":\"2024-06-01T10:00:00Z\",\"Latitude\":62.5,\"Longitude\":129.7,\"IsManual\":false," +
                           "\"Media\":[{\"CameraName\":\"Камера 1\",\"Preview\":\"p1\",\"PreviewFileStorageInfoId\":\"22222222-2222-2222-2222-222222222222\",\"Discovered\":\"2024-06-01T10:00:00Z\"}]}],\"Total\":2,\"Page\":1}";
                else if (path.StartsWith("/api/pdo") && path.Contains("page=2"))
                    body = "{\"Data\":[{\"PotentiallyDangerousObjectId\":\"33333333-3333-3333-3333-333333333333\",\"Discovered\":\"2024-06-01T11:00:00Z\",\"IsManual\":true,\"Media\":[]}],\"Total\":2,\"Page\":2}";
                else
                    ctx.Response.StatusCode = 404;
                var bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Stop();
            RC.Unregister<IAdjustmentSaver>();
        }

        [Fact]
        public void GetPdoFromIvaMethod_AnswersClientRequest()
        {
            var request = new DataContractMessage { MessageBody = new GetIvaPdoRequest { DateFrom = new DateTime(2024, 6, 1), DateTo = new DateTime(2024, 6, 2) } };

            var answer = new GetPdoFromIvaMethod().Process(request, null) as DataContractMessage;

            var records = Assert.IsType<List<IvaPdoRecord>>(answer.MessageBody);
            Assert.Equal(2, records.Count);
            Assert.Equal("Камера 1", records[0].CameraName);
            Assert.Equal(62.5m, records[0].Latitude);
            Assert.Equal(address + "api/files/22222222-2222-2222-2222-222222222222", records[0].ImageUrl);
            Assert.True(records[1].IsManual);
            Assert.StartsWith("POST /api/auth/login", requests[0]);
            Assert.Contains(requests, r => r.Contains("dateFrom=2024-06-01T00:00:00"));
        }

        [Fact]
        public void GetPdos_RefusedLogin_GivesNull()
        {
            loginAccepted = false;

            Assert.Null(new IvaClient().GetPdos(DateTime.UtcNow.AddDays(-7), DateTime.UtcNow));
            Assert.DoesNotContain(requests, r => r.Contains("/api/pdo"));
        }
    }
}
