using Torsalin.UI.WPF.Helpers;
using Xunit;

namespace Torsalin.UI.WPF.Tests
{
    public class SortingHelperTests
    {
        [Fact]
        public void TrailingNumberDecidesBeforeThePrefix()
        {
            Assert.True(SortingHelper.StringDigitCompare("b2", "a10") < 0);
            Assert.True(SortingHelper.StringDigitCompare("Участок 10", "Участок 9") > 0);
            Assert.True(SortingHelper.StringDigitCompare("a7", "b7") < 0);
        }

        [Fact]
        public void EmptySortsFirstAndTextWithoutDigitsComparesAsText()
        {
            Assert.Equal(0, SortingHelper.StringDigitCompare(null, string.Empty));
            Assert.True(SortingHelper.StringDigitCompare(null, "a1") < 0);
            Assert.True(SortingHelper.StringDigitCompare("a1", "") > 0);
            Assert.True(SortingHelper.StringDigitCompare("b", "a10") > 0);
        }
    }
}
