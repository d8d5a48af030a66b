/*
 * Adjusts Common.Audit in three guarded steps: it adds a non-unique index IX_Audit_Date on Date,
 * changes UserId to Guid with the flag false, and adds a nullable SourceId nvarchar(10). Revert
 * undoes the same steps, passing true for UserId. Both methods skip everything if the table is
 * missing.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Common.y2014
{
    [Migration(24)]
    public class v24AuditChanges : IMigration
    {
	    readonly SchemaQualifiedObjectName audit = new SchemaQualifiedObjectName { Schema = "Common", Name = "Audit" };

	    private const string idx_audit_date = "IX_Audit_Date";
		private const string userId = "UserId";
		private const string sourceId = "SourceId";

        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Изменения таблицы Audit"; } }

        public void Apply()
        {
			if (Database.TableExists(audit))
			{
				// Index and column checks let Apply run again without failing on objects it
				// already created.
				if (!Database.IndexExists(idx_audit_date, audit))
				{
					Database.AddIndex(idx_audit_date, false, audit, "Date");
				}
				if (Database.ColumnExists(audit, userId))
				{
					Database.ChangeColumn(audit, userId, new ColumnType(DbType.Guid), false);
				}
				if (!Database.ColumnExists(audit, sourceId))
				{
					Database.AddColumn(audit, new Column(sourceId, ColumnType.NVarchar(10), ColumnProperty.Null));
				}

			}
        }

        public void Revert()
        {
			if (Database.TableExists(audit))
			{
				if (Database.IndexExists(idx_audit_date, audit))
				{
					Database.RemoveIndex(idx_audit_date, audit);
				}
				if (Database.ColumnExists(audit,  userId))
				{
					Database.ChangeColumn(audit,  userId, new ColumnType(DbType.Guid), true);
				}
				// Removing SourceId drops any values stored in it.
				if (Database.ColumnExists(audit, sourceId))
				{
					Database.RemoveColumn(audit, sourceId);
				}
			}
        }
    }
}
