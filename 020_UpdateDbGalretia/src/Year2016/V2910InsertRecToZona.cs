/*
 * Widens the name and abbreviation columns of dbo.Zona, then inserts two monitoring-zone rows with
 * codes 6 and 7. Nothing checks whether these codes already exist before inserting. Revert is
 * empty, so both the rows and the changed column types stay after a rollback.
 */
using System;
using System.Data;


using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(2900)]
    public class V2910InsertRecToZona : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление записей в спрвочник Зоны мониторинга";
            }
        }

        public void Apply()
        {
            SchemaQualifiedObjectName zonaTbl = new SchemaQualifiedObjectName { Schema = "dbo", Name = "Zona" };

            // zon_name becomes a 50-character string and zon_sokr a 10-character one, and this
            // runs before the inserts. The names and abbreviations inserted below have to fit
            // these sizes.
            Database.ChangeColumn(zonaTbl, "zon_name", new ColumnType(DbType.String, 50), false);
            Database.ChangeColumn(zonaTbl, "zon_sokr", new ColumnType(DbType.String, 10), false);

            // Every value is passed as a string, numeric ones included, in the same order as the
            // column names.
            Database.Insert(zonaTbl,
                new[] { "zon_kod", "zon_name", "zon_sokr", "act", "nKrupSquare" },
                new[] { "6", "Космическая 1 уровня (зона контроля)", "К1 (ЗК)", "1", "200" });

            Database.Insert(zonaTbl,
                new[] {"zon_kod", "zon_name", "zon_sokr", "act", "nKrupSquare"},
                new[] {"7", "Космическая 2 уровня (зона контроля)", "К2 (ЗК)", "1", "200"});
        }

        public void Revert()
        {
        }

        #endregion
    }
}
