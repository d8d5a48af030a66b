/*
 * Registers a region abonent and an air base abonent beneath the abonent coded 99005, then places
 * the air base in a reporting group and adds routing for it. Apply inserts the two rows and,
 * through DataSendPolicyHelper, finds or creates the "Хабаровск.Авиабаза" group under
 * "Стационарные. Отчитывающиеся" and gives it a Fires send policy naming 99005. It then adds one
 * routing rule, and Revert deletes that rule and both abonents.
 */
namespace UpdateDb.Galretia.Year2012
{
    using ELNOVIK.Migrator.Framework;
    using Torsalin.Common.Data;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using UpdateDb.Galretia.Year2012.Helpers;
    using UpdateDb.Galretia.Year2012.Model;

    [Migration(1192L)]
    public class v1192AddAbonentForKhabarovsk : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление абонента для Хабаровска"; }
        }

        public void Apply()
        {
            var helper = new DataSendPolicyHelper(Database);


            //Регион
            string id = cGuid.Guid();
            // The region's id is generated before the list so that the 17001 row can use it as its
            // parent; the region itself is placed under whichever abonent has cVip 99005.
            var abonents = new List<Abonent01032012>
            {
                new Abonent01032012
                {
                    cName = "Хабаровский край",
                    cVip = "17000",
                    id = id,
                    idParent = Convert.ToString(Database.ExecuteScalar("select id from _Abonent where cVip='99005'"))
                },
                new Abonent01032012
                {
                    cName = "Дальневосточная а/б",
                    cVip = "17001",
                    id = cGuid.Guid(),
                    idParent = id
                },
            };
            Database.Insert("_Abonent", abonents);

            helper.SetGroup("17001", helper.GetGroup("Стационарные. Отчитывающиеся"));

            //Группа
            var otch = helper.GetGroup("Стационарные. Отчитывающиеся");

            // An existing group with this name is reused, so a repeat run adds no second group;
            // otherwise the group is created under the reporting group's id.
            var group = helper.GetGroup(@"Хабаровск.Авиабаза");
            if (group == null)
            {
                group = helper.CreateGroup(@"Хабаровск.Авиабаза", otch.id.ToString(CultureInfo.InvariantCulture), false);
            }
            var group2 = group;

            // 17001 was first assigned to the reporting group above and is now assigned to this
            // group.
            helper.SetGroup("17001", group2);

            helper.SetSendPolicy(group2, "Fires", new[] { "99005" }, false);

            var routings = new[]
            {
                new AbonentRouting01032012
                {
                    // For 99005, codes matching the mask 17??? are retranslated through 17001;
                    // nOrder 99550 is the value Revert deletes this rule by.
                    cMyMaskVip = "99005",
                    cMaskVip = "17???",
                    cRetranslateVip = "17001",
                    lRetranslate = true,
                    nOrder = 99550
                },
            };
            Database.Insert("_AbonentRouting", routings);
        }

        public void Revert()
        {
            Database.ExecuteNonQuery("delete from _AbonentRouting where nOrder in (99550)");
            Database.ExecuteNonQuery("delete from _Abonent where cVip in ('17000', '17001')");
        }
    }
}
