/*
 * Four migrations, each with an Apply and a Revert that send all their SQL through the Database
 * provider held in a settable property. v240 inserts six Leshoz rows, and its Revert deletes them
 * by the same code pair. v250 moves a block of Tomsk abonent VIP numbers up by 20, gets or creates
 * several abonent groups, inserts new abonents into the freed numbers and rewrites part of
 * _AbonentRouting. v251 and v252 then look up groups by name, including ones v250 creates, and
 * rename abonents, change group images and set send policies. Each method builds its own
 * DataSendPolicyHelper from Database to do the group lookups and creation.
 */
namespace UpdateDb.Galretia.Year2012
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using ELNOVIK.Migrator.Framework;
    using Torsalin.Common.Data;
    using UpdateDb.Galretia.Year2012.Model;
    using System.Linq;
    using UpdateDb.Galretia.Year2012.Helpers;

    //Завоз таблиц для Иркутской области
    [Migration(240)]
    public class v240AddRowsToLeshoz : IMigration
    {
        /// <summary>
        /// Every statement in Apply and Revert goes through this provider without a null check, so
        /// it must be assigned before either method is called.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Добавление лесничеств для Иркутской области"; } }

        public void Apply()
        {
            // Each call inserts one row, and column names and values are paired by position. All
            // six rows share cod_lesvo '00', ter '25' and act '1', leave Rn, cod_avia and zon_kod
            // null, and differ only in code, name and Prinad.
            Database.Insert("Leshoz",
                new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                new[] { "06299", "00", "7", null, "Братский городской лесхоз", null, "25", "1", null });
            Database.Insert("Leshoz",
                new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                new[] { "06298", "00", "4", null, "Байкало-Ленский заповедник", null, "25", "1", null });
            Database.Insert("Leshoz",
                new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                new[] { "06297", "00", "4", null, "Прибайкальский ГПНП", null, "25", "1", null });
            Database.Insert("Leshoz",
                new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                new[] { "06296", "00", "4", null, "Витимский заповедник", null, "25", "1", null });
            Database.Insert("Leshoz",
                new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                new[] { "06295", "00", "2", null, "Шелеховское МО", null, "25", "1", null });
            Database.Insert("Leshoz",
                new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                new[] { "06294", "00", "2", null, "Нижнеудинское МО", null, "25", "1", null });
        }

        public void Revert()
        {
            // Each delete matches on both cod_leshoz and cod_lesvo, so it removes exactly one row
            // added by Apply and leaves any row with the same code under another cod_lesvo in
            // place.
            Database.Delete("Leshoz", "cod_leshoz='06299' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06298' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06297' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06296' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06295' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06294' and cod_lesvo='00'");
        }
    }




	//Добавление абонентов для Томской области
    [Migration(250)]
    public class v250TomskAbonents : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Добавление абонентов для Томской области"; } }

        #region Constants

        /// <summary>
        /// These group names are looked up and created by name through the helper. v251 and v252
        /// look up the same names as string literals, so a name changed here no longer matches
        /// there.
        /// </summary>
        const string AO_GROUP_NAME = "Томск.Авиаотделение";
        const string LESHOZ_GROUP_NAME = "Томск.Лесничество";
        const string ULH_GROUP_NAME = "Томск.УЛХ";
        const string BKPO_GROUP_NAME = "Томск.БКПО";

        #endregion

        public void Apply()
        {
            // Loads the abonents whose VIP number, read as an integer, lies in 10090–10111. Step 1
            // shifts them to empty that range, and 10095–10101 and 10109 inside it receive new
            // abonents further down.
            List<Abonent01032012> abonents = Database.ExecuteObjects(typeof(Abonent01032012), "select * from _Abonent where cast(cVip as int) between 10090 and 10111").Cast<Abonent01032012>().ToList();
            if (abonents.Count > 0)
            {
                //1. Инкремент VIP - номера каждого абонента, начиная с вип-номера 010090 на 20
                abonents.ForEach(x => x.cVip = (int.Parse(x.cVip) + 20).ToString("00000"));
                // Each number becomes number + 20, padded to five digits: 10090 becomes '10110'
                // and 10111 becomes '10131'. All the strings have five digits, so descending
                // string order matches numeric order. If Update writes rows in list order, 10111
                // moves to 10131 before 10091 takes 10111, so no two rows hold one number partway
                // through.
                abonents = abonents.OrderByDescending(x => x.cVip).ToList();
                // Rows are matched on id, so the shifted VIP numbers replace the stored ones.
                Database.Update("_Abonent", abonents, "id");
            }

            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);
            AbonentGroup01032012 oldLeshoz = helper.GetGroup(LESHOZ_GROUP_NAME);
            // If the old 'Томск.Лесничество' group exists, it takes the image of the
            // 'Стационарные' group. The group id is spliced into the SQL text.
            if (oldLeshoz != null) Database.ExecuteNonQuery(string.Format("update _AbonentGroup set imgImage=(select imgImage from _AbonentGroup where cName='Стационарные') where id={0}", oldLeshoz.id));

            //2. Группа данных «Томск.Авиаотделение»
            AbonentGroup01032012 abonentGroupAo = helper.GetGroup(AO_GROUP_NAME);
            // The aviation group is created only when absent, so re-running Apply does not
            // duplicate it. It is created with the id of the 'Стационарные' group as the second
            // argument.
            if (abonentGroupAo == null)
                abonentGroupAo = helper.CreateGroup(AO_GROUP_NAME, helper.GetGroup("Стационарные").id.ToString(), false);

            //3. Группа данных «Томск.УЛХ», создается в случае отсутствия
            AbonentGroup01032012 abonentGroupLeshoz = helper.GetGroup(ULH_GROUP_NAME);
            // Same get-or-create pattern. Abonent 10109 is the only one v250 puts in this group.
            if (abonentGroupLeshoz == null)
                abonentGroupLeshoz = helper.CreateGroup(ULH_GROUP_NAME, null, false);

            //6. Новые абоненты 
            var defaultGroup = Database.ExecuteScalar("select id from _Abonent where cVip='10080'").ToString();
            // defaultGroup and centerGroup hold abonent ids, not group ids: the ids of the
            // abonents with VIP 10080 and 10000. They are used below as idParent of the new
            // abonents.
            var centerGroup = Database.ExecuteScalar("select id from _Abonent where cVip='10000'").ToString();
            // Four abonents at 10086–10089 under abonent 10080, each with a fresh id from
            // cGuid.Guid(). These numbers lie below the range shifted in step 1.
            var abonentsToInsert = new List<Abonent01032012>()
                    {
                        new Abonent01032012 { id = cGuid.Guid(), cVip = "10086", cName = "Бакчарское а/о", idParent = defaultGroup, nGroupID = abonentGroupAo.id},
                        new Abonent01032012 { id = cGuid.Guid(), cVip = "10087", cName = "Батуринское а/о", idParent = defaultGroup, nGroupID = abonentGroupAo.id },
                        new Abonent01032012 { id = cGuid.Guid(), cVip = "10088", cName = "Зырянское а/о", idParent = defaultGroup, nGroupID = abonentGroupAo.id  },
                        new Abonent01032012 { id = cGuid.Guid(), cVip = "10089", cName = "Степановское а/о", idParent = defaultGroup, nGroupID = abonentGroupAo.id }
                    };
            Database.Insert("_Abonent", abonentsToInsert);

            // Seven abonents at 10095–10101 in the aviation group under 10080, plus 10109 under
            // abonent 10000 in the 'Томск.УЛХ' group. All eight numbers lie in the range emptied
            // by step 1.
            abonentsToInsert = new List<Abonent01032012>()
                    {
                         new Abonent01032012 { id = cGuid.Guid(), cVip = "10095", cName = "Белоярская ПХС", idParent = defaultGroup, nGroupID = abonentGroupAo.id },
                         new Abonent01032012 { id = cGuid.Guid(), cVip = "10096", cName = "Кривошеинская ПХС", idParent = defaultGroup, nGroupID = abonentGroupAo.id },
                         new Abonent01032012 { id = cGuid.Guid(), cVip = "10097", cName = "Молчановская ПХС", idParent = defaultGroup, nGroupID = abonentGroupAo.id },
                         new Abonent01032012 { id = cGuid.Guid(), cVip = "10098", cName = "Первомайская ПХС", idParent = defaultGroup, nGroupID = abonentGroupAo.id },
                         new Abonent01032012 { id = cGuid.Guid(), cVip = "10099", cName = "Подгорнинская ПХС", idParent = defaultGroup, nGroupID = abonentGroupAo.id },
                         new Abonent01032012 { id = cGuid.Guid(), cVip = "10100", cName = "Тимирязевская ПХС", idParent = defaultGroup, nGroupID = abonentGroupAo.id },
                         new Abonent01032012 { id = cGuid.Guid(), cVip = "10101", cName = "Шегарская ПХС", idParent = defaultGroup, nGroupID = abonentGroupAo.id },
                         new Abonent01032012 { id = cGuid.Guid(), cVip = "10109", cName = "Департамент РП и РСЭ", idParent = centerGroup, nGroupID = abonentGroupLeshoz.id },
                    };
            Database.Insert("_Abonent", abonentsToInsert);


            //7. Перевод абонентов в группу «Томск.Авиаотделение»
            helper.SetGroup(10081, 10101, abonentGroupAo);


            //8. Телекоммуникационные лаборатории
            var abonents2 = Database.ExecuteObjects(typeof(Abonent01032012), "select * from _Abonent where cVip in ('10010', '10009')").Cast<Abonent01032012>().ToList();
            AbonentGroup01032012 group;
            // The laboratory abonents are inserted only when neither VIP 10010 nor 10009 exists.
            // If just one of them exists, neither is added.
            if (abonents2.Count == 0)
            {
                group = helper.GetGroup("Телекоммункационные лаборатории");
                if (group == null)
                    group = helper.CreateGroup("Телекоммункационные лаборатории", null, true);

                // MOG gets the fixed id '1111111111' so that BPLA, inserted in the same batch, can
                // name it as idParent without a lookup.
                abonentsToInsert = new List<Abonent01032012>()
                {
                    new Abonent01032012 { id = "1111111111", cVip = "10010", cName = "МОГ", idParent = defaultGroup, nGroupID = group.id},
                    new Abonent01032012 { id = cGuid.Guid(), cVip = "10009", cName = "БПЛА", idParent ="1111111111", nGroupID = group.id},
                };
                Database.Insert("_Abonent", abonentsToInsert);
            }
            
            //10. Мобильные объекты
            //10.1 Существующая группа
            AbonentGroup01032012 parentGroup = helper.GetGroup("Мобильные");
            //10.2 Новая группа «Томск.БКПО»
            group = helper.GetGroup(BKPO_GROUP_NAME);
            // parentGroup.id is read without a null check, so the 'Мобильные' group must already
            // exist whenever 'Томск.БКПО' has to be created.
            if (group == null)
                group = helper.CreateGroup(BKPO_GROUP_NAME, parentGroup.id.ToString(), true);
            //10.3 Политика отправки
            helper.SetSendPolicy(group, "_Message", new string[] { "$AllBranch" }, false);
            //10.4 Мобильные объекты 1 и 2
            abonentsToInsert = new List<Abonent01032012>()
            {
                new Abonent01032012{ id = cGuid.Guid(), cVip = "10141", cName = "Мобильный объект 1", idParent = defaultGroup, nGroupID = group.id},
                new Abonent01032012{ id = cGuid.Guid(), cVip = "10142", cName = "Мобильный объект 2", idParent = defaultGroup, nGroupID = group.id},
            };
            // Mobile objects 10141 and 10142 are inserted on every run of Apply, with no check for
            // existing rows.
            Database.Insert("_Abonent", abonentsToInsert);

            //11. Удаление старой маршрутизации и добавление новой
            Database.ExecuteNonQuery("delete from _AbonentRouting where nOrder between 10000 and 11000");
            // The delete above clears nOrder 10000–11000, and the three new rules use 10000, 10010
            // and 10030 inside that range, so running that delete again also removes them. Rule
            // 10000 sets cRetranslateVip 10010 for mask 10009 when cMyMaskVip is 10080.
            var abRouting = new List<AbonentRouting01032012>
            {
                new AbonentRouting01032012{ cMyMaskVip = "10080", cMaskVip = "10009", cRetranslateVip = "10010", nChannelSub = 14, lRetranslate = true, nOrder = 10000 },
                new AbonentRouting01032012{ cMyMaskVip = "10080", cMaskVip = "10???", cRetranslateVip = null, nChannelSub = 14, lRetranslate = false, nOrder = 10010 },
                new AbonentRouting01032012{ cMyMaskVip = "10???", cMaskVip = "10???", cRetranslateVip = "10080", nChannelSub = 14, lRetranslate = true, nOrder = 10030 },
            };
            Database.Insert("_AbonentRouting", abRouting);

        }

        /// <summary>
        /// Regroups 10081–10085 to 'Стационарные', deletes abonents 10086–10109 and 10141–10142,
        /// then shifts 10110–10131 down by 20. The deletes run first because the shifted-back
        /// numbers 10090–10109 would otherwise fall inside the delete range. Groups, laboratory
        /// abonents and routing rows from Apply stay.
        /// </summary>
        public void Revert()
        {
            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);
            AbonentGroup01032012 group = helper.GetGroup("Стационарные");
            helper.SetGroup(10081, 10085, group);
            Database.ExecuteNonQuery("delete from _Abonent where cast(cVip as int) between 10086 and 10109");
            Database.ExecuteNonQuery("delete from _Abonent where cast(cVip as int) between 10141 and 10142");
            
            var abonents = Database.ExecuteObjects(typeof(Abonent01032012), "select * from _Abonent where cast(cVip as int) between 10110 and 10131").Cast<Abonent01032012>().ToList();
            if (abonents.Count > 0)
            {
                // Each number drops by 20, padded to five digits: 10131 becomes '10111' and 10110
                // becomes '10090'.
                abonents.ForEach(x => x.cVip = (int.Parse(x.cVip) - 20).ToString("00000"));
                Database.Update("_Abonent", abonents, "id");
            }
        }
    }




    //Добавление абонентов для Томской области
    [Migration(251)]
    public class v251TomskAbonents : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Добавление абонентов для Томской области 2 и изменение справочника а/о"; } }

        #region Constants

        const string BKPO_GROUP_NAME = "Томск.БКПО";

        #endregion

        public void Apply()
        {
            // Drops the Leshoz change-tracking trigger if it is present. Because it is dropped
            // before the Leshoz update further down, that update does not fire it. Revert does not
            // recreate it.
            Database.ExecuteNonQuery(
    @"IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[TrackChange_Leshoz]'))
DROP TRIGGER [dbo].[TrackChange_Leshoz]");
            

            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);
            AbonentGroup01032012 groupOld = helper.GetGroup("Томск.УЛХ");
            // Same get-or-create as in v250, so this works whether or not v250 made the group. The
            // group then takes the 'Стационарные' image.
            if(groupOld==null)
                groupOld = helper.CreateGroup("Томск.УЛХ", null, false);
            Database.ExecuteNonQuery(string.Format("update _AbonentGroup set imgImage=(select imgImage from _AbonentGroup where cName='Стационарные') where id={0}", groupOld.id));

            // Both statements select by VIP number and affect zero rows if the number is absent.
            Database.ExecuteNonQuery("update _Abonent set cName='Верхнекетское а/о' where cVip='10095'");
            Database.ExecuteNonQuery("delete from _Abonent where cVip='10084'");

           //Исправление ошибки в именах групп
            Database.ExecuteNonQuery("update _Abonent set cName=replace(cName, '','/') where left(cVip,2) = '10'");



            //Исправления справочника
            Database.ExecuteNonQuery("update ALO set Act='0' where alo_bzo in ('100114', '100115')");
            // ALO records 100114 and 100115 are marked inactive and replaced by 100123. The insert
            // comes first so that the next statement can set LookRoundArea on 100123 to the sum of
            // the two old areas (300 and 200 give 500). Every Leshoz row pointing at either old
            // code is then pointed at 100123.
            Database.ExecuteNonQuery(
@"INSERT INTO [ALO] ([alo_bzo] ,[alo_name] ,[alo_sokr] ,[alo_loc] ,[alo_ter] ,[act] )
VALUES ('100123', 'Верхнекетское авиаотделение', 'Верхнекетское а/о', 'п. Белый яр', '69   ', '1')");
            Database.ExecuteNonQuery(@"Update ALO set LookRoundArea = (select sum(LookRoundArea) from ALO where alo_bzo in ('100114','100115')) where alo_bzo='100123'");
            Database.ExecuteNonQuery(@"update Leshoz set cod_avia='100123' where cod_avia in ('100114', '100115')");

            //Смена отображения

            AbonentGroup01032012 groupBKPO = helper.GetGroup(BKPO_GROUP_NAME);
            // groupBKPO and groupMobCom are used without null checks, so both groups must exist.
            // Each one takes the 'Мобильные' image.
            Database.ExecuteNonQuery(string.Format("update _AbonentGroup set imgImage=(select imgImage from _AbonentGroup where cName='Мобильные') where id={0}", groupBKPO.id));
            AbonentGroup01032012 groupMobCom = helper.GetGroup("Телекоммункационные лаборатории");
            Database.ExecuteNonQuery(string.Format("update _AbonentGroup set imgImage=(select imgImage from _AbonentGroup where cName='Мобильные') where id={0}", groupMobCom.id));
        }

        /// <summary>
        /// Empty, so rolling back leaves the dropped trigger and the ALO, Leshoz and abonent edits
        /// as they are.
        /// </summary>
        public void Revert()
        {
        }
    }

    //Исправления в именах а/о
    [Migration(252)]
    public class v252TomskAbonents : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Добавление абонентов для Томской области 3"; } }

        public void Apply()
        {
            // Renames 10095 a second time, replacing the name v251 gave it.
            Database.ExecuteNonQuery("update _Abonent set cName='Верхнекетская ПХС' where cVip='10095'");


            //Исправление ошибки в именах групп
            Database.ExecuteNonQuery("update _Abonent set cName=replace(cName, '','/') where left(cVip,2) = '10'");


            //Разрешениее отправки
            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);
            // Gives the aviation and 'Томск.УЛХ' groups the same '_Message' send policy with
            // '$AllBranch' that v250 set on 'Томск.БКПО'. Both groups are used without a null
            // check.
            AbonentGroup01032012 group = helper.GetGroup("Томск.Авиаотделение");
            helper.SetSendPolicy(group, "_Message", new string[] { "$AllBranch" }, false);
            AbonentGroup01032012 group2 = helper.GetGroup("Томск.УЛХ");
            helper.SetSendPolicy(group2, "_Message", new string[] { "$AllBranch" }, false);

        }

        public void Revert()
        {
        }
    }
}
