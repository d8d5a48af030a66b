using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using Xunit;

namespace Torsalin.Server.Tests
{
    /// <summary>
    /// The relay's configuration with a comment, and each schedule item's own config.
    /// </summary>
    [Collection("Server")]
    public class ServiceConfigReadingTests
    {
        // a comment among the relay's workers is no worker
        [Fact]
        public void TranslationService_SkipsACommentInItsConfiguration()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<extra><!-- the SBC source --><worker clientIp='127.0.0.1' clientPort='17137' bridgeIp='127.0.0.1' bridgePort='17138' bufferLength='64' /></extra>");
            var service = new Torsalin.Server.Services.Net.TranslationService { Name = "Translation" };
            new Torsalin.Server.Configuration.ConfigurationContext().ConfigureExtraConfig(service, doc.DocumentElement);
            Action<string> call = name => service.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, null);

            call("InitializeService");

            Assert.Single((IList)service.GetType().GetField("connectionWorkers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(service));
            call("UnInitializeService");
        }

        // the second schedule item of a service mails with its own settings, not the first item's
        [Fact]
        public void ScheduledTaskService_GivesEachScheduleItemItsOwnConfig()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Services", "ScheduledMail");
            string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "ScheduledMail.log");
            Directory.CreateDirectory(dir);
            Directory.CreateDirectory(Path.GetDirectoryName(logFile));
            File.WriteAllText(logFile, "2026-01-02 10:00:00.000|Error|MailLogReader|Main|0|Disk failed\n");
            // the journal position of the mailing task outlives the task: read from the start here
            var positions = (IDictionary)Type.GetType("Torsalin.Server.Services.Logging.LogMailingTask, Torsalin.Server", true)
                .GetField("rollingSequences", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var saved = new Hashtable(positions);
            positions.Clear();
            var first = new TcpListener(IPAddress.Loopback, 17137);
            var second = new TcpListener(IPAddress.Loopback, 17138);
            first.Start();
            second.Start();
            Func<int, string, string> item = (port, start) =>
                "<schedule type='internal' action='service' value='Torsalin.Server.Services.Logging.LogMailingTask' schedule=\"{Weekly; Days='0,1,2,3,4,5,6'; StartTime='" + start + "'}\">" +
                "<extra assembly='Torsalin.Server' class='Torsalin.Server.Services.Threading.ScheduledTaskServiceConfigurator'><configs name='incoming'>" +
                "<parameter name='AddressToSend' value='duty" + port + "@127.0.0.1' /><parameter name='MessageFrom' value='server@127.0.0.1' /><parameter name='Server' value='127.0.0.1' />" +
                "<parameter name='Port' value='" + port + "' /><parameter name='LogLevelToSend' value='ERROR' /><parameter name='LogReaderName' value='MailLogReader' /></configs></extra></schedule>";
            File.WriteAllText(Path.Combine(dir, "ScheduledMail.Service.config"),
                "<configuration><services><service name='ScheduledMail' assembly='Torsalin.Server' class='Torsalin.Server.Services.Threading.ScheduledTaskService'>" +
                "<parameter name='SchedulerServiceName' value='Executor' /><depend-on name='Executor' />" +
                item(17137, DateTime.Now.AddHours(1).ToString("HH:mm:ss")) + item(17138, DateTime.Now.AddSeconds(10).ToString("HH:mm:ss")) +
                "</service></services></configuration>");
            try
            {
                var toFirst = Task.Run(() => ServerJobsTests.ReceiveOneMail(first));
                var toSecond = Task.Run(() => ServerJobsTests.ReceiveOneMail(second));
                ServerJobsTests.WithServer(server => Task.WaitAny(new Task[] { toFirst, toSecond }, 40000));
                Assert.True(toSecond.IsCompleted && !toSecond.IsFaulted);
                Assert.Contains("To: duty17138@127.0.0.1", toSecond.Result);
                Assert.False(toFirst.IsCompleted);
            }
            finally
            {
                first.Stop();
                second.Stop();
                positions.Clear();
                foreach (DictionaryEntry entry in saved)
                    positions[entry.Key] = entry.Value;
                Directory.Delete(dir, true);
                File.Delete(logFile);
            }
        }
    }
}
