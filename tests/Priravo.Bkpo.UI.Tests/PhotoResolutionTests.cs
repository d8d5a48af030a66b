using Priravo.Bkpo.UI.Controls.Photo;
using Xunit;

namespace Priravo.Bkpo.UI.Tests
{
    /// <summary>
    /// The onboard photo panel shows a picture's resolution per centimetre.
    /// </summary>
    public class PhotoResolutionTests
    {
        [Fact]
        public void ResolutionOfAPhotoInCentimetresOrWithoutUnitIsShownInDotsPerCentimetre()
        {
            // The picture's resolution is given in dots per inch: 254 dpi is 100 dots per centimetre.
            Assert.Equal("100[dpcm]x50[dpcm]\r\n", new PictResulutionReal(254f, 127f, 3).ToString());
            Assert.Equal("100[dpcm]x50[dpcm]\r\n", new PictResulutionReal(254f, 127f, 1).ToString());
        }
    }
}
