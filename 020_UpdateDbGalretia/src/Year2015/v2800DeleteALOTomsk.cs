/*
 * Migration 2800 deletes the dbo.ALO row whose AloId is one fixed GUID, using the provider's
 * Delete with a schema-qualified table name.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2800)]
    public class v2800DeleteALOTomsk : IMigration
    {
        private readonly SchemaQualifiedObjectName alo = new SchemaQualifiedObjectName { Name = "ALO", Schema = "dbo" };

        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Удаление лишних а/о для Томска"; }
        }

        public void Apply()
        {
              // The second argument is a raw WHERE fragment, and every row with the listed AloId
              // is removed.
              Database.Delete(alo, "AloId in ('0C042BFF-B3C1-4570-A171-3AD2FFEA506A')");
            
        }

        public void Revert()
        {
           
        }

        #endregion
    }
}
