using System.Data;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;
using Xunit;

namespace ELNOVIK.Tests
{
    public class ProviderTests
    {
        [Fact]
        public void ExecuteNonQuerySplitsOnGoLines()
        {
            var db = new RecordingProvider();

            db.ExecuteNonQuery("ALTER TABLE [dbo].[Ter] ADD [Oktmo] char(8) NULL\r\nGO\r\n\r\nupdate dbo.Ter set Oktmo = 'GO'\n\t\t\t\tgo\n\n  GO  \nselect 1 -- GOTO");

            Assert.Equal(new[] { "ALTER TABLE [dbo].[Ter] ADD [Oktmo] char(8) NULL", "\r\nupdate dbo.Ter set Oktmo = 'GO'", "select 1 -- GOTO" }, db.Sql);
        }

        [Fact]
        public void SchemaCallsGenerateTSql()
        {
            var db = new RecordingProvider();

            db.AddTable("Meteo.Meteoscale",
                new Column("MeteoscaleId", ColumnType.Guid(), ColumnProperty.PrimaryKey, "NewId()"),
                new Column("Name", new ColumnType(DbType.AnsiStringFixedLength, 5), ColumnProperty.NotNull, "''"),
                new Column("Value", new ColumnType(DbType.VarNumeric, 10, 2), ColumnProperty.Null),
                new Column("HardwareId", ColumnType.NVarchar(8000)));
            db.AddColumn("ALO", new Column("Year", ColumnType.Int16(), ColumnProperty.NotNull, 2012));
            db.ChangeColumn("Common.Audit", "EntityName", ColumnType.NVarchar(120), true);
            db.AddForeignKey("FK_DinLS_AloId_ALO_AloId", "DinLS", "AloId", "ALO", "AloId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.None);
            db.AddForeignKey("FK_Fires_leshoz", new SchemaQualifiedObjectName { Name = "Fires" }, new[] { "cod_leshoz", "cod_lesvo" },
                new SchemaQualifiedObjectName { Name = "Leshoz" }, new[] { "cod_leshoz", "cod_lesvo" }, false);
            db.AddCheckConstraint("CK_Nalet", "Nalet", "([dZayavka]<=[dPolet])");
            db.AddIndex("IX_ALO_alo_bzo_Year", true, "ALO", "alo_bzo", "Year");
            db.RemoveIndex("IX_ALO_alo_bzo_Year", "ALO");

            Assert.Equal(new[]
            {
                "CREATE TABLE [Meteo].[Meteoscale] ([MeteoscaleId] uniqueidentifier NOT NULL DEFAULT (NewId()), [Name] char(5) NOT NULL DEFAULT (''), [Value] numeric(10, 2) NULL, [HardwareId] nvarchar(max), CONSTRAINT [PK_Meteoscale] PRIMARY KEY ([MeteoscaleId]))",
                "ALTER TABLE [ALO] ADD [Year] smallint NOT NULL DEFAULT (2012)",
                "ALTER TABLE [Common].[Audit] ALTER COLUMN [EntityName] nvarchar(120) NOT NULL",
                "ALTER TABLE [DinLS] ADD CONSTRAINT [FK_DinLS_AloId_ALO_AloId] FOREIGN KEY ([AloId]) REFERENCES [ALO] ([AloId]) ON DELETE CASCADE",
                "ALTER TABLE [Fires] WITH NOCHECK ADD CONSTRAINT [FK_Fires_leshoz] FOREIGN KEY ([cod_leshoz], [cod_lesvo]) REFERENCES [Leshoz] ([cod_leshoz], [cod_lesvo]) ON DELETE NO ACTION ON UPDATE NO ACTION",
                "ALTER TABLE [Nalet] ADD CONSTRAINT [CK_Nalet] CHECK (([dZayavka]<=[dPolet]))",
                "CREATE UNIQUE INDEX [IX_ALO_alo_bzo_Year] ON [ALO] ([alo_bzo], [Year])",
                "DROP INDEX [IX_ALO_alo_bzo_Year] ON [ALO]"
            }, db.Sql);
        }

        [Fact]
        public void ChecksAndColumnDropUseParameters()
        {
            var db = new RecordingProvider();

            Assert.False(db.ColumnExists("Yasen.Leaseholder", "LeshozId"));
            db.RemoveColumn("Yasen.Leaseholder", "LeshozId");

            Assert.Equal("SELECT COUNT(*) FROM sys.columns WHERE object_id = OBJECT_ID(@p0) AND name = @p1", db.Sql[0]);
            Assert.StartsWith("DECLARE @df sysname", db.Sql[1]);
            Assert.EndsWith("ALTER TABLE [Yasen].[Leaseholder] DROP COLUMN [LeshozId]", db.Sql[1]);
            Assert.Equal(new object[] { "[Yasen].[Leaseholder]", "LeshozId" }, db.Args[1]);
        }

        [Fact]
        public void RowsAreWrittenFromTheirDataMembers()
        {
            var db = new RecordingProvider();
            var row = new UpdateDb.Galretia.Year2012.Model.AbonentRouting01032012 { cMyMaskVip = "27001", cMaskVip = "27???", nOrder = 27000 };

            db.Update("_Settings", new[] { "cValue" }, new object[] { "x" }, "cName = 'ISDMLogin'");
            db.InsertOrUpdate("_AbonentRouting", new[] { row }, "nOrder");

            Assert.Equal("UPDATE [_Settings] SET [cValue] = @p0 WHERE cName = 'ISDMLogin'", db.Sql[0]);
            Assert.Contains("IF EXISTS (SELECT 1 FROM [_AbonentRouting] WHERE [nOrder] = @p", db.Sql[1]);
            Assert.Contains("ELSE INSERT INTO [_AbonentRouting] (", db.Sql[1]);
            Assert.Contains(27000, db.Args[1]);
        }
    }
}
