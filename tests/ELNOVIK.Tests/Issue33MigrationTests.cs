using System.Data;
using System.Linq;
using UpdateDb.Galretia.Year2012;
using Xunit;

namespace ELNOVIK.Tests
{
    public class Issue33MigrationTests
    {
        /// <summary>The recording provider answering the leaseholder query with the given rows.</summary>
        private class LeaseholderProvider : RecordingProvider
        {
            public readonly DataTable Leaseholders = new DataTable();

            protected override IDataReader Reader(string sql, params object[] args)
            {
                if (!sql.Contains("from Yasen.Leaseholder L"))
                    return base.Reader(sql, args);
                Sql.Add(sql);
                Args.Add(args);
                return Leaseholders.CreateDataReader();
            }
        }

        [Fact]
        public void Migration1155MergesLeaseholdersWithinTheirTerritoryOnly()
        {
            var db = new LeaseholderProvider();
            db.Leaseholders.Columns.Add("LeaseholderId");
            db.Leaseholders.Columns.Add("Name");
            db.Leaseholders.Columns.Add("TerId");
            db.Leaseholders.Rows.Add("L1", "ООО Лес", "T1");
            db.Leaseholders.Rows.Add("L2", "ООО Лес", "T1");
            db.Leaseholders.Rows.Add("L3", "ООО Лес", "T2");
            db.Leaseholders.Rows.Add("L4", "ООО Лес", "T2");

            new v1155AddLeaseTypeTable { Database = db }.Apply();

            Assert.Equal(new[]
            {
                "UPDATE [dbo].[Fires] SET [LeaseholderId] = @p0 WHERE LeaseholderId = 'L2' L1",
                "DELETE FROM [Yasen].[Leaseholder] WHERE LeaseholderId = 'L2' ",
                "UPDATE [dbo].[Fires] SET [LeaseholderId] = @p0 WHERE LeaseholderId = 'L4' L3",
                "DELETE FROM [Yasen].[Leaseholder] WHERE LeaseholderId = 'L4' "
            }, db.Sql.Select((s, i) => s + " " + string.Join(",", db.Args[i])).Where(s => s.StartsWith("UPDATE") || s.StartsWith("DELETE")));
        }

        [Fact]
        public void Migration1235AddsMarkaColumnsThatRowsAlreadyThereAndLaterNullInsertsFit()
        {
            var db = new RecordingProvider();

            new v1235CreateFlightLogTables { Database = db }.Apply();

            var added = db.Sql.Where(s => s.StartsWith("ALTER TABLE [dbo].[Marka] ADD")).ToList();
            Assert.Equal(6, added.Count);
            Assert.All(added, s => Assert.EndsWith(" NULL", s));
            Assert.All(added, s => Assert.DoesNotContain("NOT NULL", s));
        }
    }
}
