/*
 * Migration 1690 drops table dbo.TerritoryCharacteristic and adds three nullable columns to
 * dbo.Ter. ForestFondSquare is a numeric column with size 10 and 2, and FireDangerousPeriodBegin
 * and FireDangerousPeriodEnd are DateTime columns.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2013
{
    [Migration(1690)]
    public class v1690MoveTerritoryCharacteristicToTer : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Объединение таблиц TerritoryCharacteristic и Ter. Удаление таблицы TerritoryCharacteristic"; }
        }

        /// <summary>
        /// Shared target for the three AddColumn calls below.
        /// </summary>
        private static SchemaQualifiedObjectName ter = new SchemaQualifiedObjectName { Name = "Ter", Schema = "dbo" };

        public void Apply()
        {
            // Each drop is guarded by an existence check in the system catalog, so the batch runs
            // whether or not the index, foreign key or table is still present. The constraint and
            // the foreign key are removed before the table itself.
            Database.ExecuteNonQuery(@"

IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[TerritoryCharacteristic]') AND name = N'IX_TerritoryCharacteristic_TerId_Year')
ALTER TABLE [dbo].[TerritoryCharacteristic] DROP CONSTRAINT [IX_TerritoryCharacteristic_TerId_Year]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_TerritoryCharacteristic_TerId_Ter_TerId]') AND parent_object_id = OBJECT_ID(N'[dbo].[TerritoryCharacteristic]'))
ALTER TABLE [dbo].[TerritoryCharacteristic] DROP CONSTRAINT [FK_TerritoryCharacteristic_TerId_Ter_TerId]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[TerritoryCharacteristic]') AND type in (N'U'))
DROP TABLE [dbo].[TerritoryCharacteristic]
GO
");

            // Columns are added with ColumnProperty.Null and no default, so existing Ter rows get
            // null in each.
            Database.AddColumn(ter, new Column("ForestFondSquare", new ColumnType(DbType.VarNumeric, 10, 2), ColumnProperty.Null, null)); 
            Database.AddColumn(ter, new Column("FireDangerousPeriodBegin", new ColumnType(System.Data.DbType.DateTime), ColumnProperty.Null, null));
            Database.AddColumn(ter, new Column("FireDangerousPeriodEnd", new ColumnType(System.Data.DbType.DateTime), ColumnProperty.Null, null));
        }

        public void Revert()
        {

        }
    }
}
