using System;
using Torsalin.Common.Data;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Exceptions;
using Torsalin.Server.Services.Context;
using Xunit;

namespace Torsalin.Server.Tests
{
    /// <summary>
    /// The objects the client's management calls name (PriravoIASConfigurer and the
    /// adjustment controls): "ServiceManager", "ApplicationServer" and "RootContextService",
    /// with the server started from the configuration shipped beside the exe.
    /// </summary>
    [Collection("Server")]
    public class ClientManagementObjectsTests
    {
        private static ServiceState StateOf(ApplicationServer server, string name)
        {
            return ((IService)server.ManagementServer.GetManageableObject(name)).State;
        }

        [Fact]
        public void ServiceManager_StopsAndStartsAServiceForTheClient()
        {
            ServerJobsTests.WithServer(server =>
            {
                // as PriravoIASConfigurer.CheckUpdateConfig restarts a service
                server.ManagementServer.InvokeOperation("ServiceManager", "Stop", new object[] { "ExcelManager", true });
                Assert.NotEqual(ServiceState.Started, StateOf(server, "ExcelManager"));
                server.ManagementServer.InvokeOperation("ServiceManager", "Start", new object[] { "ExcelManager", true });
                Assert.Equal(ServiceState.Started, StateOf(server, "ExcelManager"));

                // a disabled service is not among those the client waits for (WaitForStartServices)
                Assert.False(server.ManagementServer.IsRegistered("Modem"));
            });
        }

        [Fact]
        public void ApplicationServer_AnswersTheServerState()
        {
            ServerJobsTests.WithServer(server =>
                Assert.Equal(ServerState.Started, server.ManagementServer.GetProperty("ApplicationServer", "ServerState").Value));
        }

        [Fact]
        public void RootContextService_GivesTheShippedSettingAndKeepsASetOneOverItsRestart()
        {
            ServerJobsTests.WithServer(server =>
            {
                var yasen = (DataSourceSetting)server.ManagementServer.InvokeOperation("RootContextService", "GetDataSourceSetting", new object[] { "Yasen" });
                Assert.Equal("127.0.0.1", yasen.DataSource);
                Assert.Equal("Yasen", yasen.InitialCatalog);
                IRootContextService before = RC.Get<IRootContextService>();
                Assert.Same(yasen, before.GetDataSourceSetting("Yasen"));

                // as PriravoIASConfigurer.SetDataSourceSetting: set, then restart through the service manager
                server.ManagementServer.InvokeOperation("RootContextService", "SetDataSourceSetting", new object[] { "Yasen",
                    new DataSourceSetting { DataSource = "127.0.0.1", InitialCatalog = "Yasen2", UserID = "sa", Password = "p", IntegratedSecurity = "False" } });
                server.ManagementServer.InvokeOperation("ServiceManager", "Stop", new object[] { "RootContextService", true });
                server.ManagementServer.InvokeOperation("ServiceManager", "Start", new object[] { "RootContextService", true });

                Assert.NotSame(before, RC.Get<IRootContextService>());
                Assert.Equal(ServiceState.Started, StateOf(server, "RootContextService"));
                Assert.Equal("Yasen2", RC.Get<IRootContextService>().GetDataSourceSetting("Yasen").InitialCatalog);
            });
        }
    }
}
