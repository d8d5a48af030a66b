/*
 * Migration 2810 deletes the dbo.ALO row whose AloId is one fixed GUID, using the provider's
 * Delete with a schema-qualified table name.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2810)]
    public class v2810DeleteALOTyumen : IMigration
    {
        private readonly SchemaQualifiedObjectName alo = new SchemaQualifiedObjectName { Name = "ALO", Schema = "dbo" };

        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Удаление лишних а/о для Тюмени"; }
        }

        public void Apply()
        {
              // The second argument is a raw WHERE fragment, and every row with the listed AloId
              // is removed.
              Database.Delete(alo, "AloId in ('0C042BFF-7C39-40A4-9F99-C23893C7F84B')");
            
        }

        public void Revert()
        {
           
        }

        #endregion
    }
}
