using System.Data.SqlTypes;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Data;

namespace UpdateDb.Galretia.Year2020
{
    public partial class v3790SecondFixKurganOkatok : IMigration
    {
        /// <summary>
        /// The rows this step inserted (the coordinates of the Kurgan settlements) are not in the source,
        /// so Apply has nothing to add.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Revert does nothing, so rolling back this step leaves the database unchanged.
        /// </summary>
        public void Revert()
        {
        }
    }
}
