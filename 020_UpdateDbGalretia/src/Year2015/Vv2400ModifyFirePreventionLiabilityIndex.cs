/*
 * Rebuilds the foreign keys from Yasen.FirePrevention and from Yasen.FireLiability to
 * Yasen.FirePreventionLiability so that both cascade on update and on delete. Each key is dropped
 * and re-added under the same name, column pair and target table. This happens only when a
 * constraint of that name already exists; otherwise that table is left as it is.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2400)]
    public class Vv2400ModifyFirePreventionLiabilityIndex : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление каскадного обновления и удаления в индексы для таблиц FirePrevention и FireLiability";
            }
        }

        public void Apply()
        {
            SchemaQualifiedObjectName firePreventionLiability = new SchemaQualifiedObjectName { Name = "FirePreventionLiability", Schema = "Yasen" };
            SchemaQualifiedObjectName firePrevention = new SchemaQualifiedObjectName { Name = "FirePrevention", Schema = "Yasen" };
            // The old constraint is removed before the new one is added because the name is
            // reused. Adding first would clash with the existing constraint.
            if (Database.ConstraintExists(firePrevention, "FK_FirePrevention_FirePreventionLiabilityId_FirePreventionLiability"))
            {
                Database.RemoveConstraint(firePrevention, "FK_FirePrevention_FirePreventionLiabilityId_FirePreventionLiability");
                // With cascading, deleting a FirePreventionLiability row also deletes every
                // FirePrevention row whose FirePreventionLiabilityId points to it. Changing that
                // key value also rewrites those rows.
                Database.AddForeignKey("FK_FirePrevention_FirePreventionLiabilityId_FirePreventionLiability", firePrevention,
                    "FirePreventionLiabilityId", firePreventionLiability, "FirePreventionLiabilityId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
            }

            // This is the same drop-and-re-add step for FireLiability. It runs whether or not the
            // FirePrevention key was found.
            SchemaQualifiedObjectName fireLiability = new SchemaQualifiedObjectName { Name = "FireLiability", Schema = "Yasen" };
            if (Database.ConstraintExists(fireLiability, "FK_FireLiability_FirePreventionLiabilityId_FirePreventionLiability"))
            {
                Database.RemoveConstraint(fireLiability, "FK_FireLiability_FirePreventionLiabilityId_FirePreventionLiability");
                Database.AddForeignKey("FK_FireLiability_FirePreventionLiabilityId_FirePreventionLiability", fireLiability,
                    "FirePreventionLiabilityId", firePreventionLiability, "FirePreventionLiabilityId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
            }
        }

        public void Revert()
        {
        }
    }
}
