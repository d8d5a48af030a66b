/*
 * Migration 440 widens _DataEvent.cKeyID to a fixed-length ANSI column of 256 characters, and
 * Revert narrows it back to 10.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(440)]
    public class v440ChangeDataEventTable: IMigration
    {
        #region Implementation of IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение типа поля KeyID в _DataEvent"; }
        }

        public void Apply()
        {
            // The index is removed only when it exists, so Apply also runs where it is absent;
            // Apply does not rebuild it.
            if (Database.IndexExists("IX__DataEvent", "_DataEvent"))
                Database.RemoveIndex("IX__DataEvent", "_DataEvent");            
            Database.ChangeColumn("_DataEvent", "cKeyID", new ColumnType(DbType.AnsiStringFixedLength, 256), true);            
        }

        public void Revert()
        {
            // Longer keys are deleted first so they fit the 10-character column. len ignores the
            // trailing spaces that fixed-length padding adds, so short keys are kept. The index
            // over cKeyId, cRcvr, nEventId and object_id is recreated last.
            Database.ExecuteNonQuery("delete from _DataEvent where len(cKeyId) > 10");
            Database.ChangeColumn("_DataEvent", "cKeyID", new ColumnType(DbType.AnsiStringFixedLength, 10), true);            
            Database.AddIndex("IX__DataEvent", true, "_DataEvent", "cKeyId", "cRcvr", "nEventId", "object_id");
        }
        #endregion
    }
}
