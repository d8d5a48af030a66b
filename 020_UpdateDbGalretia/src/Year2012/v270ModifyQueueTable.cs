/*
 * Widens _Queue.cKeyId to nvarchar(50). Apply drops the five-column unique index containing it
 * before the change and adds the index back under a new name afterwards. Revert truncates long
 * keys, narrows the column to a fixed ten characters and restores the old index name.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Data;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(270)]
    public class v270ModifyQueueTable : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Увеличение размера поля cKeyId в таблице _Queue"; }
        }

        public void Apply()
        {
            // The existence checks let Apply and Revert go on when the index to drop is not there.
            if (Database.IndexExists("IX__Queue", "_Queue"))
                Database.RemoveIndex("IX__Queue", "_Queue");

            Database.ChangeColumn("_Queue", "cKeyId", ColumnType.NVarchar(50), true);

            Database.AddIndex("IX_QUEUE_CABONENT_NMESSAGETYPE_CKEYID_BINCOMING_CSERVERLOGIN", true, "_Queue", new string[5] { "cAbonent", "nMessageType", "cKeyId", "bIncoming", "cServerLogin" });
        }

        public void Revert()
        {
            if (Database.IndexExists("IX_QUEUE_CABONENT_NMESSAGETYPE_CKEYID_BINCOMING_CSERVERLOGIN", "_Queue"))
                Database.RemoveIndex("IX_QUEUE_CABONENT_NMESSAGETYPE_CKEYID_BINCOMING_CSERVERLOGIN", "_Queue");

            // Keys longer than ten characters keep only their first ten, so no value exceeds the
            // narrowed column.
            Database.ExecuteNonQuery("update _Queue set cKeyId = substring(cKeyId,1,10) where len(cKeyId) > 10");
            Database.ChangeColumn("_Queue", "cKeyId", new ColumnType(DbType.AnsiStringFixedLength, 10), true);

            Database.AddIndex("IX__Queue", true, "_Queue", new string[5] { "cAbonent", "nMessageType", "cKeyId", "bIncoming", "cServerLogin" });
        }
    }
}
