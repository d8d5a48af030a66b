/*
 * Registers the Voronezh region in the abonent tables and sets up its message routing. Apply
 * widens _Abonent.cNick to 128 characters and finds or creates the 'Воронеж.УЛХ' group under the
 * 'Стационарные. Отчитывающиеся' group. It then deletes every abonent whose cVip starts with '20',
 * upserts a region row and a center row, puts the center in the stationary group, sets the group's
 * _Message send policy, and upserts three routing rules. Because of the delete before the upsert,
 * the two abonent rows are written fresh on every run.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(1950)]
    public class V1950AddAbonentsForVoronezh : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление абонентов для Воронежской области";
            }
        }

        public void Apply()
        {
            #region Алгоритм

            // Runs before the abonent rows are written, so cNick is already 128 characters wide
            // when the center's longer quoted name is stored.
            Database.ChangeColumn("_Abonent", "cNick", new ColumnType(DbType.String, 128), false);

            var helper = new DataSendPolicyHelper(Database);

            // получаем \ создаем группу Воронежской области
            var stoGroup = helper.GetGroup("Стационарные. Отчитывающиеся");
            // GetGroup returns null for a missing group, as the check below relies on. The new
            // group is created under the stationary group's id, formatted with the invariant
            // culture so the id text does not depend on the machine's locale.
            var voronBranch = helper.GetGroup("Воронеж.УЛХ");
            if (voronBranch == null)
            {
                voronBranch = helper.CreateGroup("Воронеж.УЛХ", stoGroup.id.ToString(CultureInfo.InvariantCulture), false);
            }

            // Both variables refer to the same group object, whether it was found or created; the
            // send policy below is set on it.
            var voronGroup = voronBranch;

            // удаление абонентов с ВИП-ами из Воронежской области (чтобы в любом случае добавить строки)
            Database.ExecuteNonQuery("if exists(select top 1 * from _Abonent where left(cvip,2) = '20') delete from _Abonent where left(cvip,2) = '20'");

            // добавление Воронежской области
            var voronAbonentsList = new List<Abonent01032012>()
            {
                new Abonent01032012
                {
                    // The region row has no cNick or group. Its parent is read from the
                    // 'Центральный федеральный округ' row, and the center row below points at this
                    // row's id, so the two ids must stay equal.
                    cName = "Воронежская область",
                    cVip = "20000",
                    id = "M2-оSа4пvш",
                    idParent = Database.ExecuteScalar("select id from _Abonent where cName ='Центральный федеральный округ'").ToString()
                },
                new Abonent01032012
                {
                    cName = "Воронежский лесопожарный центр",
                    cNick = "СГБУ \"Воронежский лесопожарный центр\"",
                    cVip = "20001",
                    id = "M2-сa{4п)W",
                    nGroupID = stoGroup.id,
                    idParent = "M2-оSа4пvш"
                }
            };
            // Keyed on cVip, so the rows with VIP 20000 and 20001 are each matched by that code
            // alone.
            Database.InsertOrUpdate("_Abonent", voronAbonentsList, new string[] { "cVip" });

            // Runs after the upsert so that the abonent with VIP 20001 already exists when it is
            // put into the stationary group.
            helper.SetGroup("20001", stoGroup);

            helper.SetSendPolicy(voronGroup, "_Message", new string[] { "$AllBranch" }, true);

            var routingList = new List<AbonentRouting01032012>()
            {
                new AbonentRouting01032012
                {
                    // Routing for the '20' codes. From 99001, mail to '20???' is retranslated
                    // through 20001 (order 99570). From 20001, it goes on channel 14 with no
                    // retranslation (order 20000). From any '20???' sender to any '?????' address,
                    // it is retranslated through 20001 on channel 14 (order 20001).
                    cMyMaskVip = "99001",
                    cMaskVip = "20???",
                    cRetranslateVip = "20001",
                    lRetranslate = true,
                    nOrder = 99570,
                    cDescription = "ЦФО в Воронежскую область"
                },
                new AbonentRouting01032012
                {
                    cMyMaskVip = "20001",
                    cMaskVip = "20???",
                    cRetranslateVip = null,
                    nChannelSub = 14,
                    lRetranslate = false,
                    nOrder = 20000,
                    cDescription = "От центра в Воронежскую область"                    
                },
                new AbonentRouting01032012
                {
                    cMyMaskVip = "20???",
                    cMaskVip = "?????",
                    cRetranslateVip = "20001",
                    nChannelSub = 14,
                    lRetranslate = true,
                    nOrder = 20001,
                    cDescription = "Внутри Воронежской области"
                }
            };
            // Keyed on nOrder, so 99570, 20000 and 20001 identify these rules and must match the
            // values Revert deletes.
            Database.InsertOrUpdate("_AbonentRouting", routingList, new string[] { "nOrder" });

            #endregion
        }

        /// <summary>
        /// Uses the same '20' prefix as Apply, so every abonent whose VIP starts with '20' is
        /// removed, not only the two added here.
        /// </summary>
        public void Revert()
        {
            // удаление добавленных данных
            Database.ExecuteNonQuery("delete from _Abonent where left(cVip,2) = '20'");
            Database.ExecuteNonQuery("delete from _AbonentRouting where nOrder in (99570, 20000, 20001)");
        }

        #endregion
    }
}
