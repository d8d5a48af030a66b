using Priravo.Client.Logic;
using Xunit;

namespace Priravo.Client.Tests
{
    /// <summary>
    /// The flight log's wind angle.
    /// </summary>
    public class FlightLogWindAngleTests
    {
        /// <summary>
        /// Heading 350 on course 10 lies 340 degrees to the right, that is 20 degrees to the left.
        /// </summary>
        [Fact]
        public void WindAngle_OfAHeadingMoreThanHalfATurnPastTheCourse_IsFoldedBack()
        {
            Assert.Equal(-20, new BortJournalLogic().GetUV(10, 350));
        }
    }
}
