/*
 * Changes eight area columns of dbo.ISDMFire to DbType.VarNumeric with arguments 10 and 2 as
 * migration 770. Each ChangeColumn call builds its own SchemaQualifiedObjectName for the same
 * table. Revert is empty, so the new types stay after a rollback.
 */
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// Изменение типа колонок в таблице ISDMFire
    /// </summary>
    [Migration(770)]
    public class v770ChangeTypeColumnInISDMFire : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение типов полей в таблице ISDMFire"; }
        }

        public void Apply()
        {
            // AreaAll is the only call that passes true as the last argument; the other seven pass
            // false, so the calls are not interchangeable when edited.
            Database.ChangeColumn(// AreaAll
                new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "AreaAll",
                new ColumnType(DbType.VarNumeric,10,2), true );
            Database.ChangeColumn(//AreaPokr
                new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "AreaPokr",
                new ColumnType(DbType.VarNumeric, 10, 2), false);
            // If the provider renders the type as numeric(10,2), each value keeps two decimals and
            // at most eight integer digits, for example 12345678.90; existing values beyond that
            // range would make the change fail.
            Database.ChangeColumn(//areaTotal
                new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "areaTotal",
                new ColumnType(DbType.VarNumeric , 10 , 2) , false);
            Database.ChangeColumn(//areaLesTotal
                new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "areaLesTotal",
                new ColumnType(DbType.VarNumeric, 10, 2), false);
                
            Database.ChangeColumn(//areaLesFondTotal 
                new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "areaLesFondTotal",
                new ColumnType(DbType.VarNumeric, 10, 2), false);
            Database.ChangeColumn(//areaLesFondLesTotal
                new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "areaLesFondLesTotal",
                new ColumnType(DbType.VarNumeric, 10, 2), false);
            Database.ChangeColumn(//areaLesFond 
                new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "areaLesFond",
                new ColumnType(DbType.VarNumeric, 10, 2), false);
            Database.ChangeColumn(//areaLesFondLes
                new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "areaLesFondLes",
                new ColumnType(DbType.VarNumeric, 10, 2), false);
        }

        public void Revert()
        {
        }

        #endregion
    }
}
