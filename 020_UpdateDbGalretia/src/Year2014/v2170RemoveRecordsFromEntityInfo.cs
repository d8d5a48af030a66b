/*
 * Deletes the Common.EntityInfo rows whose EntityName is one of four fixed values. Revert leaves
 * the data unchanged.
 */
namespace UpdateDb.Galretia.Year2014
{
    using ELNOVIK.Migrator.Framework;

    [Migration(2170)]
    public class v2170RemoveRecordsFromEntityInfo : IMigration
    {
        private readonly SchemaQualifiedObjectName EntityInfo = new SchemaQualifiedObjectName {Name = "EntityInfo", Schema = "Common"};

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Удаление записей из EntityInfo (ALO, Leshoz, Okrug, LS)"; }
        }

        public void Apply()
        {
            // Rows with other names are kept. If no row matches, nothing is deleted.
            Database.Delete(EntityInfo, "EntityName in ('ALO', 'Leshoz', 'Okrug', 'LS')");
        }

        public void Revert()
        {
        }
    }
}
