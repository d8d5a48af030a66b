using Priravo.Client.Logic;
using Priravo.Common.Linking.Model;
using Xunit;

namespace Priravo.Client.Tests
{
    public class ClientPriravoMessageProcessTests
    {
        /// <summary>
        /// The linking log names the channel operations the server reports; an operation without a
        /// name of its own reads as a transfer.
        /// </summary>
        [Theory]
        [InlineData(ISClientOperationsEnum.GPSFireAsPointRequest, "Точка фиксации пожара")]
        [InlineData(ISClientOperationsEnum.MobileObjectTracking, "Передача")]
        public void NamesTheChannelOperation(ISClientOperationsEnum operation, string name)
        {
            Assert.Equal(name, new ClientPriravoMessageProcess().GetOperationName(operation));
        }
    }
}
