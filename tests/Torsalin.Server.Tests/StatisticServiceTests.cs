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
using Torsalin.Server.Services.Statistic;
using Xunit;

namespace Torsalin.Server.Tests
{
    /// <summary>
    /// The statistic service's IStatistic: the report base's audit goes to the processing centre named
    /// by the service's ProcessingCenterName.
    /// </summary>
    public class StatisticServiceTests
    {
        /// <summary>Stand-in processing centre: records the entries handed to Update.</summary>
        class CenterProxy : RealProxy
        {
            public readonly List<EntityStateEntry> Updates = new List<EntityStateEntry>();
            public CenterProxy() : base(typeof(IProcessingCenter)) { }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName == "Update")
                    Updates.Add((EntityStateEntry)call.Args[0]);
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        public class EmptyReport : MessageDrivenBaseReport
        {
            public override void GenerateReport()
            {
                Report.Body = new byte[0];
            }
        }

        [Fact]
        public void ReportAudit_ReachesTheStatisticServicesProcessingCenter()
        {
            var audit = new CenterProxy();
            RC.Register((IProcessingCenter)audit.GetTransparentProxy(), "StatisticAuditCenter");
            var service = new StatisticService { ProcessingCenterName = "StatisticAuditCenter" };
            service.Start();
            try
            {
                new EmptyReport
                {
                    SenderProcessingCenter = (IProcessingCenter)new CenterProxy().GetTransparentProxy(),
                    MessageFromClient = new DataMessage
                    {
                        MessageHeader = new DataMessageHeader(),
                        MessageBody = new ReportRequest { ReportDescription = new ReportDescription { Name = "Empty" } }
                    }
                }.RunTask();

                var events = audit.Updates.Select(u => Assert.IsType<StatisticEvent>(u.Entity)).ToList();
                Assert.Equal(new[] { "Начало формирования отчета", "Отчет сформирован", "Завершение формирования отчета" }, events.Select(e => e.Remark));
            }
            finally
            {
                service.Stop();
                RC.Unregister<IProcessingCenter>("StatisticAuditCenter");
            }
        }
    }
}
