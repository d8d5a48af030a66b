/*
 * Adds one _Abonent row named Забайкаллесхоз with cVip 15088 and an id from cGuid.Guid(). Its
 * parent is the id of the abonent whose cVip is 15000, and its group is the id of group
 * Стационарные. It then calls SetSendPolicy so that group Чита.Авиабаза gets a Fires policy naming
 * 15088. Revert removes rows by that code alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Data;
using UpdateDb.Galretia.Year2012.Model;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1194)]
    public class v1194AddAbonentForZabayakalleshoz : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление абонента для Забайкаллесхоза"; }
        }

        public void Apply()
        {
            DataSendPolicyHelper sendhelper = new DataSendPolicyHelper(Database);

            string zabayachalleshozid = cGuid.Guid();
            List<Abonent01032012> abonentlist = new List<Abonent01032012>()
            { 
                new Abonent01032012()
                { 
                    cName = @"Забайкаллесхоз",
                    cVip = @"15088",
                    id = zabayachalleshozid,
                    idParent = Convert.ToString(
                    Database.ExecuteScalar("select id from _Abonent where cVip='15000'") ),
                    nGroupID = sendhelper.GetGroup("Стационарные").id
                }
            };
            Database.Insert("_Abonent", abonentlist);
            

            AbonentGroup01032012 zabolessklchita = sendhelper.GetGroup(@"Чита.Авиабаза");
            sendhelper.SetSendPolicy(zabolessklchita, "Fires", new string[] { "15088" } , false);
        }

        public void Revert()
        {
            // Deletes every _Abonent with cVip 15088, not only the row Apply added, together with
            // the _MessageTypeAbonent rows whose cSendParent is 15088.
            Database.ExecuteNonQuery(@"delete from _Abonent where cVip in ('15088')");
            Database.ExecuteNonQuery(@"delete from _MessageTypeAbonent where cSendParent='15088'");
        }

        #endregion
    }
}
