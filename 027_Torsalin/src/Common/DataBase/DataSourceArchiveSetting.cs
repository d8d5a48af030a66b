/*
 * Holds the backup settings of one data source: local backup and restore folders, a network backup
 * folder, a size limit in megabytes and a schedule string. Every property is a plain data-contract
 * member backed by its own field, with no validation or derived values.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel.Web;

namespace Torsalin.Common.DataBase
{
    [Serializable]
    [RegisterAsKnownType]
    [DataContract]
    public class DataSourceArchiveSetting
    {
        string dataSource;
        string backupPath;
        string restorePath;
        /// <summary>
        /// Stored apart from backupPath, so the local and network locations are set independently.
        /// </summary>
        string netBackupPath;
        long maxBackupsSizeMb;
        /// <summary>
        /// Kept as a raw string; nothing here parses or checks its format.
        /// </summary>
        string backupSchedule;

        [DataMember]
        public string DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }
        [DataMember]
        public string BackupPath
        {
            get { return backupPath; }
            set { backupPath = value; }
        }
        [DataMember]
        public string RestorePath
        {
            get { return restorePath; }
            set { restorePath = value; }
        }
        [DataMember]
        public string NetBackupPath
        {
            get { return netBackupPath; }
            set { netBackupPath = value; }
        }
        /// <summary>
        /// No range is enforced; zero or negative values pass through unchanged to whatever reads
        /// them.
        /// </summary>
        [DataMember]
        public long MaxBackupsSizeMb
        {
            get { return maxBackupsSizeMb; }
            set { maxBackupsSizeMb = value; }
        }
        [DataMember]
        public string BackupSchedule
        {
            get { return backupSchedule; }
            set { backupSchedule = value; }
        }
    }
}
