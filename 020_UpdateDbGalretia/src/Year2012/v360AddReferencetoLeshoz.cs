/*
 * Adds a foreign key from dbo.Leshoz.ter to dbo.Ter.ter, and Revert removes that same named
 * constraint.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(360)]
    public class v360AddReferencetoLeshoz : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление связи Leshoz и Ter"; }
        }

        /// <summary>
        /// Apply and Revert share these fields, so both address the same schema-qualified tables.
        /// The constraint is removed from Leshoz because the key is defined on that table.
        /// </summary>
        private SchemaQualifiedObjectName Ter = new SchemaQualifiedObjectName { Name = "Ter", Schema = "dbo" };
        private SchemaQualifiedObjectName Leshoz = new SchemaQualifiedObjectName { Name = "Leshoz", Schema = "dbo" };

        public void Apply()
        {
            Database.AddForeignKey("FK_Leshoz_ter_Ter", Leshoz, new string[] { "ter" }, Ter, new string[] { "ter" });
        }

        public void Revert()
        {
            Database.RemoveConstraint(Leshoz, "FK_Leshoz_ter_Ter");
        }
    }
}
