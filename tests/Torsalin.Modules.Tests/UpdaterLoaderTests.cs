using System;
using System.IO;
using System.Reflection;
using Ionic.Zip;
using Torsalin.Updater.Loader;
using Xunit;

namespace Torsalin.Modules.Tests
{
    public class UpdaterLoaderTests
    {
        [Fact]
        public void DownloadedArchiveIsAcceptedOnlyWhenItsCrcHolds()
        {
            var archive = Path.Combine(Path.GetTempPath(), "updates" + Guid.NewGuid().ToString("N") + ".zip");
            try
            {
                using (var zip = new ZipFile())
                {
                    // stored, so the entry's bytes stand in the file as they are
                    zip.CompressionLevel = Ionic.Zlib.CompressionLevel.None;
                    zip.AddEntry("Program.exe.config", "<configuration />");
                    zip.AddEntry("data.bin", new byte[4096]);
                    zip.Save(archive);
                }

                // GetDownloadedVersion runs this check on the newest downloaded archive; the test host has
                // no entry assembly for its fallback version, so the check is called directly.
                var check = typeof(Loader).GetMethod("checkArchiveConsistencyByCrc", BindingFlags.NonPublic | BindingFlags.Instance);
                using (var loader = new Loader(new Uri("net.tcp://127.0.0.1:47313/Updater"), null))
                {
                    Assert.True((bool)check.Invoke(loader, new object[] { archive, null }));

                    // One changed byte of stored data breaks the entry's CRC.
                    var bytes = File.ReadAllBytes(archive);
                    bytes[System.Text.Encoding.GetEncoding(28591).GetString(bytes).IndexOf("<configuration />", StringComparison.Ordinal)] = (byte)'>';
                    File.WriteAllBytes(archive, bytes);

                    Assert.False((bool)check.Invoke(loader, new object[] { archive, null }));
                }
            }
            finally
            {
                File.Delete(archive);
            }
        }

        [Fact]
        public void ConfigEditorRewritesATaskConfigThatStartsWithADeclaration()
        {
            var editor = new UpdaterConfigEditor("<?xml version=\"1.0\" encoding=\"utf-8\"?><task><parameter name=\"UpdateServer\" value=\"old-host\" /></task>");

            Assert.Contains("value=\"new-host\"", editor.Configure("new-host", null, null, null, null));
        }

        [Fact]
        public void UpdateAnswerBringsTheFilesToDeleteAndToKeep()
        {
            var converter = System.ServiceModel.Description.TypedMessageConverter.Create(typeof(Torsalin.Updater.UpdaterAnswer), "urn:updates");
            var answer = new Torsalin.Updater.UpdaterAnswer { Version = "2.0.0.0", FileByteStream = new MemoryStream(new byte[] { 1 }) };
            answer.FilesToDelete.Add("old.dll", Torsalin.Updater.ObjectTypes.File);
            answer.NotReplaceFiles.Add("user.config", Torsalin.Updater.ObjectTypes.File);

            var received = (Torsalin.Updater.UpdaterAnswer)converter.FromMessage(converter.ToMessage(answer));

            Assert.Equal(Torsalin.Updater.ObjectTypes.File, received.FilesToDelete["old.dll"]);
            Assert.Equal(Torsalin.Updater.ObjectTypes.File, received.NotReplaceFiles["user.config"]);
        }
    }
}
