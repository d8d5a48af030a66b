/*
 * Migration 510 inserts seventeen fixed Leshoz rows for territory "69", spread over six cod_leshoz
 * codes. Under each code there is a row with cod_lesvo "00", followed by rows numbered "01"
 * upward. Every row has act "0" and null Rn, cod_avia and zon_kod. Apply does not check for
 * existing rows, so running it again inserts the same rows again, and Revert deletes nothing.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(510)]
    public class v510AddRowsToLeshozLostInTomsk2007 : IMigration
    {
        #region Implementation of IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавить недостающие ленсичества за 2007 год для Томской авиабазы"; }
        }

        public void Apply()
        {
            // The column and value arrays pair up by position: cod_leshoz, cod_lesvo, Prinad, Rn,
            // name_lesh, cod_avia, ter, act, zon_kod. Both arrays must stay nine long and in that
            // order. If migration 50 has run, its default and trigger also fill DateModify for
            // these rows. Code 016324 gets rows 00 and 01 with Prinad "1".
            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016324", "00", "1", null, "Калтайский", null, "69", "0", null });

            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016324", "01", "1", null, "Калтайское", null, "69", "0", null });

            // Code 016326 gets four rows, 00 through 03, all with Prinad "1".
            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016326", "00", "1", null, "Катайгинский", null, "69", "0", null });

            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016326", "01", "1", null, "Верхнекетское", null, "69", "0", null });

            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016326", "02", "1", null, "Обь-Енисейское", null, "69", "0", null });

            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016326", "03", "1", null, "Катайгинское", null, "69", "0", null });

            // Code 016327 gets rows 00 through 02 with Prinad "1", the last code with that value.
            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016327", "00", "1", null, "Максимоярский", null, "69", "0", null });

            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016327", "01", "1", null, "Белояровское", null, "69", "0", null });

            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016327", "02", "1", null, "Максимоярское", null, "69", "0", null });

            // From code 016331 onward, Prinad is "7" instead of "1". Code 016331 gets rows 00
            // through 02.
            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016331", "00", "7", null, "Шегарский сельский", null, "69", "0", null });

            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016331", "01", "7", null, "Маркеловское", null, "69", "0", null });

            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016331", "02", "7", null, "Шегарское", null, "69", "0", null });

            // Code 016338 gets two rows, 00 and 01, with Prinad "7".
            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016338", "00", "7", null, "Кривошеинский сельский", null, "69", "0", null });

            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016338", "01", "7", null, "Кривошеинское", null, "69", "0", null });

            // Code 016339 gets rows 00 through 02 with Prinad "7". It is the sixth and last code,
            // which brings the total to seventeen rows.
            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016339", "00", "7", null, "Колпашевский сельский", null, "69", "0", null });

            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016339", "01", "7", null, "Тогурское", null, "69", "0", null });

            Database.Insert("Leshoz"
                            , new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" }
                            , new[] { "016339", "02", "7", null, "Чажемтовское", null, "69", "0", null });
        }

        public void Revert()
        {
        }

        #endregion
    }
}
