/*
 * Removes the send policies aimed at $all for seven emergency and availability tables from four
 * groups, then sets policies toward listed aviation-base codes for five groups. Each group is
 * looked up by name and skipped when GetGroup returns null, so a database lacking some groups
 * still gets the rest. Тюмень.Авиабаза appears in both phases, and its removal runs first, so its
 * $all entries are cleared before the coded ones are set.
 */
#region

using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;

#endregion

namespace UpdateDb.Galretia.Year2015
{
    /// <summary>
    /// Migration number 2820. Database must be set before Apply, which builds the helper from it.
    /// </summary>
    [Migration(2820)]
    public class v2820UpdateSendPolicyPOLPTables : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Настройка правил передачи данных таблиц ПОЛП (Режимы ЧС, Готовность сил и средств)"; }
        }

        public void Apply()
        {
            // auto-insert begin
            Year2012.Model.AbonentGroup01032012 ent;
            // One helper serves every lookup and policy call, and ent is reused for each group in
            // turn, so each block must fetch its own group before testing it.
            var helper = new DataSendPolicyHelper(Database);

            // Тюмень = 08
            ent = helper.GetGroup("Тюмень.Авиабаза");
            // Only the policies toward $all are removed for this group. The same seven table names
            // come back in the set phase below.
            if (ent != null)
            {
                helper.RemovePolicy(ent, "EmergencyInfo", new[] {"$all"});
                helper.RemovePolicy(ent, "EmergencyDistrict", new[] {"$all"});
                helper.RemovePolicy(ent, "EmergencyAffect", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityResources", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityPeople", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityTechnic", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityAircraft", new[] {"$all"});
            }

            //Екатеринбург = 06
            ent = helper.GetGroup("Авиабаза");
            // The group named just Авиабаза is checked and cleared in the same way, with the same
            // seven tables.
            if (ent != null)
            {
                helper.RemovePolicy(ent, "EmergencyInfo", new[] {"$all"});
                helper.RemovePolicy(ent, "EmergencyDistrict", new[] {"$all"});
                helper.RemovePolicy(ent, "EmergencyAffect", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityResources", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityPeople", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityTechnic", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityAircraft", new[] {"$all"});
            }

            //Чита = 15
            ent = helper.GetGroup("Управление лесного хозяйства");
            // This block applies the same removal to Управление лесного хозяйства, skipped when
            // the name is absent.
            if (ent != null)
            {
                helper.RemovePolicy(ent, "EmergencyInfo", new[] {"$all"});
                helper.RemovePolicy(ent, "EmergencyDistrict", new[] {"$all"});
                helper.RemovePolicy(ent, "EmergencyAffect", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityResources", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityPeople", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityTechnic", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityAircraft", new[] {"$all"});
            }

            //Новосибирск = 09
            ent = helper.GetGroup("Томск.УЛХ");
            // This block applies the same removal to Томск.УЛХ. The set phase that follows does
            // not touch this group.
            if (ent != null)
            {
                helper.RemovePolicy(ent, "EmergencyInfo", new[] {"$all"});
                helper.RemovePolicy(ent, "EmergencyDistrict", new[] {"$all"});
                helper.RemovePolicy(ent, "EmergencyAffect", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityResources", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityPeople", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityTechnic", new[] {"$all"});
                helper.RemovePolicy(ent, "AvailabilityAircraft", new[] {"$all"});
            }




            //10110 Томск.Авиабаза - 10
	        ent = helper.GetGroup("Томск.Авиабаза");
	        // Every set call in this phase passes true as its final flag, one call per table with
	        // the group's codes in one array.
	        if(ent != null)
	        {
                helper.SetSendPolicy(ent, "EmergencyInfo", new[] { "10110" }, true);
                helper.SetSendPolicy(ent, "EmergencyDistrict", new[] { "10110" }, true);
                helper.SetSendPolicy(ent, "EmergencyAffect", new[] { "10110" }, true);
                helper.SetSendPolicy(ent, "AvailabilityResources", new[] { "10110" }, true);
                helper.SetSendPolicy(ent, "AvailabilityPeople", new[] { "10110" }, true);
                helper.SetSendPolicy(ent, "AvailabilityTechnic", new[] { "10110" }, true);
                helper.SetSendPolicy(ent, "AvailabilityAircraft", new[] { "10110" }, true);
	        }
            
            
            //08044 Авиабаза ТЮМ-1 - 08
            //08070 Авиабаза ТЮМ-2 - 08
            ent = helper.GetGroup("Тюмень.Авиабаза");
            // This group lost its $all policies above, so after this block its policies for these
            // seven tables name 08044 and 08070 instead.
            if (ent != null)
            {
                // Both codes go in one array, so a single call per table covers the two bases.
                helper.SetSendPolicy(ent, "EmergencyInfo", new[] { "08044", "08070" }, true);
                helper.SetSendPolicy(ent, "EmergencyDistrict", new[] { "08044", "08070" }, true);
                helper.SetSendPolicy(ent, "EmergencyAffect", new[] { "08044", "08070" }, true);
                helper.SetSendPolicy(ent, "AvailabilityResources", new[] { "08044", "08070" }, true);
                helper.SetSendPolicy(ent, "AvailabilityPeople", new[] { "08044", "08070" }, true);
                helper.SetSendPolicy(ent, "AvailabilityTechnic", new[] { "08044", "08070" }, true);
                helper.SetSendPolicy(ent, "AvailabilityAircraft", new[] { "08044", "08070" }, true);
            }


            //06002 Авиабаза ЕКБ - 06
            ent = helper.GetGroup("Екатеринбург.Авиабаза");
            // The set phase uses the name Екатеринбург.Авиабаза, not the plain Авиабаза cleared
            // earlier, so the two lookups can find different groups.
            if (ent != null)
            {
                helper.SetSendPolicy(ent, "EmergencyInfo", new[] { "06002" }, true);
                helper.SetSendPolicy(ent, "EmergencyDistrict", new[] { "06002" }, true);
                helper.SetSendPolicy(ent, "EmergencyAffect", new[] { "06002" }, true);
                helper.SetSendPolicy(ent, "AvailabilityResources", new[] { "06002" }, true);
                helper.SetSendPolicy(ent, "AvailabilityPeople", new[] { "06002" }, true);
                helper.SetSendPolicy(ent, "AvailabilityTechnic", new[] { "06002" }, true);
                helper.SetSendPolicy(ent, "AvailabilityAircraft", new[] { "06002" }, true);
            }
            

            //15087 Авиабаза Нарын-Когой
			//15088 Авиабаза Таптанаа
			//15089 Авиабаза Таптанаа 2
            // 15 = Чита
			ent = helper.GetGroup("Чита.Авиабаза");
			// This block gives three codes in one array for each of the seven tables.
			if (ent != null)
			{
				helper.SetSendPolicy(ent, "EmergencyInfo", new[] { "15087", "15088", "15089" }, true);
                helper.SetSendPolicy(ent, "EmergencyDistrict", new[] { "15087", "15088", "15089" }, true);
                helper.SetSendPolicy(ent, "EmergencyAffect", new[] { "15087", "15088", "15089" }, true);
                helper.SetSendPolicy(ent, "AvailabilityResources", new[] { "15087", "15088", "15089" }, true);
                helper.SetSendPolicy(ent, "AvailabilityPeople", new[] { "15087", "15088", "15089" }, true);
                helper.SetSendPolicy(ent, "AvailabilityTechnic", new[] { "15087", "15088", "15089" }, true);
                helper.SetSendPolicy(ent, "AvailabilityAircraft", new[] { "15087", "15088", "15089" }, true);
			}
			
            //09080 Авиабаза Новосибирска - 09
            ent = helper.GetGroup("Новосибирск.Авиабаза");
            // This is the last group of the phase; when it is absent, Apply ends without setting
            // anything for it.
            if (ent != null)
            {
                helper.SetSendPolicy(ent, "EmergencyInfo", new[] { "09080" }, true);
                helper.SetSendPolicy(ent, "EmergencyDistrict", new[] { "09080" }, true);
                helper.SetSendPolicy(ent, "EmergencyAffect", new[] { "09080" }, true);
                helper.SetSendPolicy(ent, "AvailabilityResources", new[] { "09080" }, true);
                helper.SetSendPolicy(ent, "AvailabilityPeople", new[] { "09080" }, true);
                helper.SetSendPolicy(ent, "AvailabilityTechnic", new[] { "09080" }, true);
                helper.SetSendPolicy(ent, "AvailabilityAircraft", new[] { "09080" }, true);
            }
            // auto-insert end
        }

        public void Revert()
        {
        }

        #endregion
    }
}
