/*
 * Sets territory code '08' on ALO rows whose alo_bzo is 170000 or 170600; Revert is empty, so
 * earlier territory values are not restored.
 */
namespace UpdateDb.Galretia.Year2012
{
    using ELNOVIK.Migrator.Framework;
    using UpdateDb.Galretia;

    [Migration(1207L)]
    public class v1207UpdaterALOSakhalin : IMigration
    {
        public ELNOVIK.Migrator.Framework.ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Обновление привязки к субъекту Сахалинской а/б"; }
        }

        public void Apply()
        {
            Database.ExecuteNonQuery("update ALO set alo_ter='08' where alo_bzo in ('170000', '170600')");
        }

        public void Revert()
        {

        }
    }
}
