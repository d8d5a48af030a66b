using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Torsalin.Common.Querying;
using Torsalin.Common.Reporting;
using Torsalin.GenUI.Data;
using Torsalin.GenUI.Services;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Reporting;
using Xunit;

namespace Torsalin.UI.WPF.Tests
{
    /// <summary>
    /// The screens' print action ("generateServerReport") goes through the action manager
    /// to the report request of the server's report task, and the report that comes back is saved.
    /// </summary>
    public class PrintActionTests
    {
        /// <summary> Records the calls made on an interface </summary>
        class Recorder<T> : RealProxy
        {
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();

            public Recorder() : base(typeof(T)) { }

            public T Instance { get { return (T)GetTransparentProxy(); } }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call);
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void PrintAction_SendsTheReportRequestToTheTaskItNames_AndSavesTheReportThatComesBack()
        {
            var context = new Recorder<IClientContext>();
            var log = new Recorder<ILog>();
            RC.Register<IClientContext>(context.Instance);
            RC.Register<ILog>(log.Instance);
            string path = Path.Combine(Path.GetTempPath(), "PrintedCard.txt");
            try
            {
                // what the fires list's print (FireXListViewModel) executes
                var print = new ActionUnit("generateServerReport", "MessageDrivenProcessingCenter.Yasen;FireCardReportTask")
                {
                    Source = "Execute",
                    FriendlyName = "Карточка лесного пожара"
                };
                print.ExtraData.Add("FireId", "F1");
                new ActionManager().Execute(print);

                var send = context.Calls.Single(c => c.MethodName == "SendMessage");
                Assert.Equal(new object[] { "MessageDrivenProcessingCenter.Yasen", "ReportManager", "FireCardReportTask" }, send.Args.Take(3));
                var request = Assert.IsType<ReportRequest>(send.Args[3]);
                Assert.Equal("Карточка лесного пожара", request.ReportDescription.Name);
                Assert.Equal("F1", request.ReportDescription.Parameters["FireId"]);

                // the task's answer comes through the subscription the manager made on the context
                var subscription = (ClientSubscription)context.Calls.Single(c => c.MethodName == "Subscribe").Args[0];
                var other = new DataContractMessage("ReportManager", "MessageDrivenProcessingCenter.Yasen", "FireCardReportTask", new ReportWrapper { FileName = "OtherCard", FileExtension = ".txt", Body = new byte[] { 9 } });
                other.MessageHeader.ClientId = "another request";
                subscription.Update(new EntityStateEntry(other, EntityState.Added));
                var answer = new DataContractMessage("ReportManager", "MessageDrivenProcessingCenter.Yasen", "FireCardReportTask", new ReportWrapper { FileName = "PrintedCard", FileExtension = ".txt", Body = new byte[] { 1, 2, 3 } });
                answer.MessageHeader.ClientId = (string)send.Args[4];
                subscription.Update(new EntityStateEntry(answer, EntityState.Added));

                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path));
                Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "OtherCard.txt")));
            }
            finally
            {
                RC.Unregister<IClientContext>();
                RC.Unregister<ILog>();
                File.Delete(path);
            }
        }
    }
}
