using System;
using System.IO;
using System.Xml;
using Torsalin.Common.Logging;
using Torsalin.Updater;
using Torsalin.Updater.Service;
using Xunit;

namespace Torsalin.Modules.Tests
{
    [Collection("CurrentDirectory")]
    public class UpdaterConfiguratorTests
    {
        [Fact]
        public void RecommendedVersionIsServedWithTheLoginsIdentity()
        {
            var dir = Path.Combine(Path.GetTempPath(), "updater-cfg-" + Guid.NewGuid().ToString("N"));
            var program = Path.Combine(dir, "upd", "Client");
            Directory.CreateDirectory(program);
            var oldCwd = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(dir);
                File.WriteAllText(Path.Combine(program, "2.0.0.0.xml"),
                    "<configuration><identity for='operator' version='2.0.0.0' source='v2'/><identity version='2.0.0.0'/>" +
                    "<filesToDelete><folder name='old'/><file name='a.dll'/></filesToDelete></configuration>");
                File.WriteAllText(Path.Combine(program, "2.1.0.0.xml"), "<configuration><identity version='2.1.0.0'/></configuration>");
                File.WriteAllText(Path.Combine(program, "RecommendedVersion.xml"), "<RecommendedVersion Version='2.0.0.0'/>");

                var doc = new XmlDocument();
                doc.LoadXml("<extra><UpdatingPrograms><identity Name='Client' codebase='upd/Client' DataSource='ds' ClosedUpdateGroup='Closed'/></UpdatingPrograms></extra>");
                var configurator = new UpdaterConfigurator(doc.DocumentElement, new Logger("UpdaterTest"));

                Assert.Equal(new[] { "Client" }, configurator.GetAllUpdatingPrograms());
                var info = configurator.GetProgramUpdateInfo("Client", new Version(1, 0), "operator");
                Assert.Equal("2.0.0.0", info.LastVersion);
                Assert.True(info.notLastButStable);
                Assert.Equal(Path.Combine(dir, "upd/Client", "v2"), info.UpdatePath);
                Assert.Equal(ObjectTypes.Folder, info.FilesToDelete["old"]);
                Assert.Equal(ObjectTypes.File, info.FilesToDelete["a.dll"]);
                Assert.Equal("Closed", info.ExcludeClientGroup);
                Assert.Null(configurator.GetProgramUpdateInfo("Unknown", new Version(1, 0), "operator"));
            }
            finally
            {
                Directory.SetCurrentDirectory(oldCwd);
                Directory.Delete(dir, true);
            }
        }
    }
}
