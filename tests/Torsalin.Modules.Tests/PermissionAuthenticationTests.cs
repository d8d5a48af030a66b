using System;
using System.IO;
using Data.Dongle.Helpers;
using Data.Dongle.Model;
using Data.Dongle.Services;
using Torsalin.Permission;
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
