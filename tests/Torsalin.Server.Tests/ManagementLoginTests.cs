using System;
using System.IO;
using System.Threading;
using Torsalin.Common.Management;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Exceptions;
using Torsalin.Server.Management.Client;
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

        // the service config the server starter should ship for the login (see the 040 report)
        private const string LoginConfig = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <services>
    <service name=""ManagementAuthentication"" assembly=""Torsalin.Server"" class=""Torsalin.Server.Services.Management.ManagementAuthenticationService"">
      <parameter name=""ServiceHostName"" value=""ServiceHost"" />
      <parameter name=""BindingName"" value=""netTcpBinding"" />
      <parameter name=""BehaviorName"" value="""" />
      <parameter name=""AddressName"" value=""WcfAuthenticationManagement"" />
      <depend-on name=""ServiceHost"" />
    </service>
    <service name=""ManagementServerClient"" assembly=""Torsalin.Server"" class=""Torsalin.Server.Services.Management.ManagementServerService"">
      <parameter name=""ServiceHostName"" value=""ServiceHost"" />
      <parameter name=""BindingName"" value=""netTcpBinding"" />
      <parameter name=""BehaviorName"" value="""" />
      <parameter name=""AddressName"" value=""Management"" />
      <depend-on name=""ServiceHost"" />
    </service>
  </services>
</configuration>";

        [Fact]
        public void ManagementLogin_GivesASessionTheManagementServerAcceptsUnderManagement()
        {
            string folder = Path.Combine(ApplicationServer.servicesFolder, "ManagementAuthentication");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "ManagementAuthentication.Service.config"), LoginConfig);

            ApplicationServer server = new ApplicationServer(new Listener());
            try
            {
                server.Start();
                Assert.Same(server.ManagementServer, RC.Get<IManagementServer>());

                IUser user;
                using (var auth = new ManagementAuthentication("net.tcp://127.0.0.1:17010"))
                {
                    user = Retry(() => auth.Authenticate("admin", "secret"));
                    Assert.ThrowsAny<Exception>(() => auth.Authenticate("", "secret"));
                }

                Assert.Equal("admin", user.Login);
                Assert.NotEqual(Guid.Empty, user.SessionId);
                Assert.Equal("admin", RC.Get<IUserSession>().TryGetUser(user.SessionId).Login);

                using (var context = Retry(() => new ManagementContext("net.tcp://127.0.0.1:17010/Management", user)))
                {
                    Assert.Equal(true, Retry(() => context.GetProperty("Server", "IsStarted")).Value);
                }
            }
            finally
            {
                server.Stop();
                RC.Unregister<IUserSession>();
                Directory.Delete(folder, true);
            }

            Assert.Null(RC.Get<IManagementServer>());
        }

        private static T Retry<T>(Func<T> call)
        {
            // Services open their listeners just after they start.
            for (int i = 0; ; i++)
            {
                try
                {
                    return call();
                }
                catch (Exception) when (i < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
