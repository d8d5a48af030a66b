/*
 * Adds a nullable fixed-length ANSI column Oktmo to dbo.RNK with length 8 and to dbo.Okatok with
 * length 11. Revert removes them again.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2460)]
    public class v2460AddOktmoRNKOkatok : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Добавление ОКТМО в таблицы районов (RNK) и населенных пунктов (Okatok)"; } }
        /// <summary>
        /// These readonly names are shared by Apply and Revert, so both address the same two
        /// tables.
        /// </summary>
        private readonly SchemaQualifiedObjectName Rnk = new SchemaQualifiedObjectName { Name = "RNK", Schema = "dbo" };
        private readonly SchemaQualifiedObjectName Okatok = new SchemaQualifiedObjectName { Name = "Okatok", Schema = "dbo" };

        public void Apply()
        {
            // Each add is guarded by ColumnExists, so running Apply where Oktmo already exists
            // leaves that table unchanged. Because the column is nullable, existing rows get NULL
            // in it.
            if (!Database.ColumnExists(Rnk, "Oktmo"))
                Database.AddColumn(Rnk, new Column("Oktmo", new ColumnType(DbType.AnsiStringFixedLength, 8), ColumnProperty.Null));
            if (!Database.ColumnExists(Okatok, "Oktmo"))
                Database.AddColumn(Okatok, new Column("Oktmo", new ColumnType(DbType.AnsiStringFixedLength, 11), ColumnProperty.Null));
        }

        public void Revert()
        {
            // Each removal is guarded the same way, so Revert also works when only one of the two
            // columns was added.
            if (Database.ColumnExists(Rnk, "Oktmo")) Database.RemoveColumn(Rnk, "Oktmo");
            if (Database.ColumnExists(Okatok, "Oktmo")) Database.RemoveColumn(Okatok, "Oktmo");
        }
    }
}
