using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    /// <summary>
    /// Добавление Okatok для Воронежа
    /// </summary> 
    public partial class V1940AddOkatokForVoronezh : IMigration
    {
        public ITransformationProvider Database { get; set; }
        
        public void Revert()
        {
            // Deletes every Okatok row whose territory code is 20.
            Database.ExecuteNonQuery("delete from Okatok where TerCode='20'");
        }
    }
}
