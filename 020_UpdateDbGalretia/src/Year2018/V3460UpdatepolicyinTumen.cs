/*
 * Rebuilds the Tyumen data-sending groups through DataSendPolicyHelper. Apply removes the old
 * aviabase group, makes sure three new groups exist, assigns codes to them and sets the Fires send
 * policy for each. Each create is followed by GetGroup, so later steps use the stored group rows.
 * Revert does nothing.
 */
using System.Collections.Generic;
using System.Globalization;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;


namespace UpdateDb.Galretia.Year2018
{
    [Migration(3460)]
    public class v3460UpdatepolicyinTumen : IMigration
    {
        #region Accessors

        public void Apply()
        {
            DataSendPolicyHelper dataSendPolicy = new DataSendPolicyHelper(Database);

            var parent = dataSendPolicy.GetGroup("Стационарные");

            if (dataSendPolicy.IsExistsGroup("Авиабазы (Тюмень)"))
            {
                var delGr = dataSendPolicy.GetGroup("Авиабазы (Тюмень)");
                    string queryDabonentType = string.Format("delete from [dbo].[_MessageTypeAbonent] where nAbonentGroup = {0}",
                        delGr.id);

                    // Rows of _MessageTypeAbonent that refer to the old group are deleted before
                    // RemoveGroup removes the group itself.
                    Database.ExecuteNonQuery(queryDabonentType);

                    dataSendPolicy.RemoveGroup(delGr);
            }
           

            // Only this group receives the id of the "Стационарные" group; the other two are
            // created with null in that argument.
            if (!dataSendPolicy.IsExistsGroup("Тюмень.Авиабаза"))
                dataSendPolicy.CreateGroup("Тюмень.Авиабаза", parent.id.ToString(CultureInfo.InvariantCulture), false);
            var aviabase = dataSendPolicy.GetGroup("Тюмень.Авиабаза");

            if (!dataSendPolicy.IsExistsGroup("Тюмень.Авиаотделение"))
                dataSendPolicy.CreateGroup("Тюмень.Авиаотделение", null, false);
            var aviaOtd = dataSendPolicy.GetGroup("Тюмень.Авиаотделение");

            if (!dataSendPolicy.IsExistsGroup("Тюмень.Лесничество"))
                dataSendPolicy.CreateGroup("Тюмень.Лесничество", null, false);
            var lesnich = dataSendPolicy.GetGroup("Тюмень.Лесничество");

            // The first group gets code 08040 and the second gets four listed codes. The third
            // gets the numeric range 8046 to 8067 through another overload.
            dataSendPolicy.SetGroup(new List<string> { "08040" }, aviabase);
            dataSendPolicy.SetGroup(new List<string> { "08041", "08042", "08043", "08045" }, aviaOtd);
            dataSendPolicy.SetGroup(8046, 8067, lesnich);

            // The aviabase group gets "$All", the second group five codes and the third group
            // 08040, all for Fires with the same true flag.
            dataSendPolicy.SetSendPolicy(aviabase, "Fires", new[] { "$All" }, true);
            dataSendPolicy.SetSendPolicy(aviaOtd, "Fires", new[] { "08151", "08152", "08153", "08154", "08040" }, true);
            dataSendPolicy.SetSendPolicy(lesnich, "Fires", new[] { "08040" }, true);
        }

        public void Revert()
        {
                
        }

        public string Name
        {
            get { return "Обновления правил передачи данных в Тюмени"; }
        }

        public ITransformationProvider Database { get; set; }
        #endregion
    }
}
