/*
 * Schema migration that gives the Leshoz table a unique Guid LeshozId, lets leaseholders hold a
 * LeshozId, and adds a LeaseType table plus a LeaseholderLeaseType table linking leaseholders to
 * lease types. Revert undoes these steps in reverse order, and both methods share the
 * schema-qualified table names held in the fields.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    public partial class v1150AddLeaseTypeTable : IMigration
    {
        /// <summary>
        /// Gives Leshoz a Guid LeshozId (filled for existing rows, unique), links leaseholders to a
        /// Leshoz and adds the lease types with their leaseholder links; Revert undoes it in reverse.
        /// </summary>
        public void Apply()
        {
            Database.AddColumn("Leshoz", new Column("LeshozId", ColumnType.Guid(), ColumnProperty.Null));
            // Existing rows need distinct values before the unique index is built, because a SQL
            // Server unique index accepts only one NULL.
            Database.ExecuteNonQuery("update Leshoz set LeshozId = NewId() where LeshozId is null");
            Database.AddIndex("IX_Leshoz_LeshozId", true, "Leshoz", "LeshozId");
            Database.AddColumn(Leaseholder, new Column("LeshozId", ColumnType.Guid(), ColumnProperty.Null));
            Database.AddTable(LeaseType,
                new Column("LeaseTypeId", ColumnType.Guid(), ColumnProperty.PrimaryKey, "NewId()"),
                new Column("Name", ColumnType.NVarchar(250), ColumnProperty.NotNull));
            Database.AddTable(LeaseholderLeaseType,
                new Column("LeaseholderLeaseTypeId", ColumnType.Guid(), ColumnProperty.PrimaryKey, "NewId()"),
                new Column("LeaseholderId", ColumnType.Guid(), ColumnProperty.NotNull),
                new Column("LeaseTypeId", ColumnType.Guid(), ColumnProperty.NotNull));
            // Cascade means deleting a leaseholder or a lease type also deletes its link rows.
            Database.AddForeignKey("FK_LeaseholderLeaseType_Leaseholder", LeaseholderLeaseType, "LeaseholderId", Leaseholder, "LeaseholderId", ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_LeaseholderLeaseType_LeaseType", LeaseholderLeaseType, "LeaseTypeId", LeaseType, "LeaseTypeId", ForeignKeyConstraint.Cascade);
            // Being unique, this index allows each leaseholder and lease type pair at most once.
            Database.AddIndex("IX_LeaseholderLeaseType_LeaseholderId_LeaseTypeId", true, LeaseholderLeaseType, "LeaseholderId", "LeaseTypeId");
        }

        public void Revert()
        {
            // Removed only if present; the link table is then dropped before LeaseType, since its
            // foreign key references LeaseType.
            if (Database.IndexExists("IX_LeaseholderLeaseType_LeaseholderId_LeaseTypeId", LeaseholderLeaseType))
                Database.RemoveIndex("IX_LeaseholderLeaseType_LeaseholderId_LeaseTypeId", LeaseholderLeaseType);
            Database.RemoveTable(LeaseholderLeaseType);
            Database.RemoveTable(LeaseType);
            Database.RemoveColumn(Leaseholder, "LeshozId");
            // The index is removed before the column it covers.
            Database.RemoveIndex("IX_Leshoz_LeshozId", "Leshoz");
            Database.RemoveColumn("Leshoz", "LeshozId");
        }

		/// <summary>
		/// Leaseholder and lease type tables live in the Yasen schema, while Leshoz is named
		/// without a schema.
		/// </summary>
		private SchemaQualifiedObjectName LeaseType = new SchemaQualifiedObjectName { Name = "LeaseType", Schema = "Yasen" };
        private SchemaQualifiedObjectName Leaseholder = new SchemaQualifiedObjectName { Name = "Leaseholder", Schema = "Yasen" };
        private SchemaQualifiedObjectName LeaseholderLeaseType = new SchemaQualifiedObjectName { Name = "LeaseholderLeaseType", Schema = "Yasen" };
    }
}
