/*
 * Migration 420 updates every _MessageType row whose cTable is 'gpsPoint', setting lShowInQueue to
 * 'True', a display name and nVipType 233. Revert is empty, so these values stay after a rollback.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(420)]
    public class v420EnableNaviagationTiraje: IMigration
    {
        #region Implementation of IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Включение тиражирование навигационной информации"; }
        }

        public void Apply()
        {
            Database.ExecuteNonQuery("update _MessageType set lShowInQueue='True', cName='Навигационная информация', nVipType=233 where cTable='gpsPoint'"); 
        }

        public void Revert()
        {
        }
        #endregion
    }
}
