using System.Data;
using System.Linq;
using UpdateDb.Galretia.Year2012;
using Xunit;

namespace ELNOVIK.Tests
{
    public class LeaseAndFlightLogMigrationTests
    {
        [Fact]
        public void Migration1155MergesLeaseholdersWithinTheirTerritoryOnly()
        {
            var leaseholders = new DataTable();
            leaseholders.Columns.Add("LeaseholderId");
            leaseholders.Columns.Add("Name");
            leaseholders.Columns.Add("TerId");
            leaseholders.Rows.Add("L1", "ООО Лес", "T1");
            leaseholders.Rows.Add("L2", "ООО Лес", "T1");
            leaseholders.Rows.Add("L3", "ООО Лес", "T2");
            leaseholders.Rows.Add("L4", "ООО Лес", "T2");
            var db = new RecordingProvider { Tables = sql => sql.Contains("from Yasen.Leaseholder L") ? leaseholders : null };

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
