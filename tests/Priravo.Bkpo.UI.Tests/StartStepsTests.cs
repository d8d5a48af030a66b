using System.IO;
using Priravo.Bkpo.UI.Initialization;
using Xunit;

namespace Priravo.Bkpo.UI.Tests
{
    public class StartStepsTests
    {
        [Fact]
        public void TheProtectionFileStepComesFirstAfterLogin()
        {
            var steps = StartSteps.Create();

            Assert.IsType<MapXFileMapInizialization>(steps[2]);
            Assert.True(steps[2].IsPostAuthentication);
            Assert.IsType<MainWindowInitialization>(steps[3]);
        }

        [Fact]
        public void TheMainWindowStepRefusesWithoutAProtectionFile()
        {
            var result = new MainWindowInitialization().Execute(null);

            Assert.False(result.Result);
            Assert.False(result.WindowShowed);
            Assert.Contains(UtilityXML.mxxPath, result.ErrorMessage);
        }

        [Fact]
        public void TheProtectionFileCheckRefusesWithoutItsFile()
        {
            Assert.False(File.Exists(UtilityXML.mxxPath));

            var map = MapXFileMap.Initialize();

            Assert.Equal(MapXFileMapStatus.NotFound, map.Status);
            Assert.NotNull(map.ErrorMessage);
            Assert.Null(map.MapFile);
        }

        [Fact]
        public void TheProtectionFileStepFailsOnAFileThatDoesNotPassTheCheck()
        {
            string old = UtilityXML.mxxPath;
            string dir = Path.Combine(Path.GetTempPath(), "bkpo-mapx-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            UtilityXML.mxxPath = Path.Combine(dir, "MapX.xml");
            File.WriteAllText(UtilityXML.mxxPath, "<map/>");
            try
            {
                var result = new MapXFileMapInizialization().Execute(null);

                Assert.False(result.Result);
                Assert.Contains(UtilityXML.mxxPath, result.ErrorMessage);
            }
            finally
            {
                UtilityXML.mxxPath = old;
                Directory.Delete(dir, true);
            }
        }
    }
}
