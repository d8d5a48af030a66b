/*
 * Migration 3120 changes the data send policy of one named group for the "_Message" type, using
 * DataSendPolicyHelper over the migration's Database provider. Apply sets the policy for two
 * "!"-prefixed entries with the flag false. Revert removes the same entries again.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(3120)]
    public class v3120 : IMigration
    {
        public void Apply()
        {
            // The helper is built from the Database property, so the migration framework has to
            // assign Database before Apply runs.
            var dataSendPolicyHelper = new DataSendPolicyHelper(Database);

            var group = dataSendPolicyHelper.GetGroup("Чита.Авиаотделение");
            // GetGroup's result is passed in as it comes back, with no check between the calls.
            dataSendPolicyHelper.SetSendPolicy(group, "_Message", new[]
                                                                      {
                                                                          "!15089",
                                                                          "!15088"
                                                                      }, false);
        }
        public void Revert()
        {
            var dataSendPolicyHelper = new DataSendPolicyHelper(Database);

            var group = dataSendPolicyHelper.GetGroup("Чита.Авиаотделение");
            // Revert has to pass the same group, type and entries as Apply to undo exactly what
            // Apply set.
            dataSendPolicyHelper.RemovePolicy(group, "_Message", new[]
                                                                      {
                                                                          "!15089",
                                                                          "!15088"
                                                                      });
        }

        public string Name
        {
            get { return "Запрещаем переписываться с Гослеслужбу и Забайкаллесхоз авиаотделениям забайкаьского края"; }
        }

        public ITransformationProvider Database { get; set; }
    }
}
