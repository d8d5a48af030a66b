/*
 * A runnable task that restores one database from a zipped backup. Run makes sure the restore
 * directory exists, extracts the archive into it, and passes the extracted file to
 * SqlDatabaseHelper.RestoreDatabase with the data source setting. Failures are logged and not
 * rethrown. State, PooledTime and TaskId are for whoever schedules the task.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.ServiceProcess;

using Ionic.Zip;

using Torsalin.Common.Threading;
using Torsalin.Common.Logging;
using Torsalin.Common.Data;

namespace Torsalin.Server.Services.DataBase.Archive.Command
{
    public class RestoreDatabase : IRunnable
    {
        #region Поля и Свойства

        private TaskState state = TaskState.ReadyToRun;
        private DateTime pooledTime = DateTime.MinValue;
        private Guid taskId = Guid.Empty;

        private Logger log = null;
        private string name = null;

        private DataSourceSetting dataSourceSetting = null;

        private string databaseRestoreDirectory = null;
        public string databaseName = null;
        public string databaseBackupFileName = null;

        #endregion

        #region IRunnable Members

        public string Name
        {
            get { return name; }
        }

        public TaskState State
        {
            get { return state; }
            set { state = value; }
        }

        public DateTime PooledTime
        {
            get { return pooledTime; }
            set { pooledTime = value; }
        }

        public Guid TaskId
        {
            get { return taskId; }
            set { taskId = value; }
        }

        #endregion

        #region Конструкторы

        public RestoreDatabase(DataSourceSetting dataSourceSetting, string databaseName, string databaseBackupFileName, string databaseRestoreDirectory)
        {
            log = Log.Logger;

            this.dataSourceSetting = dataSourceSetting;
            this.databaseName = databaseName;
            this.databaseBackupFileName = databaseBackupFileName;
            this.databaseRestoreDirectory = databaseRestoreDirectory;
        }

        #endregion

        #region Функционал

        public void Run()
        {
            log.NewFrame("Восстановление базы данных");

            try
            {
                // The database name is appended as a subfolder only when it appears nowhere in the
                // path: "D:\Restore" with "Sales" becomes "D:\Restore\Sales", while
                // "D:\Restore\Sales" is kept. The field itself is reassigned, so a second Run does
                // not append the name again.
                if (databaseRestoreDirectory.IndexOf(databaseName) < 0)
                    databaseRestoreDirectory = Path.Combine(databaseRestoreDirectory, databaseName);

                log.Info("Создаем пустой каталог для восстановления базы данных: '{0}'.", databaseRestoreDirectory);

                // CreateDirectory also creates any missing parent folders of the restore path.
                if (!Directory.Exists(databaseRestoreDirectory))
                    Directory.CreateDirectory(databaseRestoreDirectory);

                log.Info("Пустой каталог для восстановления создан: '{0}'.", databaseRestoreDirectory);

                log.Info("Читаем файл резервной копии базы данных: '{0}'.", databaseBackupFileName);

                // A missing backup file throws here, and the catch below turns it into a logged
                // error instead of a failed task run.
                if (!File.Exists(databaseBackupFileName))
                    throw new ApplicationException(string.Format("Файл резервной копии базы данных: '{0}' не найден.", databaseBackupFileName));

                // The name returned by the extraction is the file the restore reads from, so the
                // archive must yield the backup file inside the restore directory.
                string databaseRestoreFileName =
                    ZipHelper.ExtractZipFileToDirectory(databaseBackupFileName, databaseRestoreDirectory);

                log.Info("Файл резервной копии базы данных прочитан: '{0}'.", databaseRestoreFileName);

                SqlDatabaseHelper.RestoreDatabase(dataSourceSetting,
                    databaseName, databaseRestoreFileName, databaseRestoreDirectory);
            }
            catch (Exception ex)
            {
                // A fault carrying ManagementServiceFault is logged by its detail text, and any
                // other exception is logged whole. Nothing is rethrown and State is not changed
                // here, so a caller cannot see the failure through an exception.
                System.ServiceModel.FaultException<Torsalin.Server.Management.ManagementServiceFault> serviceEx = ex as
                    System.ServiceModel.FaultException<Torsalin.Server.Management.ManagementServiceFault>;

                if (serviceEx != null)
                {
                    log.Error(serviceEx.Detail.Details);
                }
                else
                {
                    log.Error(ex);
                }
            }
        }

        #endregion
    }
}
