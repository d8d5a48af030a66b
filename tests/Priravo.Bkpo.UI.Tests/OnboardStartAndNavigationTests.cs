using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Data.Gis.Model.Gps;
using Priravo.Bkpo.UI.Initialization;
using Priravo.Bkpo.UI.Logic;
using Priravo.Client.Initialization;
using Torsalin.Common.Management;
using Torsalin.Common.Notification;
using Torsalin.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Xunit;

// The tests of this project register services in the process-wide RC: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Priravo.Bkpo.UI.Tests
{
    /// <summary>
    /// The onboard start registers its services; the navigation bar is fed from the server's
    /// GPS source manager; the protection file repair survives a missing temp folder.
    /// </summary>
    public class OnboardStartAndNavigationTests
    {
        /// <summary>The server's management with its GpsSourceManagerInstance: operations and the NavData property.</summary>
        private class Management : IManagementServer
        {
            public readonly List<string> Calls = new List<string>();
            public NavigationData NavData;

            public object InvokeOperation(string name, string operationName, object[] parameters)
            {
                lock (Calls) Calls.Add(name + "." + operationName + "(" + string.Join(",", parameters) + ")");
                return operationName == "GetDevices" ? "<GpsDevices><device /></GpsDevices>" : null;
            }

            public Property GetProperty(string name, string propertyName)
            {
                return name == GpsSourceManagerClient.ManageableObjectName && propertyName == "NavData" ? new Property(propertyName, NavData) : null;
            }

            public void RegisterManageableObject(string name, object obj) { }
            public void UnregisterManageableObject(string name) { }
            public object CreateManageableObject(string name, string className) { return null; }
            public object CreateManageableObjectWhithParameters(string name, string className, object[] parameters) { return null; }
            public string[] GetManageableObjectNames() { return new string[0]; }
            public bool IsRegistered(string name) { return true; }
            public ManageableObjectInfo GetManageableObjectInfo(string name) { return null; }
            public object GetManageableObject(string name) { return null; }
            public List<Property> GetProperties(string name, string[] properties) { return null; }
            public void SetProperty(string name, Property property) { }
            public void SetProperties(string name, List<Property> properties) { }
            public string GetName() { return "Management"; }
        }

        private class NavBar : IEntityMonitorSubscriber<NavigationData>
        {
            public readonly List<NavigationData> Shown = new List<NavigationData>();
            public readonly AutoResetEvent Got = new AutoResetEvent(false);

            public void Notify(EntityMonitorEvent monitorEvent, ICollection<NavigationData> entities)
            {
                lock (Shown) Shown.AddRange(entities);
                Got.Set();
            }
        }

        private static NavigationData Fix(int second)
        {
            return new NavigationData
            {
                GgaData = new GGA { Position = new Coordinate { Latitude = 55.75, Longitude = 37.6 } },
                RmcData = new RMC { TimeOfFix = new DateTime(2026, 12, 14, 7, 0, second) }
            };
        }

        [Fact]
        public void TheStartRegistersTheServicesBeforeTheManagementLoginAndTheProtectionCheck()
        {
            var steps = StartSteps.Create();
            try
            {
                var result = steps[0].Execute(null);

                Assert.True(result.Result);
                Assert.False(steps[0].IsPostAuthentication);
                Assert.IsType<ManagementContextInitialization>(steps[1]);
                Assert.IsType<MapXFileMapInizialization>(steps[2]);
                Assert.NotNull(RC.GetUnsafe<ILog>());
                Assert.NotNull(RC.GetUnsafe<IEntityMonitor>());
                Assert.IsType<GpsSourceManagerClient>(RC.GetUnsafe<IGpsSourceManager>());
                // ManagementContextInitialization takes the server address from the concrete PathManager
                Assert.IsType<PathManager>(RC.Get<IPathManager>());
            }
            finally
            {
                RC.Unregister<IGpsSourceManager>();
                RC.Unregister<IEntityMonitor>();
                RC.Unregister<IPathManager>();
            }
        }

        [Fact]
        public void TheNavigationBarGetsEachNewFixOfTheServersGpsSourceManager()
        {
            var management = new Management { NavData = Fix(1) };
            int connections = 0;
            var gps = new GpsSourceManagerClient(() => { connections++; return management; });
            RC.Register<IEntityMonitor>(new Torsalin.UI.Notification.EntityMonitor());
            RC.Register<IGpsSourceManager>(gps);
            var bar = new NavBar();
            try
            {
                Assert.Contains("<device />", gps.GetDevices());
                gps.AddGpsDevice("<device type=\"ComPort\" />");

                DataProvider.Subscribe(bar);
                Assert.True(bar.Got.WaitOne(5000));
                management.NavData = Fix(2);
                Assert.True(bar.Got.WaitOne(5000));
                // the same fix read again is no new fix
                Assert.False(bar.Got.WaitOne(1500));

                DataProvider.StopDataProviderLoop();
                management.NavData = Fix(3);
                Assert.False(bar.Got.WaitOne(1500));

                Assert.Equal(new[] { 1, 2 }, bar.Shown.ConvertAll(d => d.RmcData.TimeOfFix.Second));
                Assert.Equal(new[] { "GpsSourceManagerInstance.GetDevices()", "GpsSourceManagerInstance.AddGpsDevice(<device type=\"ComPort\" />)" }, management.Calls);
                Assert.Equal(1, connections);
            }
            finally
            {
                DataProvider.StopDataProviderLoop();
                RC.Unregister<IGpsSourceManager>();
                RC.Unregister<IEntityMonitor>();
            }
        }

        [Fact]
        public void TheRepairClearsNoTempFolderThatIsNotThereYet()
        {
            string missing = Path.Combine(Path.GetTempPath(), "bkpo-tempmap-" + Path.GetRandomFileName(), UtilityXML.tempMap);

            UtilityXML.deleteAllFilseMaps(missing);

            Assert.False(Directory.Exists(missing));
        }
    }
}
