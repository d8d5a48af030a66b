using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Processing;
using Torsalin.Server.Services.Processing.MessageDriven;
using Torsalin.Server.Services.Reporting;
using Xunit;

namespace Priravo.Regional.Server.Tests
{
    /// <summary>
    /// 016's report tasks run as message-driven tasks: the request comes in a DataMessage, the answer
    /// goes back through the processing center the request came from.
    /// </summary>
    public class ReportTasksTests
    {
        /// <summary> Processing center that keeps what the task sends back </summary>
        class CenterProxy : RealProxy
        {
            public readonly List<DataMessage> Sent = new List<DataMessage>();

            public CenterProxy() : base(typeof(IProcessingCenter)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName == "Update")
                    Sent.Add((DataMessage)((EntityStateEntry)call.Args[0]).Entity);
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        internal static object Run(string taskType, Dictionary<string, object> parameters)
        {
            var task = (MessageDrivenTask)Activator.CreateInstance(Type.GetType(taskType + ", Priravo.Regional.Server", true), true);
            var center = new CenterProxy();
            task.SenderProcessingCenter = (IProcessingCenter)center.GetTransparentProxy();
            task.MessageFromClient = new DataMessage
            {
                MessageHeader = new DataMessageHeader(),
                MessageBody = new ReportRequest { ReportDescription = new ReportDescription { Name = taskType, Parameters = parameters } }
            };
            task.RunTask();
            return Assert.Single(center.Sent).MessageBody;
        }

        static Dinamika State(string id, DateTime time, decimal kod, decimal forestArea)
        {
            return new Dinamika { id = id, tDateTime = time, kod = kod, nPles = forestArea };
        }

        [Fact]
        public void SmsReportTask_WritesTextReportOfTheDay()
        {
            var day = new DateTime(2026, 7, 2);
            var foundToday = new Fires { id = "F1", tSoob = day.AddHours(9) };
            foundToday.Dinamika.Add(State("D1", day.AddHours(9), 1m, 2m));
            var liquidatedToday = new Fires { id = "F2", tSoob = day.AddDays(-3) };
            liquidatedToday.Dinamika.Add(State("D2", day.AddDays(-3), 1m, 4m));
            liquidatedToday.Dinamika.Add(State("D3", day.AddHours(15), 7m, 5m));
            var localizedToday = new Fires { id = "F3", tSoob = day.AddDays(-1) };
            localizedToday.Dinamika.Add(State("D4", day.AddDays(-1), 1m, 1m));
            localizedToday.Dinamika.Add(State("D5", day.AddHours(11), 5m, 1.5m));
            var foundTomorrow = new Fires { id = "F4", tSoob = day.AddDays(1).AddHours(1) };
            foundTomorrow.Dinamika.Add(State("D6", day.AddDays(1).AddHours(1), 1m, 9m));

            var result = Run("Priravo.Regional.Server.Report.SmsReportTask", new Dictionary<string, object>
            {
                { "ReportDate", day },
                { "Fires", new List<Fires> { foundToday, liquidatedToday, localizedToday, foundTomorrow } },
            });

            Assert.True(result is ReportWrapper, (result as WarningInfo)?.Message);
            var report = (ReportWrapper)result;
            Assert.Equal(".txt", report.FileExtension);
            Assert.Equal(
                "Лесные пожары на 02.07.2026: зафиксировано 1 (2 га), ликвидировано 1 (5 га), локализовано 1 (1,5 га), " +
                "действует на конец суток 1 (2 га); с начала года 3 (8,5 га)",
                Encoding.UTF8.GetString(report.Body).TrimStart('\uFEFF'));
        }

        [Fact]
        public void ReportTask_MissingParameter_AnswersWithWarning()
        {
            var warning = Assert.IsType<WarningInfo>(Run("Priravo.Regional.Server.Report.SmsReportTask", new Dictionary<string, object>()));

            Assert.Equal("Параметр с именем [ReportDate] не указан", warning.Message);
        }
    }
}
