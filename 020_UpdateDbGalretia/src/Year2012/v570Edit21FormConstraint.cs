/*
 * Recreates check constraint CK_Les_21_OIP_53 on dbo.Les_21_OIP so that n02_3 must be at least
 * n06_3. When the table is absent, nothing runs.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(570)]
    public class v570Edit21FormConstraint : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Исправить Constraint для формы 21"; }
        }

        private static SchemaQualifiedObjectName form21 =
            new SchemaQualifiedObjectName {Name = "Les_21_OIP", Schema = "dbo"};

        public void Apply()
        {
            if (Database.TableExists(form21))
            {
                // The old constraint is removed before the new one is added because both share the
                // name CK_Les_21_OIP_53, and a name can be held by only one constraint on the
                // table.
                Database.RemoveConstraint(form21, "CK_Les_21_OIP_53");
                Database.AddCheckConstraint("CK_Les_21_OIP_53", form21, "([n02_3]>=[n06_3])");
            }
        }

        public void Revert()
        {
        }
    }
}
