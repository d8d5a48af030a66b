/*
 * Deletes four fixed rows from dbo.ALO by their AloId values. Revert leaves the data unchanged.
 */
namespace UpdateDb.Galretia.Year2014
{
    using ELNOVIK.Migrator.Framework;

    [Migration(2200)]
    public class v2200DeleteALOTomsk : IMigration
    {
        #region Fields

        SchemaQualifiedObjectName alo = new SchemaQualifiedObjectName { Name = "ALO", Schema = "dbo" };
        #endregion

        #region Properties

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Удаление лишних а/о для Томска"; }
        }

        #endregion

        #region Methods

        public void Apply()
        {
            // Ids that are not present match no row. Rows with other ids are kept.
            Database.Delete(alo, "AloId in ('0C02A55F-7C62-493E-962C-44DED823BE2E', '0C02A55F-8775-4E0F-8457-F0F286C2B049', '0C02A55F-2B01-4647-B9D1-E44557C5C565', '0C02A55F-A9CE-49A5-944A-8C1BB36995AB')");
        }

        public void Revert()
        {
        }
        #endregion
    }
}
