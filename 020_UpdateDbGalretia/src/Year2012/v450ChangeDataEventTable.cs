/*
 * Migration 450 adds a LookRoundArea numeric column (10, 2) with ColumnProperty.None and no
 * default to ALO and to Leshoz. Each table is checked on its own, so a column already present in
 * one table does not stop the other from getting it. Revert removes nothing.
 */
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(450)]
    public class v450ChangeDataEventTable: IMigration
    {
        #region Implementation of IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавить поля LookRoundArea в Leshoz и ALO"; }
        }

        public void Apply()
        {
            if (!Database.ColumnExists("ALO", "LookRoundArea"))
                Database.AddColumn("ALO", new Column("LookRoundArea", new ColumnType(DbType.VarNumeric, 10, 2), ColumnProperty.None, null));
            if (!Database.ColumnExists("Leshoz", "LookRoundArea"))
                Database.AddColumn("Leshoz", new Column("LookRoundArea", new ColumnType(DbType.VarNumeric, 10, 2), ColumnProperty.None, null));                      
        }

        public void Revert()
        {            
        }
        #endregion
    }
}
