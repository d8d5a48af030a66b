/*
 * Adds a send-policy entry "!03033" for the table "Fires" to the subscriber group
 * "Улан-Удэ.Авиабаза", and Revert removes that same entry. Both directions look the group up by
 * name through DataSendPolicyHelper and pass the same table name and mask. If one of these values
 * changes, the other direction must change with it.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(3020)]
    public class V3020 : IMigration
    {
        public void Apply()
        {
            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);

            AbonentGroup01032012 group = helper.GetGroup("Улан-Удэ.Авиабаза");


            // из UUD, 03000 -> 031--/032--: *.fires -
            helper.SetSendPolicy(group, "Fires", new[] { "!03033" }, false);
        }

        public void Revert()
        {
            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);

            AbonentGroup01032012 group = helper.GetGroup("Улан-Удэ.Авиабаза");

            helper.RemovePolicy(group, "Fires", new[] { "!03033" });
        }

        public string Name
        {
            get { return @"запрет отправки пожаров из Бурятии в Пушкино"; }
        }

        public ITransformationProvider Database { get; set; }
    }
}
