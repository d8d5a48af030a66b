using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Priravo.Common.Model;
using Priravo.Regional.Server.Services.ISDMImportData;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Processing.Progress;
using Xunit;

namespace Priravo.Regional.Server.Tests
{
    /// <summary>
    /// Запрос пользователя на пожары ИСДМ - приемник входит на сервер ИСДМ Вэб (заглушка на 127.0.0.1:8080, порт
    /// задан в приемнике), забирает ответы о пожарах, менеджер их разбирает и сохраняет (база ЯСЕНЬ - SQL Server).
    /// </summary>
    // both start the ISDM import service, which registers its manager in RC
    [Collection("Isdm")]
    public class IsdmFireRequestTests
    {
        /// <summary>Сообщения, которые менеджер передает клиенту.</summary>
        private class ClientMessages : RealProxy
        {
            public readonly List<string> Texts = new List<string>();
            public ClientMessages() : base(typeof(IProgressTaskSender)) { }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName == "SendToClient")
                    lock (Texts) Texts.Add((string)call.GetArg(4));
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void UserFireRequestParsesTheFiresOfTheIsdmServer()
        {
            var year = DateTime.Today.Year;
            var requests = new List<string>();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:8080/");
                listener.Start();
                var served = Task.Run(() =>
                {
                    for (int i = 0; i < 4; i++)
                    {
                        var ctx = listener.GetContext();
                        string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                        lock (requests) requests.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " " + ctx.Request.Headers["Cookie"] + " " + body);
                        string answer = "";
                        if (ctx.Request.HttpMethod == "POST")
                            ctx.Response.Headers[HttpResponseHeader.SetCookie] = "session=s1";
                        else if (ctx.Request.Url.Query.Contains("date_acq"))
                            answer = "[{\"id\":\"f1\",\"number\":\"12\",\"lat\":55.5,\"lon\":37.2,\"date_acq\":\"" + year + "-06-01T10:00:00\",\"area\":10.4,\"forest_area\":8,\"state\":1,\"forestry\":\"Клинское\",\"zone\":\"Наземная\"},"
                                   + "{\"id\":\"f2\",\"number\":\"13\",\"lat\":55.7,\"lon\":37.4,\"date_acq\":\"" + year + "-06-02T11:00:00\",\"area\":5,\"forest_area\":4,\"state\":2,\"forestry\":\"Дмитровское\",\"exclusion_reason\":3}]";
                        else if (ctx.Request.Url.Query.Contains("date_extinguished"))
                            answer = "[{\"id\":\"f2\",\"number\":\"13\",\"lat\":55.7,\"lon\":37.4,\"date_acq\":\"" + year + "-06-02T11:00:00\",\"date_extinguished\":\"" + year + "-06-03T09:00:00\",\"area\":5,\"forest_area\":4,\"state\":3,\"forestry\":\"Дмитровское\"}]";
                        else
                            answer = "[]";
                        var bytes = Encoding.UTF8.GetBytes(answer);
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        ctx.Response.Close();
                    }
                });

                var service = new ISDMImportService
                {
                    DoAutoLoadAll = false,
                    DownloadFiresHostNames = "127.0.0.1",
                    DownloadFiresLoginPath = "/monitoring/login",
                    ISDMLoginFires = "operator",
                    ISDMPasswordFires = "secret"
                };
                service.GetType().GetMethod("InitializeService", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
                try
                {
                    var manager = (ISDMManagerImport)RC.Get<IISDMManagerImport>();
                    var messages = new ClientMessages();
                    manager.ProgressTaskSender = (IProgressTaskSender)messages.GetTransparentProxy();

                    RC.Get<IISDMManagerImport>().StartImportData(new IsdmDownloadRequest
                    {
                        SubjectsCodes = "50", DateFrom = new DateTime(year, 6, 1), DateTo = new DateTime(year, 6, 3), IsFireData = true, IsDownloadLo1R1 = false
                    });

                    Assert.True(served.Wait(20000));
                    Func<string, bool> summary = t => t != null && t.StartsWith("Пожары ИСДМ");
                    for (int i = 0; i < 200 && !messages.Texts.ToArray().Any(summary); i++)
                        Thread.Sleep(100);

                    Assert.StartsWith("POST /monitoring/login ", requests[0]);
                    Assert.Contains("\"username\":\"operator\", \"password\":\"secret\"", requests[0]);
                    Assert.All(requests.Skip(1), r => Assert.Contains("/monitoring/fires?timeinterval=", r));
                    Assert.All(requests.Skip(1), r => Assert.Contains(" session=s1 ", r));
                    // the interval's time part has two digits for each of hour, minute and second
                    Assert.Contains(requests, r => r.Contains("timeinterval=date_acq,0000" + year + "0601000000,"));
                    // f2 comes twice (found and extinguished in the period) and counts once; the database write
                    // stops at SQL Server, which is not on this machine
                    var texts = messages.Texts.ToArray();
                    Assert.Contains("Пожары ИСДМ по субъекту 50: 2, площадь 15 га, лесная 12 га", texts);
                    Assert.Contains("Ошибка: Сохранение пожаров ИСДМ по субъекту 50", texts);
                }
                finally
                {
                    service.GetType().GetMethod("UnInitializeService", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
                }
            }
        }

        [Fact]
        public void FireSummariesAddUpWithEachForestryAndReasonOnce()
        {
            var total = new ParseFireData();
            total.AddFireData(new ParseFireData { TotalFireCount = 1, TotalFireArea = 10, TotalLesnArea = 8, Leshoz = new System.Collections.Specialized.StringCollection { "Клинское" } });
            total.AddFireData(new ParseFireData { TotalFireCount = 2, TotalFireArea = 5, TotalLesnArea = 4, Zona = "Наземная",
                Leshoz = new System.Collections.Specialized.StringCollection { "Клинское", "Дмитровское" },
                FireReasonsList = new List<Data.Galretia.Model.Old.ISDMFireExclusionReason> { new Data.Galretia.Model.Old.ISDMFireExclusionReason { Id = 3 } } });
            total.AddFireData(new ParseFireData { Zona = "Авиационная", FireReasonsList = new List<Data.Galretia.Model.Old.ISDMFireExclusionReason> { new Data.Galretia.Model.Old.ISDMFireExclusionReason { Id = 3 } } });

            Assert.Equal(3, total.TotalFireCount);
            Assert.Equal(15, total.TotalFireArea);
            Assert.Equal(12, total.TotalLesnArea);
            Assert.Equal(new[] { "Клинское", "Дмитровское" }, total.Leshoz.Cast<string>());
            Assert.Equal("Наземная", total.Zona);
            Assert.Single(total.FireReasonsList);
        }
    }
}
