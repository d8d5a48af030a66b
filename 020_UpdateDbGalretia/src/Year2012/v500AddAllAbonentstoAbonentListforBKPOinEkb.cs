/*
 * Migration 500 finds the group "Екатеринбург.БКПО", creating it under "Мобильные" with the last
 * flag true when absent. It then grants the group the _Message send policy for "$AllBranch" with
 * flag true. Unlike migration 430, it moves no abonents into the group, and Revert does nothing.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(500)]
    public class v500AddAllAbonentstoAbonentListforBKPOinEkb : IMigration
    {
        #region Implementation of IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление лесничесив в список абонентов БКПО у Екатеринбурга"; }
        }

        public void Apply()
        {
            var dataSendPolicyHelper = new DataSendPolicyHelper(Database);
            var mobile = dataSendPolicyHelper.GetGroup("Мобильные");
            var bkpoGroup = dataSendPolicyHelper.GetGroup("Екатеринбург.БКПО");
            if (bkpoGroup == null)
                bkpoGroup = dataSendPolicyHelper.CreateGroup("Екатеринбург.БКПО", mobile.id.ToString(), true);
            dataSendPolicyHelper.SetSendPolicy(bkpoGroup, "_Message", new[] { "$AllBranch" }, true); 
        }

        public void Revert()
        {
        }
        #endregion
    }
}
