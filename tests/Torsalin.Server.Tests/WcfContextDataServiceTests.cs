using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Message = System.ServiceModel.Channels.Message;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Priravo.Common.Model;
using Priravo.Regional.Server.Services.ISDMImportData;
using Torsalin.Common.Environment;
using Torsalin.Common.Querying;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.Arrangement;
using Torsalin.MetaData.Configuration.Editor;
using Torsalin.ReferenceCollector;
using Torsalin.Server.MetaData.Configuration;
using Torsalin.Server.Services.Context;
using Torsalin.Server.Services.Processing;
using Torsalin.Server.Services.Processing.MessageDriven;
using Xunit;

namespace Torsalin.Server.Tests
{
    /// <summary>
    /// The client's requests over IWcfContextDataService on 127.0.0.1 reach the server part
    /// that serves them: a message goes to the message-driven processing centre its address names and
    /// its task's answer comes back to the client's subscription; the metadata operations answer from
    /// the metadata files shipped beside the server.
    /// </summary>
    [Collection("Server")]
    public class WcfContextDataServiceTests
    {
        /// <summary>
        /// The client's side of IWcfContextDataService. Mono's WCF client reads no known types into an
        /// answer typed object or interface, so those answers (Get, the callback's Update) are read here
        /// from the message with the contract's known types.
        /// </summary>
        [ServiceContract(Name = "IWcfContextDataService", CallbackContract = typeof(IRawListener))]
        public interface IClientSide
        {
            [OperationContract]
            void Subscribe(UserInfo user, ClientSubscription clientSubscribtion);

            [OperationContract]
            void SendMessage(string to, string from, string subject, TypedObject obj, string clientId);

            [OperationContract]
            List<string> GetDODs(UserInfo user);

            [OperationContract]
            Torsalin.MetaData.Configuration.DOD.ObjectDefinition GetDOD(UserInfo user, string name);

            [OperationContract(Action = "http://tempuri.org/IWcfContextDataService/Get")]
            Message Get(Message request);
        }

        public interface IRawListener
        {
            [OperationContract(Action = "http://tempuri.org/IWcfContextDataService/Update")]
            Message Update(Message message);
        }

        private const string Ns = "http://tempuri.org/";

        /// <summary> An operation's wrapper element with its parameters in the contract's form </summary>
        private class Wrapper : BodyWriter
        {
            private readonly string name;
            private readonly object[] parts;

            public Wrapper(string name, params object[] parts) : base(true)
            {
                this.name = name;
                this.parts = parts;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                writer.WriteStartElement(name, Ns);
                for (int i = 0; i < parts.Length; i += 2)
                    new DataContractSerializer(parts[i + 1].GetType(), (string)parts[i], Ns).WriteObject(writer, parts[i + 1]);
                writer.WriteEndElement();
            }
        }

        private static T Read<T>(Message message, string part)
        {
            XElement body = (XElement)XNode.ReadFrom(message.GetReaderAtBodyContents());
            XElement element = body.Elements().First(e => e.Name.LocalName == part);
            var known = WcfContextDataServiceKnownTypes.RegisterKnownTypes(null).Concat(new[] { typeof(DataContractMessage), typeof(TypedObject) });
            return (T)new DataContractSerializer(typeof(T), part, Ns, known).ReadObject(element.CreateReader());
        }

        private static object Get(IClientSide service, ConfigurationConsumerType consumer, string dodName, string name)
        {
            Message request = Message.CreateMessage(MessageVersion.Soap12WSAddressing10, Ns + "IWcfContextDataService/Get",
                new Wrapper("Get", "user", new UserInfo { UserName = "operator" }, "consumer", consumer, "dodName", dodName, "configurationName", name));
            return Read<Torsalin.MetaData.Interfaces.IConfiguration>(service.Get(request), "GetResult");
        }

        [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
        public class Callback : IRawListener
        {
            public readonly List<DataMessage> Messages = new List<DataMessage>();
            public readonly AutoResetEvent Got = new AutoResetEvent(false);

            public Message Update(Message message)
            {
                Add(Read<EntityStateEntry>(message, "entry"));
                return Message.CreateMessage(message.Version, Ns + "IWcfContextDataService/UpdateResponse", new Wrapper("UpdateResponse"));
            }

            public void Add(EntityStateEntry entry)
            {
                lock (Messages)
                    Messages.Add((DataMessage)entry.Entity);
                Got.Set();
            }
        }

        public class Listener : IContextListener
        {
            public readonly List<DataMessage> Messages = new List<DataMessage>();

            public void Update(EntityStateEntry entry)
            {
                Messages.Add((DataMessage)entry.Entity);
            }
        }

        private static void Call(object service, string name)
        {
            service.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, null);
        }

        /// <summary>
        /// The processing centre (with the metadata service it names) served over WCF at 127.0.0.1:port/Yasen.
        /// </summary>
        private static void Serve(int port, Action<IClientSide, Callback> client)
        {
            var metadata = new ConfigurationService { Name = "ContextWcfMetadata", Folder = "Metadata" };
            Call(metadata, "InitializeService");
            var center = new ProcessingCenter(new ProcessingCenterService { Name = "ContextWcfCentre", MetadataConfigurationServiceName = "ContextWcfMetadata" });
            center.Initialize();
            var host = new ServiceHostManager { Name = "ContextWcfHost", ServiceUrl = "net.tcp://127.0.0.1:" + port + "/" };
            var wcf = new WcfContextService { Name = "ContextWcfWcf", ServiceHostName = "ContextWcfHost", BindingName = "netTcpBinding", AddressName = "Yasen", ProcessingCenterName = "ContextWcfCentre" };
            Call(host, "StartService");
            DuplexChannelFactory<IClientSide> factory = null;
            try
            {
                Call(wcf, "InitializeService");
                Call(wcf, "StartService");
                var callback = new Callback();
                factory = new DuplexChannelFactory<IClientSide>(new InstanceContext(callback), new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://127.0.0.1:" + port + "/Yasen"));
                client(factory.CreateChannel(), callback);
                Call(wcf, "StopService");
            }
            finally
            {
                if (factory != null)
                    factory.Abort();
                Call(host, "StopService");
                center.Dispose();
                Call(metadata, "UnInitializeService");
            }
        }

        [Fact]
        public void SendMessage_ReachesTheIsdmImportThroughTheMessageDrivenCentre_AndItsAnswerComesBackToTheSubscriber()
        {
            var messageDriven = new MessageDrivenProcessingCenterService
            {
                Name = "MessageDrivenProcessingCenter.Yasen",
                ProcessingCenterName = "ContextWcfCentre",
                Configuration = "IsdmDownloadRequest=Priravo.Regional.Server.Services.ISDMImportData.ISDMImportStartTask, Priravo.Regional.Server"
            };
            var manager = new ISDMManagerImport("MessageDrivenProcessingCenter.Yasen", "ContextWcfCentre", "Executor");
            RC.Register<IISDMManagerImport>(manager);
            try
            {
                Serve(17122, (service, callback) =>
                {
                    Call(messageDriven, "InitializeService");
                    Call(messageDriven, "StartService");
                    var user = new UserInfo { UserName = "operator" };
                    service.Subscribe(user, new ClientSubscription((IContextListener)null));

                    // what ImportISDMDataControl sends through ClientContext.SendMessage
                    service.SendMessage("MessageDrivenProcessingCenter.Yasen", "ImportISDMDataControl", "IsdmDownloadRequest",
                        new TypedObject(new IsdmDownloadRequest { RequestId = Guid.NewGuid(), SubjectsCodes = "66", DateFrom = DateTime.Today, DateTo = DateTime.Today }), "client-1");

                    DataMessage answer = null;
                    for (int i = 0; i < 20 && answer == null; i++)
                    {
                        callback.Got.WaitOne(500);
                        lock (callback.Messages)
                            answer = callback.Messages.FirstOrDefault(m => m.MessageHeader.MessageTo == "ImportISDMDataControl");
                    }
                    Call(messageDriven, "StopService");

                    Assert.NotNull(answer);
                    Assert.IsType<DataContractMessage>(answer);
                    Assert.Equal("MessageDrivenProcessingCenter.Yasen", answer.MessageHeader.MessageFrom);
                    Assert.Equal("IsdmDownloadRequest", answer.MessageHeader.MessageSubject);
                    Assert.Equal("client-1", answer.MessageHeader.ClientId);
                    // the request reached the ISDM import manager with its subjects
                    Assert.Contains("66", manager.LastMessage);
                });
            }
            finally
            {
                RC.Unregister<IISDMManagerImport>();
                Call(messageDriven, "UnInitializeService");
            }
        }

        [Fact]
        public void MessageToAnUnhandledSubject_StartsNoTask()
        {
            var center = new ProcessingCenter(new ProcessingCenterService { Name = "ContextWcfQuiet" });
            var messageDriven = new MessageDrivenProcessingCenter("MessageDrivenProcessingCenter.Yasen", center, null)
            {
                Configuration = "IsdmDownloadRequest=Priravo.Regional.Server.Services.ISDMImportData.ISDMImportStartTask, Priravo.Regional.Server"
            };
            messageDriven.Start();
            var listener = new Listener();
            center.Subscribe(null, new ClientSubscription(listener), null, true);

            // the dictionary check's request: no task of this server handles its subject
            center.Update(new EntityStateEntry(new DataContractMessage("MessageDrivenProcessingCenter.Yasen", "Settings", "DictionariesCopyRequest", new DictionariesCopyRequest { DestYear = 2026 }), System.Data.EntityState.Added));
            // a message to another address is not the centre's
            center.Update(new EntityStateEntry(new DataContractMessage("MessageDrivenProcessingCenter.Other", "ImportISDMDataControl", "IsdmDownloadRequest", new IsdmDownloadRequest()), System.Data.EntityState.Added));

            Assert.Equal(new[] { "Settings", "ImportISDMDataControl" }, listener.Messages.Select(m => m.MessageHeader.MessageFrom));
            messageDriven.Dispose();
            Assert.Equal(1, center.GetSubscriptionCount());
        }

        [Fact]
        public void MetadataOperations_AnswerFromTheMetadataFilesBesideTheServer()
        {
            Serve(17123, (service, callback) =>
            {
                var user = new UserInfo { UserName = "operator" };
                Assert.Contains("FireFightingFormationToPeopleType", service.GetDODs(user));
                var meteostation = service.GetDOD(user, "Meteostation");
                Assert.Equal(typeof(Data.Galretia.Model.Old.Meteostation), meteostation.Type);
                Assert.Equal("MeteostationId", meteostation.PrimaryKeyProperty.Name);

                var arrangement = Assert.IsType<ArrangementItem>(Get(service, ConfigurationConsumerType.Arrangement, "default", "default"));
                Assert.Equal(new[] { "Priravo", "Linking" }, arrangement.Items[0].Items.Select(t => t.Name));

                var fireCard = Assert.IsType<EditorDefinition>(Get(service, ConfigurationConsumerType.Editor, string.Empty, "editor.FireCard"));
                Assert.Equal("Priravo.Controls.FireControls.FireCard, Priravo.Controls", fireCard.Type);
                // an editor asked by its object definition and kind: EDITOR is Card
                var contract = Assert.IsType<EditorDefinition>(Get(service, ConfigurationConsumerType.Editor, "Dogovor", EditorKind.EDITOR.ToString()));
                Assert.Equal("editor.DogovorCard", contract.Name);
                Assert.Null(Get(service, ConfigurationConsumerType.Editor, string.Empty, "editor.Unknown"));
            });
        }

        [Fact]
        public void ProcessingCentreWithoutMetadataService_RefusesTheMetadataCalls()
        {
            var center = new ProcessingCenter(new ProcessingCenterService { Name = "ContextWcfNoMetadata", MetadataConfigurationServiceName = "ContextWcfMissing" });
            var error = Assert.Throws<NotSupportedException>(() => center.GetDOD(new UserInfo(), "Ter", null, false));
            Assert.Contains("Metadata service is not available", error.Message);
        }
    }
}
