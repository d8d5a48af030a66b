using System;
using System.IO;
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

        // a service that asks for its dependencies first (StartDependedSync) starts them when the client starts it
        [Fact]
        public void ServiceManager_StartsTheDependenciesOfAServiceFirst()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Services", "ExcelReports");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "ExcelReports.Service.config"),
                "<configuration><services><service name='ExcelReports' assembly='Torsalin.Server' class='Torsalin.Server.Services.Reporting.ExcelManagerService'>" +
                "<parameter name='StartDependedSync' value='true' /><depend-on name='ExcelManager' /></service></services></configuration>");
            try
            {
                ServerJobsTests.WithServer(server =>
                {
                    server.ManagementServer.InvokeOperation("ServiceManager", "Stop", new object[] { "ExcelReports", true });
                    server.ManagementServer.InvokeOperation("ServiceManager", "Stop", new object[] { "ExcelManager", true });
                    server.ManagementServer.InvokeOperation("ServiceManager", "Start", new object[] { "ExcelReports", false });
                    Assert.Equal(ServiceState.Started, StateOf(server, "ExcelManager"));
                });
            }
            finally
            {
                Directory.Delete(dir, true);
            }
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
                // integrated security, so no user and password
                server.ManagementServer.InvokeOperation("RootContextService", "SetDataSourceSetting", new object[] { "Common",
                    new DataSourceSetting { DataSource = "127.0.0.1", InitialCatalog = "Common2", IntegratedSecurity = "True" } });
                server.ManagementServer.InvokeOperation("ServiceManager", "Stop", new object[] { "RootContextService", true });
                server.ManagementServer.InvokeOperation("ServiceManager", "Start", new object[] { "RootContextService", true });

                Assert.NotSame(before, RC.Get<IRootContextService>());
                Assert.Equal(ServiceState.Started, StateOf(server, "RootContextService"));
                Assert.Equal("Yasen2", RC.Get<IRootContextService>().GetDataSourceSetting("Yasen").InitialCatalog);
                Assert.Equal("Common2", RC.Get<IRootContextService>().GetDataSourceSetting("Common").InitialCatalog);
            });
        }
    }
}
