/*
 * Adds one fixed set of Leshoz reference rows, all with ter "08", and can remove them again. Apply
 * checks the table for a Year column and chooses one of two row models, then sends the rows in
 * three Database.Insert calls grouped by cod_leshoz: 06799 and 06798, then 06797 and 06796, then
 * 06795. Both branches insert the same 53 rows: 39, then 12, then 2. The Year-column branch also
 * sets Year, LeshozId and AloId and drops cod_avia. Revert deletes by those five cod_leshoz
 * values, so its code list must track the codes Apply writes.
 */
using ELNOVIK.Migrator.Framework;
using System;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// Д: Добавление прочих лесничеств, заповедников и лесн-в МО РФ для Хабаровского края
    /// </summary>
    [Migration(1211)]
    public class v1211AddLeshozforKhabarovsk : IMigration
    {
       
        /// <summary>
        /// Provider shared by Apply and Revert for every schema check, insert and delete. Neither
        /// method assigns it, so it must be set before either is called; a null value throws
        /// NullReferenceException at the first call on it.
        /// </summary>
        public ITransformationProvider Database { get; set; }
        /// <summary>
        /// Read-only text that matches the class summary. Its getter builds no state and returns
        /// the same literal on every read, so it can be read at any time, even before Database is
        /// set.
        /// </summary>
        public string Name
        {
            // Changing this literal changes only the displayed name. The migration number comes
            // from the attribute on the class, and the rows Apply writes do not depend on this
            // text.
            get { return "Добавление прочих лесничеств, заповедников и лесн-в МО РФ для Хабаровского края"; }
        }

        /// <summary>
        /// Runs exactly one of two branches, chosen by Database.ColumnExists("Leshoz", "Year").
        /// Without the column, the rows are built as Leshoz01032012 with cod_avia. With it, they
        /// are built as Leshoz06122012 with Year = 2012, a fixed LeshozId and an AloId in place of
        /// cod_avia. Both branches write the same cod_leshoz/cod_lesvo pairs, names, Prinad and Rn
        /// values, so a row added to or removed from one branch needs the same change in the other.
        /// Each branch makes three Insert calls in a fixed order.
        /// </summary>
        public void Apply()
        {
            // Shared value for the act field of every row in both branches. Changing it here
            // changes all 53 rows of whichever branch runs, and Revert does not filter on act. Its
            // value is used as it stands, without any meaning read into it.
            int act = 1;

            // атавизм с тех временх, когда в основной таблице была колонка "Year"
            if (!Database.ColumnExists("Leshoz", "Year" ))
            {

                //Госземфонд
                Database.Insert("Leshoz", new[] 
            {
                new Model.Leshoz01032012
            {
                // First row of the first Insert in the branch without a Year column. Every row in
                // this branch sets the same act, ter and DateModify fields. DateModify =
                // DateTime.Now is evaluated once per object initializer, so the rows get their
                // own, nearly equal timestamps rather than one shared value. The six 06799 rows
                // set no cod_avia. The 33 rows that follow, with cod_leshoz 06798, each carry one,
                // for 39 rows in this call. One 06798 name contains the escape \t, so the stored
                // name holds a tab character between its two words.
                act = act,
                ter = "08", 
                Prinad = "7", 
                DateModify = DateTime.Now,
                cod_leshoz = "06799",
                cod_lesvo = "00",
                name_lesh = "Госземфонд Б",
                Rn = "99205000000",
            },

                new Model.Leshoz01032012
                {
                    act = act,
                    ter = "08",
                    Prinad = "7",
                    DateModify = DateTime.Now,
                    cod_leshoz = "06799",
                    cod_lesvo = "07",
                    name_lesh = "Смидовичский Ббж",
                    Rn = "99230000000",
                },
                    new Model.Leshoz01032012
                    {
                        act = act,
                        ter = "08",
                        Prinad = "7",
                        DateModify = DateTime.Now,
                        cod_leshoz = "06799",
                        cod_lesvo = "17",
                        name_lesh = "Биробиджанский Ббж",
                        Rn = "99205000000",
                    },
                        new Model.Leshoz01032012
                        {
                            act = act,
                            ter = "08",
                            Prinad = "7",
                            DateModify = DateTime.Now,
                            cod_leshoz = "06799",
                            cod_lesvo = "27",
                            name_lesh = "Октябрьский Ббж",
                            Rn = "99225000000",
                        },
                            new Model.Leshoz01032012
							{
                                act = act,
                                ter = "08",
                                Prinad = "7",
                                DateModify = DateTime.Now,
                                cod_leshoz = "06799",
                                cod_lesvo = "37",
                                name_lesh = "Ленинский Ббж",
                                Rn = "99210000000",
                            },
                                new Model.Leshoz01032012
                                {
                                    act = act,
                                    ter = "08",
                                    Prinad = "7",
                                    DateModify = DateTime.Now,
                                    cod_leshoz = "06799",
                                    cod_lesvo = "47",
                                    name_lesh = "Облученский Ббж",
                                    Rn = "99220000000",
                                },

                //ПУЩЗ
            new Model.Leshoz01032012
            {
                act = act,
                ter = "08",
                Prinad = "7",
                DateModify = DateTime.Now,
                cod_leshoz = "06798",
                cod_lesvo = "00",
                name_lesh = "Госземфонд",     
                Rn = "08255000000",
                cod_avia = "170601"
            },

                    new Model.Leshoz01032012 
                    {
                        act = act,
                        ter = "08",
                        Prinad = "7",
                        DateModify = DateTime.Now,
                        cod_leshoz = "06798",
                        cod_lesvo = "01",
                        name_lesh = "Амурский Хбр",
                        Rn = "08203000000",
                        cod_avia = "170601"
                    },
                        new Model.Leshoz01032012 
                        {
                            act = act,
                            ter = "08",
                            Prinad = "7",
                            DateModify = DateTime.Now,
                            cod_leshoz = "06798",
                            cod_lesvo = "11",
                            name_lesh = "Вяземский Хбр",
                            Rn = "08217000000",
                            cod_avia = "170601"
                        },
                            new Model.Leshoz01032012 
							{
                                act = act,
                                ter = "08",
                                Prinad = "7",
                                DateModify = DateTime.Now,
                                cod_leshoz = "06798",
                                cod_lesvo = "12",
                                name_lesh = "Бикинский Бик",
                                Rn = "08209000000",
                                cod_avia = "170601"
                            },
                                new Model.Leshoz01032012
                                {
                                    act = act,
                                    ter = "08",
                                    Prinad = "7",
                                    DateModify = DateTime.Now,
                                    cod_leshoz = "06798",
                                    cod_lesvo = "21",
                                    name_lesh = "Нанайский Хбр",
                                    Rn = "08228000000",
                                    cod_avia = "170601"
                                },
                                    new Model.Leshoz01032012
                                    {
                                        act = act,
                                        ter = "08",
                                        Prinad = "7",
                                        DateModify = DateTime.Now,
                                        cod_leshoz = "06798",
                                        cod_lesvo = "31",
                                        name_lesh = "Лазо Хбр",
                                        Rn = "08224000000",
                                        cod_avia = "170601",
                                    },
                                        new Model.Leshoz01032012
                                        {
                                            act = act,
                                            ter = "08",
                                            Prinad = "7",
                                            DateModify = DateTime.Now,
                                            cod_leshoz = "06798",
                                            cod_lesvo = "36",
                                            name_lesh = "Нанайский Трц",
                                            Rn = "08228000000",
                                            cod_avia = "170606",
                                        },
                                            new Model.Leshoz01032012
                                            {
                                                act = act,
                                                ter = "08",
                                                Prinad = "7",
                                                DateModify = DateTime.Now,
                                                cod_leshoz = "06798",
                                                cod_lesvo = "41",
                                                name_lesh = "Хабаровский Хбр",
                                                Rn = "08255000000",
                                                cod_avia = "170601",
                                            },
                                                new Model.Leshoz01032012
                                                {
                                                    act = act,
                                                    ter = "08",
                                                    Prinad = "7",
                                                    DateModify = DateTime.Now,
                                                    cod_leshoz = "06798",
                                                    cod_lesvo = "42",
                                                    name_lesh = "В.Буреинский Ург",
                                                    Rn = "08214000000",
                                                    cod_avia = "170602",
                                                },
                                                    new Model.Leshoz01032012
                                                    {
                                                        act = act,
                                                        ter = "08",
                                                        Prinad = "7",
                                                        DateModify = DateTime.Now,
                                                        cod_leshoz = "06798",
                                                        cod_lesvo = "43",
                                                        name_lesh = "В.Буреинский\tТрм",
                                                        Rn = "08214000000",
                                                        cod_avia = "170603",
                                                    },
                                                        new Model.Leshoz01032012
                                                        {
                                                            act = act,
                                                            ter = "08",
                                                            Prinad = "7",
                                                            DateModify = DateTime.Now,
                                                            cod_leshoz = "06798",
                                                            cod_lesvo = "44",
                                                            name_lesh = "Хабаровский Кук",
                                                            Rn = "08255000000",
                                                            cod_avia = "170604",
                                                        },
                                                            new Model.Leshoz01032012
                                                            {
                                                                act = act,
                                                                ter = "08",
                                                                Prinad = "7",
                                                                DateModify = DateTime.Now,
                                                                cod_leshoz = "06798",
                                                                cod_lesvo = "45",
                                                                name_lesh = "Хабаровский Пбд",
                                                                Rn = "08255000000",
                                                                cod_avia = "170605",
                                                            },
                                                                new Model.Leshoz01032012
                                                                {
                                                                    act = act,
                                                                    ter = "08",
                                                                    Prinad = "7",
                                                                    DateModify = DateTime.Now,
                                                                    cod_leshoz = "06798",
                                                                    cod_lesvo = "46",
                                                                    name_lesh = "Лазо Трц",
                                                                    Rn = "08224000000",
                                                                    cod_avia = "170606",
                                                                },
                                                                    new Model.Leshoz01032012
                                                                    {
                                                                        act = act,
                                                                        ter = "08",
                                                                        Prinad = "7",
                                                                        DateModify = DateTime.Now,
                                                                        cod_leshoz = "06798",
                                                                        cod_lesvo = "48",
                                                                        name_lesh = "Лазо Хор",
                                                                        Rn = "08224000000",
                                                                        cod_avia = "170608",
                                                                    },

                                                                            new Model.Leshoz01032012
                                                                            {
                                                                                act = act,
                                                                                ter = "08",
                                                                                Prinad = "7",
                                                                                DateModify = DateTime.Now,
                                                                                cod_leshoz = "06798",
                                                                                cod_lesvo = "51",
                                                                                name_lesh = "Николаевский Нкл",
                                                                                Rn = "08231000000",
                                                                                cod_avia = "170701",
                                                                            },
                                                                                new Model.Leshoz01032012
                                                                                {
                                                                                    act = act,
                                                                                    ter = "08",
                                                                                    Prinad = "7",
                                                                                    DateModify = DateTime.Now,
                                                                                    cod_leshoz = "06798",
                                                                                    cod_lesvo = "61",
                                                                                    name_lesh = "П.Осипенко Нкл",
                                                                                    Rn = "08237000000",
                                                                                    cod_avia = "170701",
                                                                                },
                                                                                    new Model.Leshoz01032012
                                                                                    {
                                                                                        act = act,
                                                                                        ter = "08",
                                                                                        Prinad = "7",
                                                                                        DateModify = DateTime.Now,
                                                                                        cod_leshoz = "06798",
                                                                                        cod_lesvo = "63",
                                                                                        name_lesh = "Николаевский Бгр",
                                                                                        Rn = "08231000000",
                                                                                        cod_avia = "170703",
                                                                                    },
                                                                                        new Model.Leshoz01032012
                                                                                        {
                                                                                            act = act,
                                                                                            ter = "08",
                                                                                            Prinad = "7",
                                                                                            DateModify = DateTime.Now,
                                                                                            cod_leshoz = "06798",
                                                                                            cod_lesvo = "71",
                                                                                            name_lesh = "Ульчский Нкл",
                                                                                            Rn = "08250000000",
                                                                                            cod_avia = "170701",
                                                                                        },
                                                                                            new Model.Leshoz01032012
                                                                                            {
                                                                                                act = act,
                                                                                                ter = "08",
                                                                                                Prinad = "7",
                                                                                                DateModify = DateTime.Now,
                                                                                                cod_leshoz = "06798",
                                                                                                cod_lesvo = "73",
                                                                                                name_lesh = "Ульчский Бгр",
                                                                                                Rn = "08250000000",
                                                                                                cod_avia = "170703",
                                                                                            },
                                                                                                new Model.Leshoz01032012
                                                                                                {
                                                                                                    act = act,
                                                                                                    ter = "08",
                                                                                                    Prinad = "7",
                                                                                                    DateModify = DateTime.Now,
                                                                                                    cod_leshoz = "06798",
                                                                                                    cod_lesvo = "74",
                                                                                                    name_lesh = "Ульчский Мрн",
                                                                                                    Rn = "08250000000",
                                                                                                    cod_avia = "170704",
                                                                                                },
                                                                                                    new Model.Leshoz01032012
                                                                                                    {
                                                                                                        act = act,
                                                                                                        ter = "08",
                                                                                                        Prinad = "7",
                                                                                                        DateModify = DateTime.Now,
                                                                                                        cod_leshoz = "06798",
                                                                                                        cod_lesvo = "76",
                                                                                                        name_lesh = "Аяно-Майский Чмк",
                                                                                                        Rn = "08206000000",
                                                                                                        cod_avia = "170706",
                                                                                                    },
                                                                                                        new Model.Leshoz01032012
                                                                                                        {
                                                                                                            act = act,
                                                                                                            ter = "08",
                                                                                                            Prinad = "7",
                                                                                                            DateModify = DateTime.Now,
                                                                                                            cod_leshoz = "06798",
                                                                                                            cod_lesvo = "78",
                                                                                                            name_lesh = "Охотский Охт",
                                                                                                            Rn = "08234000000",
                                                                                                            cod_avia = "170708",
                                                                                                        },
                                                                                                            new Model.Leshoz01032012
                                                                                                            {
                                                                                                                act = act,
                                                                                                                ter = "08",
                                                                                                                Prinad = "7",
                                                                                                                DateModify = DateTime.Now,
                                                                                                                cod_leshoz = "06798",
                                                                                                                cod_lesvo = "81",
                                                                                                                name_lesh = "Комсомольский Кмс",
                                                                                                                Rn = "08220000000",
                                                                                                                cod_avia = "170801",
                                                                                                            },
                                                                                                                new Model.Leshoz01032012
                                                                                                                {
                                                                                                                    act = act,
                                                                                                                    ter = "08",
                                                                                                                    Prinad = "7",
                                                                                                                    DateModify = DateTime.Now,
                                                                                                                    cod_leshoz = "06798",
                                                                                                                    cod_lesvo = "82",
                                                                                                                    name_lesh = "Солнечный Дук",
                                                                                                                    Rn = "08244000000",
                                                                                                                    cod_avia = "170802",
                                                                                                                },
                                                                                                                    new Model.Leshoz01032012
                                                                                                                    {
                                                                                                                        act = act,
                                                                                                                        ter = "08",
                                                                                                                        Prinad = "7",
                                                                                                                        DateModify = DateTime.Now,
                                                                                                                        cod_leshoz = "06798",
                                                                                                                        cod_lesvo = "83",
                                                                                                                        name_lesh = "Комсомольский Нтб",
                                                                                                                        Rn = "08220000000",
                                                                                                                        cod_avia = "170803",
                                                                                                                    },
                                                                                                                        new Model.Leshoz01032012
                                                                                                                        {
                                                                                                                            act = act,
                                                                                                                            ter = "08",
                                                                                                                            Prinad = "7",
                                                                                                                            DateModify = DateTime.Now,
                                                                                                                            cod_leshoz = "06798",
                                                                                                                            cod_lesvo = "84",
                                                                                                                            name_lesh = "Амурский Амр",
                                                                                                                            Rn = "08203000000",
                                                                                                                            cod_avia = "170804",
                                                                                                                        },
                                                                                                                            new Model.Leshoz01032012
                                                                                                                            {
                                                                                                                                act = act,
                                                                                                                                ter = "08",
                                                                                                                                Prinad = "7",
                                                                                                                                DateModify = DateTime.Now,
                                                                                                                                cod_leshoz = "06798",
                                                                                                                                cod_lesvo = "85",
                                                                                                                                name_lesh = "Ванинский Кнд",
                                                                                                                                Rn = "08212000000",
                                                                                                                                cod_avia = "170805",
                                                                                                                            },
                                                                                                                                new Model.Leshoz01032012
                                                                                                                                {
                                                                                                                                    act = act,
                                                                                                                                    ter = "08",
                                                                                                                                    Prinad = "7",
                                                                                                                                    DateModify = DateTime.Now,
                                                                                                                                    cod_leshoz = "06798",
                                                                                                                                    cod_lesvo = "86",
                                                                                                                                    name_lesh = "П.Осипенко Пос",
                                                                                                                                    Rn = "08237000000",
                                                                                                                                    cod_avia = "170806",
                                                                                                                                },
                                                                                                                                    new Model.Leshoz01032012
                                                                                                                                    {
                                                                                                                                        act = act,
                                                                                                                                        ter = "08",
                                                                                                                                        Prinad = "7",
                                                                                                                                        DateModify = DateTime.Now,
                                                                                                                                        cod_leshoz = "06798",
                                                                                                                                        cod_lesvo = "87",
                                                                                                                                        name_lesh = "Совгаванский Свг",
                                                                                                                                        Rn = "08242000000",
                                                                                                                                        cod_avia = "170807",
                                                                                                                                    },
                                                                                                                                        new Model.Leshoz01032012
                                                                                                                                        {
                                                                                                                                            act = act,
                                                                                                                                            ter = "08",
                                                                                                                                            Prinad = "7",
                                                                                                                                            DateModify = DateTime.Now,
                                                                                                                                            cod_leshoz = "06798",
                                                                                                                                            cod_lesvo = "91",
                                                                                                                                            name_lesh = "Солнечный Кмс",
                                                                                                                                            Rn = "08244000000",
                                                                                                                                            cod_avia = "170801",
                                                                                                                                        },
                                                                                                                                            new Model.Leshoz01032012
                                                                                                                                            {
                                                                                                                                                act = act,
                                                                                                                                                ter = "08",
                                                                                                                                                Prinad = "7",
                                                                                                                                                DateModify = DateTime.Now,
                                                                                                                                                cod_leshoz = "06798",
                                                                                                                                                cod_lesvo = "94",
                                                                                                                                                name_lesh = "Хабаровский Амр",
                                                                                                                                                Rn = "08255000000",
                                                                                                                                                cod_avia = "170804",
                                                                                                                                            },
                                                                                                                                                new Model.Leshoz01032012
                                                                                                                                                {
                                                                                                                                                    act = act,
                                                                                                                                                    ter = "08",
                                                                                                                                                    Prinad = "7",
                                                                                                                                                    DateModify = DateTime.Now,
                                                                                                                                                    cod_leshoz = "06798",
                                                                                                                                                    cod_lesvo = "96",
                                                                                                                                                    name_lesh = "Т.Чумиканский Пос",
                                                                                                                                                    Rn = "08246000000",
                                                                                                                                                    cod_avia = "170806",
                                                                                                                                                },
                                                                                                                                                    new Model.Leshoz01032012
                                                                                                                                                    {
                                                                                                                                                        act = act,
                                                                                                                                                        ter = "08",
                                                                                                                                                        Prinad = "7",
                                                                                                                                                        DateModify = DateTime.Now,
                                                                                                                                                        cod_leshoz = "06798",
                                                                                                                                                        cod_lesvo = "97",
                                                                                                                                                        name_lesh = "Ванинский Свг",
                                                                                                                                                        Rn = "08212000000",
                                                                                                                                                        cod_avia = "170807",
                                                                                                                                                    },

            });

                //Прочие лесничества
                Database.Insert("Leshoz", new[] {
                new Model.Leshoz01032012
					{
                        // Second Insert of the branch without a Year column, with Prinad "4"
                        // instead of "7". It holds two 06797 rows, neither with cod_avia, and ten
                        // 06796 rows, all with cod_avia: 12 rows in all. Each group starts with a
                        // cod_lesvo "00" row, as the 06799 and 06798 groups do. cod_lesvo "03"
                        // appears under both 06797 and 06796, so the pair, not cod_lesvo alone,
                        // tells those rows apart. The 06796 codes skip from "07" to "12" and "14",
                        // and they are written as given.
                        act = act,
                        ter = "08",
                        Prinad = "4",
                        DateModify = DateTime.Now,
                        cod_leshoz = "06797",
                        cod_lesvo = "00",
                        name_lesh = "Заповедник ЕАО",
                        Rn = "99205000000",
                    },
                        new Model.Leshoz01032012
                        {
                            act = act,
                            ter = "08",
                            Prinad = "4",
                            DateModify = DateTime.Now,
                            cod_leshoz = "06797",
                            cod_lesvo = "03",
                            name_lesh = "Бастак",
                            Rn = "99205000000",
                        },

            new Model.Leshoz01032012
            {
                act = act,
                ter = "08",
                Prinad = "4",
                DateModify = DateTime.Now,
                cod_leshoz = "06796",
                cod_lesvo = "00",
                name_lesh = "Заповедник",
                Rn = "08203000000",
                cod_avia = "170804",
            },

                    new Model.Leshoz01032012 
                    {
                        act = act,
                        ter = "08",
                        Prinad = "4",
                        DateModify = DateTime.Now,
                        cod_leshoz = "06796",
                        cod_lesvo = "01",
                        name_lesh = "Болоньский зап.",
                        Rn = "08203000000",
                        cod_avia = "170804",
                    },
                        new Model.Leshoz01032012 
                        {
                            act = act,
                            ter = "08",
                            Prinad = "4",
                            DateModify = DateTime.Now,
                            cod_leshoz = "06796",
                            cod_lesvo = "02",
                            name_lesh = "КСМ Амурское л-во",
                            Rn = "08220000000",
                            cod_avia = "170803",
                        },
                            new Model.Leshoz01032012 
							{
                                act = act,
                                ter = "08",
                                Prinad = "4",
                                DateModify = DateTime.Now,
                                cod_leshoz = "06796",
                                cod_lesvo = "03",
                                name_lesh = "Комсомольский зап.",
                                Rn = "08220000000",
                                cod_avia = "170803",
                            },
                                new Model.Leshoz01032012
                                {
                                    act = act,
                                    ter = "08",
                                    Prinad = "4",
                                    DateModify = DateTime.Now,
                                    cod_leshoz = "06796",
                                    cod_lesvo = "04",
                                    name_lesh = "Джугджурский",
                                    Rn = "08206000000",
                                    cod_avia = "170706",
                                },
                                    new Model.Leshoz01032012
                                    {
                                        act = act,
                                        ter = "08",
                                        Prinad = "4",
                                        DateModify = DateTime.Now,
                                        cod_leshoz = "06796",
                                        cod_lesvo = "05",
                                        name_lesh = "Ботчинский",
                                        Rn = "08242000000",
                                        cod_avia = "170807",
                                    },
                                        new Model.Leshoz01032012
                                        {
                                            act = act,
                                            ter = "08",
                                            Prinad = "4",
                                            DateModify = DateTime.Now,
                                            cod_leshoz = "06796",
                                            cod_lesvo = "06",
                                            name_lesh = "Буреинский",
                                            Rn = "08214000000",
                                            cod_avia = "170602",
                                        },
                                            new Model.Leshoz01032012
                                            {
                                                act = act,
                                                ter = "08",
                                                Prinad = "4",
                                                DateModify = DateTime.Now,
                                                cod_leshoz = "06796",
                                                cod_lesvo = "07",
                                                name_lesh = "Б.Хехцирский",
                                                Rn = "08255000000",
                                                cod_avia = "170601",
                                            },
                                                new Model.Leshoz01032012
                                                {
                                                    act = act,
                                                    ter = "08",
                                                    Prinad = "4",
                                                    DateModify = DateTime.Now,
                                                    cod_leshoz = "06796",
                                                    cod_lesvo = "12",
                                                    name_lesh = "КСМ Северное л-во",
                                                    Rn = "08220000000",
                                                    cod_avia = "170803",
                                                },
                                                    new Model.Leshoz01032012
                                                    {
                                                        act = act,
                                                        ter = "08",
                                                        Prinad = "4",
                                                        DateModify = DateTime.Now,
                                                        cod_leshoz = "06796",
                                                        cod_lesvo = "14",
                                                        name_lesh = "Нац.парк Анюйский",
                                                        Rn = "08228000000",
                                                        cod_avia = "170606",
                                                    },
            });

                //Лесн-ва МО РФ
                Database.Insert("Leshoz", new[]{new Model.Leshoz01032012
			{
                        // Third Insert of this branch, with Prinad "2" and two 06795 rows. The
                        // cod_lesvo "00" row sets neither Rn nor cod_avia, unlike the "00" rows of
                        // the 06798 and 06796 groups. Whatever the model type holds for an unset
                        // property is what reaches the insert for that row. The "01" row shares Rn
                        // 08242000000 and cod_avia 170807 with "Совгаванский Свг" in the first
                        // call.
                        act = act,
                        ter = "08",
                        Prinad = "2",
                        DateModify = DateTime.Now,
                        cod_leshoz = "06795",
                        cod_lesvo = "00",
                        name_lesh = "Лесн-ва МО РФ",
                    },
                        new Model.Leshoz01032012
                        {
                            act = act,
                            ter = "08",
                            Prinad = "2",
                            DateModify = DateTime.Now,
                            cod_leshoz = "06795",
                            cod_lesvo = "01",
                            name_lesh = "МО РФ свг",
                            Rn = "08242000000",
                            cod_avia = "170807",
                        },
            });
            }
            else
            {
               //Госземфонд
                Database.Insert("Leshoz", new[] 
            {
                new Model.Leshoz06122012
            {
                // First row of the branch taken when Leshoz has a Year column. Its rows set Year =
                // 2012 and a LeshozId string written into the code, so every database that runs
                // this branch gets the same ids. In place of cod_avia they set AloId. Throughout
                // Apply, each cod_avia value maps to one AloId string: for example, the rows with
                // 170601 in the first branch carry the same AloId at the matching places here.
                // 06799 rows have no AloId, just as they have no cod_avia in the first branch.
                // Keep that pairing when editing either branch.
                act = act,
                ter = "08", 
                Prinad = "7", 
                DateModify = DateTime.Now,
                cod_leshoz = "06799",
                cod_lesvo = "00",
                name_lesh = "Госземфонд Б",
                Rn = "99205000000",
                Year = 2012,
                LeshozId= "E6B60689-1CEF-4FBE-AF6F-B7932AEE5808",
            },

                new Model.Leshoz06122012
                {
                    act = act,
                    ter = "08",
                    Prinad = "7",
                    DateModify = DateTime.Now,
                    cod_leshoz = "06799",
                    cod_lesvo = "07",
                    name_lesh = "Смидовичский Ббж",
                    Rn = "99230000000",
                    Year = 2012,
                    LeshozId = "EC65D6D7-1316-4150-8DF0-024242B9BF92",
                },
                    new Model.Leshoz06122012
                    {
                        act = act,
                        ter = "08",
                        Prinad = "7",
                        DateModify = DateTime.Now,
                        cod_leshoz = "06799",
                        cod_lesvo = "17",
                        name_lesh = "Биробиджанский Ббж",
                        Rn = "99205000000",
                        Year = 2012,
                        LeshozId = "949D4B4C-4F3F-42A4-9DEC-F901744594F6",
                    },
                        new Model.Leshoz06122012
                        {
                            act = act,
                            ter = "08",
                            Prinad = "7",
                            DateModify = DateTime.Now,
                            cod_leshoz = "06799",
                            cod_lesvo = "27",
                            name_lesh = "Октябрьский Ббж",
                            Rn = "99225000000",
                            Year = 2012,
                            LeshozId = "086A7A8F-2DD6-4404-829F-91317614AA99",
                        },
                            new Model.Leshoz06122012
							{
                                act = act,
                                ter = "08",
                                Prinad = "7",
                                DateModify = DateTime.Now,
                                cod_leshoz = "06799",
                                cod_lesvo = "37",
                                name_lesh = "Ленинский Ббж",
                                Rn = "99210000000",
                                Year = 2012,
                                LeshozId = "AB75EF92-94D6-4FD3-A973-D901895C21EE",
                            },
                                new Model.Leshoz06122012
                                {
                                    act = act,
                                    ter = "08",
                                    Prinad = "7",
                                    DateModify = DateTime.Now,
                                    cod_leshoz = "06799",
                                    cod_lesvo = "47",
                                    name_lesh = "Облученский Ббж",
                                    Rn = "99220000000",
                                    Year = 2012,
                                    LeshozId = "E7A2F209-225F-4A4F-B3E4-D61A9283A04F",
                                },

                //ПУЩЗ
            new Model.Leshoz06122012
            {
                act = act,
                ter = "08",
                Prinad = "7",
                DateModify = DateTime.Now,
                cod_leshoz = "06798",
                cod_lesvo = "00",
                name_lesh = "Госземфонд",     
                Rn = "08255000000",
                AloId = "8625E67C-E3E7-4062-9FD5-DCE2E7E28319",
                Year = 2012,
                LeshozId = "32B5D261-3158-43C0-A08F-6992C18405DA",
            },

                    new Model.Leshoz06122012 
                    {
                        act = act,
                        ter = "08",
                        Prinad = "7",
                        DateModify = DateTime.Now,
                        cod_leshoz = "06798",
                        cod_lesvo = "01",
                        name_lesh = "Амурский Хбр",
                        Rn = "08203000000",
                        AloId = "8625E67C-E3E7-4062-9FD5-DCE2E7E28319",
                        Year = 2012,
                        LeshozId = "0BD6BC88-5D23-4049-9E60-74FC4CD36914",
                    },
                        new Model.Leshoz06122012 
                        {
                            act = act,
                            ter = "08",
                            Prinad = "7",
                            DateModify = DateTime.Now,
                            cod_leshoz = "06798",
                            cod_lesvo = "11",
                            name_lesh = "Вяземский Хбр",
                            Rn = "08217000000",
                            AloId = "8625E67C-E3E7-4062-9FD5-DCE2E7E28319",
                            Year = 2012,
                            LeshozId = "FA764808-6318-4A51-A314-8BA2F3F6D1F4",
                        },
                            new Model.Leshoz06122012 
							{
                                act = act,
                                ter = "08",
                                Prinad = "7",
                                DateModify = DateTime.Now,
                                cod_leshoz = "06798",
                                cod_lesvo = "12",
                                name_lesh = "Бикинский Бик",
                                Rn = "08209000000",
                                AloId = "8625E67C-E3E7-4062-9FD5-DCE2E7E28319",
                                Year = 2012,
                                LeshozId = "71AC0C70-7F8D-4D50-947C-FA774A855CC8",
                            },
                                new Model.Leshoz06122012
                                {
                                    act = act,
                                    ter = "08",
                                    Prinad = "7",
                                    DateModify = DateTime.Now,
                                    cod_leshoz = "06798",
                                    cod_lesvo = "21",
                                    name_lesh = "Нанайский Хбр",
                                    Rn = "08228000000",
                                    AloId = "8625E67C-E3E7-4062-9FD5-DCE2E7E28319",
                                    Year = 2012,
                                    LeshozId = "11101AAE-3303-4860-9069-5CBAC7DD0B85",
                                },
                                    new Model.Leshoz06122012
                                    {
                                        act = act,
                                        ter = "08",
                                        Prinad = "7",
                                        DateModify = DateTime.Now,
                                        cod_leshoz = "06798",
                                        cod_lesvo = "31",
                                        name_lesh = "Лазо Хбр",
                                        Rn = "08224000000",
                                        AloId = "8625E67C-E3E7-4062-9FD5-DCE2E7E28319",
                                        Year = 2012,
                                        LeshozId = "8A993FB1-106A-4CBA-9E9D-13836ADB61BE",
                                    },
                                        new Model.Leshoz06122012
                                        {
                                            act = act,
                                            ter = "08",
                                            Prinad = "7",
                                            DateModify = DateTime.Now,
                                            cod_leshoz = "06798",
                                            cod_lesvo = "36",
                                            name_lesh = "Нанайский Трц",
                                            Rn = "08228000000",
                                            AloId = "780F1F66-474B-4DD8-94BC-CA9BD0B12FC3",
                                            Year = 2012,
                                            LeshozId = "553CCE1B-3DFF-418F-95F7-F700C58A5108",
                                        },
                                            new Model.Leshoz06122012
                                            {
                                                act = act,
                                                ter = "08",
                                                Prinad = "7",
                                                DateModify = DateTime.Now,
                                                cod_leshoz = "06798",
                                                cod_lesvo = "41",
                                                name_lesh = "Хабаровский Хбр",
                                                Rn = "08255000000",
                                                AloId = "8625E67C-E3E7-4062-9FD5-DCE2E7E28319",
                                                Year = 2012,
                                                LeshozId = "133219B9-17AB-43C2-9BF2-EE95BAEE5818",
                                            },
                                                new Model.Leshoz06122012
                                                {
                                                    act = act,
                                                    ter = "08",
                                                    Prinad = "7",
                                                    DateModify = DateTime.Now,
                                                    cod_leshoz = "06798",
                                                    cod_lesvo = "42",
                                                    name_lesh = "В.Буреинский Ург",
                                                    Rn = "08214000000",
                                                    AloId = "FC2C5E4C-2FE0-454F-B355-E9AB2C9D71C3",
                                                    Year = 2012,
                                                    LeshozId = "EE2238C2-22BF-4787-9262-8C26DA4E4471",
                                                },
                                                    new Model.Leshoz06122012
                                                    {
                                                        act = act,
                                                        ter = "08",
                                                        Prinad = "7",
                                                        DateModify = DateTime.Now,
                                                        cod_leshoz = "06798",
                                                        cod_lesvo = "43",
                                                        name_lesh = "В.Буреинский\tТрм",
                                                        Rn = "08214000000",
                                                        AloId = "B8BCE5B2-E8B2-4EE9-AF69-F28F4D820D91",
                                                        Year = 2012,
                                                        LeshozId = "72888C3C-7FF4-438E-899D-A1856E751C69",
                                                    },
                                                        new Model.Leshoz06122012
                                                        {
                                                            act = act,
                                                            ter = "08",
                                                            Prinad = "7",
                                                            DateModify = DateTime.Now,
                                                            cod_leshoz = "06798",
                                                            cod_lesvo = "44",
                                                            name_lesh = "Хабаровский Кук",
                                                            Rn = "08255000000",
                                                            AloId = "2372E96C-A88D-4AD5-A2A2-D7C9787547EC",
                                                            Year = 2012,
                                                            LeshozId = "BB923F20-6ACD-4042-AF69-9024E760A85F",
                                                        },
                                                            new Model.Leshoz06122012
                                                            {
                                                                act = act,
                                                                ter = "08",
                                                                Prinad = "7",
                                                                DateModify = DateTime.Now,
                                                                cod_leshoz = "06798",
                                                                cod_lesvo = "45",
                                                                name_lesh = "Хабаровский Пбд",
                                                                Rn = "08255000000",
                                                                AloId = "D66C8F3E-8105-450B-A770-51BB3736AE62",
                                                                Year = 2012,
                                                                LeshozId = "F8FBB3C6-71EC-41C8-B971-8FF93BD1111A",
                                                            },
                                                                new Model.Leshoz06122012
                                                                {
                                                                    act = act,
                                                                    ter = "08",
                                                                    Prinad = "7",
                                                                    DateModify = DateTime.Now,
                                                                    cod_leshoz = "06798",
                                                                    cod_lesvo = "46",
                                                                    name_lesh = "Лазо Трц",
                                                                    Rn = "08224000000",
                                                                    AloId = "780F1F66-474B-4DD8-94BC-CA9BD0B12FC3",
                                                                    Year = 2012,
                                                                    LeshozId = "46280E93-B7B7-4536-AECF-FB9A49C7E245",
                                                                },
                                                                    new Model.Leshoz06122012
                                                                    {
                                                                        act = act,
                                                                        ter = "08",
                                                                        Prinad = "7",
                                                                        DateModify = DateTime.Now,
                                                                        cod_leshoz = "06798",
                                                                        cod_lesvo = "48",
                                                                        name_lesh = "Лазо Хор",
                                                                        Rn = "08224000000",
                                                                        AloId = "8F855C23-7D00-437A-AB29-B2E7D46057B0",
                                                                        Year = 2012,
                                                                        LeshozId = "DEC0357A-6827-4F03-AD4D-671FFA9CF434",
                                                                    },

                                                                            new Model.Leshoz06122012
                                                                            {
                                                                                act = act,
                                                                                ter = "08",
                                                                                Prinad = "7",
                                                                                DateModify = DateTime.Now,
                                                                                cod_leshoz = "06798",
                                                                                cod_lesvo = "51",
                                                                                name_lesh = "Николаевский Нкл",
                                                                                Rn = "08231000000",
                                                                                AloId = "AB922732-F964-4ADE-85B0-95BDA909EEBA",
                                                                                Year = 2012,
                                                                                LeshozId = "C26070D2-B611-4927-96A0-965E74588FF0",
                                                                            },
                                                                                new Model.Leshoz06122012
                                                                                {
                                                                                    act = act,
                                                                                    ter = "08",
                                                                                    Prinad = "7",
                                                                                    DateModify = DateTime.Now,
                                                                                    cod_leshoz = "06798",
                                                                                    cod_lesvo = "61",
                                                                                    name_lesh = "П.Осипенко Нкл",
                                                                                    Rn = "08237000000",
                                                                                    AloId = "AB922732-F964-4ADE-85B0-95BDA909EEBA",
                                                                                    Year = 2012,
                                                                                    LeshozId = "41F69466-94B1-41AD-806C-450E9D20E5D1",
                                                                                },
                                                                                    new Model.Leshoz06122012
                                                                                    {
                                                                                        act = act,
                                                                                        ter = "08",
                                                                                        Prinad = "7",
                                                                                        DateModify = DateTime.Now,
                                                                                        cod_leshoz = "06798",
                                                                                        cod_lesvo = "63",
                                                                                        name_lesh = "Николаевский Бгр",
                                                                                        Rn = "08231000000",
                                                                                        AloId = "1F67CFD0-219F-4360-BBF7-49A1A302E598",
                                                                                        Year = 2012,
                                                                                        LeshozId = "78DAF0DD-D97E-43CE-8E8D-C2CA7C11FAEC",
                                                                                    },
                                                                                        new Model.Leshoz06122012
                                                                                        {
                                                                                            act = act,
                                                                                            ter = "08",
                                                                                            Prinad = "7",
                                                                                            DateModify = DateTime.Now,
                                                                                            cod_leshoz = "06798",
                                                                                            cod_lesvo = "71",
                                                                                            name_lesh = "Ульчский Нкл",
                                                                                            Rn = "08250000000",
                                                                                            AloId = "AB922732-F964-4ADE-85B0-95BDA909EEBA",
                                                                                            Year = 2012,
                                                                                            LeshozId = "9F907987-4267-4481-88C6-27E3AC89A3BD",
                                                                                        },
                                                                                            new Model.Leshoz06122012
                                                                                            {
                                                                                                act = act,
                                                                                                ter = "08",
                                                                                                Prinad = "7",
                                                                                                DateModify = DateTime.Now,
                                                                                                cod_leshoz = "06798",
                                                                                                cod_lesvo = "73",
                                                                                                name_lesh = "Ульчский Бгр",
                                                                                                Rn = "08250000000",
                                                                                                AloId = "1F67CFD0-219F-4360-BBF7-49A1A302E598",
                                                                                                Year = 2012,
                                                                                                LeshozId = "D0BA2500-B84C-4362-8EC7-CB84367EB22D",
                                                                                            },
                                                                                                new Model.Leshoz06122012
                                                                                                {
                                                                                                    act = act,
                                                                                                    ter = "08",
                                                                                                    Prinad = "7",
                                                                                                    DateModify = DateTime.Now,
                                                                                                    cod_leshoz = "06798",
                                                                                                    cod_lesvo = "74",
                                                                                                    name_lesh = "Ульчский Мрн",
                                                                                                    Rn = "08250000000",
                                                                                                    AloId = "71E99DA9-77DF-402E-8F59-E9E50D82D7BA",
                                                                                                    Year = 2012,
                                                                                                    LeshozId = "8F0E01F7-95BB-4015-B35D-9844BC758976",
                                                                                                },
                                                                                                    new Model.Leshoz06122012
                                                                                                    {
                                                                                                        act = act,
                                                                                                        ter = "08",
                                                                                                        Prinad = "7",
                                                                                                        DateModify = DateTime.Now,
                                                                                                        cod_leshoz = "06798",
                                                                                                        cod_lesvo = "76",
                                                                                                        name_lesh = "Аяно-Майский Чмк",
                                                                                                        Rn = "08206000000",
                                                                                                        AloId = "EA1BF2D2-5356-483A-AF78-147B5D30BE25",
                                                                                                        Year = 2012,
                                                                                                        LeshozId = "7F21DD05-FA31-4FD2-A9F2-9953F2FFCC67",
                                                                                                    },
                                                                                                        new Model.Leshoz06122012
                                                                                                        {
                                                                                                            act = act,
                                                                                                            ter = "08",
                                                                                                            Prinad = "7",
                                                                                                            DateModify = DateTime.Now,
                                                                                                            cod_leshoz = "06798",
                                                                                                            cod_lesvo = "78",
                                                                                                            name_lesh = "Охотский Охт",
                                                                                                            Rn = "08234000000",
                                                                                                            AloId = "ED664AA4-39C8-4CFB-BCE1-01EE45F36663",
                                                                                                            Year = 2012,
                                                                                                            LeshozId = "0F5C4E20-315A-4C1D-AAA7-8FAF99636662",
                                                                                                        },
                                                                                                            new Model.Leshoz06122012
                                                                                                            {
                                                                                                                act = act,
                                                                                                                ter = "08",
                                                                                                                Prinad = "7",
                                                                                                                DateModify = DateTime.Now,
                                                                                                                cod_leshoz = "06798",
                                                                                                                cod_lesvo = "81",
                                                                                                                name_lesh = "Комсомольский Кмс",
                                                                                                                Rn = "08220000000",
                                                                                                                AloId = "5DCDB0E8-5E5A-4EDE-8090-1AE259318308",
                                                                                                                Year = 2012,
                                                                                                                LeshozId = "86D94F9E-DD9A-4F8D-85C6-CBFE3804E180",
                                                                                                            },
                                                                                                                new Model.Leshoz06122012
                                                                                                                {
                                                                                                                    act = act,
                                                                                                                    ter = "08",
                                                                                                                    Prinad = "7",
                                                                                                                    DateModify = DateTime.Now,
                                                                                                                    cod_leshoz = "06798",
                                                                                                                    cod_lesvo = "82",
                                                                                                                    name_lesh = "Солнечный Дук",
                                                                                                                    Rn = "08244000000",
                                                                                                                    AloId = "D1E690EE-169F-46BD-BB20-47908CED1647",
                                                                                                                    Year = 2012,
                                                                                                                    LeshozId = "8A4EEB70-0B05-45F7-8AD7-7949F4ABF1EF",
                                                                                                                },
                                                                                                                    new Model.Leshoz06122012
                                                                                                                    {
                                                                                                                        act = act,
                                                                                                                        ter = "08",
                                                                                                                        Prinad = "7",
                                                                                                                        DateModify = DateTime.Now,
                                                                                                                        cod_leshoz = "06798",
                                                                                                                        cod_lesvo = "83",
                                                                                                                        name_lesh = "Комсомольский Нтб",
                                                                                                                        Rn = "08220000000",
                                                                                                                        AloId = "31DB18F3-FF42-4588-B2BD-C1244B334694",
                                                                                                                        Year = 2012,
                                                                                                                        LeshozId = "77855B73-F08C-418C-891B-AD3E2555774D",
                                                                                                                    },
                                                                                                                        new Model.Leshoz06122012
                                                                                                                        {
                                                                                                                            act = act,
                                                                                                                            ter = "08",
                                                                                                                            Prinad = "7",
                                                                                                                            DateModify = DateTime.Now,
                                                                                                                            cod_leshoz = "06798",
                                                                                                                            cod_lesvo = "84",
                                                                                                                            name_lesh = "Амурский Амр",
                                                                                                                            Rn = "08203000000",
                                                                                                                            AloId = "1FD10A29-0161-41A9-8B2E-88832CE9ACBB",
                                                                                                                            Year = 2012,
                                                                                                                            LeshozId = "F0F27B07-A650-44C5-9A58-C21A6828149C",
                                                                                                                        },
                                                                                                                            new Model.Leshoz06122012
                                                                                                                            {
                                                                                                                                act = act,
                                                                                                                                ter = "08",
                                                                                                                                Prinad = "7",
                                                                                                                                DateModify = DateTime.Now,
                                                                                                                                cod_leshoz = "06798",
                                                                                                                                cod_lesvo = "85",
                                                                                                                                name_lesh = "Ванинский Кнд",
                                                                                                                                Rn = "08212000000",
                                                                                                                                AloId = "F8A24415-1AF8-4AE1-85AB-938FF5FC4104",
                                                                                                                                Year = 2012,
                                                                                                                                LeshozId = "A5C4D082-AD89-4F75-B672-09AC753AD3AB",
                                                                                                                            },
                                                                                                                                new Model.Leshoz06122012
                                                                                                                                {
                                                                                                                                    act = act,
                                                                                                                                    ter = "08",
                                                                                                                                    Prinad = "7",
                                                                                                                                    DateModify = DateTime.Now,
                                                                                                                                    cod_leshoz = "06798",
                                                                                                                                    cod_lesvo = "86",
                                                                                                                                    name_lesh = "П.Осипенко Пос",
                                                                                                                                    Rn = "08237000000",
                                                                                                                                    AloId = "7FC15F42-7196-4D02-8408-46C214CF53DE",
                                                                                                                                    Year = 2012,
                                                                                                                                    LeshozId = "837514FD-6ED1-402A-B579-532D77BB06FC",
                                                                                                                                },
                                                                                                                                    new Model.Leshoz06122012
                                                                                                                                    {
                                                                                                                                        act = act,
                                                                                                                                        ter = "08",
                                                                                                                                        Prinad = "7",
                                                                                                                                        DateModify = DateTime.Now,
                                                                                                                                        cod_leshoz = "06798",
                                                                                                                                        cod_lesvo = "87",
                                                                                                                                        name_lesh = "Совгаванский Свг",
                                                                                                                                        Rn = "08242000000",
                                                                                                                                        AloId = "F883C79A-9502-4DC3-B182-F1446677EE39",
                                                                                                                                        Year = 2012,
                                                                                                                                        LeshozId = "78A4FAA0-4DE7-4ADA-8351-45009EDAFD28",
                                                                                                                                    },
                                                                                                                                        new Model.Leshoz06122012
                                                                                                                                        {
                                                                                                                                            act = act,
                                                                                                                                            ter = "08",
                                                                                                                                            Prinad = "7",
                                                                                                                                            DateModify = DateTime.Now,
                                                                                                                                            cod_leshoz = "06798",
                                                                                                                                            cod_lesvo = "91",
                                                                                                                                            name_lesh = "Солнечный Кмс",
                                                                                                                                            Rn = "08244000000",
                                                                                                                                            AloId = "5DCDB0E8-5E5A-4EDE-8090-1AE259318308",
                                                                                                                                            Year = 2012,
                                                                                                                                            LeshozId = "40C38180-2B4E-4F8F-9BAA-1892002FA0ED",
                                                                                                                                        },
                                                                                                                                            new Model.Leshoz06122012
                                                                                                                                            {
                                                                                                                                                act = act,
                                                                                                                                                ter = "08",
                                                                                                                                                Prinad = "7",
                                                                                                                                                DateModify = DateTime.Now,
                                                                                                                                                cod_leshoz = "06798",
                                                                                                                                                cod_lesvo = "94",
                                                                                                                                                name_lesh = "Хабаровский Амр",
                                                                                                                                                Rn = "08255000000",
                                                                                                                                                AloId = "1FD10A29-0161-41A9-8B2E-88832CE9ACBB",
                                                                                                                                                Year = 2012,
                                                                                                                                                LeshozId = "E2EB328A-BDAD-4B71-BE0A-41F71B2AB644",
                                                                                                                                            },
                                                                                                                                                new Model.Leshoz06122012
                                                                                                                                                {
                                                                                                                                                    act = act,
                                                                                                                                                    ter = "08",
                                                                                                                                                    Prinad = "7",
                                                                                                                                                    DateModify = DateTime.Now,
                                                                                                                                                    cod_leshoz = "06798",
                                                                                                                                                    cod_lesvo = "96",
                                                                                                                                                    name_lesh = "Т.Чумиканский Пос",
                                                                                                                                                    Rn = "08246000000",
                                                                                                                                                    AloId = "7FC15F42-7196-4D02-8408-46C214CF53DE",
                                                                                                                                                    Year = 2012,
                                                                                                                                                    LeshozId = "FFB858F8-5EED-4AB4-A8C5-7B40F0C8535D",
                                                                                                                                                },
                                                                                                                                                    new Model.Leshoz06122012
                                                                                                                                                    {
                                                                                                                                                        act = act,
                                                                                                                                                        ter = "08",
                                                                                                                                                        Prinad = "7",
                                                                                                                                                        DateModify = DateTime.Now,
                                                                                                                                                        cod_leshoz = "06798",
                                                                                                                                                        cod_lesvo = "97",
                                                                                                                                                        name_lesh = "Ванинский Свг",
                                                                                                                                                        Rn = "08212000000",
                                                                                                                                                        AloId = "F883C79A-9502-4DC3-B182-F1446677EE39",
                                                                                                                                                        Year = 2012,
                                                                                                                                                        LeshozId = "F236663C-4A07-4902-8226-D05652EDF3FE",
                                                                                                                                                    },

            });

                //Прочие лесничества
                Database.Insert("Leshoz", new[] {
                new Model.Leshoz06122012
					{
                        // Second Insert of the Year branch, with the same 12 rows as the matching
                        // call in the other branch. Here the LeshozId strings are written inside
                        // curly braces, while the first and second calls pass bare hexadecimal
                        // groups, and each string is passed exactly as written. The 06797 rows
                        // have no AloId, and each 06796 row has the AloId paired with its cod_avia
                        // in the other branch: 170804 maps to the same value as "Амурский Амр",
                        // and 170803 to the same value as "Комсомольский Нтб".
                        act = act,
                        ter = "08",
                        Prinad = "4",
                        DateModify = DateTime.Now,
                        cod_leshoz = "06797",
                        cod_lesvo = "00",
                        name_lesh = "Заповедник ЕАО",
                        Rn = "99205000000",
                        Year = 2012,
                        LeshozId = "{1F5A687D-ACB6-4844-8D94-8CB1F1E7087D}",
                    },
                        new Model.Leshoz06122012
                        {
                            act = act,
                            ter = "08",
                            Prinad = "4",
                            DateModify = DateTime.Now,
                            cod_leshoz = "06797",
                            cod_lesvo = "03",
                            name_lesh = "Бастак",
                            Rn = "99205000000",
                            Year = 2012,
                            LeshozId = "{1E408E3A-1629-4255-98A9-3322FF640026}",
                        },

            new Model.Leshoz06122012
            {
                act = act,
                ter = "08",
                Prinad = "4",
                DateModify = DateTime.Now,
                cod_leshoz = "06796",
                cod_lesvo = "00",
                name_lesh = "Заповедник",
                Rn = "08203000000",
                AloId = "1FD10A29-0161-41A9-8B2E-88832CE9ACBB",
                Year = 2012,
                LeshozId = "{5138142D-028A-4FAC-92A1-72C541232E8F}",
            },

                    new Model.Leshoz06122012 
                    {
                        act = act,
                        ter = "08",
                        Prinad = "4",
                        DateModify = DateTime.Now,
                        cod_leshoz = "06796",
                        cod_lesvo = "01",
                        name_lesh = "Болоньский зап.",
                        Rn = "08203000000",
                        AloId = "1FD10A29-0161-41A9-8B2E-88832CE9ACBB",
                        Year = 2012,
                        LeshozId = "{62BF75CC-CEE6-4F64-8F95-88635B22E581}",
                    },
                        new Model.Leshoz06122012 
                        {
                            act = act,
                            ter = "08",
                            Prinad = "4",
                            DateModify = DateTime.Now,
                            cod_leshoz = "06796",
                            cod_lesvo = "02",
                            name_lesh = "КСМ Амурское л-во",
                            Rn = "08220000000",
                            AloId = "31DB18F3-FF42-4588-B2BD-C1244B334694",
                            Year = 2012,
                            LeshozId = "{0988747A-3B26-43EF-92BC-64113CBB2BC8}",
                        },
                            new Model.Leshoz06122012 
							{
                                act = act,
                                ter = "08",
                                Prinad = "4",
                                DateModify = DateTime.Now,
                                cod_leshoz = "06796",
                                cod_lesvo = "03",
                                name_lesh = "Комсомольский зап.",
                                Rn = "08220000000",
                                AloId = "31DB18F3-FF42-4588-B2BD-C1244B334694",
                                Year = 2012,
                                LeshozId = "{F257082C-FE76-426F-9516-491461890D54}",
                            },
                                new Model.Leshoz06122012
                                {
                                    act = act,
                                    ter = "08",
                                    Prinad = "4",
                                    DateModify = DateTime.Now,
                                    cod_leshoz = "06796",
                                    cod_lesvo = "04",
                                    name_lesh = "Джугджурский",
                                    Rn = "08206000000",
                                    AloId = "EA1BF2D2-5356-483A-AF78-147B5D30BE25",
                                    Year = 2012,
                                    LeshozId = "{C87D1804-1E34-4DE3-9304-0FF63E5991A9}",
                                },
                                    new Model.Leshoz06122012
                                    {
                                        act = act,
                                        ter = "08",
                                        Prinad = "4",
                                        DateModify = DateTime.Now,
                                        cod_leshoz = "06796",
                                        cod_lesvo = "05",
                                        name_lesh = "Ботчинский",
                                        Rn = "08242000000",
                                        AloId = "F883C79A-9502-4DC3-B182-F1446677EE39",
                                        Year = 2012,
                                        LeshozId = "{4D3B4D87-54C4-45D3-B811-3CDCC285938C}",
                                    },
                                        new Model.Leshoz06122012
                                        {
                                            act = act,
                                            ter = "08",
                                            Prinad = "4",
                                            DateModify = DateTime.Now,
                                            cod_leshoz = "06796",
                                            cod_lesvo = "06",
                                            name_lesh = "Буреинский",
                                            Rn = "08214000000",
                                            AloId = "FC2C5E4C-2FE0-454F-B355-E9AB2C9D71C3",
                                            Year = 2012,
                                            LeshozId = "{35E854FA-829D-4D8D-B97C-2848B93EA749}",
                                        },
                                            new Model.Leshoz06122012
                                            {
                                                act = act,
                                                ter = "08",
                                                Prinad = "4",
                                                DateModify = DateTime.Now,
                                                cod_leshoz = "06796",
                                                cod_lesvo = "07",
                                                name_lesh = "Б.Хехцирский",
                                                Rn = "08255000000",
                                                AloId = "8625E67C-E3E7-4062-9FD5-DCE2E7E28319",
                                                Year = 2012,
                                                LeshozId = "{401BA8FA-0ACA-427E-9BED-75A5B4D303A6}",
                                            },
                                                new Model.Leshoz06122012
                                                {
                                                    act = act,
                                                    ter = "08",
                                                    Prinad = "4",
                                                    DateModify = DateTime.Now,
                                                    cod_leshoz = "06796",
                                                    cod_lesvo = "12",
                                                    name_lesh = "КСМ Северное л-во",
                                                    Rn = "08220000000",
                                                    AloId = "31DB18F3-FF42-4588-B2BD-C1244B334694",
                                                    Year = 2012,
                                                    LeshozId = "{56DC285E-6170-4975-922C-0FE37A409944}",
                                                },
                                                    new Model.Leshoz06122012
                                                    {
                                                        act = act,
                                                        ter = "08",
                                                        Prinad = "4",
                                                        DateModify = DateTime.Now,
                                                        cod_leshoz = "06796",
                                                        cod_lesvo = "14",
                                                        name_lesh = "Нац.парк Анюйский",
                                                        Rn = "08228000000",
                                                        AloId = "780F1F66-474B-4DD8-94BC-CA9BD0B12FC3",
                                                        Year = 2012,
                                                        LeshozId = "{4793E486-36E3-4676-A59C-32A3D43AD47A}",
                                                    },
            });

                //Лесн-ва МО РФ
                Database.Insert("Leshoz", new[]{new Model.Leshoz06122012
			{
                        // Last Insert of the Year branch, with the same two 06795 rows as the
                        // other branch and LeshozId again in braces. The "00" row sets neither Rn
                        // nor AloId. The "01" row's AloId is the one paired with cod_avia 170807,
                        // which "Совгаванский Свг" and "Ботчинский" also use. After this call
                        // Apply returns, and no step reads the inserted rows back.
                        act = act,
                        ter = "08",
                        Prinad = "2",
                        DateModify = DateTime.Now,
                        cod_leshoz = "06795",
                        cod_lesvo = "00",
                        name_lesh = "Лесн-ва МО РФ",
                        Year = 2012,
                        LeshozId = "{40FA2CCD-99DF-4F1B-B2A0-25EABD26B45A}",
                    },
                        new Model.Leshoz06122012
                        {
                            act = act,
                            ter = "08",
                            Prinad = "2",
                            DateModify = DateTime.Now,
                            cod_leshoz = "06795",
                            cod_lesvo = "01",
                            name_lesh = "МО РФ свг",
                            Rn = "08242000000",
                            AloId = "F883C79A-9502-4DC3-B182-F1446677EE39",
                            Year = 2012,
                            LeshozId = "{25AAB5B2-8E35-4AAF-8124-09AAF3858708}",
                        },
            });
            }
        }

        /// <summary>
        /// Undoes Apply with five deletes, one per cod_leshoz value Apply writes. It does not check
        /// the Year column and needs none of the row details, because both branches use the same
        /// five codes. The conditions filter on cod_leshoz alone, so they match every Leshoz row
        /// with that code, whatever its ter, Year, Prinad or which branch inserted it.
        /// </summary>
        public void Revert()
        {

            // Covers the six Prinad "7" rows from the start of the first Insert. Their cod_lesvo
            // values are 00, 07, 17, 27, 37 and 47.
            Database.Delete("Leshoz", "cod_leshoz='06799'");
            // Covers the 33 rows that share cod_leshoz 06798. This is the largest group and the
            // rest of the first Insert, from cod_lesvo "00" through "97".
            Database.Delete("Leshoz", "cod_leshoz='06798'");
            // Covers the two 06797 rows, cod_lesvo "00" and "03", from the second Insert.
            Database.Delete("Leshoz", "cod_leshoz='06797'");
            // Covers the ten 06796 rows from the second Insert. Its cod_lesvo values are 00
            // through 07, then 12 and 14.
            Database.Delete("Leshoz", "cod_leshoz='06796'");
            // Covers the two Prinad "2" rows from the last Insert, including the "00" row that has
            // no Rn. After this line, no row with any of the five codes is left in Leshoz.
            Database.Delete("Leshoz", "cod_leshoz='06795'");
		}
	}
}
