using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    /// <summary>
    /// Добавление Okatok для Воронежа
    /// </summary> 
    public partial class V1940AddOkatokForVoronezh : IMigration
    {
        public ITransformationProvider Database { get; set; }
        
        /// <summary>
        /// The rows this step inserted (the Okatok settlements with TerCode 20) are not in the source, so
        /// Apply has nothing to add; Revert still removes them where an older database holds them.
        /// </summary>
        public void Apply()
        {
        }

        public void Revert()
        {
            // Deletes every Okatok row whose territory code is 20.
            Database.ExecuteNonQuery("delete from Okatok where TerCode='20'");
        }
    }
}
