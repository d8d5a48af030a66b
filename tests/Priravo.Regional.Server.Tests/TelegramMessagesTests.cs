using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Priravo.Regional.Server.Services.Messenger.Telegram;
using Torsalin.MessengerServices.Telegram;
using Xunit;

namespace Priravo.Regional.Server.Tests
{
    /// <summary>
    /// Сообщения регионального сервера в Telegram идут через сервис менеджера Telegram,
    /// Bot API - заглушка на 127.0.0.1.
    /// </summary>
    public class TelegramMessagesTests
    {
        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        static void Call(object service, string method)
        {
            service.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
        }

        [Fact]
        public void ManagerSendsTextToConfiguredChatThroughTelegramService()
        {
            int port = FreePort();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                var request = Task.Run(() =>
                {
                    var ctx = listener.GetContext();
                    string body;
                    using (var r = new StreamReader(ctx.Request.InputStream))
                        body = r.ReadToEnd();
                    var answer = Encoding.UTF8.GetBytes("{\"ok\":true,\"result\":{\"message_id\":1,\"date\":0,\"chat\":{\"id\":-100,\"type\":\"group\"},\"text\":\"x\"}}");
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    ctx.Response.Close();
                    return ctx.Request.Url.AbsolutePath + " " + body;
                });

                var telegram = new TelegramManagerService { Name = "RegionalTelegramTest", TelegramBotToken = "1:T", TelegramBotApiUrl = "http://127.0.0.1:" + port };
                Call(telegram, "InitializeService");
                telegram.Start();
                var service = new PriravoTelegramManagerService { TelegramManagerServiceName = "RegionalTelegramTest", TelegramChatId = -100, SendStartMessage = false };
                Call(service, "InitializeService");
                service.Start();

                var manager = (PriravoTelegramManager)typeof(PriravoTelegramManagerService).GetField("priravoTelegramManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
                manager.SendTextMessage("Пожар 12 ha");
                telegram.Stop();

                Assert.True(request.Wait(10000));
                Assert.Contains("/bot1:T/sendMessage", request.Result);
                Assert.Contains("-100", request.Result);
            }
        }

        [Fact]
        public void ManagerWithoutChatSendsNothing()
        {
            var manager = new PriravoTelegramManager();
            manager.Configure(new PriravoTelegramManagerConfiguration { TelegramManager = null, TelegramChatId = 0 });

            manager.SendTextMessage("ничего");
        }
    }
}
