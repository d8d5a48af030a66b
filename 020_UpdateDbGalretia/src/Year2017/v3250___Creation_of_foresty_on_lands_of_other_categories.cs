/*
 * Adds 2017 forestry records for territory code 65 (Свердловская область) to the Leshoz table,
 * covering forest-fund land and other ownership types, as migration 3250. Apply first widens
 * name_lesh and gives LeshozId a newid() default if it has none. It then opens a transaction,
 * rebuilds the unique index so it also keys on TerId and Prinad, and runs one guarded INSERT batch
 * per row of allData. A batch inserts nothing when a matching 2017 record already exists, or when
 * the territory has no Ter row for 2017, so a rerun adds only the rows that are missing. A failure
 * in the insert loop rolls the transaction back and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2017
{
    /// <summary>
    /// The attribute gives the class migration number 3250; the class implements IMigration through
    /// Apply, Revert, Name and Database.
    /// </summary>
    [Migration(3250)]
    public class v3250___Creation_of_foresty_on_lands_of_other_categories : IMigration
    {
        public void Apply()
        {
            // ИД лесозаготовительное предприятие
            Guid LeshozId = new Guid();
            // КодТерритории
            string terCod = "65";
            // Наименование территории
            string terName = "Свердловская область";
            // Принадлежность
            string prinadCode = "1";
            // Наименование принадлежности
            string prinadName = "Земли лесного фонда";
            // Наименование лесничества (организации)
            string lesvoName = "Алапаевское";
            // Код для авторегистрации
            string KodForReg = "05101";

            // The tuple's element names match the locals above, so the loop reads fields as
            // item.terCod, item.KodForReg and so on. The single row built from those locals only
            // seeds the list and is removed by the Clear that follows.
            List<(Guid LeshozId, string terCod, string terName, string prinadCode, string prinadName, string lesvoName, string KodForReg)> allData =
            new List<(Guid LeshozId, string terCod, string terName, string prinadCode, string prinadName, string lesvoName, string KodForReg)>
            {
                (LeshozId, terCod, terName, prinadCode, prinadName, lesvoName, KodForReg)
            }.ToList();

            // Empties the list so that only the rows added below are inserted; none of the local
            // values declared above reach the database.
            allData.Clear();

            // Each row holds the LeshozId, territory code, territory name, ownership code,
            // ownership name, the name written to name_lesh, and the registration code. The
            // ownership codes used are 1, 2, 4, 7 and 14.
            allData.Add((Guid.Parse("28399a61-d76a-4754-8a50-c77f5f2573c8"), "65", "Свердловская область", "1", "Земли лесного фонда", "Алапаевское", "05101"));
            // Алапаевское above (ownership 1) and Алапаевское МО here (ownership 7) share
            // registration code 05101. With cod_lesvo '00' and year 2017 in both, they differ only
            // by Prinad, so they can coexist only under the rebuilt index.
            allData.Add((Guid.Parse("657c354b-918d-4ab7-8ef8-c3254c06665c"), "65", "Свердловская область", "7", "Иные категории земель", "Алапаевское МО", "05101"));
            allData.Add((Guid.Parse("a731936a-1e33-4559-80b1-77dd8e035428"), "65", "Свердловская область", "7", "Иные категории земель", "Арамильский ГО", "05102"));
            allData.Add((Guid.Parse("79bafb7e-816c-4933-bfd5-7da5a3c86fed"), "65", "Свердловская область", "7", "Иные категории земель", "Артинский ГО", "05104"));
            allData.Add((Guid.Parse("0cc698fb-02d0-43d9-b0ec-dc2f0df8d749"), "65", "Свердловская область", "7", "Иные категории земель", "Артёмовский ГО", "05103"));
            allData.Add((Guid.Parse("379044cc-57a6-49e3-ad45-36e467e4a040"), "65", "Свердловская область", "7", "Иные категории земель", "Асбестовский ГО", "05105"));
            allData.Add((Guid.Parse("2ac60df6-a303-4168-bc0e-836bd5933079"), "65", "Свердловская область", "7", "Иные категории земель", "Атиг ГП", "05106"));
            allData.Add((Guid.Parse("ea443841-5de1-48fe-ac8a-bc298fb5bfaa"), "65", "Свердловская область", "7", "Иные категории земель", "Ачитский ГО", "05107"));
            allData.Add((Guid.Parse("92d8d2c0-8da2-4435-9b4a-6b34f3a0a0ea"), "65", "Свердловская область", "7", "Иные категории земель", "Баженовское СП", "05108"));
            allData.Add((Guid.Parse("905b58c1-25f2-434b-b0ae-618b117086e9"), "65", "Свердловская область", "7", "Иные категории земель", "Байкаловский МР", "05109"));
            // Registration code 05102 is reused across ownership types: Байкаловское under 1,
            // Арамильский ГО under 7, ГПБЗ Висимский under 4, Камышловское МО under 2 and МБУ
            // "Екатеринбурское лесничество" under 14. Each of these is a separate record, told
            // apart by Prinad.
            allData.Add((Guid.Parse("305599ef-8514-4383-963a-fb1b6f5135fc"), "65", "Свердловская область", "1", "Земли лесного фонда", "Байкаловское", "05102"));
            allData.Add((Guid.Parse("9887ea24-da7e-428e-ae14-a75eba6beec6"), "65", "Свердловская область", "7", "Иные категории земель", "Байкаловское СП", "05110"));
            allData.Add((Guid.Parse("c466991e-9b0e-4d5c-9127-60a491b07cb7"), "65", "Свердловская область", "7", "Иные категории земель", "Белоярский ГО", "05111"));
            allData.Add((Guid.Parse("84927581-e158-4324-a2db-9dd84715876e"), "65", "Свердловская область", "7", "Иные категории земель", "Березовский ГО", "05112"));
            allData.Add((Guid.Parse("66116b7f-ed95-4a1c-a56d-14652848c5e6"), "65", "Свердловская область", "1", "Земли лесного фонда", "Березовское", "05103"));
            allData.Add((Guid.Parse("150cec79-81f9-4a31-b3f9-1bfe89e17c6d"), "65", "Свердловская область", "1", "Земли лесного фонда", "Билимбаевское", "05104"));
            allData.Add((Guid.Parse("6e9d6dac-6c20-4e62-b25b-00ae04f3b189"), "65", "Свердловская область", "7", "Иные категории земель", "Бисертский ГО", "05113"));
            allData.Add((Guid.Parse("f90adaf9-da1f-408e-b2d7-40a320d129a7"), "65", "Свердловская область", "1", "Земли лесного фонда", "Верх-Исетское", "05105"));
            // Верх-Исетское appears here under ownership 14 with 05108, and above under ownership
            // 1 with 05105. The name is not part of the existence check or the unique index, so
            // both rows are inserted.
            allData.Add((Guid.Parse("7cb54a83-9b90-4f71-9ab6-182b52e8bc55"), "65", "Свердловская область", "14", "Земли населенных пунктов", "Верх-Исетское", "05108"));
            allData.Add((Guid.Parse("ca03d6bc-7ca6-48c1-8dfa-3a8b759e2858"), "65", "Свердловская область", "7", "Иные категории земель", "Верхе-Салдинский ГО", "05117"));
            allData.Add((Guid.Parse("825ca7d1-306f-4288-8378-d0b3096e03ac"), "65", "Свердловская область", "7", "Иные категории земель", "Верхняя Пышма ГО", "05120"));
            allData.Add((Guid.Parse("4bb05b5b-6b0e-4ae9-83f9-387fb062df15"), "65", "Свердловская область", "1", "Земли лесного фонда", "Верхотурское", "05106"));
            allData.Add((Guid.Parse("caf44ec6-5692-488f-93d7-9a52427ff048"), "65", "Свердловская область", "7", "Иные категории земель", "ГО Богданович", "05114"));
            allData.Add((Guid.Parse("74fe48fc-88c3-42e9-bcf4-ec8377bbd736"), "65", "Свердловская область", "7", "Иные категории земель", "ГО Город Лесной", "05130"));
            allData.Add((Guid.Parse("bdd01517-e90c-41f3-98f5-91acb84149bb"), "65", "Свердловская область", "4", "Земли особо охраняемых природных территорий", "ГПБЗ Висимский", "05102"));
            // The escaped double quote is part of the stored name. Escape doubles only single
            // quotes, so double quotes pass into the SQL literal unchanged.
            allData.Add((Guid.Parse("e347ca34-4621-40e7-a76a-308982e79568"), "65", "Свердловская область", "4", "Земли особо охраняемых природных территорий", "ГПЗ \" Денежкин камень\"", "05103"));
            allData.Add((Guid.Parse("ffaecae0-5226-45ca-bd55-5c92ec1c0746"), "65", "Свердловская область", "7", "Иные категории земель", "Гаринский ГО", "05128"));
            allData.Add((Guid.Parse("458c073e-0324-421f-8127-f6ddf40b2a17"), "65", "Свердловская область", "1", "Земли лесного фонда", "Гаринское", "05107"));
            allData.Add((Guid.Parse("979a383a-558c-4385-a427-f79d54c13a84"), "65", "Свердловская область", "7", "Иные категории земель", "Горноуральский ГО", "05129"));
            allData.Add((Guid.Parse("c9fdab24-75ab-4bea-8d43-4977490dd3d5"), "65", "Свердловская область", "1", "Земли лесного фонда", "Егоршинское", "05108"));
            allData.Add((Guid.Parse("81444cec-1610-4100-a2f4-db7967d1691c"), "65", "Свердловская область", "7", "Иные категории земель", "Заречный ГО", "05134"));
            allData.Add((Guid.Parse("8bd78d1e-f822-40dd-9c8a-ae1ff4214c8b"), "65", "Свердловская область", "7", "Иные категории земель", "Ивдельский ГО", "05136"));
            allData.Add((Guid.Parse("43b3c826-908a-4e30-83b4-291c0cfa1f36"), "65", "Свердловская область", "1", "Земли лесного фонда", "Ивдельское", "05109"));
            allData.Add((Guid.Parse("219cc186-3a0c-4aa1-b2bc-cee982b9f8b0"), "65", "Свердловская область", "1", "Земли лесного фонда", "Ирбитское", "05110"));
            allData.Add((Guid.Parse("82d24cc1-8b1a-4296-a2b9-037897647f6d"), "65", "Свердловская область", "7", "Иные категории земель", "Ирбитское ПО", "05138"));
            // This is one of the longest names in the list, well over 100 characters. It fits only
            // because name_lesh is widened to 255 first.
            allData.Add((Guid.Parse("06511385-4d7e-4b06-82ab-e5495ed9d639"), "65", "Свердловская область", "14", "Земли населенных пунктов", "Каменск-Уральское МКУ \"Управление городского хозяйства\" с обязанностями по охране городских лесов от пожаров", "05107"));
            allData.Add((Guid.Parse("50bce640-04fd-4fec-baf7-200614386b7f"), "65", "Свердловская область", "7", "Иные категории земель", "Каменский ГО", "05140"));
            allData.Add((Guid.Parse("c3edd7f1-5b35-45e8-ac31-e41eb76233fc"), "65", "Свердловская область", "7", "Иные категории земель", "Камышловский МР", "05143"));
            allData.Add((Guid.Parse("0a289fad-884c-42da-86c6-617044a99b1c"), "65", "Свердловская область", "1", "Земли лесного фонда", "Камышловское", "05111"));
            allData.Add((Guid.Parse("e81c64a7-aa44-40d6-8030-fa93fb00f476"), "65", "Свердловская область", "2", "Земли обороны и безопасности", "Камышловское МО", "05102"));
            allData.Add((Guid.Parse("2bc396b3-a0f2-489e-9b6d-796ee95f7b9d"), "65", "Свердловская область", "2", "Земли обороны и безопасности", "Карелинское МО", "05103"));
            allData.Add((Guid.Parse("5d039359-0b5d-4502-b7bc-5839b2ae9bb5"), "65", "Свердловская область", "1", "Земли лесного фонда", "Карпинское", "05112"));
            allData.Add((Guid.Parse("d508387c-2333-412a-b5c3-8e66a0e85ab2"), "65", "Свердловская область", "7", "Иные категории земель", "Качканарский  ГО", "05145"));
            allData.Add((Guid.Parse("016ef3c0-6907-4c17-8690-913a91e612fa"), "65", "Свердловская область", "7", "Иные категории земель", "Красноуральск ГО", "05150"));
            allData.Add((Guid.Parse("06448442-b0e2-47b9-95da-0ea54580ffbc"), "65", "Свердловская область", "1", "Земли лесного фонда", "Красноуфимское", "05113"));
            allData.Add((Guid.Parse("2f52ecac-12d9-40f0-8914-e6f932ba9593"), "65", "Свердловская область", "7", "Иные категории земель", "Кушвинский ГО", "05154"));
            allData.Add((Guid.Parse("2f0fe431-081e-44db-b253-6fd0e9d0ab08"), "65", "Свердловская область", "1", "Земли лесного фонда", "Кушвинское", "05114"));
            allData.Add((Guid.Parse("84455c16-b442-4e7f-bf77-53fe4720611f"), "65", "Свердловская область", "14", "Земли населенных пунктов", "МБУ \"Екатеринбурское лесничество\"", "05102"));
            allData.Add((Guid.Parse("aa576a9f-6525-430d-8f21-388a82077324"), "65", "Свердловская область", "14", "Земли населенных пунктов", "МБУ \"Ревдинское городское лесничество\"", "05104"));
            allData.Add((Guid.Parse("d29f8e77-7749-47df-93f9-92b020bb5afa"), "65", "Свердловская область", "14", "Земли населенных пунктов", "МКУ \"Краснотуринское городское лесничество\"", "05100"));
            allData.Add((Guid.Parse("2f8ada7e-d032-4aee-8106-ab144a3d57c2"), "65", "Свердловская область", "14", "Земли населенных пунктов", "МКУ \"лесничество городского округа \"город Лесной\"", "05103"));
            allData.Add((Guid.Parse("76c45d24-b07e-4da9-9a00-e4674c33de4f"), "65", "Свердловская область", "7", "Иные категории земель", "МО г. Екатеринбург", "05126"));
            allData.Add((Guid.Parse("867ddee0-1bd5-4f6f-932c-d0de82c4567d"), "65", "Свердловская область", "4", "Земли особо охраняемых природных территорий", "НП  \"Припышминские боры\"", "05101"));
            allData.Add((Guid.Parse("8af48c30-8618-4b11-bb6a-d301681ce900"), "65", "Свердловская область", "1", "Земли лесного фонда", "Невьянское", "05115"));
            allData.Add((Guid.Parse("349c6c09-3269-4732-bdec-3d9c116702bd"), "65", "Свердловская область", "1", "Земли лесного фонда", "Нижне-Сергинское", "05116"));
            allData.Add((Guid.Parse("ca54c98a-f842-46fb-9cdb-3baccf38eaec"), "65", "Свердловская область", "1", "Земли лесного фонда", "Нижне-Тагильское", "05117"));
            allData.Add((Guid.Parse("4a5a08e8-caca-40af-8f16-baacb04deb1b"), "65", "Свердловская область", "7", "Иные категории земель", "Нижнесергинский МР", "05159"));
            allData.Add((Guid.Parse("9c76ec67-9251-4249-b4de-9674c42864b6"), "65", "Свердловская область", "2", "Земли обороны и безопасности", "Нижнетагильское МО", "05104"));
            allData.Add((Guid.Parse("909708c2-9039-4b2c-b348-7180bd14f055"), "65", "Свердловская область", "7", "Иные категории земель", "Нижнетуринский ГО", "05161"));
            allData.Add((Guid.Parse("64d7afa2-42b7-4046-9532-0f7cd599c136"), "65", "Свердловская область", "7", "Иные категории земель", "Нижняя Салда ГО", "05163"));
            allData.Add((Guid.Parse("23bf72dd-d051-4751-b185-5b93b53838eb"), "65", "Свердловская область", "7", "Иные категории земель", "Нквьянский ГО", "05158"));
            allData.Add((Guid.Parse("fdd4a3ef-faf7-407b-a397-c025b54037eb"), "65", "Свердловская область", "1", "Земли лесного фонда", "Ново-Лялинское", "05118"));
            allData.Add((Guid.Parse("84aa0c89-24a2-45a1-8ce5-a95a269992f8"), "65", "Свердловская область", "7", "Иные категории земель", "Новолялинский ГО", "05165"));
            allData.Add((Guid.Parse("7211dbb2-68ec-499b-b55f-ff4a49446853"), "65", "Свердловская область", "7", "Иные категории земель", "Новоуральский ГО", "05166"));
            allData.Add((Guid.Parse("f7a65ee2-6016-4ae0-a6f0-be5998b1721a"), "65", "Свердловская область", "7", "Иные категории земель", "Первоуральск ГО", "05169"));
            allData.Add((Guid.Parse("643c6693-2ef2-4c5e-81a1-c641e4bb4bf2"), "65", "Свердловская область", "14", "Земли населенных пунктов", "Первоуральское МБУ \"городское лесничество\"", "05101"));
            allData.Add((Guid.Parse("d292bcbc-a7db-4256-860a-dcee21a719ec"), "65", "Свердловская область", "7", "Иные категории земель", "Полевской ГО", "05170"));
            allData.Add((Guid.Parse("09eb4b2f-87d4-4e74-9003-7796026baa21"), "65", "Свердловская область", "7", "Иные категории земель", "Пышминский ГО", "05172"));
            allData.Add((Guid.Parse("8f56222e-4d05-4bdc-b917-7ebe5451725d"), "65", "Свердловская область", "7", "Иные категории земель", "Ревда ГО", "05173"));
            allData.Add((Guid.Parse("12e2da40-654b-4876-9e21-1b329120f613"), "65", "Свердловская область", "1", "Земли лесного фонда", "Режевское", "05119"));
            allData.Add((Guid.Parse("0f214652-c89f-422b-898e-10b96347f183"), "65", "Свердловская область", "14", "Земли населенных пунктов", "Режевское МКУ \"Управление городского хозяйства\" с обязанностями по охране городских лесов от пожаров", "05106"));
            allData.Add((Guid.Parse("cbca8e94-9845-475f-9ef8-9feecdccef79"), "65", "Свердловская область", "7", "Иные категории земель", "Режевской ГО", "05174"));
            allData.Add((Guid.Parse("d2592a4a-edf1-4adf-83ba-7097ab3fb3f3"), "65", "Свердловская область", "1", "Земли лесного фонда", "Свердловское", "05120"));
            allData.Add((Guid.Parse("22bffe0a-265b-43b1-be68-04e644b2f73a"), "65", "Свердловская область", "2", "Земли обороны и безопасности", "Свердловское лесничество Минобороны", "05101"));
            allData.Add((Guid.Parse("16d0f3c8-005a-4ee7-8504-cd6f1585cb5c"), "65", "Свердловская область", "7", "Иные категории земель", "Североуральский ГО", "05176"));
            allData.Add((Guid.Parse("c1487c71-ce2c-4c80-97a2-8ae1a6eba482"), "65", "Свердловская область", "7", "Иные категории земель", "Серовский ГО", "05177"));
            allData.Add((Guid.Parse("16c252cf-dc9a-4ac9-a8e4-5ea25a15d4fc"), "65", "Свердловская область", "1", "Земли лесного фонда", "Серовское", "05121"));
            allData.Add((Guid.Parse("cdfcc25d-7ffd-4d3c-9c87-99975970067f"), "65", "Свердловская область", "1", "Земли лесного фонда", "Синячихинское", "05122"));
            allData.Add((Guid.Parse("17470d5b-ced1-4838-9bdf-4d436bfa6653"), "65", "Свердловская область", "7", "Иные категории земель", "Слободо-Туринский МР", "05179"));
            allData.Add((Guid.Parse("055c8d5d-2bb8-47e8-ae2a-119b1ba284d0"), "65", "Свердловская область", "7", "Иные категории земель", "Сосьвинский ГО", "05181"));
            allData.Add((Guid.Parse("e9911d68-63bf-48bc-b835-d87a27721e5e"), "65", "Свердловская область", "1", "Земли лесного фонда", "Сотринское", "05123"));
            allData.Add((Guid.Parse("0e1bf07a-c593-4468-aee6-8ae4aeaeb0dc"), "65", "Свердловская область", "7", "Иные категории земель", "Сухой Лог ГО", "05184"));
            allData.Add((Guid.Parse("28ada4c6-d679-43a1-b9b7-2028cc4029bb"), "65", "Свердловская область", "1", "Земли лесного фонда", "Сухоложское", "05124"));
            allData.Add((Guid.Parse("d2e85ab3-f911-42a8-b397-52820144e6ba"), "65", "Свердловская область", "7", "Иные категории земель", "Сысертский ГО", "05185"));
            allData.Add((Guid.Parse("9399f8ec-3b3c-499a-8e5e-ec8944f5a809"), "65", "Свердловская область", "1", "Земли лесного фонда", "Сысертское", "05125"));
            allData.Add((Guid.Parse("53d98771-699e-493d-b5ca-e99cd1d17198"), "65", "Свердловская область", "1", "Земли лесного фонда", "Таборинское", "05126"));
            allData.Add((Guid.Parse("f1cfaa5d-8fb8-4e8d-9887-9be21e7d696c"), "65", "Свердловская область", "7", "Иные категории земель", "Тавдинский ГО", "05188"));
            allData.Add((Guid.Parse("36f7f2ac-f638-48aa-b65c-df5760ab6d8e"), "65", "Свердловская область", "1", "Земли лесного фонда", "Тавдинское", "05127"));
            allData.Add((Guid.Parse("246c9cbd-1af3-469d-aa2e-a0a8462774b3"), "65", "Свердловская область", "7", "Иные категории земель", "Талицкий ГО", "05189"));
            allData.Add((Guid.Parse("cac99e08-1d1a-42ee-8c1c-5160b9b0bd26"), "65", "Свердловская область", "1", "Земли лесного фонда", "Талицкое", "05128"));
            allData.Add((Guid.Parse("7a268e72-4629-4d1e-95d0-4b8d22572632"), "65", "Свердловская область", "7", "Иные категории земель", "Тугулымский ГО", "05190"));
            allData.Add((Guid.Parse("0fcae235-cd16-4ec8-9c4c-e463a97f1a88"), "65", "Свердловская область", "1", "Земли лесного фонда", "Тугулымское", "05129"));
            allData.Add((Guid.Parse("2ed590fb-0ff5-4020-b4a5-073e78aeacad"), "65", "Свердловская область", "1", "Земли лесного фонда", "Туринское", "05130"));
            allData.Add((Guid.Parse("0c9773ac-6fb8-44f4-9c9b-5368dedd3a1e"), "65", "Свердловская область", "7", "Иные категории земель", "Шалинский ГО", "05194"));
            allData.Add((Guid.Parse("fd4687e7-8595-4893-99f6-90411bdb464e"), "65", "Свердловская область", "1", "Земли лесного фонда", "Шалинское", "05131"));

            // Необходимо доработать поле [name_lesh] в таблице dbo.Leshoz до 255
            string tsql = "ALTER TABLE dbo.Leshoz ALTER COLUMN name_lesh varchar(255) ";
            // Issued before BEGIN TRANSACTION, so the ROLLBACK in the catch block does not undo
            // it. Repeating it on a column that is already varchar(255) leaves the column as it
            // is.
            Database.ExecuteNonQuery(tsql);

            // Необходимо доработать поле [LeshozId] в таблице dbo.Leshoz
            tsql = " IF (\t(\tSELECT top 1 sys.all_columns.default_object_id\r\n                          FROM\tsys.all_columns \r\n                                LEFT JOIN sys.all_objects ON sys.all_objects.object_id = sys.all_columns.object_id\r\n                          WHERE sys.all_columns.name = 'LeshozId' AND sys.all_objects.name = 'Leshoz') = 0)\r\n\t                ALTER TABLE dbo.Leshoz ADD DEFAULT newid() FOR LeshozId ";
            // The subquery reads default_object_id for a column named LeshozId on an object named
            // Leshoz. A value of 0 means the column has no default, so newid() is added; a rerun
            // then finds a non-zero id and skips the ALTER. If no such column is found, the
            // subquery yields NULL, the comparison is not true, and nothing is altered. The
            // inserts below pass LeshozId explicitly, so this default applies only to inserts that
            // leave the column out.
            Database.ExecuteNonQuery(tsql);

            tsql = "BEGIN TRANSACTION ";
            // Sent as a statement of its own. The index rebuild and every insert batch run after
            // it, and the COMMIT or ROLLBACK below closes it.
            Database.ExecuteNonQuery(tsql);

            // Убрать дубликат, чтобы можно было вставить запись об одном и том же лесничестве по земле разных типов принадлежности
            tsql = " DROP INDEX IX_Leshoz_cod_leshoz_cod_lesvo_Year ON dbo.Leshoz\r\n                CREATE UNIQUE NONCLUSTERED INDEX IX_Leshoz_cod_leshoz_cod_lesvo_Year ON dbo.Leshoz\r\n                  (cod_leshoz, cod_lesvo, Year, TerId, Prinad)\r\n                WITH (\r\n                  PAD_INDEX = OFF,\r\n                  IGNORE_DUP_KEY = OFF,\r\n                  DROP_EXISTING = OFF,\r\n                  STATISTICS_NORECOMPUTE = OFF,\r\n                  SORT_IN_TEMPDB = OFF,\r\n                  ONLINE = OFF,\r\n                  ALLOW_ROW_LOCKS = ON,\r\n                  ALLOW_PAGE_LOCKS = ON)\r\n                ON [PRIMARY] ";
            // Recreating the index with TerId and Prinad added lets one cod_leshoz, cod_lesvo and
            // Year combination hold several records, one per territory and ownership. For example,
            // 05101/'00'/2017 is used by Алапаевское (Prinad 1), Алапаевское МО (7), НП
            // "Припышминские боры" (4), Первоуральское МБУ (14) and the Минобороны record (2).
            // DROP INDEX fails if the index is absent, so the batch expects it to exist.
            Database.ExecuteNonQuery(tsql);

            // The try covers the insert loop and the COMMIT. A failure in any batch leads to a
            // ROLLBACK of the open transaction before the exception leaves Apply.
            try
            {
                // One batch per row, run in list order. No row depends on another, so the order
                // only decides at which row a failure stops the loop.
                foreach (var item in allData)
                {
                    // String values enter the batch as quoted literals after Escape doubles any
                    // single quote. prinadCode is placed bare because it initializes a
                    // numeric(3,0) variable, which holds codes up to 999. LeshozId is written in
                    // Guid's default string form, which contains only hex digits and dashes. The
                    // declared types bound the values: char(5) for the territory code, so '65' is
                    // padded with spaces, and varchar(255) for the name. terName and prinadName
                    // are declared but not referenced by the INSERT.
                    tsql = $" DECLARE @terCod char(5) = '{Escape(item.terCod)}';\r\n\t                                " +
                           $"DECLARE @terName varchar(50) = '{Escape(item.terName)}'; \r\n\t                                " +
                           $"DECLARE @prinadCode numeric(3, 0) = {item.prinadCode}; \r\n\t                                " +
                           $"DECLARE @prinadName varchar(120) = '{Escape(item.prinadName)}';\r\n\t                                " +
                           $"DECLARE @lesvoName varchar(255) = '{Escape(item.lesvoName)}';\r\n\t                                " +
                           $"DECLARE @kodForReg char(6) = '{Escape(item.KodForReg)}';\r\n" +
                           "                                  DECLARE @year NUMERIC (4,0) = 2017; /*2017 тут гвоздями пробьем*/\r\n"
                           + "\r\n\t                                if (" +
                           " NOT EXISTS(\tSELECT\t* \r\n                                                      FROM \tLeshoz ll\r\n" +
                           "                                                            LEFT JOIN Ter tt ON tt.TerId = ll.TerId\r\n" +
                           "                                                            LEFT join Prinad pp ON pp.pri_kpri = ll.Prinad\r\n" +
                           "                                                      WHERE ll.Year = @year AND \r\n                                                            tt.ter = @terCod AND \r\n                                                            pp.pri_kpri = @prinadCode AND\r\n                                                            ll.cod_leshoz = @kodForReg AND\r\n                                                            ll.cod_lesvo = '00'\r\n                                                  ) AND EXISTS (SELECT TOP 1 t.TerId FROM Ter t where t.Year = @year AND t.ter = @terCod) \r\n                                      )\r\n                                  BEGIN\r\n  \t                                INSERT INTO Leshoz (LeshozId,\r\n                                                        cod_leshoz, cod_lesvo, Prinad,\r\n                                                        name_lesh, zon_kod, AloId,\r\n                                                        Year, TerId, RnkId,\r\n                                                        cod_leshoz_1lo, cod_lesvo_1lo )\r\n\t\t\t\t\t    \t                                VALUES ('{item.LeshozId}',\r\n                                                        @kodForReg, '00', @prinadCode ,\r\n                                                        @lesvoName, NULL, NULL,\r\n                                                        @year, (SELECT TOP 1 t.TerId FROM Ter t where t.Year = @year AND t.ter = @terCod ),NULL,\r\n                                                        @kodForReg, '00' );  \r\n                                  END ";
                    // The batch inserts only when no 2017 Leshoz record exists with this territory
                    // code, ownership code, registration code and cod_lesvo '00', and a 2017 Ter
                    // row exists for the territory; TerId is then taken from that Ter row. Because
                    // the WHERE clause filters on tt.ter and pp.pri_kpri, the LEFT JOINs behave as
                    // inner joins. The new row gets '00' in cod_lesvo and cod_lesvo_1lo, the
                    // registration code in cod_leshoz and cod_leshoz_1lo, and NULL in zon_kod,
                    // AloId and RnkId. For example, a rerun for Шалинское finds its 2017 record
                    // (Prinad 1, 05131) and inserts nothing.
                    Database.ExecuteNonQuery(tsql);
                }
                tsql = "COMMIT TRANSACTION";
                // Reached only after every batch has succeeded; it commits the index rebuild and
                // all inserts made since BEGIN TRANSACTION.
                Database.ExecuteNonQuery(tsql);
            }
            catch (Exception)
            {
                // Undoes the work done since BEGIN TRANSACTION. The bare throw that follows then
                // rethrows the original exception with its stack trace, so the caller of Apply
                // still sees the failure.
                tsql = "ROLLBACK TRANSACTION";
                Database.ExecuteNonQuery(tsql);
                throw;
            }
        }

        /// <summary>
        /// Doubles each single quote so that a value stays a single T-SQL string literal; for
        /// example, it's becomes it''s. The ?. operator returns null for a null input, and a null
        /// interpolates as empty text between the quotes. No current row contains a single quote,
        /// so every value here passes through unchanged.
        /// </summary>
        private static string Escape(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Empty: reverting this migration changes nothing. The inserted rows, the rebuilt index,
        /// the wider column and the LeshozId default all stay in place.
        /// </summary>
        public void Revert()
        {
        }

        /// <summary>
        /// Human-readable migration title: "adding forestries on lands of other categories".
        /// </summary>
        public string Name => "Добавление лесничеств по землям иных категорий";

        /// <summary>
        /// Must be set before Apply runs, because every statement in Apply is executed through it.
        /// </summary>
        public ITransformationProvider Database { get; set; }
    }
}
