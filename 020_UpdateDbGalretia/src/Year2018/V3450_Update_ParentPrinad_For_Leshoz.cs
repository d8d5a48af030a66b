/*
 * For 2018 rows of dbo.Leshoz whose cod_lesvo is not '00', copies each row's own Prinad value into
 * ParentPrinad. Other rows keep their value, and Revert does nothing.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2018
{
    [Migration(3450)]
    public class v3450_Update_ParentPrinad_For_Leshoz: IMigration
    {
        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            Database.ExecuteNonQuery(@"UPDATE [dbo].[Leshoz] SET ParentPrinad = Prinad where cod_lesvo <> '00' AND year=2018");
        }

        public void Revert()
        {
        }

        public string Name
        {
            get { return "Выставление ParentPrinad в таблице лесничеств"; }
        }
    }
}
