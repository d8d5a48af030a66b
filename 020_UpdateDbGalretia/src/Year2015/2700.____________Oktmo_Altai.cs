using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    public partial class v2700FillOktmoAltai : IMigration
    {
        /// <summary>
        /// Revert is empty, so rolling back this step leaves any filled data in place.
        /// </summary>
        public void Revert()
        {

        }
    }
}
