using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Torsalin.Common.Querying;
using Torsalin.Common.Reporting;
using Torsalin.Interfaces.Statistic;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Processing;
using Torsalin.Server.Services.Reporting;
using Xunit;

namespace Torsalin.Server.Tests
{
    /// <summary>
    /// MessageDrivenBaseReport: a report request runs GenerateReport with the request's parameters, the
    /// answer goes back to the client, the audit goes to the statistic and the Excel manager is ended.
    /// </summary>
    public class ReportBaseTests
    {
        /// <summary> Records the calls made on an interface; ProcessingCenterName answers with a set value </summary>
        class Recorder<T> : RealProxy
        {
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();
            public string ProcessingCenterName;

            public Recorder() : base(typeof(T)) { }

            public T Instance { get { return (T)GetTransparentProxy(); } }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call);
                object result = call.MethodName == "get_ProcessingCenterName" ? ProcessingCenterName : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        public class CountReport : MessageDrivenBaseReport
        {
            public override void GenerateReport()
            {
                Report.Body = new byte[GetValueCheck<int>("Size")];
            }
        }

        static object Run(Dictionary<string, object> parameters, out Recorder<IProcessingCenter> center)
        {
            center = new Recorder<IProcessingCenter>();
            var task = new CountReport
            {
                SenderProcessingCenter = center.Instance,
                MessageFromClient = new DataMessage
                {
                    MessageHeader = new DataMessageHeader(),
                    MessageBody = new ReportRequest { ReportDescription = new ReportDescription { Name = "Count", Parameters = parameters } }
                }
            };
            task.RunTask();
            return ((DataMessage)((EntityStateEntry)center.Calls.Single(c => c.MethodName == "Update").Args[0]).Entity).MessageBody;
        }

        [Fact]
        public void ReportRequest_AnswersWithReport_AuditsAndEndsExcelManager()
        {
            var statistic = new Recorder<IStatistic> { ProcessingCenterName = "ProcessingCenter" };
            var excel = new Recorder<IExcelManager>();
            RC.Register<IStatistic>(statistic.Instance);
            RC.Register<IExcelManager>(excel.Instance);
            try
            {
                Recorder<IProcessingCenter> center;
                var report = Assert.IsType<ReportWrapper>(Run(new Dictionary<string, object> { { "Size", 3 } }, out center));

                Assert.Equal("Count", report.FileName);
                Assert.Equal(3, report.Body.Length);
                var events = statistic.Calls.Where(c => c.MethodName == "SendStatistic").Select(c => (StatisticEvent)c.Args[0]).ToList();
                Assert.Equal(new[] { "Начало формирования отчета", "Отчет сформирован", "Завершение формирования отчета" }, events.Select(e => e.Remark));
                Assert.True(events.All(e => e.IsSuccess));
                Assert.NotNull(events[1].Duration);
                Assert.Single(excel.Calls, c => c.MethodName == "Terminate");
            }
            finally
            {
                RC.Unregister<IStatistic>();
                RC.Unregister<IExcelManager>();
            }
        }

        [Fact]
        public void FailedReport_AnswersWithWarning_NoAuditWithoutProcessingCenter()
        {
            var statistic = new Recorder<IStatistic>();
            RC.Register<IStatistic>(statistic.Instance);
            try
            {
                Recorder<IProcessingCenter> center;
                var warning = Assert.IsType<WarningInfo>(Run(new Dictionary<string, object> { { "Size", "3" } }, out center));

                Assert.Contains("Specified cast is not valid", warning.Message);
                Assert.DoesNotContain(statistic.Calls, c => c.MethodName == "SendStatistic");
            }
            finally
            {
                RC.Unregister<IStatistic>();
            }
        }
    }
}
