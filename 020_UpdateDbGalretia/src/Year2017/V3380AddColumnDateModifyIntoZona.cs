/*
 * Adds a non-null DateModify datetime column with a getdate() default to dbo.Zona when the table
 * exists and lacks that column. It then creates a trigger that sets DateModify to the current time
 * on each row inserted into or updated in Zona.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;
using System;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2017
{
    [Migration(3380)]
    public class V3380AddColumnDateModifyIntoZona : IMigration
	{
        #region Implementation of IMigration

        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Добавление столбца DateModify в таблицу Zona";} }

        public void Apply()
        {
            if (Database.TableExists(ZonaTbl)) {
                // The column check lets Apply skip the AddColumn step on a table that already has
                // DateModify. The getdate() default gives the NotNull column a value on rows that
                // omit it.
                if (!Database.ColumnExists(ZonaTbl, columnName)) 
                    Database.AddColumn(ZonaTbl, new Column(columnName, new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()"));
            }

            // This runs whatever the checks above found, so it also runs when Zona is missing or
            // the column was already there. Rows are matched to inserted through zon_kod.
            var sql = "CREATE TRIGGER [dbo].[Zona_DateModify]\r\n\tON  [dbo].[Zona]\r\n\tAFTER INSERT, UPDATE\r\nAS\r\nBEGIN\r\n\t SET NOCOUNT ON;\r\n\t update Zona set DateModify=GETDATE() where zon_kod in (select zon_kod from inserted)\r\nEND";
            Database.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Empty, so reverting leaves both the column and the trigger in place.
        /// </summary>
        public void Revert()
        {
        }

        #endregion

        private readonly SchemaQualifiedObjectName ZonaTbl = new SchemaQualifiedObjectName {Schema = "dbo", Name = "Zona"};
        private string columnName = "DateModify";
    }
}
