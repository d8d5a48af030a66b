using System;
using System.Data;
using System.Linq;
using UpdateDb.Galretia.Year2014;
using Xunit;

namespace ELNOVIK.Tests
{
    public class Issue35Migrations2014Tests
    {
        /// <summary>The recording provider answering the Tomsk ALO query with the given rows.</summary>
        private class AloProvider : RecordingProvider
        {
            public readonly DataTable Alo = new DataTable();

            protected override IDataReader Reader(string sql, params object[] args)
            {
                if (!sql.Contains("from ALO inner join dbo.Ter"))
                    return base.Reader(sql, args);
                Sql.Add(sql);
                Args.Add(args);
                return Alo.CreateDataReader();
            }
        }

        [Fact]
        public void Migration2230MovesFlightLogAbIdToTheNewAloId()
        {
            var db = new AloProvider();
            db.Alo.Columns.Add("AloId");
            db.Alo.Columns.Add("alo_bzo");
            db.Alo.Columns.Add("Year", typeof(short));
            db.Alo.Rows.Add("6A1E0C55-0000-4000-8000-000000000001", "100105", (short)2011);

            new v2230ChangeGuidsinALOforTomsk { Database = db }.Apply();

            Assert.Contains(db.Sql.Select((s, i) => s + " " + string.Join(",", db.Args[i])),
                s => s.StartsWith("UPDATE [Yasen].[FlightLog] SET [AbId] = @p0 WHERE AbId = @p1 ")
                    && s.EndsWith(",6A1E0C55-0000-4000-8000-000000000001"));
        }
    }
}
