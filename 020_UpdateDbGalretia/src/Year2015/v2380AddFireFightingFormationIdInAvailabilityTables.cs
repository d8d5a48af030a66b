/*
 * Links Yasen.AvailabilityPeople and Yasen.AvailabilityTechnic rows to a
 * Yasen.FireFightingFormation row. Apply adds a not-null Guid FireFightingFormationId column to
 * each table and a foreign key from it. It then replaces each table's two-column index with one
 * that adds FireFightingFormationId as a third column. Revert undoes these steps in reverse
 * dependency order and checks each object before touching it.
 */
using System;
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2380)]
    public class v2380AddFireFightingFormationIdInAvailabilityTables : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление поля FireFightingFormationId в таблицы формы \"Готовность сил и средств пожаротушения\"";
            }
        }

        /// <summary>
        /// These are instance fields rather than locals, so Apply and Revert address the same two
        /// tables.
        /// </summary>
        SchemaQualifiedObjectName availabilityPeople = new SchemaQualifiedObjectName { Name = "AvailabilityPeople", Schema = "Yasen" };
        SchemaQualifiedObjectName availabilityTechnic = new SchemaQualifiedObjectName { Name = "AvailabilityTechnic", Schema = "Yasen" };

        public void Apply()
        {
            // The columns must exist before the foreign keys and indexes below can name them.
            Database.AddColumn(availabilityPeople, new Column("FireFightingFormationId", new ColumnType(DbType.Guid), ColumnProperty.NotNull));
            Database.AddColumn(availabilityTechnic, new Column("FireFightingFormationId", new ColumnType(DbType.Guid), ColumnProperty.NotNull));

            SchemaQualifiedObjectName fireFightingFormation = new SchemaQualifiedObjectName { Name = "FireFightingFormation", Schema = "Yasen" };
            // Each foreign key maps the new column to FireFightingFormationId in
            // Yasen.FireFightingFormation, so every value stored there must match an existing
            // formation row.
            Database.AddForeignKey("FK_AvailabilityPeople_FireFightingFormationId_FireFightingFormation",
                availabilityPeople, "FireFightingFormationId", fireFightingFormation, "FireFightingFormationId");
            Database.AddForeignKey("FK_AvailabilityTechnic_FireFightingFormationId_FireFightingFormation",
                availabilityTechnic, "FireFightingFormationId", fireFightingFormation, "FireFightingFormationId");

            // The old two-column indexes are removed only when present, so Apply does not stop on
            // a database that lacks them.
            if (Database.IndexExists("IX_AvailabilityPeople_AvailabilityResourcesId_PeopleTypeId", availabilityPeople))
                Database.RemoveIndex("IX_AvailabilityPeople_AvailabilityResourcesId_PeopleTypeId", availabilityPeople);
            if (Database.IndexExists("IX_AvailabilityTechnic_AvailabilityResourcesId_TechnicTypeId", availabilityTechnic))
                Database.RemoveIndex("IX_AvailabilityTechnic_AvailabilityResourcesId_TechnicTypeId", availabilityTechnic);

            // Each replacement index keeps the old two columns in the same order and appends
            // FireFightingFormationId. It passes the same true flag that Revert uses when it
            // restores the two-column index.
            Database.AddIndex("IX_AvailabilityPeople_AvailabilityResourcesId_PeopleTypeId_FireFightingFormationId",
                true, availabilityPeople, "AvailabilityResourcesId", "PeopleTypeId", "FireFightingFormationId");
            Database.AddIndex("IX_AvailabilityTechnic_AvailabilityResourcesId_TechnicTypeId_FireFightingFormationId",
                true, availabilityTechnic, "AvailabilityResourcesId", "TechnicTypeId", "FireFightingFormationId");
        }

        /// <summary>
        /// Constraints go first, then the widened indexes, and the columns come last, because SQL
        /// Server will not drop a column that a foreign key or index still uses. Every step checks
        /// existence first, so Revert also works after an Apply that stopped partway. For example,
        /// if Apply failed after adding the columns but before the foreign keys, the constraint and
        /// index removals are skipped and the columns are still dropped.
        /// </summary>
        public void Revert()
        {
            if (Database.ConstraintExists(availabilityPeople, "FK_AvailabilityPeople_FireFightingFormationId_FireFightingFormation"))
                Database.RemoveConstraint(availabilityPeople, "FK_AvailabilityPeople_FireFightingFormationId_FireFightingFormation");
            if (Database.ConstraintExists(availabilityTechnic, "FK_AvailabilityTechnic_FireFightingFormationId_FireFightingFormation"))
                Database.RemoveConstraint(availabilityTechnic, "FK_AvailabilityTechnic_FireFightingFormationId_FireFightingFormation");

            if (Database.IndexExists("IX_AvailabilityPeople_AvailabilityResourcesId_PeopleTypeId_FireFightingFormationId", availabilityPeople))
                Database.RemoveIndex("IX_AvailabilityPeople_AvailabilityResourcesId_PeopleTypeId_FireFightingFormationId", availabilityPeople);
            if (Database.IndexExists("IX_AvailabilityTechnic_AvailabilityResourcesId_TechnicTypeId_FireFightingFormationId", availabilityTechnic))
                Database.RemoveIndex("IX_AvailabilityTechnic_AvailabilityResourcesId_TechnicTypeId_FireFightingFormationId", availabilityTechnic);

            // The original indexes are rebuilt only when absent, so a database where they were
            // never removed keeps them unchanged.
            if (!Database.IndexExists("IX_AvailabilityPeople_AvailabilityResourcesId_PeopleTypeId", availabilityPeople))
                Database.AddIndex("IX_AvailabilityPeople_AvailabilityResourcesId_PeopleTypeId",
                true, availabilityPeople, "AvailabilityResourcesId", "PeopleTypeId");
            if (!Database.IndexExists("IX_AvailabilityTechnic_AvailabilityResourcesId_TechnicTypeId", availabilityTechnic))
                Database.AddIndex("IX_AvailabilityTechnic_AvailabilityResourcesId_TechnicTypeId",
                true, availabilityTechnic, "AvailabilityResourcesId", "TechnicTypeId");

            if (Database.ColumnExists(availabilityPeople, "FireFightingFormationId"))
                Database.RemoveColumn(availabilityPeople, "FireFightingFormationId");
            if (Database.ColumnExists(availabilityTechnic, "FireFightingFormationId"))
                Database.RemoveColumn(availabilityTechnic, "FireFightingFormationId");
        }
    }
}
