using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Data.Linking.Client.LinkingDataClient;
using Torsalin.Common.Environment;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Context;
using Torsalin.Server.Services.Processing;
using Xunit;

namespace Torsalin.Server.Tests
{
    /// <summary>
    /// The context data service of the linking model, its processing centre and its WCF
    /// service on 127.0.0.1, called through the model's client proxy (no database needed).
    /// </summary>
    [Collection("Server")]
    public class ContextDataServiceTests
    {
        private static void Call(object service, string name)
        {
            service.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, null);
        }

        private static ContextDataService LinkingContext(string name)
        {
            return new ContextDataService
            {
                Name = name,
                ContextType = "Data.Linking.Model.Old.LinkingEntities, Data.Linking.Model.Old",
                ContextScheme = "LinkingModel",
                DataSource = "127.0.0.1",
                InitialCatalog = "Linking",
                IntegratedSecurity = "True",
                Provider = "System.Data.SqlClient"
            };
        }

        [Fact]
        public void ContextDataService_IsFoundByNameAndAnswersTheModelsProxyOverWcf()
        {
            var context = LinkingContext("CtxLinking");
            var host = new ServiceHostManager { Name = "CtxHost", ServiceUrl = "net.tcp://127.0.0.1:17104/" };
            var wcf = new WcfContextService { Name = "CtxWcf", ServiceHostName = "CtxHost", BindingName = "netTcpBinding", AddressName = "Linking", ProcessingCenterName = "CtxCentre" };
            Call(context, "InitializeService");
            var center = new ProcessingCenter(new ProcessingCenterService { Name = "CtxCentre", DataSource = "CtxLinking" });
            center.Initialize();
            Call(host, "StartService");
            try
            {
                Assert.Same(context, RC.Get<IContextDataService>("CtxLinking"));
                Assert.Equal(typeof(Data.Linking.Model.Old.LinkingEntities), center.GetContextType());
                // the model's entities (as lists too) go as known types of the service's answers
                Assert.Contains(typeof(System.Collections.Generic.List<Data.Linking.Model.Old.Channel>), Torsalin.Server.Services.Context.WcfContextDataServiceKnownTypes.RegisterKnownTypes(typeof(Torsalin.Server.Services.Context.IWcfContextDataService)));
                Call(wcf, "InitializeService");
                Call(wcf, "StartService");

                var client = new WcfContextDataServiceClient(new InstanceContext(new Data.Linking.Model.ClientContextCallback()),
                    new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://127.0.0.1:17104/Linking"));
                Assert.Equal(0, client.Ping(new PingRequest(new UserInfo { UserName = "operator" }, 0)).PingResult);
                // a call without a user is refused
                Assert.ThrowsAny<FaultException>(() => client.Ping(new PingRequest(null, 0)));
                // the statistic a client sends replaces the one of the same type and key
                var user = new UserInfo { UserName = "operator" };
                client.SaveStatistic2(new SaveStatistic2Request { userInfo = user, clientUniqId = "pc1", eventType = "Click", eventSource = "CtxMapWindow", key = "Zoom", value = "3", overwrite = true });
                client.SaveStatistic2(new SaveStatistic2Request { userInfo = user, clientUniqId = "pc1", eventType = "Click", eventSource = "CtxMapWindow", key = "Zoom", value = "4", overwrite = true });
                var events = System.Xml.Linq.XElement.Parse(client.GetStatistics(new GetStatisticsRequest(user, "CtxMapWindow")).GetStatisticsResult).Elements("Event").ToList();
                Assert.Equal("4", events.Single().Attribute("Value").Value);
                client.Abort();
                Call(wcf, "StopService");
            }
            finally
            {
                Call(host, "StopService");
                RC.Unregister<IProcessingCenter>("CtxCentre");
                Call(context, "UnInitializeService");
            }
            Assert.False(RC.IsRegistered<IContextDataService>("CtxLinking"));
        }

        [Fact]
        public void ContextFactory_BuildsTheModelsEntityConnectionWithoutOpeningIt_AndOnlyObjectContextsPass()
        {
            var context = LinkingContext("CtxRule");
            Call(context, "InitializeService");
            try
            {
                var connection = (System.Data.EntityClient.EntityConnection)context.EfContextFactory.GetConnection();
                Assert.Equal(System.Data.ConnectionState.Closed, connection.State);
                Assert.Contains("res://*/LinkingModel.csdl|res://*/LinkingModel.ssdl|res://*/LinkingModel.msl", connection.ConnectionString);
                Assert.Contains("Initial Catalog=Linking", connection.ConnectionString);
            }
            finally
            {
                Call(context, "UnInitializeService");
            }

            var wrong = LinkingContext("CtxWrong");
            wrong.ContextType = typeof(ServiceHostManager).AssemblyQualifiedName;
            var error = Assert.Throws<TargetInvocationException>(() => Call(wrong, "InitializeService"));
            Assert.IsType<ArgumentException>(error.InnerException);
        }
    
        [Fact]
        public void LoggingService_GivesTheModulesTheServerLogThroughRc_AndKeepsOneAlreadyThere()
        {
            var service = new Torsalin.Server.Services.Logging.LoggingService { Name = "CtxLogging" };
            if (RC.IsRegistered<Torsalin.Interfaces.Logging.ILog>())
                RC.Unregister<Torsalin.Interfaces.Logging.ILog>();
            Call(service, "InitializeService");
            var log = RC.Get<Torsalin.Interfaces.Logging.ILog>();
            Assert.IsType<Torsalin.Server.Services.Logging.RCLogger>(log);
            log.Info("linking parser started", true);
            Call(service, "UnInitializeService");
            Assert.False(RC.IsRegistered<Torsalin.Interfaces.Logging.ILog>());

            var own = new Torsalin.Server.Services.Logging.RCLogger(Torsalin.Common.Logging.Logger.MainLog);
            RC.Register<Torsalin.Interfaces.Logging.ILog>(own);
            Call(service, "InitializeService");
            Assert.Same(own, RC.Get<Torsalin.Interfaces.Logging.ILog>());
            Call(service, "UnInitializeService");
            Assert.Same(own, RC.Get<Torsalin.Interfaces.Logging.ILog>());
            RC.Unregister<Torsalin.Interfaces.Logging.ILog>();
        }
    }
}
