/*
 * Updates the send policy of the Nalet table for the group looked up as "ХМАО.Авиаотделение": if
 * that group exists, the "!$Childs" rule is removed and a "$Parent" rule is set. The migration is
 * flagged Ignore, and its Revert does nothing.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2910, Ignore = true)]
    public class v2910UpdateSendPolicyHMAOforNalet : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Обновление правил передачи данных таблицы 'Налет' для ХМАО "; } }

        public void Apply()
        {
            var dataSendPolicyHelper = new Year2012.Helpers.DataSendPolicyHelper(Database);
            var groupKhmao = dataSendPolicyHelper.GetGroup("ХМАО.Авиаотделение");
            // If the group is missing, Apply makes no change.
            if (groupKhmao != null)
            {
                // The old rule is removed before the new one is set.
                dataSendPolicyHelper.RemovePolicy(groupKhmao, "Nalet", new string[] { "!$Childs" });
                dataSendPolicyHelper.SetSendPolicy(groupKhmao, "Nalet", new string[] { "$Parent" }, true);
            }
        }

        public void Revert()
        {
        }
    }
}
