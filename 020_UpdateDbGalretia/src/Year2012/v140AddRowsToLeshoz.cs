/*
 * Adds two forestry rows with cod_leshoz 09322 and 09323 to Leshoz, and Revert removes them again.
 * Both rows share cod_lesvo 00, Prinad 4, ter 71100 and act 1, and pass null for Rn, cod_avia and
 * zon_kod, so those columns must accept NULL. Revert deletes by the pair of cod_leshoz and
 * cod_lesvo, so any other row with the same pair is removed too.
 */
namespace UpdateDb.Galretia.Year2012
{
    using Torsalin.Common;
    using ELNOVIK.Migrator.Framework;

    /// <summary>
    /// Миграция создана 2012/08/09 23:29:14
    /// </summary>
    /// <remarks>
    /// Изменяет БД YaSender.
    /// </remarks>
    [ELNOVIK.Migrator.Framework.Migration(140)]
    public class v140AddRowsToLeshoz : IMigration
    {
        /// <summary>
        /// Провайдер БД
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Описание миграции
        /// </summary>
        public string Name
        {
            get
            {
                return @"Добавление лесничеств для ХМАО: Малая Сосьва, Юганский.";
            }
        }

        /// <summary>
        /// Выполнение миграции
        /// </summary>
        public void Apply()
        {
            //Добавляем новые лесничества
            Database.Insert("Leshoz", 
                new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
    new string []{"09322","00","4",null,"Малая Сосьва",null,"71100","1",null});

            // Same values as the first row except for the code and the name.
            Database.Insert("Leshoz",
                new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                new string[] { "09323", "00", "4", null, "Юганский", null, "71100", "1", null });

        }
        
        /// <summary>
        /// Откат миграции
        /// </summary>
        public void Revert()
        {
            //Удаляем лесничества
            Database.Delete("Leshoz", @"cod_leshoz='09322' and cod_lesvo='00'");
            Database.Delete("Leshoz", @"cod_leshoz='09323' and cod_lesvo='00'");
        }
    }
}
