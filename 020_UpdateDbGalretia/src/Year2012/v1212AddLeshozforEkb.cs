/*
 * Inserts extra Leshoz rows for territory 65. Eight fixed entries have cod_lesvo "00", and then
 * there is one sub-entry per name in names, all under cod_leshoz 05192. Each entry gets its
 * LeshozId from v1240MakeLeshozByYears.GetLeshozGuid, keyed by its codes and the year 2012, before
 * anything is written. The form of the insert depends on whether Leshoz already has an AloId
 * column. Revert deletes by cod_leshoz, which also removes the sub-entries because they share
 * 05192.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1212)]
    public class v1212AddLeshozforEkb : IMigration
    {
        #region IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление прочих лесничеств для Свердловской области"; }
        }

        public void Apply()
        {
            // One act value is shared by every entry. DateModify takes DateTime.Now for each entry
            // separately, so the timestamps may differ slightly.
            decimal act = 1;
            // This list collects every row to insert, and nothing is written until it is complete.
            List<Leshoz30102012> leshozlist = new List<Leshoz30102012>();
            leshozlist.Add(new Leshoz30102012() { act = act, ter = "65", Prinad = "4", DateModify = DateTime.Now, cod_leshoz = "05199", cod_lesvo = "00", name_lesh = "Висимский биосферный заповедник" });
            leshozlist.Add(new Leshoz30102012() { act = act, ter = "65", Prinad = "4", DateModify = DateTime.Now, cod_leshoz = "05198", cod_lesvo = "00", name_lesh = "Государственный заповедник «Денежкин Камень»" });
            leshozlist.Add(new Leshoz30102012() { act = act, ter = "65", Prinad = "4", DateModify = DateTime.Now, cod_leshoz = "05197", cod_lesvo = "00", name_lesh = "Национальный парк «Припышминские боры»" });
            leshozlist.Add(new Leshoz30102012() { act = act, ter = "65", Prinad = "2", DateModify = DateTime.Now, cod_leshoz = "05196", cod_lesvo = "00", name_lesh = "Свердловское лесничество МО" });
            leshozlist.Add(new Leshoz30102012() { act = act, ter = "65", Prinad = "2", DateModify = DateTime.Now, cod_leshoz = "05195", cod_lesvo = "00", name_lesh = "Камышловское лесничество МО" });
            leshozlist.Add(new Leshoz30102012() { act = act, ter = "65", Prinad = "2", DateModify = DateTime.Now, cod_leshoz = "05194", cod_lesvo = "00", name_lesh = "Карелинское лесничество МО" });
            leshozlist.Add(new Leshoz30102012() { act = act, ter = "65", Prinad = "2", DateModify = DateTime.Now, cod_leshoz = "05193", cod_lesvo = "00", name_lesh = "Нижне-Тагильское лесничество МО" });
            leshozlist.Add(new Leshoz30102012() { act = act, ter = "65", Prinad = "7", DateModify = DateTime.Now, cod_leshoz = "05192", cod_lesvo = "00", name_lesh = "Прочие леса" });//главный лесничество для очень многих районов Свердловской области
            // A name's position sets its cod_lesvo, so adding a name in the middle would renumber
            // every later entry.
            string[] names = new string[]
            {
"Алапаевское МО", "Арамильский ГО", "Артемовский ГО", "Артинский ГО", "Асбестовский ГО", "Атиг ГП", "Ачитский ГО", "Баженовское СП", "Байкаловский МР", "Байкаловское СП", "Белоярский ГО", "Березовский ГО", "Бисертский ГО", "Богданович ГО", "Верхнее Дуброво ГО", "Верх-Нейвинский ГО", "Верхне-Салдинский ГО", "Верхнесергинское ГП", "Верхний Тагил ГО", "Верхняя Пышма ГО", "Верхняя Тура ГО", "Верхотурский ГО", "Волчанский ГО", "Восточное СП", "г. Алапаевск", "г. Екатеринбург", "Галкинское СП", "Гаринский ГО", "Горноуральский ГО", "город Лесной ГО", "Дегтярск ГО", "Дружинино ГП", "Зареченское СП", "Заречный ГО", "ЗАТО Свободный ГО", "Ивдельский ГО", "Ирбит ГО", "Ирбитское ПО", "Калиновское СП", "Каменский ГО", "Каменск-Уральский ГО", "Камышловский ГО", "Камышловский МР", "Карпинск ГО", "Качканарский ГО", "Кировградский ГО", "Кленовское СП", "Краснополянское СП", "Краснотурьинск ГО", "Красноуральск ГО", "Красноуфимск ГО", "Красноуфимский МО", "Кузнецовское СП", "Кушвинский ГО", "Малышевский ГО", "Махневское МО", "Михайловское ГП", "Невьянский ГО", "Нижнесергинский МР", "Нижнесергинское ГП", "Нижнетуринский ГО", "Нижний Тагил ГО", "Нижняя Салда ГО", "Ницинское СП", "Новолялинский ГО", "Новоуральский ГО", "Обуховское СП", "Пелым ГО", "Первоуральск ГО", "Полевской ГО", "Поселок Уральский МО", "Пышминский ГО", "Ревда ГО", "Режевской ГО", "Рефтинский ГО", "Североуральский ГО", "Серовский ГО", "Сладковское СП", "Слободо-Туринский МР", "Слободо-Туринское СП", "Сосьвинский ГО", "Среднеуральск ГО", "Староуткинск ГО", "Сухой Лог ГО", "Сысертский ГО", "Таборинский МР", "Таборинское СП", "Тавдинский ГО", "Талицкий ГО", "Тугулымский ГО", "Туринский ГО", "Унже-Павинское СП", "Усть-Ницинское СП", "Шалинский ГО"
            };
            // cod_lesvo is the one-based index formatted with two digits: j = 0 gives "01" and j =
            // 9 gives "10". The code "00" stays with the eight fixed entries above.
            for (int j = 0; j < names.Length; j++)
            {
                leshozlist.Add(new Leshoz30102012() { act = act, ter = "65", Prinad = "7", DateModify = DateTime.Now, cod_leshoz = "05192", cod_lesvo = (j + 1).ToString("00"), name_lesh = names[j] });
            }

            // The key pads cod_leshoz to six characters with a trailing space and joins cod_lesvo
            // with an underscore: 05192 and 01 give "05192 _01". Ids are resolved before the
            // insert so the inserted rows carry them.
            foreach (Leshoz30102012 elem in leshozlist)
                elem.LeshozId = v1240MakeLeshozByYears.GetLeshozGuid(elem.cod_leshoz.PadRight(6, ' ') + "_" + elem.cod_lesvo, 2012, Database, true).ToString();

            // Without an AloId column the entries are inserted as they are. With it, each entry is
            // wrapped in Leshoz06122012, which also receives Database, and the wrapped entries are
            // inserted through a schema-qualified name.
            if (!Database.ColumnExists("Leshoz", "AloId"))
                Database.Insert("Leshoz", leshozlist);
            else
            {
                var leslist = leshozlist.Select(x => new Leshoz06122012(x, Database)).ToList();
                Database.Insert((SchemaQualifiedObjectName)"Leshoz", leslist);
            }

        }

        public void Revert()
        {
            // Deleting 05192 removes its "00" row and every numbered sub-entry at once, since they
            // all share that code.
            Database.Delete("Leshoz", "cod_leshoz='05192'");
            Database.Delete("Leshoz", "cod_leshoz='05193'");
            Database.Delete("Leshoz", "cod_leshoz='05194'");
            Database.Delete("Leshoz", "cod_leshoz='05195'");
            Database.Delete("Leshoz", "cod_leshoz='05196'");
            Database.Delete("Leshoz", "cod_leshoz='05197'");
            Database.Delete("Leshoz", "cod_leshoz='05198'");
            Database.Delete("Leshoz", "cod_leshoz='05199'");
        }

        #endregion
    }
}
