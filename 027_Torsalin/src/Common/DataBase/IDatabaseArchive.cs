namespace Torsalin.Common.DataBase
{
    using global::Torsalin.Common.Data;
    using global::System;
    using System.Collections.Generic;
    using System.IO;
    /// <summary>
    /// Backup, restore and archive-file management for configured data sources.
    /// </summary>
    public interface IDatabaseArchive : IDisposable
    {
        IList<DataSourceArchiveSetting> GetArchiveList();
        DataSourceArchiveSetting GetArchiveSetting(string dataSource);
        DataSourceSetting GetDataSourceSetting(string dataSource);
        IList<ArchiveFileInfo> GetArchiveFiles(string dataSource);
        /// <summary>
        /// Second form of the archive file listing for a data source.
        /// </summary>
        IList<ArchiveFileInfo> GetArchiveFiles2(string dataSource);     

        void UpdateDataSourceSetting(DataSourceArchiveSetting archiveSetting);
        /// <summary>
        /// backupsSize sets the limit on total backup size kept for the data source.
        /// </summary>
        void BackupDatabase(DataSourceSetting dataSourceSetting, string databaseBackupPath, long backupsSize);
        /// <summary>
        /// Same as the overload above, with a choice of waiting for the backup to finish.
        /// </summary>
        void BackupDatabase(DataSourceSetting dataSourceSetting, string databaseBackupPath, long backupsSize, bool synchronousExecution);
        /// <summary>
        /// Restores a backup file as databaseName, placing its files in databaseRestoreDirectory.
        /// </summary>
        void RestoreDatabase(DataSourceSetting dataSourceSetting, string databaseName, string databaseBackupFileName, string databaseRestoreDirectory);        
        void DeleteArchiveFile(DataSourceArchiveSetting archiveSetting, string databaseBackupFileName);
        /// <summary>
        /// Returns an open stream; the caller owns it and must close it.
        /// </summary>
        FileStream GetArchiveFile(DataSourceArchiveSetting archiveSetting, string databaseBackupFileName);

    }
}
