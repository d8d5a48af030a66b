using System.Linq;
using Priravo.Common.Logic;
using Xunit;

namespace Priravo.Common.Tests
{
    public class StringAsNumComparerTests
    {
        [Fact]
        public void OrdersNumbersStoredAsTextByValue()
        {
            var ordered = new[] { "10", "2", null, "ab", "1.5" }.OrderBy(x => x, new StringAsNumComparer()).ToArray();

            Assert.Equal(new[] { null, "1.5", "2", "10", "ab" }, ordered);
        }
    }
}
