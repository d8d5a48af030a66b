/*
 * Migration that replaces the primary-key GUIDs of rows in the Yasen.PeopleType and
 * Yasen.TechnicType reference tables with fixed GUIDs, so that matching rows carry the same ids in
 * every database the migration runs on. Apply first buffers the rows of each table, then rebuilds
 * the foreign keys that point at the table so they cascade updates, and only then rewrites the
 * ids. Each row is matched against an in-memory table through a key built from its year, code and
 * name, with a suffix that tells the two tables apart. Rows without a matching key keep their old
 * id. Revert has no statements, so a rollback leaves the new ids in place.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
	/// <summary>
	/// Registers the class with the migrator framework under the number 1210 through its Migration
	/// attribute; the class itself implements IMigration.
	/// </summary>
	[Migration(1210)]
    public class v1210ChangeIdsInPeopleTypeAndTechnicsType : IMigration
    {
        /// <summary>
        /// Connection wrapper the migration runs through. Apply uses it for every read, constraint
        /// change and update, so it has to be set before Apply is called or the first query throws
        /// NullReferenceException.
        /// </summary>
        public ITransformationProvider Database { get; set; }
		/// <summary>
		/// Fixed human-readable description of the migration, written in Russian; it names the
		/// change of keys in the people-type and technics-type reference tables.
		/// </summary>
		public string Name { get { return "Изменение ключей в справочниках Типов людей и техники"; } }
        /// <summary>
        /// The order of steps matters. Each table is read before its constraints change, and every
        /// constraint that references a type id is recreated with ON UPDATE CASCADE before that id
        /// is rewritten. Without cascade, SQL Server rejects an update of a key value that child
        /// rows still reference, so the id updates would fail.
        /// </summary>
        public void Apply()
		{
            // Target ids, keyed by "{Year}_{Code}_{Name}_{suffix}". The suffix is _p for
            // PeopleType rows and _t for TechnicType rows, so a people entry and a technic entry
            // with the same year, code and name cannot collide. Each year from 2007 through 2012
            // has 14 people entries with codes 1–14 and 31 technic entries with codes 1–23 and
            // 31–38. Keys must match the stored values character for character, because lookup is
            // an exact, case-sensitive string comparison. A duplicate key in this initializer
            // throws ArgumentException when Apply starts, before any SQL runs.
            Dictionary<string, Guid> guids = new Dictionary<string, Guid>{
                {"2007_1_Работники лесничеств_p",new Guid("6b42576b-75fb-4f1f-bda3-85e2b7191406")},
                {"2007_2_Рабочие пожарно-химических станций, лесопожарных станций, мехотрядов_p",new Guid("7ee6e95e-5a9d-476e-b416-5addcbcfc9c6")},
                {"2007_3_Парашютно-пожарные команды_p",new Guid("627eee80-ad48-471c-910a-46f88c3ab564")},
                {"2007_4_Десантные пожарные команды_p",new Guid("a9718286-8975-4a48-b7f7-499129e7d641")},
                {"2007_5_Местное население, в т.ч. добровольцы_p",new Guid("36507ade-c119-4b52-9807-ecb052f2cf88")},
                {"2007_6_Лесопользователи (арендаторы)_p",new Guid("afbb8fcf-185a-4bfe-bb58-c7657941105d")},
                {"2007_7_Прочие фондодержатели_p",new Guid("f5f7d3f1-02aa-45d5-8241-2d3d23e9c5f5")},
                {"2007_8_Осадки (если они оказали существенное влияние на ход тушения)_p",new Guid("80fd49c5-dd36-41d0-b4a1-9988c6f30c00")},
                {"2007_9_Естественные преграды_p",new Guid("f842d4a9-e85e-4e88-88f6-fb7e49ebba5c")},
                {"2007_10_Авиация (танкеры, вертолёты с ВСУ, искусственное вызывание осадков и т.д.)_p",new Guid("3313d0b8-e53a-451f-ac3b-fc9fe5237c09")},
                {"2007_11_Работники МЧС_p",new Guid("08843373-3a87-4999-a3c9-b8d03fa44bb7")},
                {"2007_12_Военнослужащие_p",new Guid("c394234e-abc7-4ac2-81bf-19425724702d")},
                {"2007_13_Привлечённые в соответствии с мобилизационными планами_p",new Guid("251ae269-e82c-424c-978d-8fccd54143d0")},
                {"2007_14_Работники подрядной организации, выполняющей работы по тушению лесных пожаров на основании контракта_p",new Guid("7cf6e33f-7ded-4d00-9351-0b07da0712c9")},

                {"2007_1_Пожарный поезд_t",new Guid("93c5d7e7-53c3-40c9-b140-6181c6006f1b")},
                {"2007_2_Ручные орудия_t",new Guid("9efe614d-8a58-439f-8bed-8efd198f3dd1")},
                {"2007_3_Огнетушители_t",new Guid("cd89af67-227a-40f0-a230-e044a2c5f0c1")},
                {"2007_4_Мотопомпы_t",new Guid("84e4788b-17f5-445d-bf14-c6e52c1b1134")},
                {"2007_5_Бензопилы_t",new Guid("80a5f16e-5e2e-4ae1-bb74-a9333ce1bf04")},
                {"2007_6_Мягкие емкости_t",new Guid("d5c86e4d-46aa-42f0-b86a-167430c254e5")},
                {"2007_7_Водосливные устройства_t",new Guid("d3583dd2-eabc-40e6-b360-42ce34bcf8a2")},
                {"2007_8_Тракторные агрегаты_t",new Guid("5e3b86c6-f43e-4add-be88-c549bc32da85")},
                {"2007_9_Бульдозеры_t",new Guid("17773eba-fe47-4156-871f-3b7e96652fd4")},
                {"2007_10_Пожарные машины_t",new Guid("2b55fb9e-62cd-4037-9578-029ed38ee295")},
                {"2007_11_Инфракрасные приборы_t",new Guid("f46dfb62-5d7e-4428-bbe4-f0f5fdda7981")},
                {"2007_12_Взрывчатые вещества_t",new Guid("37539970-2b42-4a3c-adfb-c5d61ca7eb45")},
                {"2007_13_Химические вещества_t",new Guid("a4baada5-07db-4a09-b424-22fe3bc8c8fc")},
                {"2007_14_Прочие_t",new Guid("cf880e42-4ba7-4286-a15c-4a198ed0bae9")},
                {"2007_15_Транспортные вездеходы_t",new Guid("698959d5-5a89-4a9f-9982-51db8e666c5a")},
                {"2007_16_Воздуходувки_t",new Guid("d6b571c3-4fe3-4603-8ff1-2d62af0ce119")},
                {"2007_17_Самолеты-танкеры_t",new Guid("7c55c0fe-0ac5-4366-a7ba-0f28008bb01a")},
                {"2007_18_Малогабар. полосопрокладыватели_t",new Guid("5f3a6b99-341e-4abd-a5e0-9715686e5f16")},
                {"2007_19_Зажигательные аппараты_t",new Guid("773025b9-2473-4b59-835e-75903a5e3e22")},
                {"2007_20_Лесопожарные агрегаты_t",new Guid("9b96cceb-3660-4776-bb91-1a2a34f21e1e")},
                {"2007_21_Искусственно вызванные осадки_t",new Guid("3384c670-5e30-4427-ae99-d3be9720a938")},
                {"2007_22_Пожар не тушился_t",new Guid("148a328b-ce7b-4598-a455-a7f5e4f6850b")},
                {"2007_23_Беспилотные летательные аппараты_t",new Guid("d16f6e4b-0100-41f7-8f62-007357413e19")},
                {"2007_31_Заливка водой_t",new Guid("016b73ca-60f9-40a0-85ff-51533c768756")},
                {"2007_32_Захлестывание_t",new Guid("44a5c8a7-e31c-42da-8a60-daaa7c43abec")},
                {"2007_33_Забрасывание землей_t",new Guid("ae36c93c-5df2-4786-ab1c-62c69b60b3a7")},
                {"2007_34_Прокладка минерализованных полос_t",new Guid("f2b763e5-cfd6-46fa-bc8f-2bf7b998a3b9")},
                {"2007_35_Отжиг_t",new Guid("e2c48df9-10a4-45ee-add0-d0bb88f0c03c")},
                {"2007_36_Искусственно - вызванные осадки_t",new Guid("b9b5ec70-5e2d-4121-9d1a-1b89a91aa053")},
                {"2007_37_Пожар не тушился_t",new Guid("a544c296-c49e-4f7b-a2ff-4859b24c06f9")},
                {"2007_38_ГСМ_t",new Guid("29cdc00f-76f6-4520-992d-4c9f74cb6d3c")},

                {"2008_1_Работники лесничеств_p",new Guid("21d0f99a-993d-49a5-a1a6-63099ba5c3f0")},
                {"2008_2_Рабочие пожарно-химических станций, лесопожарных станций, мехотрядов_p",new Guid("5607cf5a-0f3c-4665-8cbd-2c5adbec26f8")},
                {"2008_3_Парашютно-пожарные команды_p",new Guid("d6bc070c-5aed-4f18-8751-789b1a131ce8")},
                {"2008_4_Десантные пожарные команды_p",new Guid("229b9f05-8e89-4565-9ec3-d04f7a1626b0")},
                {"2008_5_Местное население, в т.ч. добровольцы_p",new Guid("25fe6ed1-88f9-4177-b2e5-a045eb88c40a")},
                {"2008_6_Лесопользователи (арендаторы)_p",new Guid("3a9f1cd1-dec5-483d-94db-8ca146b9c7ec")},
                {"2008_7_Прочие фондодержатели_p",new Guid("a2bfa70f-2581-4226-8a93-5cbfc0858246")},
                {"2008_8_Осадки (если они оказали существенное влияние на ход тушения)_p",new Guid("d76ffded-4c9d-4f1e-a9fd-a7a3a889d6e5")},
                {"2008_9_Естественные преграды_p",new Guid("407c5db6-914a-4a9f-ac45-e8d93d22a6b3")},
                {"2008_10_Авиация (танкеры, вертолёты с ВСУ, искусственное вызывание осадков и т.д.)_p",new Guid("ac81d7c2-fa3a-4e46-8c89-8f768d9cb73e")},
                {"2008_11_Работники МЧС_p",new Guid("692d185e-4d7d-48a0-9220-ed31108f9e68")},
                {"2008_12_Военнослужащие_p",new Guid("c834b83e-d995-4095-bf82-815dd8e53abe")},
                {"2008_13_Привлечённые в соответствии с мобилизационными планами_p",new Guid("7531e98f-1d3a-41b5-b73c-3d39c6ce6d1b")},
                {"2008_14_Работники подрядной организации, выполняющей работы по тушению лесных пожаров на основании контракта_p",new Guid("676bb7a5-a2e9-42a0-bbfd-1310092cb77e")},

                {"2008_1_Пожарный поезд_t",new Guid("a4b3773d-9d20-411c-b16f-84133092d929")},
                {"2008_2_Ручные орудия_t",new Guid("9b76fb95-0437-4a4b-b813-1bc64c53c6a1")},
                {"2008_3_Огнетушители_t",new Guid("9be1530c-af3a-4cd3-ae53-51d2caf79a66")},
                {"2008_4_Мотопомпы_t",new Guid("ba1a9dd3-6088-42db-bc45-3a23ab18ee0a")},
                {"2008_5_Бензопилы_t",new Guid("f87bc891-cf8c-4c8e-acc2-7886a9b1995a")},
                {"2008_6_Мягкие емкости_t",new Guid("cb99c60b-7fd3-4c2d-978b-ce7f0acc26ac")},
                {"2008_7_Водосливные устройства_t",new Guid("ce480b60-e70e-47ed-ae10-2d3fdb9dfa3c")},
                {"2008_8_Тракторные агрегаты_t",new Guid("6f917346-6ec9-44de-9306-ddf3cdb84bcf")},
                {"2008_9_Бульдозеры_t",new Guid("3e89205b-d30d-4f24-8921-c9e35b8b271b")},
                {"2008_10_Пожарные машины_t",new Guid("a7c286d0-88df-45bc-824f-4574094917df")},
                {"2008_11_Инфракрасные приборы_t",new Guid("4ea08155-ebe0-42dc-96cb-9278fd71d943")},
                {"2008_12_Взрывчатые вещества_t",new Guid("21fd8c9b-5465-4512-be9e-951b0d5a7db2")},
                {"2008_13_Химические вещества_t",new Guid("a86888a9-fa72-4ce3-8a1a-fb0b4cf9ba2a")},
                {"2008_14_Прочие_t",new Guid("0de37f26-bd7b-4616-908c-824768fe4142")},
                {"2008_15_Транспортные вездеходы_t",new Guid("d31ee3a9-eeb9-4671-abff-8c6672b8b45e")},
                {"2008_16_Воздуходувки_t",new Guid("32b72532-fa68-406e-a5d4-e639824aa51f")},
                {"2008_17_Самолеты-танкеры_t",new Guid("a92bd68a-1ee6-41bb-9226-d3fdae9d48d1")},
                {"2008_18_Малогабар. полосопрокладыватели_t",new Guid("63d8edd8-9b63-4c1c-8f89-e9125edec0c5")},
                {"2008_19_Зажигательные аппараты_t",new Guid("d201694b-b1d4-44c8-a6f6-7f7df844faea")},
                {"2008_20_Лесопожарные агрегаты_t",new Guid("740ddae0-6627-4ba9-b0f3-e828c15597e7")},
                {"2008_21_Искусственно вызванные осадки_t",new Guid("8c75763c-c31a-482f-a8a5-25cba437e729")},
                {"2008_22_Пожар не тушился_t",new Guid("6d318550-6cbb-4c37-a21c-f7e83f672a61")},
                {"2008_23_Беспилотные летательные аппараты_t",new Guid("9b8b9e69-0be2-4a97-b59a-6efe714249ef")},
                {"2008_31_Заливка водой_t",new Guid("daaaff26-09e8-4630-a6af-d06f3cf6ebed")},
                {"2008_32_Захлестывание_t",new Guid("9092ac37-d023-49a2-82cc-4c983c46786c")},
                {"2008_33_Забрасывание землей_t",new Guid("2930c0a1-98d0-4328-be13-4199181bd14d")},
                {"2008_34_Прокладка минерализованных полос_t",new Guid("18522a4c-ce4f-486b-9efe-8e2fc0b7d960")},
                {"2008_35_Отжиг_t",new Guid("2060e895-134e-49ac-b355-8e04ae7d5af4")},
                {"2008_36_Искусственно - вызванные осадки_t",new Guid("a033e455-e85e-4c23-b2e9-0cac3285e0c7")},
                {"2008_37_Пожар не тушился_t",new Guid("e3b99673-c6b9-4a98-bda1-aa91b41be76c")},
                {"2008_38_ГСМ_t",new Guid("fb5c6230-399a-41fd-b959-4fdaba820f99")},

                {"2009_1_Работники лесничеств_p",new Guid("86c67bd1-bc75-402f-9d4f-d4a5996fc9cd")},
                {"2009_2_Рабочие пожарно-химических станций, лесопожарных станций, мехотрядов_p",new Guid("a6c9822e-b62e-421a-a464-e20074ef2ecd")},
                {"2009_3_Парашютно-пожарные команды_p",new Guid("325a1e0a-0c84-43e6-97e1-acf996fe0c6a")},
                {"2009_4_Десантные пожарные команды_p",new Guid("3027da9a-a1fd-498b-aa09-0cb3ea6ba231")},
                {"2009_5_Местное население, в т.ч. добровольцы_p",new Guid("3f967145-cbe4-48b0-86af-ad643f66c217")},
                {"2009_6_Лесопользователи (арендаторы)_p",new Guid("e36f3fee-d074-4ab0-8eac-587d51a1f092")},
                {"2009_7_Прочие фондодержатели_p",new Guid("f4778f75-ccb3-402e-ac75-fe430dee67b4")},
                {"2009_8_Осадки (если они оказали существенное влияние на ход тушения)_p",new Guid("d1e2c5aa-a485-4f65-8a0f-58347b25daad")},
                {"2009_9_Естественные преграды_p",new Guid("7678f6e6-bb9d-4317-8c7e-28219f28e174")},
                {"2009_10_Авиация (танкеры, вертолёты с ВСУ, искусственное вызывание осадков и т.д.)_p",new Guid("3c32fe02-f94a-4f44-831f-ed0b213fb0ba")},
                {"2009_11_Работники МЧС_p",new Guid("a3d759b1-ba7b-4760-aaba-c1e741de294a")},
                {"2009_12_Военнослужащие_p",new Guid("424f9e24-60a7-418a-a474-d087c3e50898")},
                {"2009_13_Привлечённые в соответствии с мобилизационными планами_p",new Guid("96eec7ee-e677-4cdc-8ebd-29cb06d89c3c")},
                {"2009_14_Работники подрядной организации, выполняющей работы по тушению лесных пожаров на основании контракта_p",new Guid("ce91af85-0ed3-4d38-842f-081878ee1dd2")},

                {"2009_1_Пожарный поезд_t",new Guid("b037087a-e0c6-44aa-aaa4-fa57decdfa5f")},
                {"2009_2_Ручные орудия_t",new Guid("c65594c2-9b76-4625-b557-247d9031f14e")},
                {"2009_3_Огнетушители_t",new Guid("8d1e37d0-9bd5-473c-937c-4e98a8eaa305")},
                {"2009_4_Мотопомпы_t",new Guid("30ffcece-dd26-4170-b972-d930143b59a3")},
                {"2009_5_Бензопилы_t",new Guid("d2f72d59-d4dc-4034-806d-db9e44abe422")},
                {"2009_6_Мягкие емкости_t",new Guid("07150467-3719-494c-8923-770d2e57dbf5")},
                {"2009_7_Водосливные устройства_t",new Guid("48bc6851-3846-410c-bff8-27ca738bc44f")},
                {"2009_8_Тракторные агрегаты_t",new Guid("543642a2-9527-4dee-ab92-1ec7627edf68")},
                {"2009_9_Бульдозеры_t",new Guid("1ef7a2e5-234e-4327-ba00-0401c8ed723d")},
                {"2009_10_Пожарные машины_t",new Guid("334ecc8a-4401-46d6-ab43-e1bfa7fc39ea")},
                {"2009_11_Инфракрасные приборы_t",new Guid("8a6b6aa9-bdb9-4dae-a4f8-9218aeb3b398")},
                {"2009_12_Взрывчатые вещества_t",new Guid("73d47158-c865-4866-900e-14918536fa0a")},
                {"2009_13_Химические вещества_t",new Guid("4949bdbf-1068-4fe1-85d5-cba42eeca105")},
                {"2009_14_Прочие_t",new Guid("ec5b9f02-1d37-4bba-8ebb-d4f9845cd79b")},
                {"2009_15_Транспортные вездеходы_t",new Guid("bed94b08-53dc-4da8-bff6-955a3dc0ada4")},
                {"2009_16_Воздуходувки_t",new Guid("4a12d82d-183d-46aa-8623-1ea451d7d224")},
                {"2009_17_Самолеты-танкеры_t",new Guid("1f0b6281-9cc5-45c6-9062-f229788c949a")},
                {"2009_18_Малогабар. полосопрокладыватели_t",new Guid("22610f93-6cb0-4bfa-8935-b66a068448bb")},
                {"2009_19_Зажигательные аппараты_t",new Guid("523826c4-6a8f-4e8b-8947-cc6a6873e646")},
                {"2009_20_Лесопожарные агрегаты_t",new Guid("7ced9bdb-2280-42bd-98bc-af996a9f0038")},
                {"2009_21_Искусственно вызванные осадки_t",new Guid("4b31aff5-6678-4e2f-b9a6-28e654761745")},
                {"2009_22_Пожар не тушился_t",new Guid("c12ac550-75f2-4ebf-8f3d-6fb2a2d82683")},
                {"2009_23_Беспилотные летательные аппараты_t",new Guid("8b12ee95-d6ba-4810-a661-0b3c984f5480")},
                {"2009_31_Заливка водой_t",new Guid("51798909-a765-42e7-8598-c0d3931cca6b")},
                {"2009_32_Захлестывание_t",new Guid("70b9351e-cd0d-4257-9d38-a72dea0f4d80")},
                {"2009_33_Забрасывание землей_t",new Guid("30aa4416-4206-48b7-969a-d229ce13de33")},
                {"2009_34_Прокладка минерализованных полос_t",new Guid("f9747399-41b9-4b44-b994-a09197253bce")},
                {"2009_35_Отжиг_t",new Guid("dd4c09a6-bb30-410b-a504-4749a82d4669")},
                {"2009_36_Искусственно - вызванные осадки_t",new Guid("07ed9ec4-f7f3-4134-9704-d45398d9ff87")},
                {"2009_37_Пожар не тушился_t",new Guid("2d33bd8c-6b4d-4f38-930f-bf42d326252b")},
                {"2009_38_ГСМ_t",new Guid("a7bf1660-8c1d-4ceb-8374-5c24687176b0")},

                {"2010_1_Работники лесничеств_p",new Guid("a8323508-7971-42b5-a1ce-b6e6997876f6")},
                {"2010_2_Рабочие пожарно-химических станций, лесопожарных станций, мехотрядов_p",new Guid("acd4cf50-2194-4552-b868-935d3217b115")},
                {"2010_3_Парашютно-пожарные команды_p",new Guid("8684ac51-bd88-440f-a5b3-51c2643d6461")},
                {"2010_4_Десантные пожарные команды_p",new Guid("9fc841fc-5ab3-4800-97e2-5bc7fed8d7c1")},
                {"2010_5_Местное население, в т.ч. добровольцы_p",new Guid("0071704b-40c8-4b42-b2d5-9159902d84ce")},
                {"2010_6_Лесопользователи (арендаторы)_p",new Guid("10a9b431-371e-4b14-9839-7242e6bfe18d")},
                {"2010_7_Прочие фондодержатели_p",new Guid("59743982-3ca7-4839-a7c2-2618035415ff")},
                {"2010_8_Осадки (если они оказали существенное влияние на ход тушения)_p",new Guid("83dbdf75-9fd3-4b60-a146-f57674812b6a")},
                {"2010_9_Естественные преграды_p",new Guid("d84862f5-552b-4bf9-8f5e-65869359739b")},
                {"2010_10_Авиация (танкеры, вертолёты с ВСУ, искусственное вызывание осадков и т.д.)_p",new Guid("319f2de6-d301-4dfe-80d4-7d4c4623ab07")},
                {"2010_11_Работники МЧС_p",new Guid("6bbb0142-e867-4d70-b933-2519e55ecbf2")},
                {"2010_12_Военнослужащие_p",new Guid("014fb9fa-8ac5-42ab-9567-94b7846f4651")},
                {"2010_13_Привлечённые в соответствии с мобилизационными планами_p",new Guid("ed1e3f25-b182-41ab-ba2f-df48cacb5038")},
                {"2010_14_Работники подрядной организации, выполняющей работы по тушению лесных пожаров на основании контракта_p",new Guid("96e1357a-eca0-4ed8-a623-7918b9288a95")},

                {"2010_1_Пожарный поезд_t",new Guid("4754d293-5614-48b9-8deb-f2c2b7a8fc57")},
                {"2010_2_Ручные орудия_t",new Guid("ac94b10c-2925-4b32-bbdb-46ee27931407")},
                {"2010_3_Огнетушители_t",new Guid("4fffa884-2e47-47f6-a108-1c6ae50035be")},
                {"2010_4_Мотопомпы_t",new Guid("5264c800-01a1-4906-adb8-1b7d0b72876f")},
                {"2010_5_Бензопилы_t",new Guid("90671f9c-63f1-4149-a632-6034930e109d")},
                {"2010_6_Мягкие емкости_t",new Guid("abf87ddc-aba4-4b29-baec-0d9984295d59")},
                {"2010_7_Водосливные устройства_t",new Guid("ebe47a64-8122-4490-95ac-ad7836b826ba")},
                {"2010_8_Тракторные агрегаты_t",new Guid("535d0783-94bf-4c46-9225-38be62fc7a01")},
                {"2010_9_Бульдозеры_t",new Guid("0aa3f78f-3185-4172-b68f-1ba49e8a0b18")},
                {"2010_10_Пожарные машины_t",new Guid("86309b9a-041d-48f4-9c8e-8eec5e94261d")},
                {"2010_11_Инфракрасные приборы_t",new Guid("3337de21-bd26-4cc0-8b44-d79372ad3ba1")},
                {"2010_12_Взрывчатые вещества_t",new Guid("16b9bec7-df54-44c4-a489-692db4033f2b")},
                {"2010_13_Химические вещества_t",new Guid("75bf2716-6659-4f06-8503-4641bd1cc092")},
                {"2010_14_Прочие_t",new Guid("a5a74c1b-7660-48be-9f38-f21aaddcba74")},
                {"2010_15_Транспортные вездеходы_t",new Guid("70f7bf38-bd46-468c-a4de-b7c7738119b0")},
                {"2010_16_Воздуходувки_t",new Guid("585f942d-6f4d-44bd-9c29-30e8d52bf352")},
                {"2010_17_Самолеты-танкеры_t",new Guid("a78d9a25-72cd-4cb2-8300-360c40560d49")},
                {"2010_18_Малогабар. полосопрокладыватели_t",new Guid("7f33d219-7fd2-46e6-ab42-7f80aa8a18a9")},
                {"2010_19_Зажигательные аппараты_t",new Guid("a3c7a57a-589f-4cc9-b8ea-db1b85c11474")},
                {"2010_20_Лесопожарные агрегаты_t",new Guid("ad8b0c71-a85d-47be-9688-90a7e20ae3eb")},
                {"2010_21_Искусственно вызванные осадки_t",new Guid("5f6f52ea-b76d-4a03-b434-1524a5f3e4ca")},
                {"2010_22_Пожар не тушился_t",new Guid("9cbb9621-01c3-4cdc-8b00-08ab98a5e3b7")},
                {"2010_23_Беспилотные летательные аппараты_t",new Guid("8c27c92c-906a-4737-a597-10666ed8e6ec")},
                {"2010_31_Заливка водой_t",new Guid("dec2803b-b451-47b1-91cb-694bee0475a4")},
                {"2010_32_Захлестывание_t",new Guid("a6002936-bd9f-44c7-8060-d37d370420ce")},
                {"2010_33_Забрасывание землей_t",new Guid("f81ab897-f3cc-4585-8df6-cf314e15cf9b")},
                {"2010_34_Прокладка минерализованных полос_t",new Guid("e3ae1f49-7460-466d-b9e4-ca0ff6eeff88")},
                {"2010_35_Отжиг_t",new Guid("bb9b7489-c227-4468-8369-ad61e2f70de0")},
                {"2010_36_Искусственно - вызванные осадки_t",new Guid("671a4813-56f5-4295-8f13-1f0fa1f784dc")},
                {"2010_37_Пожар не тушился_t",new Guid("e1a86ae7-b9e2-45e7-9f68-ca7ba6133f6c")},
                {"2010_38_ГСМ_t",new Guid("165d8a13-545b-4714-9ace-289896da0d29")},

                {"2011_1_Работники лесничеств_p",new Guid("5af9eda4-7772-4a8b-adb9-de0a4e2f49fc")},
                {"2011_2_Рабочие пожарно-химических станций, лесопожарных станций, мехотрядов_p",new Guid("c1396cdc-224a-48ae-aa3e-ccce2e06f23b")},
                {"2011_3_Парашютно-пожарные команды_p",new Guid("ccb3dd22-da4e-44ac-8335-ee1b7eb17857")},
                {"2011_4_Десантные пожарные команды_p",new Guid("e030e59e-b345-4911-bfb8-a683da92dabc")},
                {"2011_5_Местное население, в т.ч. добровольцы_p",new Guid("eea4acbe-a154-4bac-ab7a-97628b569574")},
                {"2011_6_Лесопользователи (арендаторы)_p",new Guid("8519cdee-e44c-48f7-9e15-ffa1b037f919")},
                {"2011_7_Прочие фондодержатели_p",new Guid("ca903f9d-c377-4a5d-841b-eadb3a0a879a")},
                {"2011_8_Осадки (если они оказали существенное влияние на ход тушения)_p",new Guid("b8ba7afd-83a2-4b91-98b6-6e08505ecbd9")},
                {"2011_9_Естественные преграды_p",new Guid("77d862c6-8e61-41dc-ac04-d9105dfb6724")},
                {"2011_10_Авиация (танкеры, вертолёты с ВСУ, искусственное вызывание осадков и т.д.)_p",new Guid("897f5b5c-93ee-49ad-b6fd-3caa5e220bdc")},
                {"2011_11_Работники МЧС_p",new Guid("abbe2a99-d84a-4081-beff-a84255e4dcde")},
                {"2011_12_Военнослужащие_p",new Guid("f0d8e5c7-e788-4ccb-a578-1b43471727cb")},
                {"2011_13_Привлечённые в соответствии с мобилизационными планами_p",new Guid("5f9b50f1-44e6-42f3-9762-15abc3b11210")},
                {"2011_14_Работники подрядной организации, выполняющей работы по тушению лесных пожаров на основании контракта_p",new Guid("37161a93-6b3f-4f5c-ac17-f633b47fd264")},

                {"2011_1_Пожарный поезд_t",new Guid("1684f58b-6f96-431f-ae43-48ed9cd625ed")},
                {"2011_2_Ручные орудия_t",new Guid("8824d757-92fa-4659-b01d-30088406915e")},
                {"2011_3_Огнетушители_t",new Guid("6c44af5b-6910-4341-82ba-5784063048f0")},
                {"2011_4_Мотопомпы_t",new Guid("196b6714-3b5b-4239-af86-76310e2495f5")},
                {"2011_5_Бензопилы_t",new Guid("2515e2a7-c095-4849-904d-15b7cbfdd93c")},
                {"2011_6_Мягкие емкости_t",new Guid("ec6f2a79-9be6-472c-bb9e-fbecc7c207b7")},
                {"2011_7_Водосливные устройства_t",new Guid("90e6abec-7d4a-496c-9b72-43920ceab7f1")},
                {"2011_8_Тракторные агрегаты_t",new Guid("02697e36-09ff-4596-9a86-bc02d5e0312c")},
                {"2011_9_Бульдозеры_t",new Guid("9404fce5-d52e-4acd-ad3f-0b7cae355318")},
                {"2011_10_Пожарные машины_t",new Guid("d276bc7a-ebee-4582-8153-d965b6535857")},
                {"2011_11_Инфракрасные приборы_t",new Guid("3571b131-7958-492a-8993-cd8d375570ea")},
                {"2011_12_Взрывчатые вещества_t",new Guid("95b0a4fc-425e-405e-bf70-6541253fc661")},
                {"2011_13_Химические вещества_t",new Guid("7ce5d11d-72b4-4843-9aaf-f625eb714200")},
                {"2011_14_Прочие_t",new Guid("03d6b42d-e9c2-4c87-91e2-0b6cf025ba78")},
                {"2011_15_Транспортные вездеходы_t",new Guid("edf7d627-0a2d-4d5b-868f-3d1b021026b1")},
                {"2011_16_Воздуходувки_t",new Guid("34b1b22e-61f6-44f9-9717-fa17cd4270de")},
                {"2011_17_Самолеты-танкеры_t",new Guid("a4405984-58ff-4ec5-8e8d-213a657d101c")},
                {"2011_18_Малогабар. полосопрокладыватели_t",new Guid("4b32e1c4-a072-4dfb-a7ee-d56cb4e9a0f0")},
                {"2011_19_Зажигательные аппараты_t",new Guid("7f8b513d-7e2d-431c-862b-6c3cd03bb049")},
                {"2011_20_Лесопожарные агрегаты_t",new Guid("ba448f3b-91de-4078-8af3-d10e0b4d6e2d")},
                {"2011_21_Искусственно вызванные осадки_t",new Guid("dfce0ebd-a8fe-4139-8cce-efd1493bf999")},
                {"2011_22_Пожар не тушился_t",new Guid("091b24ef-4653-49c4-8e64-f98d0c494e17")},
                {"2011_23_Беспилотные летательные аппараты_t",new Guid("889bae99-9e6b-43a9-a54a-0ee42a7451d2")},
                {"2011_31_Заливка водой_t",new Guid("c913887a-673b-4aa2-8ca0-c320480078f2")},
                {"2011_32_Захлестывание_t",new Guid("8de12771-42e3-4f3d-8d38-e3d799fd3f63")},
                {"2011_33_Забрасывание землей_t",new Guid("bd1bce54-9db2-4874-8762-987c557d1b3a")},
                {"2011_34_Прокладка минерализованных полос_t",new Guid("4d5be990-2b14-4eaf-9f09-0b01c71304e0")},
                {"2011_35_Отжиг_t",new Guid("75083f93-b044-4715-9817-72c2735d77e0")},
                {"2011_36_Искусственно - вызванные осадки_t",new Guid("1777cfcb-95a4-4f27-8490-0639affa8637")},
                {"2011_37_Пожар не тушился_t",new Guid("2e453410-dff0-4633-a6bd-5141e59ebe06")},
                {"2011_38_ГСМ_t",new Guid("f24d5877-42fc-4ae8-97d4-a20bd19fbcda")},

                {"2012_1_Работники лесничеств_p",new Guid("8ff866ac-d2c1-4a2a-96da-f4ff0b0a71c3")},
                {"2012_2_Рабочие пожарно-химических станций, лесопожарных станций, мехотрядов_p",new Guid("03d26e9f-64be-4638-b4f7-7b1db9020375")},
                {"2012_3_Парашютно-пожарные команды_p",new Guid("bea57e4c-7746-4b09-836d-d668d8c0753a")},
                {"2012_4_Десантные пожарные команды_p",new Guid("4d393ccd-717e-40ee-b59c-f9a14b90f066")},
                {"2012_5_Местное население, в т.ч. добровольцы_p",new Guid("ad11b225-87fe-440f-b231-c9f55c5105a8")},
                {"2012_6_Лесопользователи (арендаторы)_p",new Guid("7fc49696-5603-467d-93ee-5a9c491814b9")},
                {"2012_7_Прочие фондодержатели_p",new Guid("bd328832-4e60-43df-88f8-a61acc45f523")},
                {"2012_8_Осадки (если они оказали существенное влияние на ход тушения)_p",new Guid("921239c4-7e90-4c18-a631-b75ac9129652")},
                {"2012_9_Естественные преграды_p",new Guid("3125d17a-c9df-43f3-92f3-dda02625845c")},
                {"2012_10_Авиация (танкеры, вертолёты с ВСУ, искусственное вызывание осадков и т.д.)_p",new Guid("abf19558-6c58-48d9-9332-8d31a149fff0")},
                {"2012_11_Работники МЧС_p",new Guid("920aced2-9e7d-4ab9-bcfd-880305a64672")},
                {"2012_12_Военнослужащие_p",new Guid("93b6f21d-1f46-4b3d-b7f3-016f115e44c7")},
                {"2012_13_Привлечённые в соответствии с мобилизационными планами_p",new Guid("b4926811-4c55-4b6f-b7dd-40527e52df0e")},
                {"2012_14_Работники подрядной организации, выполняющей работы по тушению лесных пожаров на основании контракта_p",new Guid("5dc0b4a9-0b64-4d8e-8b79-3d63e8da06c0")},

                {"2012_1_Пожарный поезд_t",new Guid("91b8e7d1-a3f3-42ab-ae6d-ebe6061512ea")},
                {"2012_2_Ручные орудия_t",new Guid("8848cc74-91f9-4f73-8a85-7614abf6dbb3")},
                {"2012_3_Огнетушители_t",new Guid("267954ef-aaaf-4c72-93d0-2672762b5bf1")},
                {"2012_4_Мотопомпы_t",new Guid("f5af4d46-3260-4771-99e8-9b55228b302a")},
                {"2012_5_Бензопилы_t",new Guid("a96dc866-6bac-4baa-9ba2-286648a121af")},
                {"2012_6_Мягкие емкости_t",new Guid("6c1c4b32-ac7b-48d8-bfef-97b0b18f5344")},
                {"2012_7_Водосливные устройства_t",new Guid("a1def429-7352-498f-b91b-ce893477d593")},
                {"2012_8_Тракторные агрегаты_t",new Guid("5706cc5f-e0c7-4880-9b12-edcc47c7da01")},
                {"2012_9_Бульдозеры_t",new Guid("807ea201-004b-42cb-b67e-2e927b5b1920")},
                {"2012_10_Пожарные машины_t",new Guid("deae9e38-708b-4b7f-8334-284e77aee746")},
                {"2012_11_Инфракрасные приборы_t",new Guid("cf358a5b-08dd-42af-a9bb-870829bce931")},
                {"2012_12_Взрывчатые вещества_t",new Guid("6d93096b-dacd-4448-a017-a74a3eeeea6f")},
                {"2012_13_Химические вещества_t",new Guid("17ac3e5c-df2d-4e55-9a6c-c84703bdd147")},
                {"2012_14_Прочие_t",new Guid("3e1f00db-640e-4f58-a5a9-8cdb8ccf01d3")},
                {"2012_15_Транспортные вездеходы_t",new Guid("947f2a43-b8cd-4bf5-9e97-776574250677")},
                {"2012_16_Воздуходувки_t",new Guid("c6942340-15e8-4941-87de-e0190334ae74")},
                {"2012_17_Самолеты-танкеры_t",new Guid("ef8f4dcc-0aa0-4a16-8365-44daa8778217")},
                {"2012_18_Малогабар. полосопрокладыватели_t",new Guid("9b4655ea-176e-4170-a9a5-d7b72a5e1577")},
                {"2012_19_Зажигательные аппараты_t",new Guid("b3f75526-47de-4164-9326-5a06a7d8c487")},
                {"2012_20_Лесопожарные агрегаты_t",new Guid("b88148a3-8a31-4512-9709-f1ed11c60462")},
                {"2012_21_Искусственно вызванные осадки_t",new Guid("eaacb5f2-011a-4138-9bcd-56cf1ed8c097")},
                {"2012_22_Пожар не тушился_t",new Guid("aabaa74c-f019-4f4f-a24a-bd8bd5d76aea")},
                {"2012_23_Беспилотные летательные аппараты_t",new Guid("659ca556-bd3b-4630-8e23-cbae2b4ecd3a")},
                {"2012_31_Заливка водой_t",new Guid("316f911f-a11e-45f4-8970-9ebf2e4ac9f5")},
                {"2012_32_Захлестывание_t",new Guid("7fd3fd24-ba6c-4d46-a018-df44e574edf4")},
                {"2012_33_Забрасывание землей_t",new Guid("fbe2c5b7-36bf-4e3e-b163-5ec033db77f8")},
                {"2012_34_Прокладка минерализованных полос_t",new Guid("e346c480-4200-4218-bbf6-eddb7c64749f")},
                {"2012_35_Отжиг_t",new Guid("f598dbad-9d13-43d7-ada4-5bce60d1b2e5")},
                {"2012_36_Искусственно - вызванные осадки_t",new Guid("e7c6d978-7800-47bb-9acb-56d1ceb0cd1c")},
                {"2012_37_Пожар не тушился_t",new Guid("312f7207-256b-4c50-9b96-f6075d49ee5a")},
                {"2012_38_ГСМ_t",new Guid("43a056cc-8209-4749-baea-f70a1f2681a7")}
                };
            // Buffers only the three columns the key and the WHERE clause need. Each row becomes
            // an anonymous object whose properties are read later through dynamic.
            var peopleTypes = new List<dynamic>();
            // All rows are read, including those with a non-null TerId. Such rows still build a
            // key, but the update further down matches only rows whose TerId is NULL.
            using (var reader = Database.ExecuteReader("select * from Yasen.PeopleType"))
            {
                // The reader is fully drained and disposed by the using block before any update
                // runs. This way no later statement executes while this reader is still open on
                // the connection.
                while (reader.Read())
                    peopleTypes.Add(new { Name = reader["Name"], TipCode = reader["TipCode"], Year = reader["Year"] });
            }

            // Recreates the PeopleWork → PeopleType foreign key with ON UPDATE CASCADE and ON
            // DELETE NO ACTION. When a PeopleTypeId is rewritten below, the PeopleWork rows that
            // point at it follow automatically. Deleting a referenced type is still blocked.
            Database.ExecuteNonQuery(@"
ALTER TABLE Yasen.PeopleWork
	DROP CONSTRAINT FK_PeopleWork_PeopleType
GO
ALTER TABLE Yasen.PeopleWork ADD CONSTRAINT
	FK_PeopleWork_PeopleType FOREIGN KEY
	(
	PeopleTypeId
	) REFERENCES Yasen.PeopleType
	(
	PeopleTypeId
	) ON UPDATE  CASCADE 
	 ON DELETE  NO ACTION 
Go
");
            // Applies the same cascade rebuild to FK_PeopleWork_PeopleType_temp on
            // Yasen._temp_PeopleWork. Each ALTER is guarded by a sys.objects lookup on the table
            // name, so both steps do nothing in databases where that table does not exist.
            Database.ExecuteNonQuery(@"
if exists(select * from sys.objects where name='_temp_PeopleWork')
	ALTER TABLE Yasen._temp_PeopleWork
		DROP CONSTRAINT FK_PeopleWork_PeopleType_temp
GO


if exists(select * from sys.objects where name='_temp_PeopleWork')
	ALTER TABLE Yasen._temp_PeopleWork ADD CONSTRAINT
		FK_PeopleWork_PeopleType_temp FOREIGN KEY
		(
		PeopleTypeId
		) REFERENCES Yasen.PeopleType
		(
		PeopleTypeId
		) ON UPDATE  CASCADE 
		 ON DELETE  NO ACTION 
");
            // Recreates FK_TechnicWork_PeopleType, the TechnicWork column that also references
            // PeopleType, with ON UPDATE CASCADE so those rows follow the PeopleType id changes
            // too. The second half drops and re-adds FK_PeopleWork_PeopleType_temp with the same
            // definition and the same existence guard as the previous statement, so that
            // constraint ends up in the same state.
            Database.ExecuteNonQuery(@"
ALTER TABLE Yasen.TechnicWork
	DROP CONSTRAINT FK_TechnicWork_PeopleType
Go
ALTER TABLE Yasen.TechnicWork ADD CONSTRAINT
	FK_TechnicWork_PeopleType FOREIGN KEY
	(
	PeopleTypeId
	) REFERENCES Yasen.PeopleType
	(
	PeopleTypeId
	) ON UPDATE  CASCADE 
		ON DELETE  NO ACTION 
	
GO

if exists(select * from sys.objects where name='_temp_PeopleWork')
	ALTER TABLE Yasen._temp_PeopleWork
		DROP CONSTRAINT FK_PeopleWork_PeopleType_temp
GO
if exists(select * from sys.objects where name='_temp_PeopleWork')
	ALTER TABLE Yasen._temp_PeopleWork ADD CONSTRAINT
		FK_PeopleWork_PeopleType_temp FOREIGN KEY
		(
		PeopleTypeId
		) REFERENCES Yasen.PeopleType
		(
		PeopleTypeId
		) ON UPDATE  CASCADE 
		 ON DELETE  NO ACTION 
");
            // Runs one UPDATE per buffered PeopleType row that has an entry in the table. It
            // relies on the cascade constraints above already being in place.
            peopleTypes.ForEach(x =>
            {
                // Builds the lookup key from the row's values. String.Format calls ToString on
                // each dynamic value, so a numeric Year or TipCode formats as plain digits. For
                // example, Year 2007, TipCode 1 and Name "Работники лесничеств" give
                // "2007_1_Работники лесничеств_p", which matches the first entry of the table.
                var key = String.Format("{0}_{1}_{2}_p", x.Year, x.TipCode, x.Name);

                // Rows whose year, code or name differs in any character, including spacing or
                // letter case, have no key and keep their current id.
                if (guids.ContainsKey(key))
                {
                    // Sets the new id on the row matching the same year, code and name with TerId
                    // NULL. Only the name has its single quotes doubled, so a name containing an
                    // apostrophe stays inside its SQL string literal. The dictionary lookup above
                    // uses the unescaped name. If several buffered rows produce the same key, for
                    // example rows differing only in TerId, this same UPDATE runs once for each of
                    // them and writes the same value each time.
                    Database.ExecuteNonQuery(String.Format("update Yasen.PeopleType set PeopleTypeId='{0}' where Year='{1}' and TipCode='{2}' and Name='{3}'  and TerId IS NULL", guids[key], x.Year, x.TipCode, x.Name.ToString().Replace("'", "''"))); 
                }


            });
            // Same buffering step for the technic types, with SrCode as the code column in place
            // of TipCode.
            var technicTypes = new List<dynamic>();
            // As with PeopleType, every row is read regardless of TerId, and filtering happens in
            // the UPDATE.
            using (var reader = Database.ExecuteReader("select * from Yasen.TechnicType"))
            {
                // The reader is drained and disposed here as well, before the constraint changes
                // and updates that follow.
                while (reader.Read())
                    technicTypes.Add(new { Name = reader["Name"], SrCode = reader["SrCode"], Year = reader["Year"] });
            }
            // Recreates FK_TechnicWork_TechnicType with ON UPDATE CASCADE, then does the same for
            // FK_TechnicWork_TechnicType_temp on _temp_TechnicWork, guarded by an existence check
            // on that table. After this, rewriting a TechnicTypeId carries over to both child
            // tables.
            Database.ExecuteNonQuery(@"
ALTER TABLE Yasen.TechnicWork
	DROP CONSTRAINT FK_TechnicWork_TechnicType
GO
ALTER TABLE Yasen.TechnicWork ADD CONSTRAINT
	FK_TechnicWork_TechnicType FOREIGN KEY
	(
	TechnicTypeId
	) REFERENCES Yasen.TechnicType
	(
	TechnicTypeId
	) ON UPDATE  CASCADE 
	 ON DELETE  NO ACTION 

GO
if exists(select * from sys.objects where name='_temp_TechnicWork')
	ALTER TABLE Yasen._temp_TechnicWork
		DROP CONSTRAINT FK_TechnicWork_TechnicType_temp
GO
if exists(select * from sys.objects where name='_temp_TechnicWork')
	ALTER TABLE Yasen._temp_TechnicWork ADD CONSTRAINT
		FK_TechnicWork_TechnicType_temp FOREIGN KEY
		(
		TechnicTypeId
		) REFERENCES Yasen.TechnicType
		(
		TechnicTypeId
		) ON UPDATE  CASCADE 
		 ON DELETE  NO ACTION 

");
            // Runs one UPDATE per buffered TechnicType row with a matching entry; rows without one
            // keep their id.
            technicTypes.ForEach(x =>
            {
                // Key example: Year 2010, SrCode 38 and Name "ГСМ" give "2010_38_ГСМ_t". The _t
                // suffix keeps technic keys apart from people keys that share a year, code and
                // name.
                var key = String.Format("{0}_{1}_{2}_t", x.Year, x.SrCode, x.Name);

                // Codes 24 through 30 have no entries for any year, so technic rows with those
                // codes are never updated.
                if (guids.ContainsKey(key))
                {
                    // Same pattern as the PeopleType update: the row is chosen by year, code,
                    // quote-escaped name and a NULL TerId. The cascading constraints rebuilt above
                    // carry the new TechnicTypeId into the TechnicWork rows that reference it.
                    Database.ExecuteNonQuery(String.Format("update Yasen.TechnicType set TechnicTypeId='{0}' where Year='{1}' and SrCode='{2}' and Name='{3}' and TerId IS NULL", guids[key], x.Year, x.SrCode, x.Name.ToString().Replace("'", "''")));
                }
            });

        }

        /// <summary>
        /// Executes no statements. After a rollback, the ids written by Apply and the cascade
        /// constraints it rebuilt stay as they are.
        /// </summary>
        public void Revert()
        {

        }
    }
}
