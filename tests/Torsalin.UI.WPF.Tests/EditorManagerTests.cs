using Torsalin.GenUI.Services;
using Xunit;

namespace Torsalin.UI.WPF.Tests
{
    public class EditorManagerTests
    {
        private class ContextA { }
        private class ContextB { }

        [Fact]
        public void EntityLinkedOnceIsHeldUntilAnotherContextTypeAsks()
        {
            var manager = new EditorManager();
            var entity = new object();

            Assert.True(manager.LinkEntity(typeof(ContextA), entity));
            Assert.False(manager.LinkEntity(typeof(ContextA), entity));
            Assert.True(manager.LinkEntity(typeof(ContextB), entity));
            Assert.True(manager.LinkEntity(typeof(ContextA), new object()));
        }
    }
}
