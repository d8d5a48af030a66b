/*
 * Reworks the subscribers and groups for the 34xxx codes. It drops one group with its Fires
 * policy, deletes subscriber 34004 and recodes 00000 as 34000. It then makes sure two Барнаул
 * groups exist, sets their send policies, adds four subscribers when no 34xxx code is present, and
 * upserts two routing rows. Every group and policy call goes through one DataSendPolicyHelper
 * built on Database, so Database must be set before Apply.
 */
using System;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using System.Collections.Generic;
using System.Globalization;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2710)]
    public class V2710AddAbonentsForBarnaul : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Правка абонентов Алтайского края"; }
        }

        public void Apply()
        {
            var helper = new DataSendPolicyHelper(Database);

            // GetGroup yields null when the name is absent, and the removal is then skipped. When
            // the group is found, its Fires policy toward 99004 is removed before the group
            // itself.
            AbonentGroup01032012 forestryGroup = helper.GetGroup("Баранул.УЛХ");
            if (forestryGroup != null)
            {
                helper.RemovePolicy(forestryGroup, "Fires", new[] { "99004" });
                helper.RemoveGroup(forestryGroup);
            }

            Database.Delete((SchemaQualifiedObjectName)"_Abonent", "cVip = '34004'");
            // This runs before the 34% count below, so a row recoded here from 00000 to 34000
            // makes that count 1 and the four subscribers are not inserted.
            Database.Update((SchemaQualifiedObjectName)"_Abonent", new[] { "cVip" }, new[] { "34000" }, "cVip = '00000'");

            var mobileGroup = helper.GetGroup("Мобильные");
            var stationaryGroup = helper.GetGroup("Стационарные. Отчитывающиеся");

            // The group is created only when the lookup returns null. mobileGroup must exist in
            // that case, because its id, formatted with the invariant culture, becomes the parent
            // argument. The final flag is true here and false for the group created next.
            var aircraftGroup = helper.GetGroup("Барнаул.БКПО")
                ?? helper.CreateGroup("Барнаул.БКПО", mobileGroup.id.ToString(CultureInfo.InvariantCulture), true);

            forestryGroup = helper.GetGroup("Барнаул.УЛХ")
                ?? helper.CreateGroup("Барнаул.УЛХ", stationaryGroup.id.ToString(CultureInfo.InvariantCulture), false);

            helper.SetGroup("34002", forestryGroup);

            helper.SetSendPolicy(aircraftGroup, "_Message", new[] { "$AllBranch" }, true);
            helper.SetSendPolicy(forestryGroup, "_Message", new[] { "$AllBranch" }, true);
            helper.SetSendPolicy(forestryGroup, "Fires", new[] { "99004" }, false);

            // The subscribers are written only when no 34xxx subscriber exists yet.
            // InsertOrUpdate keyed on cVip keeps a rerun from duplicating rows.
            if (Convert.ToInt32(Database.ExecuteScalar("SELECT count(*) from _Abonent where cVip like '34%'")) == 0)
            {
                // The ids form a tree by literal match: 34002 points to 34000's id, and 34003 and
                // 34005 point to 34002's id. The parent of 34000 is read by name and must exist,
                // since its scalar result is turned into a string.
                var abonents = new List<Abonent01032012>
                {
                    new Abonent01032012
                    {
                        cName = "Алтайский край",
                        cVip = "34000",
                        id = "?зЛ:ЧА30ХШ",
                        idParent = Database.ExecuteScalar("select id from _Abonent where cName ='Сибирский федеральный округ'").ToString()
                    },
                    new Abonent01032012
                    {
                        cName = "УЛХ Барнаул",
                        cVip = "34002",
                        cNick = "УЛХ Алтайского края",
                        id = "?зКвъo30С*",
                        nGroupID = stationaryGroup.id,
                        idParent = "?зЛ:ЧА30ХШ"
                    },
                    new Abonent01032012
                    {
                        cName = "Воздушное судно 1 (Б)",
                        cVip = "34003",
                        id = "?зКтэY30vW",
                        nGroupID = aircraftGroup.id,
                        idParent = "?зКвъo30С*"
                    },
                    new Abonent01032012
                    {
                        cName = "Воздушное судно 3 (Б)",
                        cVip = "34005",
                        id = "?зЛ(зA30aK",
                        nGroupID = aircraftGroup.id,
                        idParent = "?зКвъo30С*"
                    }
                };
                Database.InsertOrUpdate((SchemaQualifiedObjectName)"_Abonent", abonents, new[] { "cVip" });
            }

            // The first rule covers 34002 toward 34??? masks without retranslation. The second
            // routes any 34??? source toward ????? through 34002.
            var routing = new List<AbonentRouting01032012>
            {
                new AbonentRouting01032012
                {
                    cMyMaskVip = "34002",
                    cMaskVip = "34???",
                    cRetranslateVip = null,
                    nChannelSub = 14,
                    lRetranslate = false,
                    nOrder = 34000
                },
                new AbonentRouting01032012
                {
                    cMyMaskVip = "34???",
                    cMaskVip = "?????",
                    cRetranslateVip = "34002",
                    nChannelSub = 14,
                    lRetranslate = true,
                    nOrder = 34010
                }
            };
            // The rows are keyed on nOrder, so a rerun rewrites rows 34000 and 34010 instead of
            // adding new ones.
            Database.InsertOrUpdate((SchemaQualifiedObjectName)"_AbonentRouting", routing, new[] { "nOrder" });
        }

        public void Revert()
        {
        }

        #endregion
    }
}
