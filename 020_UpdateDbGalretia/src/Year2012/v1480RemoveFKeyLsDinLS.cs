/*
 * Migration 1480 removes the FK_LS_DinLS key from dbo.LS and then the id_dinLS column; Revert does
 * nothing.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1480)]
    public class v1480RemoveFKeyLsDinLS : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Удаление связи между таблицами LS и DinLS"; }
        }

        public void Apply()
        {
            // The constraint is removed first, because a column used by a foreign key cannot be
            // dropped.
            Database.RemoveConstraint("dbo.LS", "FK_LS_DinLS");
            Database.RemoveColumn("dbo.LS", "id_dinLS");
        }

        public void Revert()
        {
        }
    }
}
