/*
 * Sets up WeightCoef defaults in dbo.MeteoStation as migration 730. It adds a default of 1 and
 * sets every WeightCoef to 1 when their sum, with nulls counted as 0, is 0. It also sets lAct to 1
 * for stations with id_ter '87' and a non-null alo_bzo.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(730)]
    public class v730AlterTableMeteostation : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление значение Default=1 для поля WeightCoef в MeteoStation"; }
        }

        public void Apply()
        {
            Database.ExecuteNonQuery(@"
ALTER TABLE dbo.MeteoStation ADD CONSTRAINT
DF_MeteoStation_WeightCoef DEFAULT 1 FOR WeightCoef
");
            // SUM returns a single row; on an empty table it is NULL, the comparison with 0 is not
            // true, and nothing is updated.
            Database.ExecuteNonQuery(@"
declare @sumWeight int
declare cur cursor for 
select SUM(ISNULL(WeightCoef,0)) as sumWeight
from MeteoStation
open cur
fetch next from cur into @sumWeight
if (@sumWeight = 0)
  update MeteoStation set WeightCoef = 1
CLOSE cur
DEALLOCATE cur
");

            Database.Update("Meteostation", new[] { "lAct" }, new[] { "1" }, "id_ter='87' and alo_bzo is not null");
        }

        public void Revert()
        {
            Database.ExecuteNonQuery(@"
IF  EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'[DF_MeteoStation_WeightCoef]') AND type = 'D')
BEGIN
ALTER TABLE [dbo].[MeteoStation] DROP CONSTRAINT [DF_MeteoStation_WeightCoef]
END
");
        }

        #endregion
    }
}
