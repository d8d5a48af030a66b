using Priravo.Client.Initialization;
using Xunit;

namespace Priravo.Client.Tests
{
    public class DbUpdateInitializationTests
    {
        /// <summary>
        /// Restarted by "change database" (/changedb): the step stops at once on the settings, once.
        /// </summary>
        [Fact]
        public void ChangeDb_StopsOnTheDatabaseSettingsBeforeAskingTheServer()
        {
            var step = new DbUpdateInitialization(showDbSettings: true);

            var result = step.Execute(null);

            Assert.False(result.Result);
            Assert.True(result.AutoShowSettings);
            Assert.True(result.ShowSettingsLink);
            Assert.Equal("Начинается смена используемой базы данных...", result.ErrorMessage);
        }
    }
}
