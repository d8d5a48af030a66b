/*
 * Sets the FirePreventionLiability send policy for the abonent group "Новосибирск.Лесничество"
 * through DataSendPolicyHelper, using the codes 09071 and 09080 with a false flag. It then deletes
 * the saved grid layout entry for that list from Common.Adjustment. If the group is not found,
 * nothing is changed. Revert does nothing.
 */
using ELNOVIK.Migrator.Framework;
using ELNOVIK.Migrator.Framework.SchemaBuilder;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2019
{
    /// <summary>
    /// Определение правил отправки "Противопожарных мероприятий" для Новосибирских лесничеств
    /// </summary>
    [Migration(3570)]
    public class Rules4FirePreventionLiability : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Определение правил отправки \"Противопожарных мероприятий\" для Новосибирских лесничеств"; }
        }

        public void Apply()
        {
            // Правила отправки для группы "Новосибирск.Лесничество"
            {
                var helper = new DataSendPolicyHelper(Database);

                Year2012.Model.AbonentGroup01032012 group = helper.GetGroup("Новосибирск.Лесничество");

                if (group != null)
                {
                    // The layout delete sits inside the same null check, so it only runs when a
                    // policy was actually set.
                    helper.SetSendPolicy(group, "FirePreventionLiability", new string[] { "09071", "09080" }, false);

                    // Удаляем кэш раскладки полей для грида про противопожарных мероприятиях
                    string sql = "DELETE FROM Common.Adjustment WHERE keyname = 'Priravo.Controls.PolpControls.FirePreventionLiability.Grid.FirePreventionLiabilityListPart' ";
                    Database.ExecuteNonQuery(sql);
                }

            }

        }

        public void Revert()
        {
            // нет необходимости
        }
    }
}
