using System.Collections.Generic;
using Torsalin.Common.Querying;
using Torsalin.GenUI.Data;
using Torsalin.GenUI.Interfaces;
using Torsalin.GenUI.Services;
using Torsalin.MetaData.Configuration;
using Xunit;

namespace Torsalin.UI.WPF.Tests
{
    public class ActionManagerTests
    {
        private class Executor : IActionExecutor
        {
            public readonly List<IActionUnit> Done = new List<IActionUnit>();
            public void Execute(IActionUnit action) { this.Done.Add(action); }
        }

        [Fact]
        public void ActionRunsThroughTheExecutorRegisteredUnderItsName()
        {
            var manager = new ActionManager();
            var report = new Executor();
            manager.Register("generateReport", report);

            manager.Execute(new ActionUnit("generateReport", "Сопоставление", new Dictionary<string, object>()));
            manager.Execute(new ActionUnit("unknown", "Ничего", new Dictionary<string, object>()));
            Assert.Equal("Сопоставление", Assert.Single(report.Done).Data);

            manager.Unregister("generateReport");
            Assert.False(manager.Exists("generateReport"));
            manager.Execute(new ActionUnit("generateReport", "Снова", new Dictionary<string, object>()));
            Assert.Single(report.Done);
        }

        [Fact]
        public void ConfiguredActionRunsOncePerSelectedEntityEntry()
        {
            var manager = new ActionManager();
            var delete = new Executor();
            manager.Register("delete", delete);
            var entity = new object();

            manager.Execute(new ActionDefinition { Name = "delete", Caption = "Удалить" },
                new object[] { new EntityStateEntry(entity, System.Data.EntityState.Unchanged), "не запись" }, this, null, null);

            var unit = Assert.Single(delete.Done);
            Assert.Same(entity, unit.ExtraData["data"]);
            Assert.Equal("Удалить", unit.FriendlyName);
        }
    }
}
