/*
 * Replaces the TerritoryCharacteristic index on TerId and Year with a unique constraint of the
 * same name. Apply first drops the old index if it exists. It then deletes duplicate rows so that
 * each (TerId, Year) pair keeps one row, and only then adds the constraint. The deduplication must
 * come before the constraint, or adding it would fail on existing duplicates. Revert does nothing.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2013
{
    /// <summary>
    /// Модификация индекса в таблице TerritoryCharacteristic
    /// </summary>
    [Migration(1490)]
    public class v1490 : IMigration
    {
        
        /// <summary>
        /// Only AddUniqueConstraint uses this name; the raw SQL statements refer to the table
        /// directly.
        /// </summary>
        private SchemaQualifiedObjectName TerritoryCharacteristic = new SchemaQualifiedObjectName
                                                                        {
                                                                            Name = "TerritoryCharacteristic",
                                                                            Schema = "dbo"
                                                                        };

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Модификация индекса в таблице TerritoryCharacteristic";
            }
        }

        public void Apply()
        {
            // Dropping the index by name frees that name for the unique constraint added at the
            // end.
            Database.ExecuteNonQuery(string.Format(@"IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[TerritoryCharacteristic]') AND name = N'IX_TerritoryCharacteristic_TerId_Year')
DROP INDEX [IX_TerritoryCharacteristic_TerId_Year] ON [dbo].[TerritoryCharacteristic] WITH ( ONLINE = OFF )
GO"));
            // For each pair with more than one row, the cursor keeps the row with the largest
            // ForestFondSquare and deletes the others. For example, three rows for one pair with
            // squares 10, 25 and 7 leave only the row with 25. When several rows tie for the
            // largest square, top(1) keeps one of them.
            Database.ExecuteNonQuery(string.Format(
    @"declare 
@TerId uniqueidentifier, 
@Year numeric(4,0)
DECLARE TerCharCursor CURSOR FOR 

 select TerId, Year
  from dbo.TerritoryCharacteristic
  group by TerId, Year
  having count(TerritoryCharacteristicId)>1

OPEN TerCharCursor

FETCH NEXT FROM TerCharCursor 
INTO @TerId, @Year

WHILE @@FETCH_STATUS = 0
BEGIN

 declare @id uniqueidentifier

 set @id = (select top(1) TerritoryCharacteristicId from dbo.TerritoryCharacteristic 
       where (TerId = @TerId)
      and (Year = @Year)
      order by ForestFondSquare desc)

 delete from dbo.TerritoryCharacteristic  where  (TerId = @TerId)
      and (Year = @Year)
      and (TerritoryCharacteristicId <> @id) 

 FETCH NEXT FROM TerCharCursor 
 INTO @TerId, @Year
      
END 
CLOSE TerCharCursor;
DEALLOCATE TerCharCursor;"
                ));
            // This runs last, once each (TerId, Year) pair has a single row.
            Database.AddUniqueConstraint("IX_TerritoryCharacteristic_TerId_Year", TerritoryCharacteristic, new[] { "TerId", "Year" });
        }

        public void Revert()
        {
        }

}
}
