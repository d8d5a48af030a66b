/*
 * Registers seven emergency and availability tables in dbo._MessageType. Then, for each of four
 * abonent groups found by name, it gives every one of those tables a send policy with target
 * "$all". Groups that are not found are skipped. The INSERTs have no existence check, so a second
 * run adds duplicate message type rows.
 */
using ELNOVIK.Migrator.Framework;
using System.Security.Cryptography;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2680)]
    public class v2680SendPolicyPOLPTables : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Настройка правил передачи данных таблиц ПОЛП (Режимы ЧС, Готовность сил и средств)"; } }
        public void Apply()
        {
            //new table to send
            Database.ExecuteNonQuery(@"INSERT INTO dbo._MessageType (cName,cTable,lShowInQueue) VALUES ('Режимы ЧС','EmergencyInfo',1)");
            // The cTable value in each row is the table name passed to SetSendPolicy below. Every
            // row sets lShowInQueue to 1.
            Database.ExecuteNonQuery(@"INSERT INTO dbo._MessageType (cName,cTable,lShowInQueue) VALUES ('Районы режимов ЧС','EmergencyDistrict',1)");
            Database.ExecuteNonQuery(@"INSERT INTO dbo._MessageType (cName,cTable,lShowInQueue) VALUES ('Ущерб от режимов ЧС','EmergencyAffect',1)");
            Database.ExecuteNonQuery(@"INSERT INTO dbo._MessageType (cName,cTable,lShowInQueue) VALUES ('Готовность сил и средств пожаротушения','AvailabilityResources',1)");
            Database.ExecuteNonQuery(@"INSERT INTO dbo._MessageType (cName,cTable,lShowInQueue) VALUES ('Готовность сил пожаротушения','AvailabilityPeople',1)");
            Database.ExecuteNonQuery(@"INSERT INTO dbo._MessageType (cName,cTable,lShowInQueue) VALUES ('Готовность средств пожаротушения','AvailabilityTechnic',1)");
            Database.ExecuteNonQuery(@"INSERT INTO dbo._MessageType (cName,cTable,lShowInQueue) VALUES ('Готовность воздушных судов','AvailabilityAircraft',1)");

            //set new send policy for PRIRAVO account

            //Tumen
            AbonentGroup01032012 group;
            // One helper bound to Database serves all four group blocks.
            DataSendPolicyHelper dsp = new DataSendPolicyHelper(Database);
            // Each block is guarded because GetGroup may return null, and a missing group just
            // leaves its policies unset.
            group = dsp.GetGroup("Тюмень.Авиабаза");
            if (group != null)
            {
                // The same seven calls repeat in every block. A new table needs a row above and a
                // call in all four blocks.
                dsp.SetSendPolicy(group, "EmergencyInfo", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "EmergencyDistrict", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "EmergencyAffect", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityResources", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityPeople", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityTechnic", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityAircraft", new string[] { "$all" }, true);
            }

            //Altay, Ray
            group = dsp.GetGroup("Авиабаза");
            // Same seven policies as the previous block, for this group name.
            if (group != null)
            {
                dsp.SetSendPolicy(group, "EmergencyInfo", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "EmergencyDistrict", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "EmergencyAffect", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityResources", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityPeople", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityTechnic", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityAircraft", new string[] { "$all" }, true);
            }

            //Khabar
            group = dsp.GetGroup("Управление лесного хозяйства");
            // Same seven policies again, for this group name.
            if (group != null)
            {
                dsp.SetSendPolicy(group, "EmergencyInfo", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "EmergencyDistrict", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "EmergencyAffect", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityResources", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityPeople", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityTechnic", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityAircraft", new string[] { "$all" }, true);
            }

            //Tomsk
            group = dsp.GetGroup("Томск.УЛХ");
            // Last of the four groups, with the same seven policies.
            if (group != null)
            {
                dsp.SetSendPolicy(group, "EmergencyInfo", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "EmergencyDistrict", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "EmergencyAffect", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityResources", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityPeople", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityTechnic", new string[] { "$all" }, true);
                dsp.SetSendPolicy(group, "AvailabilityAircraft", new string[] { "$all" }, true);
            }
        }

        /// <summary>
        /// Empty, so message types and policies stay after a revert.
        /// </summary>
        public void Revert() { }
    }
}
