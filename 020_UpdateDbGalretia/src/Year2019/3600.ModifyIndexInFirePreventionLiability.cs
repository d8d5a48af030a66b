/*
 * Replaces the index on Yasen.FirePreventionLiability keyed by TerId and Date with one keyed by
 * TerId, Date, cod_ter, cod_leshoz and Prinad. Revert swaps them back. Each step checks whether
 * its index exists, so a partial earlier run does not make Apply or Revert fail.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
    [Migration(3600)]
    public class ModifyIndexInFirePreventionLiability : IMigration
    {
        public void Apply()
        {
            // The old index is removed before the new one is added, and Revert keeps the same
            // remove-then-add order.
            if (Database.IndexExists("IX_FirePreventionLiability_TerId_Date", firePreventionLiability)) Database.RemoveIndex("IX_FirePreventionLiability_TerId_Date", firePreventionLiability);
            if (!Database.IndexExists("IX_FirePrevLiab_TerId_Date_CodLeshoz_CodTer_Prinad", firePreventionLiability)) Database.AddIndex("IX_FirePrevLiab_TerId_Date_CodLeshoz_CodTer_Prinad", true, firePreventionLiability, new[] { "TerId", "Date", "cod_ter", "cod_leshoz", "Prinad" });
        }

        public void Revert()
        {
            if (Database.IndexExists("IX_FirePrevLiab_TerId_Date_CodLeshoz_CodTer_Prinad", firePreventionLiability)) Database.RemoveIndex("IX_FirePrevLiab_TerId_Date_CodLeshoz_CodTer_Prinad", firePreventionLiability);
            if (!Database.IndexExists("IX_FirePreventionLiability_TerId_Date", firePreventionLiability)) Database.AddIndex("IX_FirePreventionLiability_TerId_Date", true, firePreventionLiability, new[] { "TerId", "Date" });
        }

        public string Name
        {
            get
            {
                return "Расширение уникального индекса на таблице FirePreventionLiability";
            }
        }

        /// <summary>
        /// The field is declared after the methods, but it is initialized with the instance, before
        /// Apply or Revert can run.
        /// </summary>
        readonly SchemaQualifiedObjectName firePreventionLiability = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "FirePreventionLiability" };

        public ITransformationProvider Database { get; set; }
    }
}
