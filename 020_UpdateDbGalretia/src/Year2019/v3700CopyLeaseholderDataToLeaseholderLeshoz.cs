/*
 * Moves the Leshoz links out of Yasen.Leaseholder into Yasen.LeaseholderLeshoz. Apply copies the
 * LeshozId/LesvoId pairs into new link rows, drops the old foreign keys and then the two columns.
 * Revert adds the columns and keys back, copies link values back into Leaseholder and empties the
 * link table, leaving the table itself for migration 3690 to drop. Each method runs only when the
 * schema is in the state the other one leaves.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
	[Migration(3700)]
	public class v3700CopyLeaseholderDataToLeaseholderLeshoz : IMigration
	{
		#region Implementation of IMigration

		public string Name
		{
			get { return "Копирует данные из таблицы Leaseholder в таблицу LeaseholderLeshoz"; }
		}

		/// <summary>
		/// Возвращает или задает Database
		/// </summary>
		public ITransformationProvider Database { get; set; }

		public void Apply()
		{
			// The guard needs both old columns and the new table. If the columns are already gone,
			// nothing is copied a second time.
			if (Database.ColumnExists(leaseholder, leshozId) && Database.ColumnExists(leaseholder, lesvoId) &&
			    Database.TableExists(leaseholderLeshoz))
			{
				// Only rows whose LeshozId is non-null and present in dbo.Leshoz are copied, which
				// keeps FK_LeaseholderLeshoz_Leshoz satisfied. For example, a leaseholder with a
				// NULL LeshozId gets no link row, and its LesvoId is dropped along with the column
				// below.
				Database.ExecuteNonQuery(@"
                    INSERT INTO [Yasen].[LeaseholderLeshoz]
	                    ([LeaseholderLeshozId],[LeaseholderId], [LeshozId], [LesvoId])
                      SELECT
	                        NEWID()
	                      ,lh.[LeaseholderId]
                          ,lh.[LeshozId]
                          ,lh.[LesvoId]
                      FROM [Yasen].[Leaseholder] AS lh
					  WHERE lh.[LeshozId] IS NOT NULL AND lh.[LeshozId] IN ( SELECT [LeshozId] FROM [dbo].[Leshoz] )
                    ");

				// The constraints are dropped first because SQL Server will not drop a column that
				// a foreign key still uses. Each IF EXISTS skips a constraint that is absent.
				Database.ExecuteNonQuery(@"
                    IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_Leaseholder_LeshozId_Leshoz_LeshozId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[Leaseholder]'))
                        ALTER TABLE [Yasen].[Leaseholder] DROP CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId]

                    IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_Leaseholder_LesvoId_Leshoz_LeshozId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[Leaseholder]'))
                        ALTER TABLE [Yasen].[Leaseholder] DROP CONSTRAINT [FK_Leaseholder_LesvoId_Leshoz_LeshozId]
                    ");
				// After this point the original values survive only in the rows copied above.
				Database.RemoveColumn(leaseholder, leshozId);
				Database.RemoveColumn(leaseholder, lesvoId);
			}
		}

		public void Revert()
		{
			// This guard is the reverse of Apply's: the table must exist and both columns must be
			// gone.
			if (Database.TableExists(leaseholderLeshoz) && !Database.ColumnExists(leaseholder, leshozId) && !Database.ColumnExists(leaseholder, lesvoId))
			{
				// The columns are added as nullable because leaseholders without a link row have
				// no value to restore.
				Database.AddColumn(leaseholder, new Column(leshozId, ColumnType.Guid(), ColumnProperty.Null));
				Database.AddColumn(leaseholder, new Column(lesvoId, ColumnType.Guid(), ColumnProperty.Null));

				// The keys are created before the data copy, so the copied values must exist in
				// dbo.Leshoz.
				Database.AddForeignKey("FK_Leaseholder_LeshozId_Leshoz_LeshozId", leaseholder, leshozId, leshoz, leshozId);
				Database.AddForeignKey("FK_Leaseholder_LesvoId_Leshoz_LeshozId", leaseholder, lesvoId, leshoz, leshozId);

				// Values are joined back on LeaseholderId. If a leaseholder has two link rows, SQL
				// Server's UPDATE ... FROM writes values from just one of them, so after a
				// rollback only one link per leaseholder remains.
				Database.ExecuteNonQuery(@"
                    UPDATE
                        [Yasen].[Leaseholder]
                    SET
                        [LeshozId] = ll.[LeshozId],
                        [LesvoId] = ll.[LesvoId]
                    FROM
                        [Yasen].[LeaseholderLeshoz] AS ll
                    WHERE
                        ll.[LeaseholderId] = [Yasen].[Leaseholder].[LeaseholderId]
                    ");
				// Every link row is deleted, including rows added after Apply, and the empty table
				// stays.
				Database.ExecuteNonQuery(@"
                    DELETE FROM [Yasen].[LeaseholderLeshoz]
                    ");
			}
		}

		#endregion

		#region Properties

		private readonly SchemaQualifiedObjectName leaseholderLeshoz = new SchemaQualifiedObjectName {Schema = "Yasen", Name = "LeaseholderLeshoz"};
		private readonly SchemaQualifiedObjectName leaseholder = new SchemaQualifiedObjectName {Schema = "Yasen", Name = "Leaseholder"};
		private readonly SchemaQualifiedObjectName leshoz = new SchemaQualifiedObjectName {Schema = "dbo", Name = "Leshoz"};
		private const string leshozId = "LeshozId";
		private const string lesvoId = "LesvoId";

		#endregion
	}
}
