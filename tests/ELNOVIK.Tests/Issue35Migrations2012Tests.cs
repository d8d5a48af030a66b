using System;
using System.Data;
using System.Linq;
using UpdateDb.Galretia.Year2012;
using Xunit;

namespace ELNOVIK.Tests
{
    public class Issue35Migrations2012Tests
    {
        /// <summary>The recording provider answering each reader query with the table its text picks.</summary>
        private class TableProvider : RecordingProvider
        {
            public Func<string, DataTable> Tables = sql => null;

            protected override IDataReader Reader(string sql, params object[] args)
            {
                Sql.Add(sql);
                Args.Add(args);
                return (Tables(sql) ?? new DataTable()).CreateDataReader();
            }
        }

        private static DataTable Table(string[] columns, Type[] types, params object[][] rows)
        {
            var table = new DataTable();
            for (var i = 0; i < columns.Length; i++)
                table.Columns.Add(columns[i], types[i]);
            foreach (var row in rows)
                table.Rows.Add(row);
            return table;
        }

        [Fact]
        public void Migration1320GivesThePlaceholderDistrictTheKeyItsTerritoryGets()
        {
            var db = new TableProvider();
            db.Tables = sql =>
                sql.StartsWith("select cod, year from GalnoLin.Okrug")
                    ? Table(new[] { "cod", "year" }, new[] { typeof(string), typeof(short) }, new object[] { "3", (short)2011 })
                : sql.StartsWith("select distinct ter.OkrugIdOld")
                    ? Table(new[] { "OkrugIdOld", "okrugCod", "year" }, new[] { typeof(string), typeof(string), typeof(short) },
                        new object[] { "O3", "3", (short)2013 })
                : null;

            new v1320AddGuidstoOkrug { Database = db }.Apply();

            var terUpdate = db.Sql.Single(s => s.StartsWith("update Ter set OkrugId="));
            var key = terUpdate.Substring("update Ter set OkrugId='".Length, 36);
            var ensure = db.Sql.Single(s => s.Contains("if not exists(select * from GalnoLin.Okrug where cod='3' and Year='2013')"));
            Assert.Contains("values ('3','3','3',0, NULL, '2013', 0, '" + key + "')", ensure);
        }
    }
}
