/*
 * Replaces the Guid TerId link in dbo.RNK and dbo.Okatok with a five-character TerCode copied from
 * Ter.ter. Each table first gets a nullable TerCode and loses its foreign key to Ter. A correlated
 * UPDATE then fills TerCode, TerId is dropped, and TerCode is indexed. The keys are dropped before
 * the TerId columns, and the copies run before those columns go, because the copies read them.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1360)]
    public class v1360RemoveTerIdfromRNKOkatok : IMigration
    {

        SchemaQualifiedObjectName RNK = new SchemaQualifiedObjectName { Schema = "dbo", Name = "RNK" };
        SchemaQualifiedObjectName Okatok = new SchemaQualifiedObjectName { Schema = "dbo", Name = "Okatok" };

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Удаление TerId из RNK, Okatok"; }
        }


        public void Apply()
        {
            // Sets a long command timeout for the whole-table updates that follow.
            Database.CommandTimeOut = 6000;

            Database.AddColumn(RNK, new Column("TerCode", ColumnType.NVarchar(5), ColumnProperty.Null));
            Database.AddColumn(Okatok, new Column("TerCode", ColumnType.NVarchar(5), ColumnProperty.Null));

            Database.RemoveConstraint(RNK, "FK_RNK_TerId_Ter_TerId");
            Database.RemoveConstraint(Okatok, "FK_Okatok_TerId_Ter_TerId");

            // A row whose TerId is NULL or matches no Ter row gets a NULL TerCode.
            Database.ExecuteNonQuery(@"
update RNK
set TerCode = 
(
select Top(1) Ter.ter
from Ter
where RNK.TerId = Ter.TerId
)");
            Database.ExecuteNonQuery(@"
update Okatok
set TerCode = 
(
select Top(1) Ter.ter
from Ter
where Okatok.TerId = Ter.TerId
)");

            Database.RemoveColumn(RNK, "TerId");
            Database.RemoveColumn(Okatok, "TerId");

            Database.ChangeColumn(RNK, "TerCode", ColumnType.NVarchar(5), true);
            Database.ChangeColumn(Okatok, "TerCode", ColumnType.NVarchar(5), true);

            Database.AddIndex("IX_RNK_TerCode", false, RNK, new string[]{ "TerCode" });
            // The old TerId index is removed only if it is present, so a database without it
            // doesn't stop the migration.
            if (Database.IndexExists("IX_Okatok_TerId", Okatok))
                Database.RemoveIndex("IX_Okatok_TerId", Okatok);

            Database.AddIndex("IX_Okatok_TerCode", false, Okatok, new string[] { "TerCode" });
        }

        public void Revert()
        {
        }
    }
}
