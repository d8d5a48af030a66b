using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Data.Galretia.Client.WcfYasenEntities;
using Data.Galretia.Model.Old;
using Priravo.Client.Logic;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;
using Torsalin.Server;
using Torsalin.Server.MetaData.Configuration;
using Torsalin.Server.Services.Context;
using Torsalin.Server.Services.Processing;
using Xunit;

namespace Priravo.Client.Tests
{
    /// <summary>
    /// From the client's side, without a window: the dictionary check (021's
    /// DictionaryCopyManager) over the client's own ClientContext and the Yasen model's proxy reaches
    /// the server's processing centre and metadata on 127.0.0.1, and the answer addressed to it comes
    /// back through its subscription.
    /// </summary>
    public class DictionaryCopyServerRoundTripTests
    {
        /// <summary>
        /// Stands where the dictionary task would be: keeps what reaches the centre and answers the
        /// request at once (Mono's WCF client takes a callback only while it waits for a call).
        /// </summary>
        private class ServerSide : IContextListener
        {
            public readonly List<DataMessage> Messages = new List<DataMessage>();
            public Action<DataMessage> Answer;

            public void Update(EntityStateEntry entry)
            {
                var message = (DataMessage)entry.Entity;
                lock (Messages)
                    Messages.Add(message);
                if (message.MessageHeader.MessageTo == "MessageDrivenProcessingCenter.Yasen")
                    Answer(message);
            }
        }

        private static void Call(object service, string name)
        {
            service.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, null);
        }

        [Fact]
        public void DictionaryCopy_AsksTheServersDefinitions_SendsItsRequest_AndItsAnswerReachesTheCallback()
        {
            // the server's side: the metadata shipped with the server, the processing centre and its IWcfContextDataService
            var metadata = new ConfigurationService { Name = "CopyRoundTripMetadata", Folder = Path.Combine("..", "..", "..", "..", "..", "033_TorsalinServerStarter", "Metadata") };
            Call(metadata, "InitializeService");
            var center = new ProcessingCenter(new ProcessingCenterService { Name = "CopyRoundTripCentre", MetadataConfigurationServiceName = "CopyRoundTripMetadata" });
            center.Initialize();
            var host = new ServiceHostManager { Name = "CopyRoundTripHost", ServiceUrl = "net.tcp://127.0.0.1:17126/" };
            var wcf = new WcfContextService { Name = "CopyRoundTripWcf", ServiceHostName = "CopyRoundTripHost", BindingName = "netTcpBinding", AddressName = "Yasen", ProcessingCenterName = "CopyRoundTripCentre" };
            var server = new ServerSide();
            center.Subscribe(null, new ClientSubscription(server), null, true);
            Call(host, "StartService");
            Call(wcf, "InitializeService");
            Call(wcf, "StartService");

            RC.Register<IUser>(new Torsalin.Common.Environment.User { Login = "operator" });
            RC.Register<IPriravoAssociation>(new PriravoAssociation { SubjectCode = "66" });
            IClientContext context = CCHelper.CreateContext<WcfContextDataServiceClient>("net.tcp://127.0.0.1:17126/Yasen", new Data.Galretia.Model.ClientContextCallback());
            RC.RegisterContext<YasenOldEntities>(context);
            var manager = new DictionaryCopyManager();
            try
            {
                manager.Initialize();
                Assert.Equal(11, manager.DictionariesToCopy.Count);
                Assert.Equal(typeof(Ter), manager.DictionariesToCopy[1].Dod.Type);

                // the answer of the dictionary task, handed to the centre's subscribers; one to another
                // address passes by
                var answers = new WcfContextDataService(center);
                server.Answer = message =>
                {
                    var asked = (DictionariesCopyRequest)message.MessageBody;
                    answers.SendMessage("ReportManager", "MessageDrivenProcessingCenter.Yasen", "DictionariesCopyRequest",
                        new TypedObject(new XElement("Result", new XAttribute("Year", asked.DestYear), new XAttribute("TaskId", asked.TaskId))), null);
                    answers.SendMessage("Settings", "MessageDrivenProcessingCenter.Yasen", "DictionariesCopyRequest",
                        new TypedObject(new XElement("Result", new XAttribute("Year", asked.DestYear), new XAttribute("TaskId", asked.TaskId), new XAttribute("OverallResult", "Copied"))), null);
                };
                XElement answered = null;
                var done = new ManualResetEvent(false);
                manager.CopyDictionaries(2025, 2026, manager.DictionariesToCopy.Take(2), (year, xml) => { answered = xml; done.Set(); });

                var request = Assert.IsType<DictionariesCopyRequest>(server.Messages.First(m => m.MessageHeader.MessageSubject == "DictionariesCopyRequest" && m.MessageHeader.MessageFrom == "Settings").MessageBody);
                Assert.Equal(new[] { typeof(Okrug).FullName, typeof(Ter).FullName }, request.DictionariesToCopy);
                Assert.Equal("66", request.TerCodes);
                Assert.True(done.WaitOne(10000));
                Assert.True(manager.GetIsCopyingSucceed(answered));
            }
            finally
            {
                Call(wcf, "StopService");
                Call(host, "StopService");
                ((ClientContext)context).Stop();
                RC.UnregisterContext<YasenOldEntities>();
                RC.Unregister<IUser>();
                RC.Unregister<IPriravoAssociation>();
                center.Dispose();
                Call(metadata, "UnInitializeService");
            }
        }
    }
}
