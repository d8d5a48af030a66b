using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Torsalin.Common.Management;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Exceptions;
using ManagementContext = Torsalin.Server.Management.Client.ManagementContext;
using Torsalin.Server.Services.Management;
using Torsalin.Server.Services.Permission;
using Xunit;

namespace Torsalin.Server.Tests
{
    /// <summary>
    /// The client's management login (021): WcfAuthenticationManagement gives a session, with
    /// which the management server answers under "Management"; the modules find the management
    /// server in RC.
    /// </summary>
    [Collection("Server")]
    public class ManagementLoginTests
    {
        private class Listener : IApplicationServerListener
        {
            public void CriticalServerError(CriticalServerException exception) { }
            public void ServerStart() { }
            public void ServerStop() { }
        }

        [Fact]
        public void ManagementLogin_GivesASessionTheManagementServerAcceptsUnderManagement()
        {
            // the login and the client's management address as the server starter ships them (ManagementAuthentication)
            ApplicationServer server = new ApplicationServer(new Listener());
            try
            {
                server.Start();
                Assert.Same(server.ManagementServer, RC.Get<IManagementServer>());

                // the login service, started from its config, keeps the sessions in RC; the login runs
                // in process here (ShippedConfigurationTests signs in over net.tcp) and the management server
                // is reached over net.tcp
                var login = new WCFManagementAuthentication(new ManagementAuthentication(), RC.Get<IUserSession>());
                IUser user = login.Login("admin", "secret");
                Assert.ThrowsAny<FaultException>(() => login.Login("", "secret"));

                Assert.Equal("admin", user.Login);
                Assert.NotEqual(Guid.Empty, user.SessionId);
                Assert.Equal("admin", RC.Get<IUserSession>().TryGetUser(user.SessionId).Login);

                using (var context = new ManagementContext("net.tcp://127.0.0.1:17016/Management", user))
                {
                    Assert.Equal(true, Retry(() => context.GetProperty("Server", "IsStarted")).Value);
                }
            }
            finally
            {
                server.Stop();
                RC.Unregister<IUserSession>();
            }

            Assert.Null(RC.Get<IManagementServer>());
        }

        private static T Retry<T>(Func<T> call)
        {
            // The management server registers its objects just after it starts.
            for (int i = 0; ; i++)
            {
                try
                {
                    return call();
                }
                catch (Exception) when (i < 20)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
