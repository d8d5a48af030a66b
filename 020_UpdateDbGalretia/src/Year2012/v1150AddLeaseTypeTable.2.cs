using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    public partial class v1150AddLeaseTypeTable : IMigration
    {
        public ITransformationProvider Database { get; set; }
        
        public string Name
        {
            get
            {
                return "Создание таблицы типов аренды и связей Арендаторы-Параметры аренды";
            }
        }

        public void Revert()
        {
            // The link table's index is dropped only if present, so Revert can run when Apply
            // never created it; the other drops assume their objects exist.
            if (Database.IndexExists("IX_LeaseholderLeaseType_LeaseholderId_LeaseTypeId", LeaseholderLeaseType))
                Database.RemoveIndex("IX_LeaseholderLeaseType_LeaseholderId_LeaseTypeId", LeaseholderLeaseType);
            // The link table goes before LeaseType, since it references lease types.
            Database.RemoveTable(LeaseholderLeaseType);
            Database.RemoveTable(LeaseType);
            Database.RemoveColumn(Leaseholder, "LeshozId");
            // The "Leshoz" index is dropped before its LeshozId column.
            Database.RemoveIndex("IX_Leshoz_LeshozId", "Leshoz");
            Database.RemoveColumn("Leshoz", "LeshozId");
        }

		private SchemaQualifiedObjectName LeaseType = new SchemaQualifiedObjectName { Name = "LeaseType", Schema = "Yasen" };
        private SchemaQualifiedObjectName Leaseholder = new SchemaQualifiedObjectName { Name = "Leaseholder", Schema = "Yasen" };
        private SchemaQualifiedObjectName LeaseholderLeaseType = new SchemaQualifiedObjectName { Name = "LeaseholderLeaseType", Schema = "Yasen" };
    }
}
