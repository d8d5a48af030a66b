/*
 * Migration 1580 passes cVip codes 06071 and 06072 to SetGroup together with the existing
 * "Екатеринбург.БКПО" group, which is looked up by name. Revert does nothing.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Model;
using UpdateDb.Galretia.Year2012.Helpers;
namespace UpdateDb.Galretia.Year2012
{
    [Migration(1580)]
    public class v1580AddAllAbonentstoAbonentListforBKPOinEkb2 : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление лесничесив в список абонентов БКПО у Екатеринбурга"; }
        }
        public void Apply()
        {
            var sendPolicyHelper = new DataSendPolicyHelper(Database);
            // The group is only looked up, never created, so it must already exist.
            var ekbbkpo = sendPolicyHelper.GetGroup("Екатеринбург.БКПО");
            sendPolicyHelper.SetGroup(new[] { "06071", "06072" }, ekbbkpo);
        }

        public void Revert()
        {
        }
    }
}
