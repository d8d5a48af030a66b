using System.Threading;
using Priravo.Server.Linking.Channels.GsmChannel;
using Xunit;

namespace Priravo.Server.Linking.Tests
{
    public class WaitContextTests
    {
        [Fact]
        public void ReplyCheckedBeforeTheWaitReleasesIt()
        {
            var context = new WaitContext("OK");
            context.Check("+CMGS: 12\r\n");
            context.Check("OK\r\n");

            var waiter = new Thread(context.Wait) { IsBackground = true };
            waiter.Start();

            Assert.True(waiter.Join(2000));
            Assert.Equal("+CMGS: 12\r\n", context.Cache.ToString());
        }
    }
}
