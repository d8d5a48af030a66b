/*
 * Changes the "Marka" send policy of the abonent group "Чита.Авиабаза" through
 * DataSendPolicyHelper. Apply finds the group by name and sets the list "$Childs", "15087" with
 * false as the last argument.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(540)]
    public class v540ChangeSendPolicyForMarkaInChita : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Разрешение на передачу типов ВС в Чите"; }
        }

        public void Apply()
        {
            var sendPolicyHelper = new DataSendPolicyHelper(Database);

            AbonentGroup01032012 group = sendPolicyHelper.GetGroup("Чита.Авиабаза");
            sendPolicyHelper.SetSendPolicy(group, "Marka", 
                new string[]{"$Childs", "15087"}, false);
        }

        public void Revert()
        {
            var sendPolicyHelper = new DataSendPolicyHelper(Database);

            AbonentGroup01032012 group = sendPolicyHelper.GetGroup("Чита.Авиабаза");
            // Revert passes an empty list and true for the last argument, the reverse of both
            // values in Apply's call.
            sendPolicyHelper.SetSendPolicy(group, "Marka", new string[]{}, true);
        }
    }
}
