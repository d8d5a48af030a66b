using System.IO;
using Torsalin.VlcPlayer;
using Xunit;

namespace Torsalin.VlcPlayer.Tests
{
    public class PlayerSettingsTests
    {
        [Fact]
        public void DefaultTranslationShowsAndRestreamsOverUdp()
        {
            var mrl = new TranslationSettings().Mrl;

            Assert.Equal(":sout=#transcode{vcodec=WMV2,vb=1024,scale=1,}:duplicate{dst=display,dst=std{access=udp,mux=ts,dst=127.0.0.1:1234}}", mrl);
        }

        [Fact]
        public void HttpRestreamAndRecordingGoIntoTheOption()
        {
            var folder = Path.Combine(Path.GetTempPath(), "vlc-rec-" + Path.GetRandomFileName());
            var settings = new TranslationSettings
            {
                TranslateInUpd = false,
                TranslateInHttp = true,
                HttpPath = "localhost:8080",
                TranslateInFile = true,
                FilePath = folder,
                UseAudio = true
            };

            var mrl = settings.Mrl;

            Assert.Contains("acodec=mp3,ab=256,channels=2", mrl);
            Assert.Contains(",dst=std{access=http,mux=ts,dst=127.0.0.1:8080}", mrl);
            Assert.Contains(",dst=std{access=file,mux=ts,dst=\"" + Path.Combine(folder, "video_"), mrl);
            Assert.DoesNotContain("access=udp", mrl);
            Assert.True(Directory.Exists(folder));
            Directory.Delete(folder);
        }

        [Fact]
        public void RestreamAddressThatIsNoIpGivesNoDestination()
        {
            var settings = new TranslationSettings { UdpPath = "camera:1234" };

            Assert.EndsWith("duplicate{dst=display}", settings.Mrl);
        }

        [Fact]
        public void SavedSettingsComeBackOnTheNextStart()
        {
            var settings = new VlcManagerSettings { LastLocation = "udp://@:1234", Topmost = true };
            settings.LastUrls.Add("udp://@:1234");
            settings.TranslationSettings.UdpPath = "127.0.0.1:5000";
            settings.TranslationSettings.AutoTranslating = true;

            var restored = VlcManagerSettings.XmlStr2Obj<VlcManagerSettings>(settings.Save());

            Assert.Equal("udp://@:1234", restored.LastLocation);
            Assert.True(restored.Topmost);
            Assert.Equal(new[] { "udp://@:1234" }, restored.LastUrls);
            Assert.Equal("127.0.0.1:5000", restored.TranslationSettings.UdpPath);
            Assert.True(restored.TranslationSettings.AutoTranslating);
        }

        [Fact]
        public void EmptyStoredSettingGivesDefaultsAndNullGivesNone()
        {
            var fresh = VlcManagerSettings.XmlStr2Obj<VlcManagerSettings>(string.Empty);

            Assert.Null(fresh.LastPath);
            Assert.Empty(fresh.LastUrls);
            Assert.True(fresh.TranslationSettings.TranslateInUpd);
            Assert.Null(VlcManagerSettings.XmlStr2Obj<VlcManagerSettings>(null));
        }
    }
}
