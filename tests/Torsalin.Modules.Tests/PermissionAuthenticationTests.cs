using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using Data.Dongle.Helpers;
using Data.Dongle.Model;
using Data.Dongle.Services;
using Torsalin.Permission;
using Torsalin.Server;
using Torsalin.Server.Services.Management;
using Torsalin.Server.Services.Permission;
using Xunit;

namespace Torsalin.Modules.Tests
{
    public class PermissionAuthenticationTests
    {
        [Fact]
        public void WithoutPermissionDatabaseEveryLoginIsRefusedAndNoUsersListed()
        {
            // No data source: the logins go to the backdoor authentication, which refuses.
            var authentication = new BaseAuthentication(string.Empty);

            Assert.Null(authentication.Authenticate("admin", "admin"));
            Assert.Null(authentication.AuthenticateByHash("admin", "21232f297a57a5a743894a0e4a801fc3"));
            Assert.Empty(authentication.GetUsers());
        }

        [Fact]
        public void SignInServiceOverBaseAuthenticationRefusesALoginWithoutPermissionDatabase()
        {
            // as the shipped PermissionAuthentication.Service.config has it, on a test port
            var hosts = new ServiceHostManager { Name = "PermissionAuthenticationHostTest", ServiceUrl = "net.tcp://127.0.0.1:17100/" };
            hosts.Start();
            var service = new WCFManagementAuthenticationService { Name = "PermissionAuthentication", ServiceHostName = "PermissionAuthenticationHostTest", BindingName = "netTcpBinding", BehaviorName = "", AddressName = "WcfAuthentication", DataSource = "" };
            Call(service, "InitializeService");
            Call(service, "StartService");
            var factory = new ChannelFactory<IWcfAuthentication>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://127.0.0.1:17100/WcfAuthentication"));
            try
            {
                Assert.Contains("'admin'", Assert.ThrowsAny<FaultException>(() => factory.CreateChannel().Login("admin", "admin")).Message);
            }
            finally
            {
                factory.Abort();
                Call(service, "StopService");
                hosts.Stop();
            }
        }

        private static void Call(object target, string method)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
        }

        [Fact]
        public void DongleBindingsAreKeptInTheDonglesFolderAndShortBindDataIsRefused()
        {
            var folder = Path.Combine(Path.GetTempPath(), "dongles" + Guid.NewGuid().ToString("N"));
            try
            {
                var files = new DongleFilesSourceService(folder);
                Assert.Null(files.GetDonglesBindingByUrl(@"Authentication\dongles.xml"));

                var file = new DongleFile(@"Authentication\dongles.xml");
                file.File.Dongles.Add(new HardLockKey { Address = 4660, Count = 1000 });
                files.SaveDonglesBinding(file);

                Assert.Equal(4660, Assert.Single(files.GetDonglesBindingByUrl(@"Authentication\dongles.xml").File.Dongles).Address);

                var data = new byte[36];
                BitConverter.GetBytes(3).CopyTo(data, 0);
                BitConverter.GetBytes(4660).CopyTo(data, 4);
                BindSettings settings = DataConverter.BytesToBindSettingsStructure(data);
                Assert.Equal(3, settings.Count);
                Assert.Equal(4660, settings.Address1);
                Assert.Null(settings.DateBlock);
                Assert.Throws<ArgumentException>(() => DataConverter.BytesToBindSettingsStructure(new byte[8]));
            }
            finally
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }
    }
}
