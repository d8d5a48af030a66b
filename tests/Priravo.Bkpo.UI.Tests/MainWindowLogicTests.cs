using System.Collections.Generic;
using System.Configuration;
using Data.Gis.Model.Gps;
using Priravo.Bkpo.UI.Logic;
using Torsalin.Common.Notification;
using Xunit;

namespace Priravo.Bkpo.UI.Tests
{
    /// <summary>
    /// The logic under the main window: the track button and the client connection settings.
    /// </summary>
    public class MainWindowLogicTests
    {
        private static NavigationData Fix()
        {
            return new NavigationData { GgaData = new GGA { Position = new Coordinate() } };
        }

        [Fact]
        public void TheTrackButtonRecordsFixesOnlyWhileTrackingIsOn()
        {
            var manager = TrackProcessManager.Current;
            int updates = 0;
            manager.UpdateDisplayActions += () => updates++;
            try
            {
                TrackProcessManager.ChangeTrackButtonState();
                Assert.True(manager.IsTracking);
                manager.Notify(EntityMonitorEvent.Added, new List<NavigationData> { Fix(), new NavigationData() });

                TrackProcessManager.ChangeTrackButtonState();
                manager.Notify(EntityMonitorEvent.Added, new List<NavigationData> { Fix() });

                Assert.False(manager.IsTracking);
                Assert.Single(manager.Track);
                Assert.Equal(3, updates);
            }
            finally
            {
                TrackProcessManager.StopTracking();
                DataProvider.StopDataProviderLoop();
            }
        }

        private class Client : IConfigurable
        {
            public string Server;
            public void Configure(ConfigurationContainer configuration) { Server = configuration.Server; }
        }

        [Fact]
        public void ClientsCreatedByTheWindowGetTheServerAddress()
        {
            var ctx = new BkpoClientContext();
            ctx.ClientCreated = (client, c) => (client as IConfigurable)?.Configure(c.GetValue<ConfigurationContainer>());
            ctx.GetValue<ConfigurationContainer>().Server = "net.tcp://127.0.0.1:17170/";

            var created = ctx.CreateClient<Client>();

            Assert.Equal("net.tcp://127.0.0.1:17170/", created.Server);
        }
    }
}
