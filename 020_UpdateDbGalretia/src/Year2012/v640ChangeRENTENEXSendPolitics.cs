/*
 * Looks up an existing data-send group by its dotted name through DataSendPolicyHelper, then sets
 * that group's send policy for the Fires field to the single recipient token $All, with the flag
 * argument passed as false.
 */
namespace UpdateDb.Galretia.Year2012
{
    using ELNOVIK.Migrator.Framework;
    using UpdateDb.Galretia.Year2012.Helpers;

    [Migration(640)]
    public class v640ChangeRENTENEXSendPolitics : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Разрешение передачи пожаров всем абонентам в ХМАО"; }
        }

        public void Apply()
        {
            var helper = new DataSendPolicyHelper(Database);
            var rentenex = helper.GetGroup("ХМАО.Авиабаза");
            helper.SetSendPolicy(rentenex, "Fires", new[] {"$All"}, false);
        }

        public void Revert()
        {
        }
    }
}
