/*
 * Sets a send policy for one abonent group through DataSendPolicyHelper. The group is looked up by
 * name, then a policy for _Message is set on it, with the single entry $AllBranch and false as the
 * last argument.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Model;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1470)]
    public class v1470 : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление политики передачи сообщений для БКПО Тюмени"; }
        }

        public void Apply()
        {
            // The helper is built on this migration's Database, so its lookups and writes go
            // through the same provider.
            DataSendPolicyHelper dataSendPolicyHelper = new DataSendPolicyHelper(Database);

            AbonentGroup01032012 group1 = dataSendPolicyHelper.GetGroup("Тюмень.БКПО");

            dataSendPolicyHelper.SetSendPolicy(group1, "_Message", new[] { "$AllBranch" }, false);
        }

        public void Revert()
        {
        }
    }
}
