/*
 * Changes the Marka and gruppa columns of the Marka table and adds a unique index on MarkaCode.
 * Null gruppa values are set to 0 before gruppa becomes nvarchar(1). Revert drops the index first,
 * then changes both columns back with the trailing flag set to false instead of true.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1156)]
    public class v1156ModifyMarka : IMigration
    {
        #region IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Модификация справочника типов ВС"; }
        }

        public void Apply()
        {
            Database.ChangeColumn((SchemaQualifiedObjectName)"Marka", "Marka", ColumnType.NVarchar(20), true);
            Database.ExecuteNonQuery("update Marka set gruppa=0 where gruppa is null");
            Database.ChangeColumn((SchemaQualifiedObjectName)"Marka", "gruppa", ColumnType.NVarchar(1), true);
            // Creating the index fails if MarkaCode already holds duplicate values.
            Database.AddIndex("IX_Marka_MarkaCode", true, (SchemaQualifiedObjectName)"Marka", "MarkaCode");
        }

        public void Revert()
        {
            Database.RemoveIndex("IX_Marka_MarkaCode", (SchemaQualifiedObjectName)"Marka");
            Database.ChangeColumn((SchemaQualifiedObjectName)"Marka", "Marka", ColumnType.NVarchar(20), false);
            Database.ChangeColumn((SchemaQualifiedObjectName)"Marka", "gruppa", ColumnType.NVarchar(1), false);
        }

        #endregion
    }
}
