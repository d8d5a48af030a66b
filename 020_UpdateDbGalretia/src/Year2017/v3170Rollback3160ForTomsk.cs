/*
 * Undoes migration 3160 by running its Revert against the current database. Revert here does
 * nothing, so reverting 3170 does not re-apply the changes made by 3160.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2017
{
    /// <summary>
    /// Откат миграции 3160 - так как там ошибка (поменены местами при обновлении ид и ссылки)
    /// </summary>
    [Migration(3170)]
    public class v3170Rollback3160ForTomsk : IMigration
    {
        #region Fields & props

        private readonly SchemaQualifiedObjectName abonentTable = new SchemaQualifiedObjectName { Schema = "dbo", Name = "_Abonent" };
        private readonly SchemaQualifiedObjectName _abonentRoutingTable = new SchemaQualifiedObjectName { Schema = "dbo", Name = "_AbonentRouting" };
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Откат миграции 3160"; }
        }

        #endregion

        public void Apply()
        {
            // Database must be passed on before Revert is called, because 3160 reads it for every
            // table check and query.
            v3160UpdateAbonentAndAbonentRoutingForTomsk hm = new v3160UpdateAbonentAndAbonentRoutingForTomsk {Database = Database};
            hm.Revert();
        }

        public void Revert()
        {

        }
    }
}
