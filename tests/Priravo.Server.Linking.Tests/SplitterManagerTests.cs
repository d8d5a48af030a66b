using Priravo.Server.Linking.Model;
using Priravo.Server.Linking.Services;
using Xunit;

namespace Priravo.Server.Linking.Tests
{
    public class SplitterManagerTests
    {
        [Fact]
        public void SplitMessageAnswersOnceForFirstFailure()
        {
            var splitter = new SplitterManager();
            var message = new TorsalinRawMessage { OriginalSource = 101, TotalDestintaion = 202, Key = "fire-1", DataObject = new byte[] { 0 } };

            TorsalinRawMessage[] parts = splitter.RegisterSplitted(message, new object[] { new byte[] { 1 }, new byte[] { 2 }, new byte[] { 3 } });

            Assert.Equal(3, parts.Length);
            Assert.All(parts, p => Assert.Same(message, p.SplitSource));
            Assert.Equal(new byte[] { 2 }, parts[1].DataObject);

            var success = parts[0].GetAnswer(TorsalinRawTicketResult.Success, TorsalinRawTicketResultFull.Success);
            Assert.Same(success, splitter.GetAnswerMessageForSplitted(parts[0], success));
            Assert.Equal(101, success.TotalDestintaion);

            var firstFail = parts[1].GetAnswer(TorsalinRawTicketResult.Fail, TorsalinRawTicketResultFull.AbonentNotResponding);
            Assert.Same(firstFail, splitter.GetAnswerMessageForSplitted(parts[1], firstFail));

            var secondFail = parts[2].GetAnswer(TorsalinRawTicketResult.Fail, TorsalinRawTicketResultFull.AbonentNotResponding);
            Assert.Null(splitter.GetAnswerMessageForSplitted(parts[2], secondFail));
        }
    }
}
