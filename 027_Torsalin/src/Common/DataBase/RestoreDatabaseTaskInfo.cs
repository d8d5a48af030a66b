/*
 * Bundles the inputs for restoring one database from a backup file: the SQL server settings, the
 * database name, the backup file name and the target directory. Unlike the neighbouring archive
 * types, it has no serialization attributes.
 */
using Torsalin.Common.Data;

namespace Torsalin.Common.DataBase
{
    /// <summary>
    /// Every property is a plain get/set pair with no validation, so null or empty values are
    /// accepted as given.
    /// </summary>
    public class RestoreDatabaseTaskInfo
    {
        /// <summary>
        /// The setter stores the given reference as is, so later changes to that DataSourceSetting
        /// object show through here.
        /// </summary>
        DataSourceSetting dataSourceSetting;
        string databaseName;
        string databaseBackupFileName;
        string databaseRestoreDirectory;
        #region Public Properties
        /// <summary>
        /// настройки сервера SQL
        /// </summary>
        public DataSourceSetting DataSourceSetting
        {
            get { return dataSourceSetting; }
            set { dataSourceSetting = value; }
        }
        /// <summary>
        /// имя базы
        /// </summary>
        public string DatabaseName
        {
            get { return databaseName; }
            set { databaseName = value; }
        }
        /// <summary>
        /// имя файла резервной копии
        /// </summary>
        public string DatabaseBackupFileName
        {
            get { return databaseBackupFileName; }
            set { databaseBackupFileName = value; }
        }
        /// <summary>
        /// директорий для восстановления базы
        /// </summary>
        public string DatabaseRestoreDirectory
        {
            get { return databaseRestoreDirectory; }
            set { databaseRestoreDirectory = value; }
        }
        #endregion
    }
}
