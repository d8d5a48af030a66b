using System.IO;
using Xunit;

namespace Torsalin.VlcPlayer.Tests
{
    /// <summary>
    /// The VideoLib folder VlcVideoManager requires in the working directory ships with the player's build output.
    /// </summary>
    public class LibVlcFolderTests
    {
        [Fact]
        public void TheLibVlcFolderShipsBesideThePlayer()
        {
            // the player's build output as it is copied beside the tests (the test host may run a shadow copy)
            string output = System.AppDomain.CurrentDomain.BaseDirectory;

            Assert.True(Directory.Exists(Path.Combine(output, "VideoLib", "plugins")));
        }
    }
}
