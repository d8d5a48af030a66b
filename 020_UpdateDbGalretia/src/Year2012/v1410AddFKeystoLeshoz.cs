/*
 * Adds foreign keys from Leshoz.Prinad to Prinad.pri_kpri and from Leshoz.rn to RNK.rn_kod. Orphan
 * values are cleared first so the keys can be created: rn is set to NULL, and Prinad, once changed
 * to a numeric, is set to 1 where no Prinad row matches.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1410)]
    public class v1410AddFKeystoLeshoz : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление связей в Leshoz для RNK и Prinad"; }
        }

        public void Apply()
        {
            Database.ExecuteNonQuery("update Leshoz set rn = NULL where rn not in (select rn_kod from RNK)");
            Database.ChangeColumn("Leshoz", "Prinad", new ColumnType(DbType.VarNumeric, 3, 0), true);
            // This runs after the type change, so the comparison is numeric. If no Prinad row has
            // pri_kpri 1 and any row is updated, adding the key below fails.
            Database.Update("Leshoz", new[] { "Prinad" }, new[] { "1" }, "Prinad not in (select pri_kpri from Prinad group by pri_kpri)");
            Database.AddForeignKey("FK_Leshoz_Prinad_Prinad_pri_kpri", "Leshoz", "Prinad", "Prinad", "pri_kpri");
            Database.AddForeignKey("FK_Leshoz_Rn_RNK_rn_kod", "Leshoz", "Rn", "RNK", "rn_kod");
        }

        public void Revert()
        {
            Database.RemoveConstraint("dbo.Leshoz", "FK_Leshoz_Prinad_Prinad_pri_kpri");
            Database.RemoveConstraint("dbo.Leshoz", "FK_Leshoz_Rn_RNK_rn_kod");
            // Prinad goes back to a two-character fixed string only after the key that uses it is
            // dropped.
            Database.ChangeColumn("Leshoz", "Prinad", new ColumnType(DbType.StringFixedLength, 2), true);
        }
    }
}
