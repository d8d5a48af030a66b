/*
 * Seeds reference rows for territory code "05": twelve RNK rows and thirty Leshoz rows. Each row
 * is written only when a count query on its key finds none. Apply runs every check and insert
 * through the Database provider, so running it again, or over tables that are already partly
 * filled, adds only the rows that are absent. Revert deletes the RNK rows by the same key pairs.
 * It clears Leshoz by cod_leshoz alone, so one delete covers a parent row and all of its sub-rows.
 * Both methods use the two table names held in the fields and need Database assigned first.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// Добавление районов и лесничеств для Приморского края
    /// </summary>
    [Migration(1010)]
    public class v1010 : IMigration
    {
        /// <summary>
        /// Target of every Leshoz insert and delete. Insert and Delete take this schema-qualified
        /// name, but the count queries in Apply name the bare table Leshoz in raw SQL, so a change
        /// of table or schema has to be made in both places. Rows are keyed by the pair cod_leshoz
        /// and cod_lesvo. A parent unit uses cod_lesvo "00" and its sub-units use "01" upward; for
        /// example, 06698 has the rows 00 to 03.
        /// </summary>
        private SchemaQualifiedObjectName Leshoz = new SchemaQualifiedObjectName
        {
            Name = "Leshoz",
            Schema = "dbo"
        };

        /// <summary>
        /// Target of the RNK inserts and deletes. A row here is identified by rn_kod together with
        /// TerId, and every row this migration touches has TerId "05". The existence checks in
        /// Apply and the delete filters in Revert both match on that pair, so if a code is edited
        /// in one method it must be edited identically in the other, or Revert will miss the row.
        /// </summary>
        private SchemaQualifiedObjectName RNK = new SchemaQualifiedObjectName
        {
            Name = "RNK",
            Schema = "dbo"
        };

        /// <summary>
        /// Provider through which every count query, insert and delete runs. Apply and Revert use
        /// it without a null check, so it must be assigned before either is called. The same
        /// instance serves both the scalar check for a row and the write that follows it.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Fixed text, the same wording as the class summary; nothing in this class reads it.
        /// </summary>
        public string Name
        {
            get
            {
                return "Добавление районов и лесничеств для Приморского края";
            }
        }

        /// <summary>
        /// Works in two passes, RNK and then Leshoz, and every row follows the same
        /// check-then-insert step. String.Format places the key in a count(*) query,
        /// Convert.ToInt32 turns the scalar result into an int, and Insert runs only when that int
        /// is 0. For example, if RNK already holds rn_kod 05401000000 with TerId 05, the
        /// Владивостокский check returns 1, that insert is skipped, and the rest still proceed. All
        /// values are passed as strings and act is always "1". Every Leshoz row passes null for Rn,
        /// cod_avia and zon_kod, and ter "05".
        /// </summary>
        public void Apply()
        {
            //Арсеньевский р-н
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from RNK where rn_kod='{0}' and TerId='{1}'", "05403000000", "05"))) == 0)
                Database.Insert(RNK, new[] { "rn_kod", "rn_name", "act", "TerId" }, new[] { "05403000000", "Арсеньевский", "1", "05" });
            //Артемовский р-н
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from RNK where rn_kod='{0}' and TerId='{1}'", "05405000000", "05"))) == 0)
                Database.Insert(RNK, new[] { "rn_kod", "rn_name", "act", "TerId" }, new[] { "05405000000", "Артемовский", "1", "05" });
            //Владивостокский р-н
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from RNK where rn_kod='{0}' and TerId='{1}'", "05401000000", "05"))) == 0)
                Database.Insert(RNK, new[] { "rn_kod", "rn_name", "act", "TerId" }, new[] { "05401000000", "Владивостокский", "1", "05" });
            //Дальнегорский р-н
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from RNK where rn_kod='{0}' and TerId='{1}'", "05407000000", "05"))) == 0)
                Database.Insert(RNK, new[] { "rn_kod", "rn_name", "act", "TerId" }, new[] { "05407000000", "Дальнегорский", "1", "05" });
            //Дальнереченский р-н
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from RNK where rn_kod='{0}' and TerId='{1}'", "05408000000", "05"))) == 0)
                Database.Insert(RNK, new[] { "rn_kod", "rn_name", "act", "TerId" }, new[] { "05408000000", "Дальнереченский", "1", "05" });
            //Лесозаводский р-н
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from RNK where rn_kod='{0}' and TerId='{1}'", "05411000000", "05"))) == 0)
                Database.Insert(RNK, new[] { "rn_kod", "rn_name", "act", "TerId" }, new[] { "05411000000", "Лесозаводский", "1", "05" });
            //Находкинский р-н
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from RNK where rn_kod='{0}' and TerId='{1}'", "05414000000", "05"))) == 0)
                Database.Insert(RNK, new[] { "rn_kod", "rn_name", "act", "TerId" }, new[] { "05414000000", "Находкинский", "1", "05" });
            //Партизанский р-н
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from RNK where rn_kod='{0}' and TerId='{1}'", "05417000000", "05"))) == 0)
                Database.Insert(RNK, new[] { "rn_kod", "rn_name", "act", "TerId" }, new[] { "05417000000", "Партизанский", "1", "05" });
            //Спасск-Дальний р-н
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from RNK where rn_kod='{0}' and TerId='{1}'", "05420000000", "05"))) == 0)
                Database.Insert(RNK, new[] { "rn_kod", "rn_name", "act", "TerId" }, new[] { "05420000000", "Спасск-Дальний", "1", "05" });
            //Уссурийский р-н
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from RNK where rn_kod='{0}' and TerId='{1}'", "05423000000", "05"))) == 0)
                Database.Insert(RNK, new[] { "rn_kod", "rn_name", "act", "TerId" }, new[] { "05423000000", "Уссурийский", "1", "05" });
            //Большой Камень г.
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from RNK where rn_kod='{0}' and TerId='{1}'", "05506000000", "05"))) == 0)
                Database.Insert(RNK, new[] { "rn_kod", "rn_name", "act", "TerId" }, new[] { "05506000000", "Большой Камень", "1", "05" });
            //Фокино г.
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from RNK where rn_kod='{0}' and TerId='{1}'", "05547000000", "05"))) == 0)
                Database.Insert(RNK, new[] { "rn_kod", "rn_name", "act", "TerId" }, new[] { "05547000000", "Фокино", "1", "05" });


            //Сихотэ-Алинское
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06699", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06699", "00", "4", null, "Сихотэ-Алинское", null, "05", "1", null });

            //Тернейское л-во
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06699", "01"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06699", "01", "4", null, "Тернейское", null, "05", "1", null });

            //Куруминское л-во
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06699", "02"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06699", "02", "4", null, "Куруминское", null, "05", "1", null });

            //Прибрежное л-во
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06699", "03"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06699", "03", "4", null, "Прибрежное", null, "05", "1", null });

            //Колумбейское л-во
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06699", "04"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06699", "04", "4", null, "Колумбейское", null, "05", "1", null });

            //Нижне-Колумбейское л-во
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06699", "05"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06699", "05", "4", null, "Нижне-Колумбейское", null, "05", "1", null });

            //Лазовский ГПЗ
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06698", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06698", "00", "4", null, "Лазовский ГПЗ им Л.Г. Капланова", null, "05", "1", null });

            //Лазовское л-во
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06698", "01"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06698", "01", "4", null, "Лазовское", null, "05", "1", null });

            //Киевское л-во
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06698", "02"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06698", "02", "4", null, "Киевское", null, "05", "1", null });

            //Преображенское л-во
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06698", "03"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06698", "03", "4", null, "Преображенское", null, "05", "1", null });

            //ГПЗ Уссурийский
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06697", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06697", "00", "4", null, "ГПЗ Уссурийский им. В.Л. Комарова", null, "05", "1", null });

            //Комаровское л-во
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06697", "01"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06697", "01", "4", null, "Комаровское", null, "05", "1", null });

            //Суворовское л-во
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06697", "02"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06697", "02", "4", null, "Суворовское", null, "05", "1", null });

            //ГПЗ Ханкайский
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06696", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06696", "00", "4", null, "ГПЗ Ханкайский", null, "05", "1", null });

            //ГПБЗ Кедровая падь
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06695", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06695", "00", "4", null, "ГПБЗ Кедровая падь", null, "05", "1", null });

            //Дальневосточный морской ГПБЗ
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06694", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06694", "00", "4", null, "Дальневосточный морской ГПБЗ ДВО РАН", null, "05", "1", null });

            //Национальный парк Зов тигра
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06693", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06693", "00", "4", null, "Национальный парк Зов тигра", null, "05", "1", null });

            // Sub-unit 01 of 06693, whose 00 row is inserted just above. It carries the same
            // Prinad and ter values as that parent row. Revert has no delete of its own for this
            // row, because its delete of cod_leshoz 06693 matches every cod_lesvo under that code.
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06693", "01"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06693", "01", "4", null, "Северное", null, "05", "1", null });

            // Sub-unit 02 of 06693. It is checked by the pair 06693/02, so it is inserted even
            // when the 00 and 01 rows already exist. The three 06693 rows are added or skipped
            // independently of one another.
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06693", "02"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06693", "02", "4", null, "Южное", null, "05", "1", null });
            
            //Национальный парк Удэгейская легенда
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06692", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06692", "00", "4", null, "Национальный парк Удэгейская легенда", null, "05", "1", null });

            // Sub-unit 01 of 06692. As with every Leshoz row here, the existence check uses both
            // key columns, so an existing row with the same cod_leshoz but a different cod_lesvo
            // does not prevent this insert.
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06692", "01"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06692", "01", "4", null, "Пихтовое", null, "05", "1", null });

            // Sub-unit 02 of 06692, and the last sub-unit in Apply. Only single 00 rows follow it:
            // 06691 with Prinad "4", then 06690 down to 06684, seven rows with Prinad "2".
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06692", "02"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06692", "02", "4", null, "Далнекутское", null, "05", "1", null });
            
            //Гос. природный заказник Леопардовый
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06691", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06691", "00", "4", null, "Гос. природный заказник Леопардовый", null, "05", "1", null });
            
            //Военное л-во №247
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06690", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06690", "00", "2", null, "Военное л-во №247", null, "05", "1", null });

            //Военное л-во №250
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06689", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06689", "00", "2", null, "Военное л-во №250", null, "05", "1", null });

            //Военное л-во Тихоокеанское
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06688", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06688", "00", "2", null, "Военное л-во Тихоокеанское", null, "05", "1", null });

            //Военное л-во Сергеевское
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06687", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06687", "00", "2", null, "Военное л-во Сергеевское", null, "05", "1", null });

            //Военное л-во Барабашское
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06686", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06686", "00", "2", null, "Военное л-во Барабашское", null, "05", "1", null });

            //Военное л-во Паризанское
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06685", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06685", "00", "2", null, "Военное л-во Паризанское", null, "05", "1", null });

            //Военное л-во Уссурийское
            if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06684", "00"))) == 0)
                Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                    new[] { "06684", "00", "2", null, "Военное л-во Уссурийское", null, "05", "1", null });
        }

        /// <summary>
        /// Each RNK delete uses the same rn_kod and TerId pair that Apply checked. Each Leshoz
        /// delete filters on cod_leshoz only, so sixteen calls clear all thirty Leshoz rows. For
        /// example, the single 06699 delete removes cod_lesvo 00 through 05, which is six rows. The
        /// label comments that have no call beneath them mark sub-rows that the delete above them
        /// already covers. The RNK rows are deleted first and the Leshoz rows after them.
        /// </summary>
        public void Revert()
        {
            //Арсеньевский р-н
            Database.Delete(RNK, "rn_kod='05403000000' and TerId='05'");
            //Артемовский р-н
            Database.Delete(RNK, "rn_kod='05405000000' and TerId='05'");
            //Владивостокский р-н
            Database.Delete(RNK, "rn_kod='05401000000' and TerId='05'");
            //Дальнегорский р-н
            Database.Delete(RNK, "rn_kod='05407000000' and TerId='05'");
            //Дальнереченский р-н
            Database.Delete(RNK, "rn_kod='05408000000' and TerId='05'");
            //Лесозаводский р-н
            Database.Delete(RNK, "rn_kod='05411000000' and TerId='05'");
            //Находкинский р-н
            Database.Delete(RNK, "rn_kod='05414000000' and TerId='05'");
            //Партизанский р-н
            Database.Delete(RNK, "rn_kod='05417000000' and TerId='05'");
            //Спасск-Дальний р-н
            Database.Delete(RNK, "rn_kod='05420000000' and TerId='05'");
            //Уссурийский р-н
            Database.Delete(RNK, "rn_kod='05423000000' and TerId='05'");
            //Большой Камень г.
            Database.Delete(RNK, "rn_kod='05506000000' and TerId='05'");
            //Фокино г.
            Database.Delete(RNK, "rn_kod='05547000000' and TerId='05'");

            
            //Сихотэ-Алинское
            Database.Delete(Leshoz, "cod_leshoz='06699'");
            //Тернейское л-во
            //Куруминское л-во
            //Прибрежное л-во
            //Колумбейское л-во
            //Нижне-Колумбейское л-во

            
            //Лазовский ГПЗ
            Database.Delete(Leshoz, "cod_leshoz='06698'");
            //Лазовское л-во
            //Киевское л-во
            //Преображенское л-во

            //ГПЗ Уссурийский
            Database.Delete(Leshoz, "cod_leshoz='06697'");
            //Комаровское л-во
            //Суворовское л-во

            //ГПЗ Ханкайский
            Database.Delete(Leshoz, "cod_leshoz='06696'");

            //ГПБЗ Кедровая падь
            Database.Delete(Leshoz, "cod_leshoz='06695'");

            //Дальневосточный морской ГПБЗ ДВО РАН
            Database.Delete(Leshoz, "cod_leshoz='06694'");

            //Национальный парк Зов тигра
            Database.Delete(Leshoz, "cod_leshoz='06693'");
            //Северное
            //Южное

            //Национальный парк Удэгейская легенда
            Database.Delete(Leshoz, "cod_leshoz='06692'");
            //Пихтовое
            //Далнекутское

            //Гос. природный заказник Леопардовый
            Database.Delete(Leshoz, "cod_leshoz='06691'");
            
            //Военное л-во №247
            Database.Delete(Leshoz, "cod_leshoz='06690'");
            
            //Военное л-во №250
            Database.Delete(Leshoz, "cod_leshoz='06689'");
            
            //Военное л-во Тихоокеанское
            Database.Delete(Leshoz, "cod_leshoz='06688'");
            
            //Военное л-во Сергеевское
            Database.Delete(Leshoz, "cod_leshoz='06687'");
            
            //Военное л-во Барабашское
            Database.Delete(Leshoz, "cod_leshoz='06686'");
            
            //Военное л-во Паризанское
            Database.Delete(Leshoz, "cod_leshoz='06685'");
            
            //Военное л-во Уссурийское
            Database.Delete(Leshoz, "cod_leshoz='06684'");
        }
    }
}
