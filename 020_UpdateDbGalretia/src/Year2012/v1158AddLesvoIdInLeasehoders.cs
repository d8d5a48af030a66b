/*
 * Renames Leaseholder.LeshozId to LesvoId and adds a new nullable Guid LeshozId column. It then
 * links LesvoId to Leshoz.LeshozId by a foreign key and changes IsActive to boolean with the flag
 * false and default 1.
 */
using System;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1158)]
    public class v1158AddLesvoIdInLeasehoders : IMigration
    {
        private readonly SchemaQualifiedObjectName Leaseholder = new SchemaQualifiedObjectName { Name = "Leaseholder", Schema = "Yasen" };

        #region IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление поля лесничество в арендаторы"; }
        }

        public void Apply()
        {
            // The rename must come before AddColumn, because the new column reuses the old name.
            Database.RenameColumn(Leaseholder, "LeshozId", "LesvoId");
            Database.AddColumn(Leaseholder, new Column("LeshozId", ColumnType.Guid(), ColumnProperty.Null));
            Database.AddForeignKey("FK_Leaseholder_LesvoId_Leshoz_LeshozId", Leaseholder, "LesvoId", (SchemaQualifiedObjectName)"Leshoz", "LeshozId");
            Database.ChangeColumn(Leaseholder, "IsActive", ColumnType.Boolean(), false);
            Database.ChangeDefaultValue(Leaseholder, "IsActive", "1");
        }

        public void Revert()
        {
            Database.ChangeColumn(Leaseholder, "IsActive", ColumnType.Boolean(), true);
            // The added column is removed before the rename back, since otherwise two columns
            // would be named LeshozId.
            Database.RemoveColumn(Leaseholder, "LeshozId");
            Database.RenameColumn(Leaseholder, "LesvoId", "LeshozId");
        }

        #endregion
    }
}
