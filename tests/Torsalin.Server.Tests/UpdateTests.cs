using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Torsalin.Server.Tests
{
    /// <summary>
    /// `-update archive -norestart` on a copy of the server: unpacks, backs up and replaces.
    /// </summary>
    [Collection("Server")]
    public class UpdateTests
    {
        [Fact]
        public void Update_UnpacksBacksUpAndReplacesFromAnArchiveWithoutRestart()
        {
            string root = Path.Combine(Path.GetTempPath(), "upd-" + Guid.NewGuid().ToString("N"));
            string archive = root + ".zip";
            Directory.CreateDirectory(root);
            try
            {
                foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                {
                    File.Copy(file, Path.Combine(root, Path.GetFileName(file)));
                }

                string config = Path.Combine(root, "Torsalin.Server.config");
                string old = File.ReadAllText(config);
                using (var zip = new Ionic.Zip.ZipFile())
                {
                    zip.AddEntry("Torsalin.Server.config", old.Replace("TorsalinApplicationServer", "UpdatedServer"));
                    // a file of a full archive that is the same as the installed one
                    zip.AddEntry("Torsalin.Server.Application.exe.config", File.ReadAllBytes(Path.Combine(root, "Torsalin.Server.Application.exe.config")));
                    zip.Save(archive);
                }

                var start = new ProcessStartInfo("mono", "\"" + Path.Combine(root, "Torsalin.Server.Application.exe") + "\" -update \"" + archive + "\" -norestart")
                {
                    UseShellExecute = false,
                    WorkingDirectory = root,
                };
                using (Process process = Process.Start(start))
                {
                    Assert.True(process.WaitForExit(120000));
                    Assert.Equal(0, process.ExitCode);
                }

                Assert.Contains("UpdatedServer", File.ReadAllText(config));
                string backup = Directory.GetDirectories(Path.Combine(root, "Backup")).Single();
                Assert.Equal(old, File.ReadAllText(Path.Combine(backup, "Torsalin.Server.config")));
                Assert.True(File.Exists(Path.Combine(root, "Temp", "Torsalin.Server.config")));
                Assert.DoesNotContain("update failed", File.ReadAllText(Path.Combine(root, "Temp", "ServerUpdaterLog.txt")));
            }
            finally
            {
                Directory.Delete(root, true);
                File.Delete(archive);
            }
        }
    }
}
