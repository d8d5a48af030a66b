/*
 * Makes sure a group named "Тюмень.БКПО" exists, creating it under the "Мобильные" group if it is
 * missing, and moves abonents 08151 to 08154 into it. It then sets the "Fires" send policy for
 * those same four codes on the "Тюмень.Авиабаза" group. All of this goes through
 * DataSendPolicyHelper.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(860)]
    public class v860 : IMigration
    {
        public ITransformationProvider Database { get; set; }

        #region IMigration

        public string Name
        {
            get { return "Добавление политики передачи пожаров для БКПО Тюмени"; }
        }

        public void Apply()
        {
            DataSendPolicyHelper policyHelper = new DataSendPolicyHelper(Database);

            AbonentGroup01032012 mobileGroup = policyHelper.GetGroup("Мобильные");
            AbonentGroup01032012 bkpoGroup = policyHelper.GetGroup("Тюмень.БКПО");

            // The group is created only when the lookup finds nothing, so a rerun reuses the
            // existing group instead of adding a second one.
            if (bkpoGroup == null)
                bkpoGroup = policyHelper.CreateGroup("Тюмень.БКПО", mobileGroup.id.ToString(), true);

            policyHelper.SetGroup(new[] { "08151", "08152", "08153", "08154" }, bkpoGroup);

            AbonentGroup01032012 avioBaseGroup = policyHelper.GetGroup("Тюмень.Авиабаза");
            // The policy goes on a different group from the one the codes were just moved into,
            // and it is keyed by the data name "Fires".
            policyHelper.SetSendPolicy(avioBaseGroup, "Fires", new[] { "08151", "08152", "08153", "08154" }, false);
        }

        public void Revert()
        {

        }

        #endregion
    }
}
