/*
 * Plain holder for a database backup task: the data source setting to connect with, the name of
 * the database to back up and the path to write the backup to.
 */
namespace Torsalin.Common.DataBase
{
    using Torsalin.Common.Data;

    public class BackupDatabaseTaskInfo
    {
        private DataSourceSetting dataSourceSetting;

        private string databaseName;

        /// <summary>
        /// The backup path is stored exactly as given, and nothing in this class validates it.
        /// </summary>
        private string databaseBackupPath;

        public DataSourceSetting DataSourceSetting
        {
            get
            {
                return this.dataSourceSetting;
            }

            set
            {
                this.dataSourceSetting = value;
            }
        }

        public string DatabaseName
        {
            get
            {
                return this.databaseName;
            }

            set
            {
                this.databaseName = value;
            }
        }

        public string DatabaseBackupPath
        {
            get
            {
                return this.databaseBackupPath;
            }

            set
            {
                this.databaseBackupPath = value;
            }
        }
    }
}
