using System.Linq;
using UpdateDb.Galretia.Year2012;
using Xunit;

namespace ELNOVIK.Tests
{
    public class Issue33MigrationTests
    {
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
