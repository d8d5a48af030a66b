/*
 * Migration 2100 changes the send policy for "Nalet" on the abonent group named "Тюмень.Авиабаза",
 * using a DataSendPolicyHelper built on the migration's Database provider.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2100)]
    public class V2100ModifyTyumenAbonentGroup : IMigration
    {
        #region IMigration Members
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Исправление групп абонентов для Тюмени"; }
        }

        public void Apply()
        {
            DataSendPolicyHelper dsp = new DataSendPolicyHelper(Database);
            AbonentGroup01032012 ag = dsp.GetGroup("Тюмень.Авиабаза");
            // When GetGroup returns null, the policy step is skipped and Apply still completes
            // without error.
            if (ag != null)
                dsp.SetSendPolicy(ag, "Nalet", new string[] { "$childs" }, false);

        }

        public void Revert()
        {
            
        }

        #endregion
    }
}
