/*
 * Drops IX_PeopleType_TipCode_Name_Year on Yasen.PeopleType and IX_TechnicType_SrCode_Name_Year on
 * Yasen.TechnicType, each only when IndexExists reports it. On a database without these indexes
 * nothing happens. Revert is empty, so the indexes are not rebuilt.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(591)]
    public class v591KillBadIndexes : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Убрать лишние индексы"; }
        }

        public void Apply()
        {
           
            if (
                Database.IndexExists("IX_PeopleType_TipCode_Name_Year",
                    new SchemaQualifiedObjectName { Schema = "Yasen", Name = "PeopleType" }))
                Database.RemoveIndex("IX_PeopleType_TipCode_Name_Year",
                    new SchemaQualifiedObjectName { Schema = "Yasen", Name = "PeopleType" });

            if (
                Database.IndexExists("IX_TechnicType_SrCode_Name_Year",
                    new SchemaQualifiedObjectName { Schema = "Yasen", Name = "TechnicType" }))
                Database.RemoveIndex("IX_TechnicType_SrCode_Name_Year",
                    new SchemaQualifiedObjectName { Schema = "Yasen", Name = "TechnicType" });
        }

        public void Revert()
        {

        }
    }
}
