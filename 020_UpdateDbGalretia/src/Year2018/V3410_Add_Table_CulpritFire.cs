/*
 * Creates Yasen.CulpritFire, a table of deed, criminal-proceedings, damages and
 * administrative-protocol details linked to dbo.Fires through FireId. Apply adds the table first,
 * then a foreign key from FireId to Fires.id, then an index on FireId; the key and the index both
 * need the table, so this order is required. Apply has no existence checks, while Revert removes
 * the table only if it is present.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;

namespace UpdateDb.Galretia.Year2018
{
    [Migration(3410)]
    public class v3410_Add_Table_CulpritFire : IMigration
    {

        private readonly SchemaQualifiedObjectName culpritFireTable = new SchemaQualifiedObjectName() { Name = "CulpritFire", Schema = "Yasen" };
        private readonly SchemaQualifiedObjectName fire = new SchemaQualifiedObjectName() { Name = "Fires", Schema = "dbo" };

        private const string fireId = "FireId";

        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            // CulpritFireId defaults to NewID(), so inserts may leave out the key. Only the key,
            // FireId and IsCriminalProceedings are NOT NULL, and IsCriminalProceedings defaults to
            // false. The two money columns, RecoveryOfDamages and PaymentOfDamages, are
            // numeric(12,2), which holds values up to 9,999,999,999.99.
            Database.AddTable(culpritFireTable,
                new Column("CulpritFireId", ColumnType.Guid(), ColumnProperty.PrimaryKey, "NewID()"),
                new Column(fireId, new ColumnType(DbType.AnsiStringFixedLength, 10), ColumnProperty.NotNull),
                new Column("DeedNumber", ColumnType.NVarchar(50), ColumnProperty.Null),
                new Column("DeedDate", ColumnType.DateTime(), ColumnProperty.Null),
                new Column("IsCriminalProceedings", ColumnType.Boolean(), ColumnProperty.NotNull, false),
                new Column("CriminalProceedingsNumber", ColumnType.NVarchar(50), ColumnProperty.Null),
                new Column("CriminalProceedingsDate", ColumnType.DateTime(), ColumnProperty.Null),
                new Column("CriminalProceedingsParagraph", ColumnType.NVarchar(50), ColumnProperty.Null),
                new Column("AppealDocumentNumber", ColumnType.NVarchar(50), ColumnProperty.Null),
                new Column("AppealDocumentDate", ColumnType.DateTime(), ColumnProperty.Null),
                new Column("RecoveryOfDamages", new ColumnType(DbType.VarNumeric, 12, 2), ColumnProperty.Null),
                new Column("CriminalCaseNumber", ColumnType.NVarchar(50), ColumnProperty.Null),
                new Column("CriminalCaseDate", ColumnType.DateTime(), ColumnProperty.Null),
                new Column("PaymentOfDamages", new ColumnType(DbType.VarNumeric, 12, 2), ColumnProperty.Null),
                new Column("AboutCulprit", ColumnType.NVarchar(250), ColumnProperty.Null),
                new Column("ProtocolAdminResponsibilityNumber", ColumnType.NVarchar(50), ColumnProperty.Null),
                new Column("ProtocolAdminResponsibilityDate", ColumnType.DateTime(), ColumnProperty.Null));

            // With NoAction on both delete and update, a Fires row that still has a CulpritFire
            // row cannot be deleted or have its id changed.
            Database.AddForeignKey("FK_Fires_Id_CulpritFire_FireId", culpritFireTable, fireId, fire, "id", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);

            // The index is non-unique, so one fire can have several culprit records; it serves
            // lookups by FireId.
            Database.AddIndex("IX_CulpritFire_FireId", false, culpritFireTable, fireId);
        }

        public void Revert()
        {
            // Dropping the table also drops its foreign key and index.
            if (Database.TableExists(culpritFireTable))
                Database.RemoveTable(culpritFireTable);
        }

        public string Name
        {
            get { return "Добавление таблицы \"Виновник пожара\""; }
        }
    }
}
