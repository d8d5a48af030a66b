/*
 * Adds a nullable nvarchar(50) column, KeyId2, to _Queue as migration 750 and rebuilds its index
 * to include it. Apply drops the five-column index, adds the column, then creates a six-column
 * index with KeyId2 after cKeyId. Revert drops the new index, deletes rows whose KeyId2 is set,
 * drops the column and recreates the old index.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// Добавление поля KeyId2 в таблицу _Queue
    /// </summary>
    [Migration(750)]
    public class v750AddXmlFieldToQueue : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление поля KeyId2 в _Queue"; }
        }

        public void Apply()
        {
            Database.RemoveIndex("IX_QUEUE_CABONENT_NMESSAGETYPE_CKEYID_BINCOMING_CSERVERLOGIN", "_Queue");
            Database.AddColumn("_Queue", new Column("KeyId2", ColumnType.NVarchar(50), ColumnProperty.Null));
            Database.AddIndex("IX_QUEUE_CABONENT_NMESSAGETYPE_CKEYID_KEYID2_BINCOMING_CSERVERLOGIN", true, "_Queue", new[] { "cAbonent", "nMessageType", "cKeyId", "KeyId2", "bIncoming", "cServerLogin" });
        }

        public void Revert()
        {
            Database.RemoveIndex("IX_QUEUE_CABONENT_NMESSAGETYPE_CKEYID_KEYID2_BINCOMING_CSERVERLOGIN", "_Queue");
            // Rows with KeyId2 set are removed before the column is dropped, so their data is lost
            // on revert.
            Database.ExecuteNonQuery("delete from _Queue where KeyId2 is not null");
            Database.RemoveColumn("_Queue", "KeyId2");
            Database.AddIndex("IX_QUEUE_CABONENT_NMESSAGETYPE_CKEYID_BINCOMING_CSERVERLOGIN", true, "_Queue", new[] { "cAbonent", "nMessageType", "cKeyId", "bIncoming", "cServerLogin" });
        }

        #endregion
    }
}
