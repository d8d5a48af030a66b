/*
 * Fills in a missing TerId on Yasen.PeopleType and Yasen.TechnicType rows, using the Ter that has
 * the most fires. An inner query counts fires per ter code across all years through Fires, Leshoz
 * and Ter, then takes the top code. The outer query picks the Ter row with that code whose Year
 * equals the updated row's Year. Only rows whose TerId is NULL are touched.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2020
{
    ///<summary>
    /// @version  2.9.4.0_Yasen.20_12  - 23.09.2020
    /// Проставление субъекта региональным командам и технике 
    /// </summary>
    [Migration(3850)]
    public class v3850SetTerIdPeopleTypeAndTechnicType : IMigration
    {
        #region Implementation of IMigration
        public string Name
        {
            get { return "Проставление субъекта региональным командам и технике"; }
        }

        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            // COUNT(tt.ter) skips NULLs, so fires with no Leshoz or Ter form a group with count 0.
            // That group wins only if no fire has a ter at all. Example: ter '10' with 40 fires
            // and ter '20' with 15 fires gives '10'. If no Ter row with that code exists for the
            // row's Year, the subquery yields NULL and TerId stays NULL. When two codes tie on
            // count, the result is whichever row TOP 1 returns.
            Database.ExecuteNonQuery(@"             
            UPDATE [Yasen].[PeopleType]
              SET [TerId] = (
					            SELECT TOP 1 t.TerId 
					            FROM [dbo].[Ter] AS t
					            WHERE t.ter = (
   										            SELECT xx.ter FROM 
   										            (
   											            SELECT TOP 1 tt.ter, COUNT(tt.ter) AS TerCount
						                                FROM [dbo].[Fires] AS ff
						                                LEFT JOIN [dbo].[Leshoz] AS lz ON ff.LeshozId = lz.LeshozId
						                                LEFT JOIN [dbo].Ter AS tt ON tt.TerId = lz.TerId
						                                GROUP BY tt.ter
							                            ORDER BY TerCount DESC
						                            ) AS xx
   									               ) AND [Yasen].[PeopleType].Year = t.Year
                              ) 
              WHERE TerId IS NULL
            ");

            // Same lookup for TechnicType, correlated on that table's own Year.
            Database.ExecuteNonQuery(@"
              UPDATE [Yasen].[TechnicType]
              SET [TerId] = (
					            SELECT TOP 1 t.TerId 
					            FROM [dbo].[Ter] AS t
					            WHERE t.ter = (
   										            SELECT xx.ter FROM 
   										            (
   											            SELECT TOP 1 tt.ter, COUNT(tt.ter) AS TerCount
						                                FROM [dbo].[Fires] AS ff
						                                LEFT JOIN [dbo].[Leshoz] AS lz ON ff.LeshozId = lz.LeshozId
						                                LEFT JOIN [dbo].Ter AS tt ON tt.TerId = lz.TerId
						                                GROUP BY tt.ter
							                            ORDER BY TerCount DESC
						                            ) AS xx
   									               ) AND [Yasen].[TechnicType].Year = t.Year
                              ) 
              WHERE TerId IS NULL
            ");
        }

        /// <summary>
        /// The body is empty, so TerId values assigned by Apply remain after a rollback.
        /// </summary>
        public void Revert()
        {

        }
        #endregion
    }
}
