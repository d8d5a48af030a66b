using System.Data;
using System.Linq;
using UpdateDb.Galretia.Year2014;
using UpdateDb.Galretia.Year2015;
using Xunit;

namespace ELNOVIK.Tests
{
    public class Migrations2014And2015Tests
    {
        [Fact]
        public void Migration2230MovesFlightLogAbIdToTheNewAloId()
        {
            var alo = new DataTable();
            alo.Columns.Add("AloId");
            alo.Columns.Add("alo_bzo");
            alo.Columns.Add("Year", typeof(short));
            alo.Rows.Add("6A1E0C55-0000-4000-8000-000000000001", "100105", (short)2011);
            var db = new RecordingProvider { Tables = sql => sql.Contains("from ALO inner join dbo.Ter") ? alo : null };

            new v2230ChangeGuidsinALOforTomsk { Database = db }.Apply();

            Assert.Contains(db.Sql.Select((s, i) => s + " " + string.Join(",", db.Args[i])),
                s => s.StartsWith("UPDATE [Yasen].[FlightLog] SET [AbId] = @p0 WHERE AbId = @p1 ")
                    && s.EndsWith(",6A1E0C55-0000-4000-8000-000000000001"));
        }

        [Fact]
        public void Migration2730AddsTheKomiDistrictWhenItIsMissing()
        {
            var db = new RecordingProvider();

            new V2730AddRnkForKomi { Database = db }.Apply();

            Assert.Contains(db.Sql, s => s.StartsWith("INSERT INTO [RNK] "));
        }

        [Fact]
        public void Migration2270AddsTheFormationToWorkRowsThatAlreadyExistAsNullable()
        {
            var db = new RecordingProvider();

            new V2270AddFireFightingFormationTable { Database = db }.Apply();

            Assert.Equal(2, db.Sql.Count(s => s.Contains("ADD [FireFightingFormationId] uniqueidentifier NULL")));
        }
    }
}
