/*
 * Migration 1770 sets up abonents and routing for the cVip range that starts with 30. Apply looks
 * up or creates the abonent groups it needs through DataSendPolicyHelper and clears any _Abonent
 * rows with that prefix. It then upserts four abonents chained parent to child, assigns a group to
 * 30001, sets a send policy on the new group and upserts five _AbonentRouting rows keyed on
 * nOrder. Revert deletes by the same prefix and nOrder values.
 */
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using System.Globalization;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2013
{
    [Migration(1770)]
    public class V1770AddAbonentsForKamchatka : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление абонентов для Камчатского края"; }
        }

        public void Apply()
        {

            var dataSendPolicyHelper = new DataSendPolicyHelper(Database);

            // No fallback here, unlike the next line: this group's id is read below, so it has to
            // exist before the migration runs.
            var avbazaParent = dataSendPolicyHelper.GetGroup("Стационарные. Отчитывающиеся");
            // Reused if present, otherwise created with no parent; its id becomes nGroupID of the
            // 30010 and 30009 abonents.
            var telecomLab = dataSendPolicyHelper.GetGroup("Телекоммункационные лаборатории") ?? dataSendPolicyHelper.CreateGroup("Телекоммункационные лаборатории", null, true);

            var groupAvbaza = dataSendPolicyHelper.GetGroup("Камчатка.Авиабаза");
            // The group is created only when missing, so a second run does not add another one.
            // Its parent is the group found above, given as an invariant-culture string of its id.
            if(groupAvbaza == null)
            {
                groupAvbaza = dataSendPolicyHelper.CreateGroup(
                "Камчатка.Авиабаза",
                avbazaParent.id.ToString(CultureInfo.InvariantCulture),
                false);
            }

            AbonentGroup01032012 group = groupAvbaza;
            // Clearing the whole 30 prefix first means only the four rows below remain in that
            // range after the upsert.
            Database.ExecuteNonQuery("if exists(select top 1 * from _Abonent where left(cvip,2) = '30') delete from _Abonent where left(cvip,2) = '30'");

            // The chain runs through the literal id strings: 30000 sits under the row found by
            // cName in its query, 30001 under 30000, 30010 under 30001 and 30009 under 30010.
            List<Abonent01032012> forInsert = new List<Abonent01032012> {

                    new Abonent01032012
                    {
                        cName = "Камчатский край",
                        cVip = "30000",
                        id = "JyЖ+п-4sHf",
                        idParent = Database.ExecuteScalar("select id from _Abonent where cName ='Дальневосточный федеральный округ'").ToString()
                    },
                    new Abonent01032012
                    {
                        cName = "Охрана камчатских лесов",
                        cNick = "КГАУ \"Охрана камчатских лесов\"",
                        cVip = "30001",
                        id = "JyЖ>~A4qbА",
                        nGroupID = avbazaParent.id,
                        idParent = "JyЖ+п-4sHf"
                    },
                    new Abonent01032012
                    {
                        id = "JyУН~:4kеГ",
                        cVip = "30010",
                        cName = "МОГ (Кмч)",
                        idParent = "JyЖ>~A4qbА",
                        nGroupID = telecomLab.id
                    },
                    new Abonent01032012
                    {
                        id = "JТэВКp4oTЙ",
                        cVip = "30009",
                        cName = "БПЛА (Кмч)",
                        idParent = "JyУН~:4kеГ",
                        nGroupID = telecomLab.id
                    }
              
                };

            Database.InsertOrUpdate("_Abonent", forInsert, new[] { "cVip" });

            // Ties 30001 to the same group already set as its nGroupID above.
            dataSendPolicyHelper.SetGroup("30001", avbazaParent);


            // Send policy for _Message on the group found or created above, with $AllBranch as its
            // only entry.
            dataSendPolicyHelper.SetSendPolicy(group, "_Message", new[] { "$AllBranch" }, true);


            // Rows are matched on nOrder rather than on the masks, so Revert finds them by the
            // same nOrder values.
            Database.InsertOrUpdate("_AbonentRouting", new List<AbonentRouting01032012> {
       
                        new AbonentRouting01032012 {
                        cMyMaskVip = "99005",
                        cMaskVip = "30???",
                        cRetranslateVip = "30001",
                        lRetranslate = true,
                        nOrder = 99560},
                        
                        new AbonentRouting01032012 { 
                        cMyMaskVip = "30001",
                        cMaskVip = "30???",
                        cRetranslateVip = null,
                        nChannelSub = 14,
                        lRetranslate = false,
                        nOrder = 30000},

                        new AbonentRouting01032012 { 
                        cMyMaskVip = "30010",
                        cMaskVip = "30001",
                        cRetranslateVip = null,
                        nChannelSub = 14,
                        lRetranslate = false,
                        nOrder = 30001},

                        new AbonentRouting01032012 { 
                        cMyMaskVip = "30???",
                        cMaskVip = "?????",
                        cRetranslateVip = "30001",
                        nChannelSub = 14,
                        lRetranslate = true,
                        nOrder = 30010},

                        new AbonentRouting01032012 { 
                        cMyMaskVip = "30001",
                        cMaskVip = "30009",
                        cRetranslateVip = "30010",
                        nChannelSub = 14,
                        lRetranslate = true,
                        nOrder = 30000}

                }, new string[] { "nOrder" }
       );
        }

        public void Revert()
        {
            // Removes every abonent with the 30 prefix, not only the four added by Apply.
            Database.ExecuteNonQuery("delete from _Abonent where left(cVip,2) = '30'");
            // These are the nOrder values Apply used as its upsert key.
            Database.ExecuteNonQuery("delete from _AbonentRouting where nOrder in (99560, 30000, 30001, 30010)");
        }
    }
}
