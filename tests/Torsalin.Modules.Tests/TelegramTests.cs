using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Torsalin.Interfaces.Messenger.Telegram;
using Torsalin.MessengerServices.Telegram;
using Torsalin.ReferenceCollector;
using Xunit;

namespace Torsalin.Modules.Tests
{
    public class TelegramTests
    {
        [Fact]
        public void ServiceRegistersManagerThatSendsThroughBotApi()
        {
            const int port = 47311;
            using (var listener = new HttpListener())
            {
                // Stand-in for the Bot API host on 127.0.0.1.
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                var request = Task.Run(() =>
                {
                    var ctx = listener.GetContext();
                    string body;
                    using (var r = new StreamReader(ctx.Request.InputStream))
                        body = r.ReadToEnd();
                    var answer = Encoding.UTF8.GetBytes("{\"ok\":true,\"result\":{\"message_id\":1,\"date\":0,\"chat\":{\"id\":42,\"type\":\"private\"},\"text\":\"fire\"}}");
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    ctx.Response.Close();
                    return ctx.Request.Url.AbsolutePath + " " + body;
                });

                var service = new TelegramManagerService { Name = "TelegramTest", TelegramBotToken = "123456:TEST-TOKEN", TelegramBotApiUrl = "http://127.0.0.1:" + port };
                typeof(TelegramManagerService).GetMethod("InitializeService", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
                service.Start();
                RC.Get<ITelegramManager>("TelegramTest").SendTextMessage(42, "fire");
                service.Stop();

                Assert.True(request.Wait(10000));
                Assert.Contains("/bot123456:TEST-TOKEN/sendMessage", request.Result);
                Assert.Contains("fire", request.Result);
                Assert.False(RC.IsRegistered<ITelegramManager>("TelegramTest"));
            }
        }
    }
}
