/*
 * Migration 2090 changes dbo.ISDMFire.cComment to a string column of length 2000.
 */
using System;
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2090)]
    public class v209ModifycCommentToISDMFire : IMigration
    {
        private SchemaQualifiedObjectName IsdmFire = new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" };

        #region IMigration Members
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение столбца cComment в таблице ISDMFire"; }
        }

        public void Apply()
        {
            // Because && short-circuits, ColumnExists is only called once the table is known to
            // exist; if either the table or the column is missing, Apply does nothing.
            if (Database.TableExists(IsdmFire) && Database.ColumnExists(IsdmFire, "cComment"))
                Database.ChangeColumn(IsdmFire, "cComment",
                    new ColumnType(DbType.String, 2000), false);
        }

        public void Revert()
        {
            
        }

        #endregion
    }
}
