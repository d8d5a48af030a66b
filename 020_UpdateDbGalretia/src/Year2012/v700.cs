/*
 * Sets FlightTime to 0 on every row of Yasen.VSCostByType with no row condition, overwriting the
 * summed times stored when that table was filled.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(700)]
    public class v700 : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }
        
        public string Name
        {
            get { return "Обнуление FlightTime в таблице VSCostByType"; }
        }

        public void Apply()
        {
            Database.ExecuteNonQuery(@"UPDATE Yasen.VSCostByType SET FlightTime = 0");
        }

        public void Revert()
        {
            
        }

        #endregion
    }
}
