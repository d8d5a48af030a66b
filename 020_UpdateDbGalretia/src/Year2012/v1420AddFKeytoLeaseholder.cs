/*
 * Points the LesvoId column of Yasen.Leaseholder at Leshoz.LeshozId, under two constraint names.
 * Before each key is added, any constraint with that name is dropped, so the steps succeed whether
 * or not the constraint already exists.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1420)]
    public class v1420AddFKeytoLeaseholder : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление связи между таблицей Leaseholder и Leshoz"; }
        }

        public void Apply()
        {
            if (Database.ConstraintExists("Yasen.Leaseholder", "FK_Leaseholder_LeshozId_Leshoz_LeshozId"))
            {
                Database.RemoveConstraint("Yasen.Leaseholder", "FK_Leaseholder_LeshozId_Leshoz_LeshozId");
            }

            // The SQL makes its own existence check, then recreates the LeshozId-named key on the
            // LesvoId column with ON UPDATE CASCADE. WITH CHECK validates the existing rows, so
            // any LesvoId missing from Leshoz makes the statement fail.
            Database.ExecuteNonQuery( string.Format(
                //  LeshozId -> LesvoId
@"IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_Leaseholder_LeshozId_Leshoz_LeshozId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[Leaseholder]'))
ALTER TABLE [Yasen].[Leaseholder] DROP CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId]

ALTER TABLE [Yasen].[Leaseholder]  WITH CHECK ADD  CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId] FOREIGN KEY([LesvoId])
REFERENCES [dbo].[Leshoz] ([LeshozId])
ON UPDATE CASCADE

ALTER TABLE [Yasen].[Leaseholder] CHECK CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId]"));

            if (Database.ConstraintExists("Yasen.Leaseholder", "FK_Leaseholder_LesvoId_Leshoz_LeshozId"))
            {
                Database.RemoveConstraint("Yasen.Leaseholder", "FK_Leaseholder_LesvoId_Leshoz_LeshozId");
            }

            // This key is added through the framework with no cascade option, unlike the key
            // above.
            Database.AddForeignKey("FK_Leaseholder_LesvoId_Leshoz_LeshozId", "Yasen.Leaseholder", "LesvoId", "Leshoz", "LeshozId");
        }

        public void Revert()
        {
        }
    }
}
