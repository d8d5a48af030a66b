using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    public partial class v1630AddOkatokforKaliningrad : IMigration
    {
        #region Члены IMigration

        /// <summary>
        /// Set by the migrator before Revert runs; Revert needs it to be non-null.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// The rows this step inserted (the Okatok settlements with TerCode 27) are not in the source, so
        /// Apply has nothing to add; Revert still removes them where an older database holds them.
        /// </summary>
        public void Apply()
        {
        }

        public void Revert()
        {
            // Revert removes every Okatok row whose TerCode is '27', including rows with that code
            // that this step did not add.
            Database.ExecuteNonQuery("delete from Okatok where TerCode = '27'");
        }

        #endregion
    }
}
