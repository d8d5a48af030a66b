using System;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Priravo.Common.Model;
using Priravo.Regional.Server.Services.ISDMImportData;
using Torsalin.Common.Threading;
using Torsalin.ReferenceCollector;
using Xunit;

namespace Priravo.Regional.Server.Tests
{
    /// <summary>
    /// Импорт ИСДМ - запрос пользователя (как его передает ISDMImportStartTask) запускает
    /// загрузку метео с сервера ИСДМ; сервер - заглушка на 127.0.0.1.
    /// </summary>
    // both start the ISDM import service, which registers its manager in RC
    [Collection("Isdm")]
    public class IsdmImportTests
    {
        [Fact]
        public void UserRequestDownloadsSubjectMeteoFromIsdmServer()
        {
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:17140/");
                listener.Start();
                var served = Task.Run(() =>
                {
                    var ctx = listener.GetContext();
                    var answer = Encoding.UTF8.GetBytes("station;date;t\n27612;2026-06-01;21");
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    ctx.Response.Close();
                    return ctx.Request.Url.PathAndQuery;
                });

                var service = new ISDMImportService
                {
                    DoAutoLoadAll = false,
                    DownloadMeteoHostNames = "http://127.0.0.1:17140",
                    DownloadMeteoPath = "/meteo?ter={0}&from={1:yyyy-MM-dd}&to={2:yyyy-MM-dd}"
                };
                service.GetType().GetMethod("InitializeService", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
                var manager = (ISDMManagerImport)RC.Get<IISDMManagerImport>();

                RC.Get<IISDMManagerImport>().StartImportData(new IsdmDownloadRequest
                {
                    SubjectsCodes = "50", DateFrom = new DateTime(2026, 6, 1), DateTo = new DateTime(2026, 6, 2),
                    IsMeteoData = true, IsDownloadLo1R1 = false
                });

                Assert.True(served.Wait(20000));
                Assert.Equal("/meteo?ter=50&from=2026-06-01&to=2026-06-02", served.Result);
                for (int i = 0; i < 100 && (manager.LastMessage == null || !manager.LastMessage.EndsWith("100%")); i++)
                    Thread.Sleep(100);
                Assert.Equal("Загрузка данных о метеоданных пользователем: 50 100%", manager.LastMessage);
                service.GetType().GetMethod("UnInitializeService", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
            }
        }

        [Fact]
        public void ServiceStartRunsScheduledSeasonMeteoDownload()
        {
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:17141/");
                listener.Start();
                var served = Task.Run(() =>
                {
                    var ctx = listener.GetContext();
                    ctx.Response.Close();
                    return ctx.Request.Url.PathAndQuery;
                });
                var executor = new Executor(2, 10, false);
                executor.Start();
                RC.Register<IExecutor>(executor, "IsdmTestScheduler");

                var service = new ISDMImportService
                {
                    SchedulerServiceName = "IsdmTestScheduler", Schedule = "{OnStart; Active='true'}", SubjectsCodes = "50",
                    AutoLoadFires = false, AutoLoadForm28 = false,
                    DownloadMeteoHostNames = "http://127.0.0.1:17141", DownloadMeteoPath = "/meteo?ter={0}&from={1:yyyy-MM-dd}"
                };
                var flags = BindingFlags.NonPublic | BindingFlags.Instance;
                service.GetType().GetMethod("InitializeService", flags).Invoke(service, null);
                service.GetType().GetMethod("StartService", flags).Invoke(service, null);

                Assert.True(served.Wait(20000));
                Assert.Equal("/meteo?ter=50&from=" + DateTime.Today.Year + "-04-01", served.Result);
                service.GetType().GetMethod("StopService", flags).Invoke(service, null);
                service.GetType().GetMethod("UnInitializeService", flags).Invoke(service, null);
                RC.Unregister<IExecutor>("IsdmTestScheduler");
            }
        }
    }
}
