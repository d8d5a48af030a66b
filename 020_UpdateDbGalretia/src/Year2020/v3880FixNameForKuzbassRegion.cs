/*
 * Renames region ter '32   ' to 'Кемеровская область-Кузбасс' in its 2019 and 2020 Ter rows;
 * Revert writes back 'Кемеровская область'.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2020
{
    ///<summary>
    /// @version  2.9.4.0_Yasen.20_20 - 02.11.2020
    /// Исправляет название Кемеровской области на "Кемеровская область-Кузбасс" 
    /// </summary>
    [Migration(3880)]
    public class v3880FixNameForKuzbassRegion : IMigration
    {
        #region Implementation of IMigration
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Исправляет название Кемеровской области на \"Кемеровская область-Кузбасс\""; }
        }

        public void Apply()
        {
            // Rows for other years are left untouched, and running this again rewrites the same
            // value.
            Database.ExecuteNonQuery(@"
            UPDATE [dbo].[Ter]
               SET [name_ter] = 'Кемеровская область-Кузбасс'
            WHERE [ter] = '32   ' AND ( [Year] = 2020 OR [Year] = 2019 )
            ");
        }

        public void Revert()
        {
            // Writes a fixed name, so any different name held before Apply is not restored.
            Database.ExecuteNonQuery(@"
            UPDATE [dbo].[Ter]
               SET [name_ter] = 'Кемеровская область'
            WHERE [ter] = '32   ' AND ( [Year] = 2020 OR [Year] = 2019 )
            ");
        }
        #endregion
    }
}
