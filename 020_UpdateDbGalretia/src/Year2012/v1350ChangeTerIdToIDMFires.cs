/*
 * Replaces the TerId column of Yasen.Leaseholder with a nullable Guid TerId that references
 * dbo.Ter, and adds a Year column that defaults to Year(GetDate()). The old values stay under
 * TerIdOld just long enough for one UPDATE to turn each into a Ter.TerId, by matching Ter.ter
 * among Ter rows whose Year is 2012. The old column is then dropped. The order matters: rename,
 * add the columns, drop the old index, add the key, copy, change TerId, add the new index, remove
 * TerIdOld.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1350)]
    public class v1350ChangeTerIdToIDMFires : IMigration
    {
        public ITransformationProvider Database { get; set; }

        SchemaQualifiedObjectName Leaseholder = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "Leaseholder" };
        SchemaQualifiedObjectName Ter = new SchemaQualifiedObjectName { Schema = "dbo", Name = "Ter" };

        public string Name
        {
            get { return "Изменение поля TerId в таблицe Leaseholder"; }

        }

        public void Apply()
        {
            // Renaming rather than dropping keeps the old codes for the UPDATE below, and it frees
            // the name TerId for the new Guid column.
            Database.RenameColumn(Leaseholder, "TerId", "TerIdOld");

            Database.AddColumn(Leaseholder, new Column("TerId", ColumnType.Guid, ColumnProperty.Null));
            Database.AddColumn(Leaseholder, new Column("Year", ColumnType.Int16, ColumnProperty.NotNull, "Year(GetDate())"));

            if (Database.IndexExists("IX_Leaseholder_Name_TerId", Leaseholder))
                Database.RemoveIndex("IX_Leaseholder_Name_TerId", Leaseholder);

            Database.AddForeignKey("FK_Leaseholder_TerId_Ter_TerId", Leaseholder, "TerId", Ter, "TerId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);

            // Top(1) picks one Ter row when several share a code for that year. Rows with no match
            // get a NULL TerId. Year is set to 2012 on every row, matched or not.
            Database.ExecuteNonQuery(@"
update Yasen.Leaseholder
set TerId = 
(
select Top(1)Ter.TerId
from Ter
where Yasen.Leaseholder.TerIdOld = Ter.ter and Ter.Year = 2012
), Year = 2012 ");

            Database.ChangeColumn(Leaseholder, "TerId", ColumnType.Guid, true);

            Database.AddIndex("IX_Leaseholder_TerId_Name_Year", false, Leaseholder, new string[] { "TerId", "Name", "Year" });
            // Removed last, because the copy above is the only step that reads it.
            Database.RemoveColumn(Leaseholder, "TerIdOld");

        }

        public void Revert()
        {
        }
    }
}
