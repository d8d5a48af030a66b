/*
 * Migration 2160 adds two nullable numeric columns, TrainingJump and TrainingDescent, to
 * dbo.NaletWork, and Revert removes them.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2160)]
    public class v2160AddNaletWorkTrainingJumpAndDescent : IMigration
    {
        private SchemaQualifiedObjectName naletWork = new SchemaQualifiedObjectName { Schema = "dbo", Name = "NaletWork" };

        #region IMigration Members
        public ITransformationProvider Database
        {
            get;
            set;
        }

        public string Name
        {
            get { return "Добавление тренировочных прыжков и спусков в карточку выполненных работ по налету"; }
        }

        public void Apply()
        {
            // Each column is checked on its own, so Apply and Revert can both be rerun and still
            // finish when only one of the pair exists. Both columns are VarNumeric with precision
            // 4 and scale 0, so they hold whole numbers only.
            if (!Database.ColumnExists(naletWork, "TrainingJump"))
                Database.AddColumn(naletWork, new Column("TrainingJump", new ColumnType(System.Data.DbType.VarNumeric, 4, 0), ColumnProperty.Null));
            if (!Database.ColumnExists(naletWork, "TrainingDescent"))
                Database.AddColumn(naletWork, new Column("TrainingDescent", new ColumnType(System.Data.DbType.VarNumeric, 4, 0), ColumnProperty.Null));
        }

        public void Revert()
        {
            if (Database.ColumnExists(naletWork, "TrainingJump"))
                Database.RemoveColumn(naletWork, "TrainingJump");
            if (Database.ColumnExists(naletWork, "TrainingDescent"))
                Database.RemoveColumn(naletWork, "TrainingDescent");
        }

        #endregion
    }
}
