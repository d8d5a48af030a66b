using System;
using System.Reflection;
using Torsalin.Exceptions;
using Torsalin.Server.Services.Context;
using Xunit;

namespace Priravo.Bkpo.Tracking.Tests
{
    [Collection("RC")]
    public class BplaFlightRestoreTests
    {
        /// <summary>
        /// BplaService.StartService restores the last unclosed flight through TrackingHelper, which asks
        /// RC for the context factory of the Yasen model: the factory the context data service of the
        /// shipped Yasen config registers. Without SQL Server the restore stops at the database, not at
        /// the lookup.
        /// </summary>
        [Fact]
        public void FlightRestoreOfTheBplaServiceReachesTheYasenContextFactory()
        {
            var yasen = new ContextDataService
            {
                Name = "Yasen",
                ContextType = "Data.Galretia.Model.Old.YasenOldEntities, Data.Galretia.Model.Old",
                ContextScheme = "YasenModelOld",
                Provider = "System.Data.SqlClient",
                DataSource = "127.0.0.1",
                InitialCatalog = "Yasen",
                IntegratedSecurity = "True"
            };
            // the server's service manager initializes the service after applying its config
            typeof(ContextDataService).GetMethod("InitializeService", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(yasen, null);
            try
            {
                Type helperType = typeof(TrackingManager).Assembly.GetType("Priravo.Bkpo.Tracking.TrackingHelper");
                object helper = Activator.CreateInstance(helperType);
                var error = Assert.Throws<TargetInvocationException>(() =>
                    helperType.GetMethod("AnalyzeTrackingToClose").Invoke(helper, new object[] { null, "BPLALastFlight" }));

                var restore = Assert.IsType<TorsalinException>(error.InnerException);
                Assert.NotNull(restore.InnerException);
                Assert.NotEqual(helperType, restore.InnerException.TargetSite.DeclaringType);
            }
            finally
            {
                typeof(ContextDataService).GetMethod("UnInitializeService", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(yasen, null);
            }
        }
    }
}
