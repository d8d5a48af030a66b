namespace Torsalin.Common.DataBase
{
    using Torsalin.Common.Data;

    /// <summary>
    /// Has no DataContract, so it is not part of any WCF data contract by itself.
    /// </summary>
    public class BackupDatabaseTaskInfo
    {
        private DataSourceSetting dataSourceSetting;

        private string databaseName;

        private string databaseBackupPath;

        /// <summary>
        /// Settings for reaching the server that holds DatabaseName.
        /// </summary>
        public DataSourceSetting DataSourceSetting
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        public string DatabaseName
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        public string DatabaseBackupPath
        {
            get
            {
                return null;
            }

            set
            {
            }
        }
    }
}
