/*
 * Multiplies every FlightTime value in dbo.VS and Yasen.VSCostByType by 60, and replaces stored
 * values of 10000 or more with 599999. Apply and Revert run only when both tables and both columns
 * exist. Revert divides each value by 60.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
    [Migration(3500)]
    public class FlightTimeToMinutes : IMigration

    {
        /// <summary>
        /// Table VS
        /// </summary>
        private SchemaQualifiedObjectName VS = new SchemaQualifiedObjectName { Name = "VS", Schema = "dbo" };

        /// <summary>
        /// Table VSCostByType
        /// </summary>
        private SchemaQualifiedObjectName VSCostByType = new SchemaQualifiedObjectName { Name = "VSCostByType", Schema = "Yasen" };

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Изменение столбца FlightTime в таблицах: dbo.VS и Yasen.VSCostByType";
            }
        }

        public void Apply()
        {
            if (Database.TableExists(VS) && Database.ColumnExists(VS, "FlightTime") &&
                Database.TableExists(VSCostByType) && Database.ColumnExists(VSCostByType, "FlightTime"))
            {
                // The cap has to run before the multiplication. In the other order, a multiplied
                // value such as 200 * 60 = 12000 would then be caught by the cap. The largest
                // value that gets multiplied is 9999 * 60 = 599940, which stays just below 599999.
                Database.ExecuteNonQuery("Update dbo.VS Set FlightTime = 599999 Where FlightTime >= 10000");
                Database.ExecuteNonQuery("Update dbo.VS Set FlightTime = FlightTime * 60 Where FlightTime < 10000");

                Database.ExecuteNonQuery("Update Yasen.VSCostByType Set FlightTime = 599999 Where FlightTime >= 10000");
                Database.ExecuteNonQuery("Update Yasen.VSCostByType Set FlightTime = FlightTime * 60 Where FlightTime < 10000");
            }
        }

        public void Revert()
        {
            if (Database.TableExists(VS) && Database.ColumnExists(VS, "FlightTime") &&
                Database.TableExists(VSCostByType) && Database.ColumnExists(VSCostByType, "FlightTime"))
            {
                // The division is applied to every row, including rows that Apply set to 599999.
                Database.ExecuteNonQuery("Update dbo.VS Set FlightTime = FlightTime / 60");
                Database.ExecuteNonQuery("Update Yasen.VSCostByType Set FlightTime = FlightTime / 60");
            }
        }
    }
}
