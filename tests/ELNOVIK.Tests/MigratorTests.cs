using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using ELNOVIK.Tests;
using Xunit;

[assembly: MigrationAssembly("Test")]

namespace ELNOVIK.Tests
{
    public class MigratorTests
    {
        internal static readonly List<string> Log = new List<string>();

        public abstract class Step : IMigration
        {
            public ITransformationProvider Database { get; set; }
            public string Name { get { return GetType().Name; } }
            public void Apply() { Log.Add("apply " + Name); }
            public void Revert() { Log.Add("revert " + Name); }
        }

        [Migration(3)] public class T3 : Step { }
        [Migration(1), RequiredMigration("Common", 4)] public class T1 : Step { }
        [Migration(2, Ignore = true)] public class T2 : Step { }
        [Migration(4), RequiredMigration("Common", 99)] public class T4 : Step { }

        private static readonly System.Reflection.Assembly Common = typeof(UpdateDb.Common.y2012.v4AuditConfiguration).Assembly;
        private static readonly System.Reflection.Assembly Yasen = typeof(UpdateDb.Galretia.Year2012.v1750Kladr).Assembly;

        [Fact]
        public void PendingRunsCommonThenYasenByVersionWithoutIgnored()
        {
            var pending = new ELNOVIK.Migrator.Migrator(new RecordingProvider(), null, Common, Yasen).GetPending();

            Assert.Equal(new[] { "Common", "Yasen" }, pending.Select(m => m.Key).Distinct());
            Assert.Equal(24, pending.Count(m => m.Key == "Common"));
            foreach (var key in new[] { "Common", "Yasen" })
            {
                var versions = pending.Where(m => m.Key == key).Select(m => m.Version).ToList();
                Assert.Equal(versions.OrderBy(v => v), versions);
            }
            Assert.DoesNotContain(pending, m => m.Version == 1750);
        }

        [Fact]
        public void MigrateAppliesRequiredFirstSkipsAppliedAndRecordsVersions()
        {
            Log.Clear();
            var db = new RecordingProvider();
            db.Applied["Test"] = new long[] { 3 };
            var migrator = new ELNOVIK.Migrator.Migrator(db, null, typeof(MigratorTests).Assembly, Common);

            migrator.Migrate("Test", 3);

            Assert.Equal(new[] { "apply T1" }, Log);
            Assert.Equal(new[] { "+Common4", "+Test1" }, db.Bookkeeping());
            Assert.Equal(2, migrator.CurrentExecutingMigrationNumber);
            Assert.Equal(2, migrator.AllMigrationCount);
        }

        [Fact]
        public void MigrateFailsWhenRequiredVersionIsUnknown()
        {
            var db = new RecordingProvider();
            db.Applied["Test"] = new long[] { 1, 3 };
            db.Applied["Common"] = new long[] { 4 };
            var migrator = new ELNOVIK.Migrator.Migrator(db, null, typeof(MigratorTests).Assembly);

            Assert.Throws<MigrationException>(() => migrator.Migrate());
            Assert.Empty(db.Bookkeeping());
        }

        [Fact]
        public void MigrateDownRevertsNewestFirst()
        {
            Log.Clear();
            var db = new RecordingProvider();
            db.Applied["Test"] = new long[] { 1, 3 };
            var migrator = new ELNOVIK.Migrator.Migrator(db, null, typeof(MigratorTests).Assembly);

            migrator.Migrate("Test", 0);

            Assert.Equal(new[] { "revert T3", "revert T1" }, Log);
            Assert.Equal(new[] { "-Test3", "-Test1" }, db.Bookkeeping());
            Assert.Empty(migrator.GetApplied("Test"));
        }
    }
}
