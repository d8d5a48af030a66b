/*
 * Switches off the Zona rows with zon_kod 4 to 7 by setting act to NULL. Revert sets act to 1 for
 * the same rows, whatever its value was before.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2017
{
    [Migration(3240)]
    public class v3240___Make_cosmo_zones_inactive:IMigration
    {
        public void Apply()
        {
            string query = @"UPDATE Zona SET act = NULL WHERE Zona.zon_kod in (4,5,6,7) ";
            Database.ExecuteNonQuery(query);
        }

        public void Revert()
        {
            string query = @"UPDATE Zona SET act = 1 WHERE Zona.zon_kod in (4,5,6,7) ";
            Database.ExecuteNonQuery(query);
        }

        public string Name
        {
            get { return "Смена активности у зон космо"; }
        }

        public ITransformationProvider Database { get; set; }
    }
}
