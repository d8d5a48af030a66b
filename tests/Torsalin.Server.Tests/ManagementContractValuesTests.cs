using System;
using System.Collections.Generic;
using Data.Gis.Model.Gps;
using Torsalin.Common.Data;
using Torsalin.Common.DataBase;
using Torsalin.Common.Management;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Exceptions;
using ManagementContext = Torsalin.Server.Management.Client.ManagementContext;
using Xunit;

namespace Torsalin.Server.Tests
{
    /// <summary>
    /// The values the client's management calls read (PriravoIASConfigurer, the regional
    /// logic's subject codes, the GPS source manager's mode) cross the management contract as object.
    /// </summary>
    [Collection("Server")]
    public class ManagementContractValuesTests
    {
        public class ValuesHolder
        {
            public DataSourceSetting Setting { get; set; }
            public DataBaseInfo Info { get; set; }
            public GpsSourceType GpsMode { get; set; }
            public List<string> SubjectCodes { get; set; }
        }

        [Fact]
        public void ManagementContext_ReadsAndSetsTheClientsValueTypes()
        {
            ServerJobsTests.WithServer(server =>
            {
                RC.Get<IManagementServer>().RegisterManageableObject("values", new ValuesHolder
                    {
                        Setting = new DataSourceSetting { DataSource = "127.0.0.1", InitialCatalog = "Priravo" },
                        Info = new DataBaseInfo { Name = "Priravo", Size = 7 }
                    });
                var user = new Torsalin.Common.Environment.User { Login = "admin", SessionId = Guid.NewGuid() };
                using (var context = new ManagementContext("net.tcp://127.0.0.1:17010/ManagementServer", user))
                {
                    Assert.Equal(ServerState.Started, context.GetProperty("Server", "ServerState").Value);
                    Assert.Equal(ServiceState.Started, context.GetProperty("EchoTcpChannel", "State").Value);
                    Assert.Equal("Priravo", Assert.IsType<DataSourceSetting>(context.GetProperty("values", "Setting").Value).InitialCatalog);
                    Assert.Equal(7, Assert.IsType<DataBaseInfo>(context.GetProperty("values", "Info").Value).Size);

                    // the client sends them too (GpsSourceManagerClient.SetGpsDataReceiveMode, the subject codes)
                    context.SetProperty("values", new Property("GpsMode", GpsSourceType.Nsu));
                    context.SetProperty("values", new Property("SubjectCodes", new List<string> { "54" }));
                    Assert.Equal(GpsSourceType.Nsu, context.GetProperty("values", "GpsMode").Value);
                    Assert.Equal(new List<string> { "54" }, context.GetProperty("values", "SubjectCodes").Value);

                    // an object created through management comes back itself
                    Assert.IsType<DataSourceSetting>(context.CreateManageableObject("setting", typeof(DataSourceSetting).AssemblyQualifiedName));
                }
            });
        }
    }
}
