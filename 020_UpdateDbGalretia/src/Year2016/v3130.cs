/*
 * Migration 3130 uses the helper to drop the explicit "$AllBranch" entry for "_Message" from the
 * group "Чита.Авиаотделение" on Apply, and adds that entry back on Revert.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(3130)]
    public class v3130:IMigration
    {

        #region IMigration Members

        public void Apply() {

            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);
            // Apply and Revert look up the group by the same dotted name, so both act on the same
            // record; changing the name in only one of them would break the pair.
            var group = helper.GetGroup("Чита.Авиаотделение");
            helper.RemovePolicy(group, "_Message", new string[] { "$AllBranch" });
        }

        public void Revert() {
            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);

            var group = helper.GetGroup("Чита.Авиаотделение");
            // Restores the "$AllBranch" entry that Apply removes; false keeps the group's other
            // receivers in place.
            helper.SetSendPolicy(group, "_Message", new string[] { "$AllBranch" }, false);
        }

        public string Name {
            get { return "Снятие явного разрешения на отправку $AllBranch, для а/о забайкальского края"; }
        }

        public ITransformationProvider Database {
            get;
            set;
        }

        #endregion
    }
}
