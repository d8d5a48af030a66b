using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using Ionic.Zip;
using Xunit;

namespace Torsalin.Modules.Tests
{
    public class UpdaterReplacerTests
    {
        [Fact]
        public void ReplacerStartedAsLoaderReplaceStartsItInstallsTheDownloadedArchive()
        {
            var root = Path.Combine(Path.GetTempPath(), "replacer-" + Guid.NewGuid().ToString("N"));
            var updates = Path.Combine(root, "updates");
            Directory.CreateDirectory(Path.Combine(root, "Old"));
            Directory.CreateDirectory(updates);
            try
            {
                // The program folder as the Loader leaves it after a download: the program, the replacer
                // it ships with, updates/updateConfig.xml and the archive named by the download time.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Torsalin.Updater.Replacer.exe"), Path.Combine(root, "Torsalin.Updater.Replacer.exe"));
                File.WriteAllText(Path.Combine(root, "Client.exe"), "v1");
                File.WriteAllText(Path.Combine(root, "Client.exe.config"), "site settings");
                File.WriteAllText(Path.Combine(root, "Old", "gone.dll"), "v1");
                File.WriteAllText(Path.Combine(root, "obsolete.dll"), "v1");
                new XDocument(new XElement("root", new XElement("version", "2.0.0.0"),
                    new XElement("objectToDelete", new XElement("Folder", new XAttribute("Name", "Old")), new XElement("File", new XAttribute("Name", "obsolete.dll"))),
                    new XElement("objectNotToReplace", new XElement("File", new XAttribute("Name", "Client.exe.config"))))).Save(Path.Combine(updates, "updateConfig.xml"));
                var archive = "updates14.12.2026_06_30_00.zip";
                using (var zip = new ZipFile(System.Text.Encoding.GetEncoding(866)))
                {
                    zip.AlternateEncoding = System.Text.Encoding.UTF8;
                    zip.AlternateEncodingUsage = ZipOption.AsNecessary;
                    zip.AddEntry("Client.exe", "v2");
                    zip.AddEntry("Client.exe.config", "shipped settings");
                    zip.AddEntry("Карты/Map.gst", "v2");
                    zip.Save(Path.Combine(updates, archive));
                }

                // Loader.Replace: the replacer beside the program, in its folder, with archive name, exe name, restart flag.
                using (var process = Process.Start(new ProcessStartInfo(Path.Combine(root, "Torsalin.Updater.Replacer.exe"), archive + " Client.exe " + false) { WorkingDirectory = root, UseShellExecute = false }))
                {
                    Assert.True(process.WaitForExit(60000));
                    Assert.Equal(0, process.ExitCode);
                }

                Assert.Equal("v2", File.ReadAllText(Path.Combine(root, "Client.exe")));
                Assert.Equal("v2", File.ReadAllText(Path.Combine(root, "Карты", "Map.gst")));
                Assert.Equal("site settings", File.ReadAllText(Path.Combine(root, "Client.exe.config")));
                Assert.False(Directory.Exists(Path.Combine(root, "Old")));
                Assert.False(File.Exists(Path.Combine(root, "obsolete.dll")));
                Assert.Empty(Directory.GetFiles(updates));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
