using Torsalin.Common.Data;
using Torsalin.Common.DataBase;
using Torsalin.Common.Logging;
using Torsalin.Common.Management;
using Torsalin.Common.Scheduling;
using Torsalin.Common.Threading;
using Torsalin.Server.Services.Context;
using Torsalin.Server.Services.DataBase.Archive.Command;
using Torsalin.Server.Services.Management;
using Torsalin.Server.Services.Processing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management.Instrumentation;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace Torsalin.Server.Services.DataBase.Archive
{
    /// <summary>
    /// Класс архива базы данных
    /// </summary>
    [Manageable]
    public class DatabaseArchive : MarshalByRefObject, IDatabaseArchive, IDisposable
    {
        private IScheduler scheduler;
        private IProcessingCenter _processingCenter;
        private ServiceBasis _databaseService;
        private bool disposed = false;
        private Logger log;
        internal bool isConfigured;
        private object databaseLock = new object();
        private Dictionary<string, DataSourceArchiveSetting> archiveSettings = new Dictionary<string, DataSourceArchiveSetting>();
        private readonly List<Command.BackupDatabase> _backupTasks = new List<Command.BackupDatabase>();

        #region Dispose

        /// <summary>
        /// Реализация освобождения ресурсов класса, реализация паттерна IDispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Освобождает ресурсы экземпляра класса данных
        /// </summary>
        /// <param name="disposing">Ключ означающий требуется ли освобождать ресурсы</param>
        private void Dispose(bool disposing)
        {
            // The method only sets the flag. Any later call does nothing, and no resources are
            // released.
            if (!this.disposed)
            {
                // Note disposing has been done.
                this.disposed = true;
            }
        }

        #endregion Dispose

        /// <summary>
        /// Конструктор.
        /// </summary>
        public DatabaseArchive(IRootContextService rootContextService, IScheduler scheduler)
        {
            
            this.scheduler = scheduler;
            this._databaseService = rootContextService.GetService(typeof(DatabaseService)) as DatabaseService;
        }

        public DatabaseArchive(IRootContextService rootContextService, IScheduler scheduler, IProcessingCenter procCenter, ServiceBasis serviceItseld)
        {
            this.scheduler = scheduler;
            this._databaseService = rootContextService.GetService(typeof(DatabaseService)) as DatabaseService;
            this._processingCenter = procCenter;
        }

        /// <summary>
        /// Запуск подсистемы.
        /// </summary>
        public void Start()
        {
        }

        #region Configuration
        /// <summary>
        /// Конфигурация сервиса
        /// </summary>
        public XmlElement Configuration
        {
            get
            {
                string dsn = System.Configuration.ConfigurationManager.AppSettings["DefaultDataSource"];

                // The getter writes back the settings stored in archiveSettings. When none are
                // stored, it builds a single default entry: the DefaultDataSource app setting, a
                // "DatabaseBackups" folder under the current directory, and size 0.
                XElement root;
                lock (databaseLock)
                {
                    root = archiveSettings.Count > 0
                        ? new XElement("DataSourceArchives",
                            archiveSettings.Values.Select(a => new XElement("DataSourceArchive",
                                new XElement("DataSource", a.DataSource),
                                new XElement("Path", a.Path),
                                new XElement("Size", a.Size))))
                        : new XElement("DataSourceArchives",
                    new XElement("DataSourceArchive",
                        new XElement("DataSource", dsn),
                        new XElement("Path", System.IO.Path.Combine(Directory.GetCurrentDirectory(), "DatabaseBackups")),
                        new XElement("Size", "0")
                        )
                    );
                }

                XmlDocument doc = new XmlDocument();

                // The XElement tree is copied into an XmlDocument so the property can return an
                // XmlElement. Callers get a new, detached document on every read.
                using (XmlReader r = root.CreateReader())
                {
                    doc.Load(r);
                }
                return doc.DocumentElement;
            }
            set
            {
                XmlElement xmlNode = value;
                XmlNodeList intervalList = xmlNode.SelectNodes("DataSourceArchive");

                // Each entry is parsed on its own, so a broken entry (missing node, non-numeric
                // Size) is logged and skipped while the rest still load. Entries with the same
                // DataSource overwrite earlier ones, so the last one wins.
                foreach (XmlNode childNode in intervalList)
                {
                    try
                    {
                        string key = childNode.SelectSingleNode("DataSource").InnerText;
                        DataSourceArchiveSetting archiveSetting = new DataSourceArchiveSetting();

                        archiveSetting.DataSource = childNode.SelectSingleNode("DataSource").InnerText;
                        archiveSetting.Path = childNode.SelectSingleNode("Path").InnerText;
                        // Size is parsed with int.Parse, so the value must fit in Int32 and parse
                        // under the current culture. Otherwise the catch below drops this entry.
                        archiveSetting.Size = int.Parse(childNode.SelectSingleNode("Size").InnerText);
                        lock (databaseLock)
                        {
                            this.archiveSettings[key] = archiveSetting;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logging here uses the log field, which neither constructor assigns. The
                        // catch therefore depends on log having been set elsewhere.
                        this.log.WriteError(Messages.ErrorLoadArchiveConfig, ex);
                    }
                }
            }
        }
        #endregion

        #region IDatabaseArchive implementation
        /// <summary>
        /// Gets list of archive settings
        /// </summary>
        /// <returns>Archive settings list</returns>
        public IList<DataSourceArchiveSetting> GetArchiveList()
        {
            lock (databaseLock)
            {
                // A copy of the values is returned, so callers can enumerate it outside the lock.
                // The setting objects themselves are still shared.
                return archiveSettings.Values.ToList();
            }
        }

        /// <summary>
        /// Gets the archive setting.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <returns></returns>
        public DataSourceArchiveSetting GetArchiveSetting(string dataSource)
        {
            if (string.IsNullOrEmpty(dataSource))
                throw new ArgumentNullException("dataSource");
            lock (databaseLock)
            {
                DataSourceArchiveSetting archiveSetting;
                // Returns null when no setting exists for the data source. Callers such as
                // GetArchiveFiles have to check for that.
                archiveSettings.TryGetValue(dataSource, out archiveSetting);
                return archiveSetting;
            }
        }

        /// <summary>
        /// Gets the data source setting.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <returns></returns>
        public DataSourceSetting GetDataSourceSetting(string dataSource)
        {
            if (string.IsNullOrEmpty(dataSource))
                throw new ArgumentNullException("dataSource");
            return ((DatabaseService)this._databaseService).GetDataSourceSetting(dataSource);
        }

        public IList<ArchiveFileInfo> GetArchiveFiles(string dataSource)
        {
           DataSourceArchiveSetting archiveSetting = GetArchiveSetting(dataSource);
           // A missing setting is reported as ArgumentNullException, with the message text passed
           // as the parameter name.
           if (archiveSetting == null)
               throw new ArgumentNullException(Messages.DataSourceArchiveSettingsNotFound);
           return archiveSetting.BackupFiles;
        }

        public IList<ArchiveFileInfo> GetArchiveFiles2(string dataSource)
        {
            return null;
        }

        /// <summary>
        /// Makes data source backup
        /// </summary>
        /// <param name="dataSourceSetting">DataSourceSetting</param>
        /// <param name="databaseBackupPath"></param>
        /// <param name="backupsSize">
        /// Backup file length (in Mbytes). 
        /// Low priority: database name will be choose automatically 
        /// high priority - dataSourceSetting.BackuperDatabaseName if such parameter is prepared,
        /// database name from Archive settigns
        /// </param>
        public void BackupDatabase(DataSourceSetting dataSourceSetting, string databaseBackupPath, long backupsSize)
        {
            BackupDatabase(dataSourceSetting, databaseBackupPath, backupsSize, false);
        }

        /// <summary>
        /// Makes data source backup
        /// </summary>
        /// <param name="dataSourceSetting">DataSourceSetting</param>
        /// <param name="databaseBackupPath"></param>
        /// <param name="backupsSize">
        /// Backup file length (in Mbytes). 
        /// Low priority: database name will be choose automatically 
        /// high priority - dataSourceSetting.BackuperDatabaseName if such parameter is prepared,
        /// database name from Archive settigns
        /// </param>
        /// <param name="synchronousExecution">Wait for the backup task to finish</param>
        public void BackupDatabase(DataSourceSetting dataSourceSetting, string databaseBackupPath, long backupsSize, bool synchronousExecution)
        {
            // Ставим задачу в очередь (асинхронно)
            Guid taskId = ((DatabaseService)_databaseService).BackupDatabase(dataSourceSetting, databaseBackupPath);

            // In asynchronous mode the method returns as soon as the task is queued. The
            // notification does not mean the backup has finished.
            if (!synchronousExecution)
            {
                this.notifySuccess(true); // в асинхронном режиме уведомляем сразу
                return;
            }

            // Подписываемся на событие готовности задачи
            BackupRestoreTaskListener listener = new BackupRestoreTaskListener(_processingCenter, log);

            log.WriteWarning("Ожидание завершенияя задачи " + taskId.ToString());
            // The synchronous path blocks on WaitForTask, using a listener that reacts only to the
            // ExecutedSuccessfully and Error states.
            _processingCenter.WaitForTask(taskId, listener); // ожидаем готовности задачи
        }// BackupDatabase()

        /// <summary>
        /// Makes data source backup
        /// </summary>
        /// <param name="dataSourceSetting">DataSourceSetting</param>
        /// <param name="databaseBackupPath"></param>
        /// <param name="backupsSize">
        /// Backup file length (in Mbytes). 
        /// Low priority: database name will be choose automatically 
        /// high priority - dataSourceSetting.BackuperDatabaseName if such parameter is prepared,
        /// database name from Archive settigns
        /// </param>
        /// <param name="taskId">Task identifier</param>
        public void BackupDatabase(DataSourceSetting dataSourceSetting, string databaseBackupPath, long backupsSize, Guid taskId)
        {
            // Ставим задачу в очередь (асинхронно)
            ((DatabaseService)_databaseService).BackupDatabase(dataSourceSetting, databaseBackupPath, taskId);

            // The logged target is the backup folder combined with BackuperDatabaseName.
            // BackuperDatabaseName must be non-null here, or Path.Combine throws.
            var fp = Path.Combine(databaseBackupPath, dataSourceSetting.BackuperDatabaseName);

            log.WriteWarning(Messages.DatabaseBackupPreformedTo, fp);

            // The task is queued first and unlocked afterwards, using the compress-backup assembly
            // name. Unlocking it before it is queued would leave nothing to release.
            _processingCenter.UnlockTask(taskId, DataCompressBackupTask.AssemblyName);
        }// BackupDatabase()

        public void RestoreDatabase(DataSourceSetting dataSourceSetting, string databaseName, string databaseBackupFileName, string databaseRestoreDirectory) {
        }

        /// <summary>
        /// Restores data source from backup
        /// </summary>
        /// <param name="dataSourceSetting">DataSourceSetting</param>
        /// <param name="databaseName">high priority - dataSourceSetting.BackuperDatabaseName if such parameter is prepared,
        /// database name from Archive settigns</param>
        /// <param name="databaseBackupFileName">Database backup file name</param>
        /// <param name="databaseRestoreDirectory">Database restore directory</param>
        /// <param name="taskId">Task identifier</param>
        public void RestoreDatabase(DataSourceSetting dataSourceSetting, string databaseName, string databaseBackupFileName, string databaseRestoreDirectory, Guid taskId)
        {
            ((DatabaseService)_databaseService).RestoreDatabase(dataSourceSetting, databaseName, databaseBackupFileName, databaseRestoreDirectory, taskId);
            string fp = Path.Combine(databaseRestoreDirectory, databaseName);
            log.WriteWarning(Messages.DatabaseRestorePreformedTo, fp);
        } //RestoreDatabase()

        /// <summary>
        /// Удаление файла архива базы данных по его имени
        /// </summary>
        /// <param name="archiveSetting"></param>
        /// <param name="databaseBackupFileName"></param>
        public void DeleteArchiveFile(DataSourceArchiveSetting archiveSetting, string databaseBackupFileName)
        {
            // The file name is checked against the archive folder before anything is deleted. A
            // name that resolves outside the folder throws UnauthorizedAccessException, and no
            // file is touched.
            string absoluteFileName = ResolveArchiveFilePath(archiveSetting.Path, databaseBackupFileName);

            FileInfo backupFileInfo = new FileInfo(absoluteFileName);
            backupFileInfo.Delete();
        }//DeleteArchiveFile();

        /// <summary>
        /// Gets Archive File
        /// </summary>
        /// <param name="archiveSetting"></param>
        /// <param name="databaseBackupFileName"></param>
        public FileStream GetArchiveFile(DataSourceArchiveSetting archiveSetting, string databaseBackupFileName)
        {
            Stream lozalDownFilePath;

            // The stream is opened read-only, but it shares delete and write access. This means
            // other processes can delete or rewrite the backup while it is being read. The caller
            // owns the returned stream and must dispose it.
            lozalDownFilePath = File.Open(ResolveArchiveFilePath(archiveSetting.Path, databaseBackupFileName), 
                FileMode.Open, FileAccess.Read,FileShare.Delete | FileShare.Read | FileShare.Write);

            return (FileStream)lozalDownFilePath;
        }//GetArchivFileInfo();

        /// <summary>
        /// Builds the full path of a file inside the archive folder
        /// </summary>
        /// <param name="archivePath">Archive folder</param>
        /// <param name="fileName">File name relative to the archive folder</param>
        private static string ResolveArchiveFilePath(string archivePath, string fileName)
        {
            // Only an empty path falls back to the working directory. A null path is passed on to
            // Path.GetFullPath unchanged. A relative archive folder is resolved against the
            // current working directory.
            string basePath = Path.GetFullPath(archivePath != null && archivePath.Length == 0 ? Directory.GetCurrentDirectory() : archivePath);
            string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            // The separator is appended only when it is missing. For example, "C:\Arch" becomes
            // "C:\Arch\", while "C:\Arch\" stays as it is.
            string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;

            // Both paths are fully normalised before the check, so a name such as "..\x.bak" or an
            // absolute path resolves outside the folder and is rejected. The comparison ignores
            // case, and the prefix ends with a separator so that a sibling folder like "Backups2"
            // does not match "Backups".
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("The backup file name must refer to a file inside the archive folder.");

            return fullPath;
        }

        /// <summary>
        /// Updates the archive setting
        /// </summary>
        /// <param name="archiveSetting"></param>
        public void UpdateDataSourceSetting(DataSourceArchiveSetting archiveSetting)
        {
            if (archiveSetting == null)
                throw new ArgumentNullException("archiveSetting");

            // The indexer throws KeyNotFoundException when the data source has no existing
            // setting, so only known data sources can be updated. This read is done outside
            // databaseLock.
            DataSourceArchiveSetting currentArchiveSetting = archiveSettings[archiveSetting.DataSource];
            currentArchiveSetting = archiveSetting;

            // All other data sources are written out unchanged. The updated one is then appended
            // last from the argument, so the rebuilt XML holds one entry per data source.
            var view = from thisArchive in archiveSettings.Values
                       where thisArchive.DataSource != archiveSetting.DataSource
                       select new XElement("DataSourceArchive", 
                           new XElement("DataSource", thisArchive.DataSource),
                           new XElement("Path", thisArchive.Path),
                           new XElement("Size", thisArchive.Size)
                       );

            view = view.Concat( new[] { new XElement("DataSourceArchive", 
                                            new XElement("DataSource", currentArchiveSetting.DataSource),
                                            new XElement("Path", currentArchiveSetting.Path),
                                            new XElement("Size", currentArchiveSetting.Size)) } );

            XElement root = new XElement("DataSourceArchives", view);
            
            XmlDocument doc = new XmlDocument();

            using (XmlReader r = root.CreateReader())
            {
                doc.Load(r);
            }

            // The setter is reused to apply the new XML. It replaces the dictionary entry for each
            // DataSource key, and it logs and skips an entry it cannot parse.
            Configuration = doc.DocumentElement;
        }
        #endregion

        /// <summary>
        /// Sends success event notification
        /// </summary>
        /// <param name="suc">Success</param>
        private void notifySuccess(bool suc)
        {

        } //notifySuccess()

        private class BackupRestoreTaskListener : ITaskStateListener
        {
            private IProcessingCenter _proCenter;
            private Logger _log;
            private List<TaskState> _finishStates;

            public BackupRestoreTaskListener(IProcessingCenter processingCenter, Logger log) 
            {
                // Only these two states count as finished. Every other state change is ignored,
                // apart from being cancelled below.
                _finishStates = new List<TaskState>
                {
                    TaskState.ExecutedSuccessfully,
                    TaskState.Error
                };
                this._proCenter = processingCenter;
                this._log = log;
            }

            public void OnTaskStateChange(TaskStateChangeEvent changeEvent)
            {
                // Запрещаем изменять состояния задачам
                changeEvent.Cancel = true;

                // Получаем идентификатор задачи
                var taskId = changeEvent.TaskState.Id;

                // Получаем состояние задачи
                var state = changeEvent.TaskState.GetCustomState<TaskState>();

                if (!_finishStates.Contains(state))
                    return;

                // The catch only covers the logging call, so a failure while writing the log
                // cannot escape from the state-change callback.
                try
                {
                    // Сообщаем о снятии блокировки
                    _log.WriteWarning("Блокировка задачи (" + taskId.ToString() + ") завершена");
                }
                catch (Exception e)
                {
                    _log.WriteError("Ошибка при снятии блокировки с задачи: " + taskId.ToString() + " " + e.ToString());
                }
            }
        }
    }
}
