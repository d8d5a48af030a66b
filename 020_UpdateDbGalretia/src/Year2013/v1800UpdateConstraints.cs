/*
 * Migration 1800 rewrites the value text of the CK_Dinamika_3 row in dbo._Constraints. Apply and
 * Revert write two texts that differ in a single word of the last term.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2013
{
    [Migration(1800)]
    public class v1800UpdateConstraints : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Правка записи в таблице_Constraints"; }
        }

        private readonly SchemaQualifiedObjectName сonstraints = new SchemaQualifiedObjectName { Schema = "dbo", Name = "_Constraints" };

        public void Apply()
        {
                // Rows are picked by name = 'CK_Dinamika_3', so the text of every other constraint
                // stays as it is.
                Database.Update(
                    сonstraints,
                    new[] { "value" },
                    new[] { "Площадь, покрытая лесом на арендуемых участках >= Площадь верховая на арендуемых участках + Площадь почвенная на арендуемых участках" },
                    "name = 'CK_Dinamika_3'");
        }

        public void Revert()
        {
     
                // Writes back the earlier wording, so applying and then reverting returns the row
                // to that text.
                Database.Update(
                    сonstraints,
                    new[] { "value" },
                    new[] { "Площадь, покрытая лесом на арендуемых участках >= Площадь верховая на арендуемых участках + Площадь подземная на арендуемых участках" },
                    "name = 'CK_Dinamika_3'");
        }

  
    }
}
