using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using Data.Gis.Model.Gps;
using Torsalin.Common.Management;
using Torsalin.Gps.Manager;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Configuration;
using Xunit;

namespace Torsalin.Modules.Tests
{
    [Collection("GpsSourceManager")]
    public class GpsSourceManagerServiceTests
    {
        /// <summary>Stand-in management server: accepts the manager's registration.</summary>
        class ManagementProxy : RealProxy
        {
            public ManagementProxy() : base(typeof(IManagementServer)) { }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void ServiceFromItsDevicesConfigGetsNavigationDataFromTheVirtualSource()
        {
            const int port = 47314;
            var host = new ServiceHost(new GpsEmulatorHost());
            host.AddServiceEndpoint(typeof(IGpsEmulatorHost), new BasicHttpBinding(), "http://127.0.0.1:" + port + "/GpsEmulatorService");
            host.Open();
            bool management = !RC.IsRegistered<IManagementServer>();
            if (management)
                RC.Register((IManagementServer)new ManagementProxy().GetTransparentProxy());
            var service = new GpsSourceManagerService { Name = "GpsTest", AutoStart = true };
            try
            {
                // The server applies the <extra> element of the service config through the class it names.
                var doc = new XmlDocument();
                doc.LoadXml("<extra name='Configuration' assembly='Torsalin.Gps.Manager' class='Torsalin.Gps.Manager.GpsSourceManagerConfigurator'>" +
                            "<devices><device Type='VirtualWcf' IpAddress='127.0.0.1' Port='" + port + "' /></devices></extra>");
                var configurator = (IExtraServiceConfigurator)Activator.CreateInstance(Type.GetType("Torsalin.Gps.Manager.GpsSourceManagerConfigurator, Torsalin.Gps.Manager", true));
                configurator.ConfigureExtraConfig(service, doc.DocumentElement);
                typeof(GpsSourceManagerService).GetMethod("InitializeService", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
                service.Start();

                var got = new ManualResetEvent(false);
                NavigationData data = null;
                RC.Get<IGpsSourceManager>().OnNewNavigationData += d => { data = d; got.Set(); };
                Assert.True(got.WaitOne(15000));

                Assert.Equal(48.1173, data.RmcData.Position.Latitude, 4);
                Assert.Equal(11.5167, data.RmcData.Position.Longitude, 4);
                Assert.Equal(GpsSourceType.VirtualWcf, data.CurrentGpsDevice.Type);
                Assert.Contains("127.0.0.1", RC.Get<IGpsSourceManager>().GetDevices());
            }
            finally
            {
                service.Stop();
                service.Dispose();
                if (management)
                    RC.Unregister<IManagementServer>();
                host.Close();
            }
            Assert.False(RC.IsRegistered<IGpsSourceManager>());
        }
    }
}
