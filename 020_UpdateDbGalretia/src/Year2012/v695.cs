/*
 * Adds a foreign key from dbo.BKPOFlightPlanPoint.id_fplan to dbo.BKPOFlightPlan.id with cascading
 * delete, so deleting a plan removes its points. Revert drops the constraint only if
 * sys.foreign_keys shows it on that table.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// В таблице 'Поворотные точки' добавлен внешний ключ к таблице 'Маршрутному заданию'
    /// </summary>
    [Migration(695)]
    public class v695 : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }
        
        public string Name
        {
            get { return "Обновление таблицы 'Поворотные точки'"; }
        }

        public void Apply()
        {
            // The ALTER fails if any existing point holds an id_fplan with no matching plan,
            // because by default SQL Server checks current rows when it adds the constraint.
            Database.ExecuteNonQuery(
@"
ALTER TABLE dbo.BKPOFlightPlanPoint ADD CONSTRAINT
	FK_BKPOFlightPlanPoint_BKPOFlightPlan FOREIGN KEY
	(
	id_fplan
	) REFERENCES dbo.BKPOFlightPlan
	(
	id
	) ON UPDATE  NO ACTION 
	 ON DELETE  CASCADE 
");
        }

        public void Revert()
        {
            Database.ExecuteNonQuery(
@"IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_BKPOFlightPlanPoint_BKPOFlightPlan]') AND parent_object_id = OBJECT_ID(N'[dbo].[BKPOFlightPlanPoint]'))
ALTER TABLE [dbo].[BKPOFlightPlanPoint] DROP CONSTRAINT [FK_BKPOFlightPlanPoint_BKPOFlightPlan]");
        }

        #endregion
    }
}
