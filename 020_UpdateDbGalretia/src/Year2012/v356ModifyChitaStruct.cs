/*
 * Turns _DataEvent.id into a Guid primary key by dropping the key, deleting every row, changing
 * the column type and adding the key back under the same name.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(356)]
    public class v356ModifyChitaStruct : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Исправление стркутуры БД для Читы 2"; }
        }

        public void Apply()
        {            
            Database.RemoveConstraint("_DataEvent", "PK__DataEvent");
            // Emptying the table means no existing id value has to be converted to the new type.
            Database.ExecuteNonQuery("delete from _DataEvent");
            Database.ChangeColumn("_DataEvent", "id", ColumnType.Guid(), true);
            Database.AddPrimaryKey("PK__DataEvent", "_DataEvent", "id");
        }

        public void Revert()
        {

        }
    }       
}
