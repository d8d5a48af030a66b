using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;

namespace Torsalin.Common.Logging
{
    /// <summary>
    /// Пишет все данные в локальный лог-файл
    /// </summary>
    public partial class FileLogReceiver : LogReceiverBase, ILogReceiver, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Имя приемника контекста журнала логирования
        /// </summary>
        string name;

        /// <summary>
        /// Желаемый уровень логирования
        /// </summary>
        LoggingLevel loggingLevel;

        /// <summary>
        /// Описание приемника данных для контекста журнала логирования.
        /// </summary>
        string description;

        /// <summary>
        /// Имя журнала для которого создается данный приемник          
        /// </summary>
        string journalName;

        /// <summary>
        /// Префикс журнала для которого создается данный приемник
        /// </summary>
        string journalPrefix;

        /// <summary>
        /// Дополнительные параметры для конфигурирования компонента
        /// </summary>
        Dictionary<string, string> parameters;

        /// <summary>
        ///  Contains 
        ///  True if object had already disposed, False otherwise
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Writers and listeners attached to this receiver, keyed by name
        /// </summary>
        private Hashtable listeners;
        /// <summary>
        /// Path of the file currently being written; it is replaced by a fresh name from
        /// GetNewFileName each time the previous file is renamed aside.
        /// </summary>
        private string currentFileName;
        private StreamWriter currentFile;
        /// <summary>
        /// Serializes writing, rotation and cleanup, so a rename or close cannot happen while
        /// another thread is in the middle of a write.
        /// </summary>
        private object lockObject;

        /// <summary>
        /// Together with the next field, this limits DeleteOldLogs to at most once per 60 minutes
        /// of logging rather than running on every record.
        /// </summary>
        private DateTime lastLogClearTime;
        private int lastLogClearIntervalMin;

        #endregion

        #region Ctor & Dtor
        /// <summary>
        /// Ctor
        /// </summary>
        public FileLogReceiver()
        {
            listeners = new Hashtable();
            parameters = new Dictionary<string, string>();
            // The name is built while JournalPrefix and JournalName are still unset, so it comes
            // from a null prefix and name; setting them later rebuilds it while no file is open.
            currentFileName = GetNewFileName();
            lockObject = new object();
            lastLogClearTime = DateTime.Now;
            lastLogClearIntervalMin = 60;
        }

        /// <summary>
        /// Dtor
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        ///<summary>
        /// Освобождает рессурсы для сборщика мусора.
        ///</summary>
        ///<param name="disposing">
        /// True if called by Dispose(), False if called by finalize().
        ///</param>
        void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Only the explicit Dispose path touches the writer; a finalizer call must not use
                // other managed objects.
                if (disposing)
                {
                    lock (lockObject)
                    {
                        if (currentFile != null)
                        {
                            currentFile.Close();
                            currentFile = null;
                        }
                    }
                }
                disposed = true;
            }
        }

        #endregion

        #region ILogReceiver Members

        /// <summary>
        /// Возвращает имя приемника контекста журнала логирования
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Желаемый уровень логирования
        /// </summary>
        public LoggingLevel LoggingLevel
        {
            get
            {
                return loggingLevel;
            }
            set
            {
                loggingLevel = value;
            }
        }

        /// <summary>
        /// Возвращает описание приемника данных для контекста журнала логирования
        /// </summary>
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// Возвращает имя журнала для которого создается данный приемник          
        /// </summary>
        public string JournalName
        {
            get
            {
                return journalName;
            }
            set
            {
                journalName = value;
                if (currentFile == null)
                    currentFileName = GetNewFileName();
            }
        }

        /// <summary>
        /// Возвращает префикс журнала для которого создается данный приемник
        /// </summary>
        public string JournalPrefix
        {
            get
            {
                return journalPrefix;
            }
            set
            {
                journalPrefix = value;
                if (currentFile == null)
                    currentFileName = GetNewFileName();
            }
        }

        /// <summary>
        /// Возвращает или задает дополнительные параметры для конфигурирования компонента
        /// </summary>
        public Dictionary<string, string> Parameters
        {
            get
            {
                return parameters;
            }
            private set
            {
                parameters = value;
            }
        }

        /// <summary>
        /// Добавляет конкретные функциональности по сообщения для приемника.
        /// </summary>
        /// <param name="writer"></param>
        public void AddWriter(ILogWriter writer)
        {
            // Writers and listeners share one table keyed by Name, so a writer and a listener with
            // the same name collide, and Hashtable.Add throws on a duplicate key.
            listeners.Add(writer.Name, writer);
        }

        /// <summary>
        /// Удаляет конкретные функциональности по сообщения для приемника.
        /// </summary>
        /// <param name="writer"></param>
        public void RemoveWriter(ILogWriter writer)
        {
            if (listeners.Contains(writer.Name))
                listeners.Remove(writer.Name);
        }
        
        /// <summary>
        /// Добавляет конкретный слушатель записанных сообщений для приемника. Выгодно для создания индивидуальных обработчиков.
        /// </summary>
        /// <param name="listener">Слушатель который прослушивает этот приемник</param>
        public void AddListener(ILogListener listener)
        {
            listeners.Add(listener.Name, listener);
        }

        /// <summary>
        /// Удаляет конкретный слушатель записанных сообщений для приемника. 
        /// </summary>
        /// <param name="listener">Слушатель который прослушивает этот приемник</param>
        public void RemoveListener(ILogListener listener)
        {
            if (listeners.Contains(listener.Name))
                listeners.Remove(listener.Name);
        }

        /// <summary>
        /// Основной канал приема данных для сервиса логирования
        /// </summary>
        /// <param name="writer">Источник записей</param>
        /// <param name="message">Событие для регистрации в логе</param>
        /// <param name="safe">Параметр обеспечивает, что события любого вида и уровня будут проходить независимо от состояний,
        /// если же параметра нет, то события всегда проверяются на возможность прохождения согласно параметру 
        /// LoggingLevel</param>
        /// <param name="loggingLevel">Уровень регистрации записи соответствует конкретному решению пользователя.</param>
        public void Log(ILogWriter writer, object message, LoggingLevel loggingLevel, int eventID, bool safe = true)
        {
            try
            {
                // Check whether current logging level is enough to perform logging
                if (!safe && (int)loggingLevel < (int)LoggingLevel)
                    return;

                if (message != null)
                {
                    lock (this.lockObject)
                    {
                        // GetFile may rename the current file and open a new one, so it has to run
                        // inside the lock along with the write.
                        StreamWriter sw = GetFile();
                        if (sw != null)
                        {

                            sw.WriteLine(
                                    new LogEvent(writer.Name, JournalName, loggingLevel, message, eventID).ToString());
                            // Flushing after every line makes the size check in GetFile see the
                            // real file length and keeps records on disk if the process ends
                            // abruptly.
                            sw.Flush();
                            // The current file name is passed after any rotation, so cleanup never
                            // deletes the file in use.
                            if ((DateTime.Now - lastLogClearTime).TotalMinutes > lastLogClearIntervalMin)
                            {
                                DeleteOldLogs(currentFileName);
                                lastLogClearTime = DateTime.Now;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        private StreamWriter GetFile()
        {
            string logDir = System.IO.Path.GetDirectoryName(currentFileName);
            if (!string.IsNullOrEmpty(logDir))
                FileManager.EnsureFile(currentFileName, FileTypeEnum.TextFile);

            // Rotation happens when the file is over MaxLogFileSize, or when it already exists on
            // disk before the first write of this instance; that way an old file is moved aside
            // instead of being overwritten.
            if ((currentFile == null || new FileInfo(this.currentFileName).Length > MaxLogFileSize)
                && File.Exists(currentFileName))
            {
                string newFileName = GetNewFileName(currentFileName);
                // The writer is closed before the move; moving a file that is still open for
                // writing would fail on Windows.
                if (currentFile != null)
                {
                    currentFile.Close();
                    currentFile = null;
                }
                // The creation time is carried over to the renamed file because File.Move on the
                // same volume may not keep it, and age-based cleanup depends on it.
                DateTime creationTime = new FileInfo(currentFileName).CreationTime;
                File.Move(currentFileName, newFileName);
                File.SetCreationTime(newFileName, creationTime);
                this.currentFileName = GetNewFileName();
            }

            if (currentFile == null)
            {
                // This constructor truncates an existing file, which is why an existing file has
                // to be rotated before a new writer is opened.
                currentFile = new StreamWriter(currentFileName);
            }

            return currentFile;
        }

        private void DeleteOldLogs(string curLogFileName)
        {
            // Чистим следы старых файлов логирования
            try
            {
                string logDir = Path.GetDirectoryName(curLogFileName);

                int maxSizeDay;
                int maxSizeMb;

                StringBuilder sb = new StringBuilder();

                // maxSizeDay defaults to 30 days of retention and maxSizeMb to 10 megabytes in
                // total; a value that is not numeric throws here, and the catch below turns that
                // into no cleanup at all.
                sb.Append(Parameters.ContainsKey("maxSizeDay") ? Parameters["maxSizeDay"] : "30");
                maxSizeDay = Convert.ToInt32(sb.ToString());

                sb.Clear();
                sb.Append(Parameters.ContainsKey("maxSizeMb") ? Parameters["maxSizeMb"] : "10");
                maxSizeMb = Convert.ToInt32(sb.ToString());

                DateTime nowDateTime = DateTime.Now;
                var curLogFile = new FileInfo(curLogFileName);

                (from f in FileManager.GetFilesFromDirectory(logDir, "*.*")
                 where f.Name.EndsWith(".log", StringComparison.OrdinalIgnoreCase) && f.FullName != curLogFile.FullName
                 where f.CreationTime.AddDays(maxSizeDay) < nowDateTime
                 select f).ToList().ForEach(f => { try { f.Delete(); } catch { } });

                double totalSize = 0;
                (from f in FileManager.GetFilesFromDirectory(logDir, "*.log")
                 select f).OrderByDescending(f => f.CreationTime).ToList().ForEach(f =>
                 {
                     totalSize += f.Length;
                     if (totalSize > maxSizeMb * 1024 * 1024)
                     {
                         try
                         {
                             f.Delete();
                         }
                         catch (Exception ex)
                         {
                             Debug.WriteLine(string.Format("Error deleting log {0}, error {1}", f.FullName, ex.Message));
                         }
                     }
                 });
            }
            catch { }
        }

        private string GetNewFileName()
        {
            // A prefix containing "$$" is treated as a complete path pattern on its own; otherwise
            // the prefix and the journal name are joined together before being parsed.
            if (JournalPrefix != null && JournalPrefix.Contains("$$"))
                return FileType.ParseFilePath(JournalPrefix);
            else
                return FileType.ParseFilePath(JournalPrefix + JournalName);
        }

        #endregion
    }
}
