using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    public partial class v2700FillOktmoAltai : IMigration
    {
        /// <summary>
        /// The rows this step inserted (the OKTMO codes of the Altai settlements) are not in the
        /// source, so Apply has nothing to add.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Revert is empty, so rolling back this step leaves any filled data in place.
        /// </summary>
        public void Revert()
        {

        }
    }
}
