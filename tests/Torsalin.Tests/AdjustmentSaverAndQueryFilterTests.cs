using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Common.Adjustment;
using Torsalin.Common.Querying.Filters;
using Xunit;

namespace Torsalin.Tests
{
    public class AdjustmentSaverAndQueryFilterTests
    {
        public class MapSettings
        {
            public int Zoom { get; set; }
        }

        private class StoredSaver : AdjustmentSaverBase
        {
            private readonly List<AdjustmentDatabaseRecord> stored = new List<AdjustmentDatabaseRecord>();
            private List<AdjustmentDatabaseRecord> saved = new List<AdjustmentDatabaseRecord>();

            public StoredSaver(string keyName, string value)
            {
                stored.Add(new AdjustmentDatabaseRecord { AdjustmentId = Guid.NewGuid(), KeyName = keyName, SubSystem = GetType().Name, TypeName = typeof(int).AssemblyQualifiedName, Value = value });
            }

            public string SavedValue(string keyName)
            {
                return saved.Where(x => x.KeyName == keyName).Select(x => x.Value).SingleOrDefault();
            }

            protected override void SaveToDb(List<AdjustmentDatabaseRecord> propertiesToSave)
            {
                saved = propertiesToSave;
            }

            protected override IEnumerable<AdjustmentDatabaseRecord> LoadFromDb(string subSystemKey, string keyName, Guid? userId, string hardwareId)
            {
                return stored;
            }
        }

        [Fact]
        public void SaveStoresTheChangedValueOfAnExistingSetting()
        {
            var saver = new StoredSaver("Zoom", "3");
            var settings = new MapSettings();
            saver.Fill(settings);
            Assert.Equal(3, settings.Zoom);

            settings.Zoom = 5;
            saver.Save(settings);

            Assert.Equal("5", saver.SavedValue("Zoom"));
        }

        public class Fire
        {
            public string Name { get; set; }
            public int? Code { get; set; }
        }

        [Fact]
        public void NullOperandSelectsNullValuesOfANullableProperty()
        {
            var fires = new[] { new Fire { Name = "North", Code = 1 }, new Fire { Name = "South", Code = null } }.AsQueryable();

            var predicate = new FilterDescriptor("Code", FilterCondition.Equal, new object[] { null }).ToExpression<Fire>();

            Assert.Equal(new[] { "South" }, fires.Where(predicate).Select(f => f.Name).ToArray());
        }
    }
}
