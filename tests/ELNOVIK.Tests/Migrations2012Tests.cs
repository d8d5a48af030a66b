using System;
using System.Data;
using System.Linq;
using UpdateDb.Galretia.Year2012;
using Xunit;

namespace ELNOVIK.Tests
{
    public class Migrations2012Tests
    {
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
        public void Migration180SpreadsFiveDuplicateFlightsOfOneDateWithoutThrowing()
        {
            var date = new DateTime(2012, 5, 10, 10, 0, 0);
            var db = new RecordingProvider();
            db.Tables = sql =>
                sql.Contains("group by dPolet, Id_VS")
                    ? Table(new[] { "dubls", "Id_VS", "dPolet" }, new[] { typeof(int), typeof(string), typeof(DateTime) },
                        new object[] { 2, "VS1", date }, new object[] { 3, "VS2", date.AddHours(2) })
                : sql.Contains("Id_VS = 'VS1'") ? Table(new[] { "id" }, new[] { typeof(string) }, new object[] { "N1" }, new object[] { "N2" })
                : sql.Contains("Id_VS = 'VS2'") ? Table(new[] { "id" }, new[] { typeof(string) }, new object[] { "N3" }, new object[] { "N4" }, new object[] { "N5" })
                : new DataTable();

            new v180ModifyNaletTables { Database = db }.Apply();

            Assert.Equal(new[]
            {
                "update dbo.Nalet set dPolet = '20120510 11:00:00' where id = 'N1'",
                "update dbo.Nalet set dPolet = '20120510 15:00:00' where id = 'N2'",
                "update dbo.Nalet set dPolet = '20120510 19:00:00' where id = 'N3'",
                "update dbo.Nalet set dPolet = '20120510 23:00:00' where id = 'N4'",
                "update dbo.Nalet set dPolet = '20120510 23:04:00' where id = 'N5'"
            }, db.Sql.Where(s => s.StartsWith("update dbo.Nalet set dPolet")));
        }

        [Fact]
        public void Migration1320GivesThePlaceholderDistrictTheKeyItsTerritoryGets()
        {
            var db = new RecordingProvider();
            db.Tables = sql =>
                sql.StartsWith("select cod, year from GalnoLin.Okrug")
                    ? Table(new[] { "cod", "year" }, new[] { typeof(string), typeof(short) }, new object[] { "3", (short)2011 })
                : sql.StartsWith("select distinct ter.OkrugIdOld")
                    ? Table(new[] { "OkrugIdOld", "okrugCod", "year" }, new[] { typeof(string), typeof(string), typeof(short) },
                        new object[] { "O3", "3", (short)2013 })
                : new DataTable();

            new v1320AddGuidstoOkrug { Database = db }.Apply();

            var terUpdate = db.Sql.Single(s => s.StartsWith("update Ter set OkrugId="));
            var key = terUpdate.Substring("update Ter set OkrugId='".Length, 36);
            var ensure = db.Sql.Single(s => s.Contains("if not exists(select * from GalnoLin.Okrug where cod='3' and Year='2013')"));
            Assert.Contains("values ('3','3','3',0, NULL, '2013', 0, '" + key + "')", ensure);
        }

        [Fact]
        public void Migration1340GivesAFireTerritoryWithNo2012RowThePlaceholderKey()
        {
            var db = new RecordingProvider();
            db.Tables = sql =>
                sql.StartsWith("select distinct ter")
                    ? Table(new[] { "ter", "year" }, new[] { typeof(string), typeof(int) }, new object[] { "77100", 2013 })
                : sql.StartsWith("select TerId from Ter") ? Table(new[] { "TerId" }, new[] { typeof(Guid) })
                : new DataTable();

            new v1340AddTerIdToIDMFires { Database = db }.Apply();

            var update = db.Sql.Single(s => s.StartsWith("update ISDMFire set TerId="));
            var key = update.Substring("update ISDMFire set TerId='".Length, 36);
            Assert.Contains(db.Sql, s => s.Contains("values ('77100','77100', 0, NULL, '" + key + "', '2013')"));
        }

        [Fact]
        public void Migration70RevertNarrowsTerBeforeItRestoresTheKeyToTer()
        {
            var db = new RecordingProvider();

            new v70AddColumnsToISDMFiresAndTypeModify { Database = db }.Revert();

            var narrow = db.Sql.FindIndex(s => s.Contains("ALTER COLUMN [ter]"));
            Assert.InRange(narrow, 0, db.Sql.FindIndex(s => s.Contains("FK_ISDMFire_Ter")) - 1);
        }

        [Fact]
        public void Migration690RevertGivesTheContractBackTheColumnsItDropped()
        {
            var db = new RecordingProvider();

            new v690 { Database = db }.Revert();

            Assert.Contains("ALTER TABLE [dbo].[Dogovor] ADD [FlightTime] int NULL", db.Sql);
            Assert.Contains("ALTER TABLE [dbo].[Dogovor] ADD [FinancingAmount] money NULL", db.Sql);
        }
    }
}
