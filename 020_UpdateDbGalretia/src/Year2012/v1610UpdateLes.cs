/*
 * Migration 1610 builds forestry records that all share leshoz code 05192, territory 65 and Prinad
 * 7. One record is "Прочие леса" with cod_lesvo 00, and one more is added per name, numbered from
 * 01. Each record is wrapped in a Leshoz06122012 that carries a Year. It is inserted only when no
 * Leshoz row has the same codes and year, and it gets its LeshozId from
 * v1240MakeLeshozByYears.GetLeshozGuid. Revert does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Model;

// ReSharper disable CheckNamespace

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1610)]
    public class v1610UpdateLes : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Добавление прочих лесничеств для Свердловской области"; } }
        public void Apply()
        {
            var lesList = new List<Leshoz30102012>
            {
                new Leshoz30102012
                {
                    act = 1,
                    ter = "65",
                    Prinad = "7",
                    DateModify = DateTime.Now,
                    cod_leshoz = "05192",
                    cod_lesvo = "00",
                    name_lesh = "Прочие леса"
                }
            };
            // A name's position in this array sets its cod_lesvo, so reordering or inserting names
            // renumbers every later entry.
            string[] _names =
            {
                "Алапаевское МО", "Арамильский ГО", "Артемовский ГО", "Артинский ГО", "Асбестовский ГО", "Атиг ГП", "Ачитский ГО", "Баженовское СП", "Байкаловский МР", "Байкаловское СП",
"Белоярский ГО", "Березовский ГО", "Бисертский ГО", "Богданович ГО", "Верхнее Дуброво ГО", "Верх-Нейвинский ГО", "Верхне-Салдинский ГО", "Верхнесергинское ГП", "Верхний Тагил ГО",
"Верхняя Пышма ГО", "Верхняя Тура ГО", "Верхотурский ГО", "Волчанский ГО", "Восточное СП", "г. Алапаевск", "г. Екатеринбург", "Галкинское СП", "Гаринский ГО", "Горноуральский ГО",
"город Лесной ГО", "Дегтярск ГО", "Дружинино ГП", "Зареченское СП", "Заречный ГО", "ЗАТО Свободный ГО", "Ивдельский ГО", "Ирбит ГО", "Ирбитское ПО", "Калиновское СП",
"Каменский ГО", "Каменск-Уральский ГО", "Камышловский ГО", "Камышловский МР", "Карпинск ГО", "Качканарский ГО", "Кировградский ГО", "Кленовское СП", "Краснополянское СП",
"Краснотурьинск ГО", "Красноуральск ГО", "Красноуфимск ГО", "Красноуфимский МО", "Кузнецовское СП", "Кушвинский ГО", "Малышевский ГО", "Махневское МО", "Михайловское ГП",
"Невьянский ГО", "Нижнесергинский МР", "Нижнесергинское ГП", "Нижнетуринский ГО", "Нижний Тагил ГО", "Нижняя Салда ГО", "Ницинское СП", "Новолялинский ГО", "Новоуральский ГО",
"Обуховское СП", "Пелым ГО", "Первоуральск ГО", "Полевской ГО", "Поселок Уральский МО", "Пышминский ГО", "Ревда ГО", "Режевской ГО", "Рефтинский ГО", "Североуральский ГО",
"Серовский ГО", "Сладковское СП", "Слободо-Туринский МР", "Слободо-Туринское СП", "Сосьвинский ГО", "Среднеуральск ГО", "Староуткинск ГО", "Сухой Лог ГО", "Сысертский ГО",
"Таборинский МР", "Таборинское СП", "Тавдинский ГО", "Талицкий ГО", "Тугулымский ГО", "Туринский ГО", "Унже-Павинское СП", "Усть-Ницинское СП", "Шалинский ГО"
            };
            // cod_lesvo is the index plus one, formatted to two digits: i = 0 gives "01" and i = 9
            // gives "10", which leaves "00" to the "Прочие леса" record.
            for (int i = 0; i < _names.Length; i++)
            {
                lesList.Add(new Leshoz30102012
                {
                    act = 1,
                    ter = "65",
                    Prinad = "7",
                    DateModify = DateTime.Now,
                    cod_leshoz = "05192",
                    cod_lesvo = (i + 1).ToString("00"),
                    name_lesh = _names[i]
                });
            }
            var inLeshozList = new ArrayList();
            foreach (var lesHozv5 in lesList)
            {
                // The Year used in the duplicate check and in the id lookup comes from this
                // wrapper, which is built from the record and the database.
                var LeshozV6 = new Leshoz06122012(lesHozv5, Database);
                if (
                    Convert.ToInt32(
                        Database.ExecuteScalar(string.Format(
                            "select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}' and Year='{2}'",
                            lesHozv5.cod_leshoz, lesHozv5.cod_lesvo, LeshozV6.Year))) == 0)
                {
                    // The key is the leshoz code padded to six characters, then an underscore,
                    // then cod_lesvo. For example, "05192" with "01" gives "05192 _01".
                    LeshozV6.LeshozId = v1240MakeLeshozByYears.GetLeshozGuid(
                        lesHozv5.cod_leshoz.PadRight(6, ' ') + "_" + lesHozv5.cod_lesvo,
                        LeshozV6.Year, Database, true).ToString();
                    // The list holds one row at a time: it is inserted and then cleared, so each
                    // new forestry goes through its own Insert call and no row is sent twice.
                    inLeshozList.Add(LeshozV6);
                    Database.Insert("Leshoz", inLeshozList);
                    inLeshozList.Clear();
                }
            }
        }

        public void Revert()
        {
        }
    }
}
