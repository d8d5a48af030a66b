/*
 * Checks an update server for new program files, downloads them as one zip archive, checks the
 * archive, and starts an external replacer process to install it. Check and download calls save
 * their arguments and callbacks in fields and then run on BackgroundWorker threads; the completion
 * handlers reset the mode flags and report through those callbacks. A download writes both the
 * archive and an updateConfig.xml into the "updates" folder. GetDownloadedVersion later reads them
 * back to find the newest good archive, and Replace passes that archive's file name to the
 * replacer. Whenever the WCF client is found in the Faulted state, a new one is built from the
 * saved binding and endpoint before the next call.
 */
namespace Torsalin.Updater.Loader
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Torsalin.Exceptions;
    using Torsalin.Interfaces.Logging;
    using Torsalin.ReferenceCollector;
    using Torsalin.Updater.Loader.UpdateSystem;
    using Ionic.Zip;
    using System.ComponentModel;
    using System.ServiceModel;
    using Ionic.Crc;
    using System.Diagnostics;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Основной класс обновления.
    /// </summary>
    public class Loader : ILoader ,IDisposable
    {
        #region Fields (13) 

        /// <summary>
        /// WCF proxy shared by every worker and callback. When it is in the Faulted state it is
        /// replaced with a new one built from _basicConnectBinding and _endPointAddress, so those
        /// two fields must stay set for the object's whole lifetime.
        /// </summary>
        private UpdaterClient _updaterClient;
        private UpdateProgramInfo _updateProgramInfo;
        /// <summary>
        /// Full path of the archive to install. GetFilesDoWork sets it on download and
        /// GetDownloadedVersion sets it after a good CRC check. Replace only passes its file name
        /// on, so it must be set before Replace is called.
        /// </summary>
        private string _updatePath;
        /// <summary>
        /// Saved by CheckNeedUpdate and CheckNeedUpdateArchive and invoked by
        /// updateChecked_RunWorkerCompleted. A second call made before the first one completes
        /// replaces the callback.
        /// </summary>
        private UpdatesChecked _updatesCheckedCallback;
        /// <summary>
        /// Kept apart from _updatesCheckedCallback so that an IAS check and a normal check can run
        /// at the same time without taking each other's callback.
        /// </summary>
        private UpdatesChecked _updatesIASCheckedCallback;
        private UpdatesDownloaded _updatesDownloaded;
        /// <summary>
        /// Folder paths relative to the current directory. GetProgramFiles skips any file under
        /// these folders, so they are never hashed or sent to the server.
        /// </summary>
        private IList<string> _userData;
        /// <summary>
        /// Guards GetUpdates and GetUpdatesArchive. They start only in Ready, switch to Load before
        /// the worker starts, and GetUpdatesRunWorkerCompleted sets Ready again.
        /// </summary>
        private LoaderState _loaderState;
        private EndpointAddress _endPointAddress;
        /// <summary>
        /// Readonly because every replacement UpdaterClient is built from this same binding. It
        /// stays null when the constructor throws on a missing URI.
        /// </summary>
        private readonly System.ServiceModel.Channels.Binding _basicConnectBinding;
        private UpdateProgress _updateProgressCallback;
        private bool _disposed = false;
        /// <summary>
        /// Chooses the archive calls in CheckNeedUpdateDoWork and GetFilesDoWork, and also skips
        /// local hashing. It is set by the *Archive entry points and cleared in both completion
        /// handlers, so each call stands alone.
        /// </summary>
        private bool _archiveGet = false;
        /// <summary>
        /// One instance shared by all GetProgramFiles calls, which run on worker threads. Dispose
        /// frees it and sets the field to null.
        /// </summary>
        private MD5CryptoServiceProvider _md5CryptoService = new MD5CryptoServiceProvider();
        /// <summary>
        /// Timestamp format placed between "updates" and ".zip" in archive names.
        /// GetDownloadedVersion parses names back with this same format to find the newest archive,
        /// so the two must match exactly.
        /// </summary>
        const string dtFileFormat = "dd.MM.yyyy_HH_mm_ss";

        /// <summary>
        /// Compared in checkArchiveConsistencyByCrc with the first four bytes of the zip
        /// end-of-central-directory record, read as a little-endian Int32.
        /// </summary>
        const uint constEndOfCentralDirectorySignature = 0x6054b50;

        #endregion Fields 

        #region Constructors (1) 

        /// <inheritdoc/>
        public Loader(Uri uri, IList<string> userData)
        {
            // Saved before the URI check, so it is set even when the constructor goes on to throw.
            _userData = userData;
            try
            {
                // A null URI is the only case that throws on purpose. The catch below logs the
                // UIException a second time and then rethrows it to the caller.
                if (uri != null)
                {
                    // Only the absolute form of the URI is used, so relative URIs can't be
                    // accepted here.
                    _endPointAddress = new EndpointAddress(uri.AbsoluteUri);
                    // Streamed transfer lets GetFilesDoWork read the archive in chunks instead of
                    // holding the whole message in memory. Ten-minute send and receive timeouts
                    // cover long downloads.
                    _basicConnectBinding = new NetTcpBinding
                    {
                        TransferMode = TransferMode.Streamed,
                        PortSharingEnabled = true,
                        MaxReceivedMessageSize = 20134217728,
                        ReceiveTimeout = new TimeSpan(0, 10, 0),
                        SendTimeout = new TimeSpan(0, 10, 0),
                        ReaderQuotas =
                        {
                            MaxDepth = Int32.MaxValue,
                            MaxStringContentLength = Int32.MaxValue,
                            MaxArrayLength = Int32.MaxValue,
                            MaxBytesPerRead = Int32.MaxValue,
                            MaxNameTableCharCount = Int32.MaxValue
                        }
                    };

                    (_basicConnectBinding as NetTcpBinding).Security.Mode = SecurityMode.None;
                    // The first client is built here, and later ones are built only after a fault
                    // is detected.
                    _updaterClient = new UpdaterClient(
                        _basicConnectBinding,
                        _endPointAddress);
                }
                else
                {
                    // Logged here and then logged again by the catch block below, because the
                    // throw passes through it.
                    RC.Get<ILog>().Error("Адрес сервера обновлений не задан", true);
                    throw new UIException("Адрес сервера обновлений не задан");
                }
            }
            catch (Exception ex)
            {
                // Any failure in building the binding or client is logged and rethrown unchanged,
                // so a Loader never exists without a client.
                RC.Get<ILog>().Error(ex, true);
                throw;
            }
        }
        #endregion Constructors 

        #region Public Methods (9) 

        /// <inheritdoc/>
        public void CheckNeedUpdate(UpdateProgramInfo updateProgramInfo, UpdatesChecked callback)
        {
            // The fields must be set before RunWorkerAsync, because CheckNeedUpdateDoWork reads
            // _updateProgramInfo and _archiveGet rather than a worker argument.
            _updatesCheckedCallback = callback;
            _updateProgramInfo = updateProgramInfo;
            // The using block ends as soon as RunWorkerAsync returns. The work and the completion
            // event still run afterwards, and the result comes back only through the callback.
            using (BackgroundWorker worker = new BackgroundWorker())
            {
                worker.DoWork += CheckNeedUpdateDoWork;
                worker.RunWorkerCompleted += updateChecked_RunWorkerCompleted;
                worker.RunWorkerAsync();
            }
        }

        /// <inheritdoc/>
        public void CheckNeedIASUpdate(UpdateProgramInfo updateProgramInfo, UpdatesChecked callback)
        {
            // Unlike CheckNeedUpdate, this passes the program info as the worker argument and does
            // not store it in _updateProgramInfo, so it leaves normal checks alone.
            using (BackgroundWorker worker = new BackgroundWorker())
            {
                _updatesIASCheckedCallback = callback;
                worker.DoWork += CheckNeedIASUpdateDoWork;
                worker.RunWorkerCompleted += CheckNeedIASUpdateComplete;
                worker.RunWorkerAsync(updateProgramInfo);
            }
        }

        /// <summary>
        /// Asks the server to update IAS and then polls GetLastIASUpdateResult for up to three
        /// minutes until it has a finish time. The callback gets ErrorState false when the server
        /// has no result method, the server's own IsError and message when a finished result
        /// arrives, and a timeout error otherwise. Nothing is reported when callback is null.
        /// </summary>
        public void UpdateIAS(UpdateProgramInfo updateProgramInfo, UpdatesChecked callback)
        {
            // Runs on the thread that completes the async call, not on the caller's thread.
            AsyncCallback updateIASCallback = new AsyncCallback(res =>
            {
                // Exceptions from EndUpdateIAS are ignored, so the result is judged only by the
                // polling that follows.
                try
                {
                    res.AsyncWaitHandle.WaitOne();
                    _updaterClient.EndUpdateIAS(res);
                }
                catch
                {
                    // Стиралось отсюда. Приходит null вместо объекта
                }
                // Начинаем проверку результатов.
                DateTime checkStarted = DateTime.Now;
                // Fixed polling window. Each attempt comes straight after the previous one, and
                // exceptions other than ActionNotSupportedException are swallowed so polling
                // carries on.
                TimeSpan timeOut = new TimeSpan(0, 3, 0);
                IASUpdateResult iasUpdateResult = null;
                // Stops as soon as a result with a non-null UpdateFinished arrives. A null result,
                // or one without a finish time, makes it try again until the window ends.
                while (DateTime.Now.Subtract(checkStarted) < timeOut)
                {
                    try
                    {
                        iasUpdateResult = GetLastIASUpdateResult();
                        if (iasUpdateResult != null)
                        {
                            if (iasUpdateResult.UpdateFinished != null)
                            {
                                break;
                            }
                        }
                    }
                    catch (ActionNotSupportedException)
                    {
                        // iasUpdateResult can still be null here when the very first poll fails,
                        // so an empty result is created before it is filled in.
                        if (iasUpdateResult == null)
                        {
                            iasUpdateResult = new IASUpdateResult();
                        }
                        iasUpdateResult.IsError = false;
                        iasUpdateResult.UpdateFinished = DateTime.Now;
                        // Нет метода на обновляемом IAS, считаем все нормально
                        // При попадании сюда ошибки нет вообще.
                        break;
                    }
                    catch
                    {

                    }
                }
                // Проверили статус
                if (callback != null)
                {
                    // Only a result that has a finish time counts as known. Every other path falls
                    // through to the timeout report below.
                    if (iasUpdateResult != null)
                    {
                        if (iasUpdateResult.UpdateFinished != null)
                        {
                            // Результат есть. Вызывается только здесь. Тут и удаляется результат обновления.
                            try
                            {
                                // The server's stored result is cleared before the callback runs.
                                // A cleanup failure is ignored so that the callback still gets the
                                // outcome.
                                CleanUpLastIASUpdateResult();
                            }
                            catch { }
                            try
                            {
                                // Exceptions thrown by the callback are only logged, so a faulty
                                // handler can't end the thread.
                                callback.Invoke(new UpdateCheckResult { ErrorState = iasUpdateResult.IsError, ErrorMessage = iasUpdateResult.ErrorMessage });
                            }
                            catch(Exception ex)
                            {
                                RC.Get<ILog>().Error(ex, true);
                            }
                            return;
                        }
                    }
                    // ИМЯ_СЕРВИСА_IAS зависло или что-то пошло не так. У нас нет информации.
                    try
                    {
                        // Reached when the three minutes ran out, or when every poll failed,
                        // without a finished result.
                        RC.Get<ILog>().Error("Таймаут при обновлении IAS, результат операции неизвестен", true);
                        callback.Invoke(new UpdateCheckResult { ErrorState = true, ErrorMessage = "Таймаут, результат операции неизвестен" });
                    }
                    catch (Exception ex)
                    {
                        RC.Get<ILog>().Error(ex, true);
                    }
                }
            });

            // Отправляем запрос на сервис
            _updaterClient.BeginUpdateIAS(null, updateProgramInfo.Guid, updateProgramInfo.IsServer, updateProgramInfo.ProgramName, updateProgramInfo.Version, updateIASCallback, null);
        }

        /// <inheritdoc/>
        public UpdateSystem.IASUpdateResult GetLastIASUpdateResult()
        {
            // Faulted channels can't be reused, so the client is rebuilt first. Any error is
            // logged and rethrown, and the polling loop in UpdateIAS relies on that.
            try
            {
                if (_updaterClient.State == CommunicationState.Faulted)
                {
                    // В случае ошибки канал обновлений стоит пересоздать
                    _updaterClient = new UpdaterClient(_basicConnectBinding, _endPointAddress);
                }
                return _updaterClient.GetIASUpdateResult();
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw;
            }
        }

        /// <inheritdoc/>
        public void CleanUpLastIASUpdateResult()
        {
            try
            {
                // Same rebuild-then-call pattern as GetLastIASUpdateResult, and errors are again
                // logged and rethrown.
                if (_updaterClient.State == CommunicationState.Faulted)
                {
                    // В случае ошибки канал обновлений стоит пересоздать
                    _updaterClient = new UpdaterClient(_basicConnectBinding, _endPointAddress);
                }
                _updaterClient.CleanUpLastIASUpdateResult();
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw;
            }
        }
        /// <inheritdoc/>
        public void CheckNeedUpdate(UpdateProgramInfo updateProgramInfo, int period, UpdatesChecked callback)
        {
        }
        /// <inheritdoc/>
        public LoaderState GetUpdaterState()
        {
            return _loaderState;
        }
        /// <inheritdoc/>
        public void GetUpdates(UpdateProgramInfo updateProgramInfo, UpdatesDownloaded callback, UpdateProgress updateProgress)
        {
            // Calls made while a download is running, or in any state other than Ready, are
            // silently ignored and their callback is never invoked.
            if (_loaderState == LoaderState.Ready)
            {
                _updateProgramInfo = updateProgramInfo;
                _updateProgressCallback = updateProgress;
                _updatesDownloaded = callback;
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += GetFilesDoWork;
                    worker.WorkerReportsProgress = true;
                    worker.ProgressChanged += BackgroundWorkerProgressChanged;
                    worker.RunWorkerCompleted += GetUpdatesRunWorkerCompleted;
                    // Set before the worker starts, so a second call on the caller's thread is
                    // refused at once.
                    _loaderState = LoaderState.Load;
                    worker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Same as CheckNeedUpdate but in archive mode: no local hashes are sent and the server's
        /// archive check is called. The completion handler clears _archiveGet.
        /// </summary>
        public void CheckNeedUpdateArchive(UpdateProgramInfo updateProgramInfo, UpdatesChecked callback)
        {
            _updatesCheckedCallback = callback;
            _updateProgramInfo = updateProgramInfo;
            _archiveGet = true;
            using (BackgroundWorker worker = new BackgroundWorker())
            {
                worker.DoWork += CheckNeedUpdateDoWork;
                worker.RunWorkerCompleted += updateChecked_RunWorkerCompleted;
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Archive-mode counterpart of GetUpdates, with the same Ready guard and the same state
        /// change to Load.
        /// </summary>
        public void GetUpdatesArchive(UpdateProgramInfo updateProgramInfo, UpdatesDownloaded callback, UpdateProgress progressCallback)
        {
            if (_loaderState == LoaderState.Ready)
            {
                _updateProgramInfo = updateProgramInfo;
                _archiveGet = true;
                _updateProgressCallback = progressCallback;
                _updatesDownloaded = callback;
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += GetFilesDoWork;
                    worker.WorkerReportsProgress = true;
                    worker.ProgressChanged += BackgroundWorkerProgressChanged;
                    worker.RunWorkerCompleted += GetUpdatesRunWorkerCompleted;
                    _loaderState = LoaderState.Load;
                    worker.RunWorkerAsync();
                }
            }
        }
        /// <inheritdoc/>
        public void Replace(bool startAfterReplace, RunningProcess runningProcessCallback)
        {
            // Hands the install to Torsalin.Updater.Replacer.exe, but only when
            // RunningProcessChecker reports no blocking processes. Otherwise it reports them
            // through the callback and starts nothing. Every exception, including a refused
            // elevation prompt, is only logged.
            try
            {
                RC.Get<ILog>().Info("Начинаем замену файлов.", true);
                // An empty list is the only case in which the replacer is launched.
                List<Process> runningProcess = RunningProcessChecker.Check();
                if (runningProcess.Count == 0)
                {
                    //Необходимо запустить внешний процесс и закрыть IAS
                    RC.Get<ILog>().Info("Запуск Torsalin.Updater.Replacer.exe.", true);
                    using (Process process = new Process())
                    {
                        // A backslash is added only when StartupPath does not already end with
                        // one.
                        process.StartInfo.FileName = Application.StartupPath + (Application.StartupPath.EndsWith("\\") ? "" : "\\") + "Torsalin.Updater.Replacer.exe";
                        process.StartInfo.WorkingDirectory = Application.StartupPath;
                        // Запускаем с повышенными привелегиями.
                        process.StartInfo.Verb = "runas";
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                        process.StartInfo.UseShellExecute = true;
                        // Three space-separated arguments: the archive's file name (not its full
                        // path), the running executable's file name, and startAfterReplace written
                        // as "True" or "False".
                        process.StartInfo.Arguments = Path.GetFileName(_updatePath) + " " + Path.GetFileName(Application.ExecutablePath) + " " + (startAfterReplace);
                        process.Start();
                    }
                }
                else
                {
                    // Process.MainModule can throw for processes this program can't inspect. The
                    // outer catch then logs that error, and the callback is not invoked.
                    foreach (Process process in runningProcess)
                    {
                        RC.Get<ILog>().Error("Not closed process: " + process.MainModule.FileName, true);
                    }
                    if (runningProcessCallback != null)
                    {
                        runningProcessCallback.Invoke(runningProcess);
                    }
                }
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
            }
        }
        /// <inheritdoc/>
        public Version GetDownloadedVersion(Action<int> progressAction = null)
        {

            // Returns the version in updateConfig.xml only when the newest archive in the updates
            // folder passes the CRC check. Otherwise it returns the entry assembly's own version.
            // On the way it deletes all older archives, and a bad newest archive is deleted
            // together with the config.
            string updateConfigPath = Path.Combine(Directory.GetCurrentDirectory(), "updates", "updateConfig.xml");
            Version retVersion = Assembly.GetEntryAssembly().GetName().Version;
            if (!File.Exists(updateConfigPath))
            {
                return retVersion;
            }
            try
            {
                XDocument config = XDocument.Load(updateConfigPath);
                // Missing root, missing version element, or an unparsable version all fall back to
                // the running version and leave the files untouched.
                if (config == null || config.Root == null) return retVersion;
                XElement elementVersion = config.Root.Element("version");
                if (elementVersion == null) return retVersion;

                Version configVersion;
                if (Version.TryParse(elementVersion.Value, out configVersion))
                {
                    // Name filter, ignoring case: the file name must start with "updates" and end
                    // with "zip", which matches the names GetFilesDoWork creates.
                    List<string> updateFiles = Directory.EnumerateFiles(Path.Combine(Directory.GetCurrentDirectory(), "updates")).ToList()
                        .Where(f => Path.GetFileName(f).StartsWith("updates", true, CultureInfo.InvariantCulture)
                            && Path.GetFileName(f).EndsWith("zip", true, CultureInfo.InvariantCulture)).ToList();

                    if (!updateFiles.Any()) return retVersion;

                    // Upper-casing both the name and the markers lets Replace strip them from any
                    // mix of case. The rest is parsed with dtFileFormat. If any name does not
                    // parse, a FormatException goes to the catch and the running version is
                    // returned.
                    List<string> sortedUpdateFiles = updateFiles.ToDictionary(t => t, r => DateTime.ParseExact(Path.GetFileName(r).ToUpperInvariant().Replace("UPDATES", "").Replace(".ZIP", ""), dtFileFormat, CultureInfo.InvariantCulture))
                        .OrderBy(d => d.Value)
                        .Select(g => g.Key)
                        .ToList();
                    // Keeps exactly one file. With three archives, oldFilesCount is 2, so the two
                    // oldest are deleted and only the newest is left at index 0.
                    int oldFilesCount = sortedUpdateFiles.Count - 1;
                    for (int i = 0; i < oldFilesCount; i++)
                    {
                        // Always index 0, because the list is sorted oldest first and shrinks by
                        // one on each pass.
                        string temp = sortedUpdateFiles[0];
                        if (File.Exists(temp))
                        {
                            File.Delete(temp);
                        }
                        sortedUpdateFiles.Remove(temp);
                    }

                    string updatePath = sortedUpdateFiles.FirstOrDefault();

                    // progressAction gets 20 after the basic zip checks and then rises toward 100
                    // as each entry is verified.
                    if (!checkArchiveConsistencyByCrc(updatePath, progressAction))
                    {
                        // Если файл существует, то удаляем, так как он поврежден
                        if (File.Exists(updatePath))
                        {
                            File.Delete(updatePath);
                        }
                        // The config is deleted along with a bad archive, because its version and
                        // delete lists belong to that download.
                        File.Delete(updateConfigPath);
                        return retVersion;
                    }
                    // Only a verified archive becomes the one that Replace will hand to the
                    // replacer.
                    _updatePath = updatePath;
                    return configVersion;
                }
                return retVersion;
            }
            catch (Exception)
            {
                return retVersion;
            }
        }
        #endregion Public Methods 

        #region Private Methods (6) 
        /// <summary>
        /// Прогресс архивирования.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Passes the worker's percentage on unchanged. BackgroundWorker raises this on the
            // thread that started it when a synchronization context exists.
            if (_updateProgressCallback != null)
            {
                _updateProgressCallback.Invoke(e.ProgressPercentage);
            }
        }

        /// <summary>
        /// получение обновлений завершено.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetUpdatesRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared before the callback runs, so a new download started from the callback uses
            // file mode unless it asks for archive mode again.
            _archiveGet = false;
            if (_updatesDownloaded != null)
            {
                // GetFilesDoWork always sets a bool result, because it catches every exception and
                // stores false.
                _updatesDownloaded.Invoke((bool)e.Result);
            }
            // Ready is set only after the callback returns, so a GetUpdates call made inside the
            // callback is still refused by the state check.
            _loaderState = LoaderState.Ready;
        }

        /// <summary>
        /// чтение информации о доступных обновлениях завершено.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void updateChecked_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Clears archive mode so that the next CheckNeedUpdate call sends local hashes again.
            _archiveGet = false;
            if (_updatesCheckedCallback != null)
            {
                // Anything other than an UpdateCheckResult is reported as a plain error with no
                // message.
                if (e.Result is UpdateCheckResult)
                {
                    _updatesCheckedCallback.Invoke(e.Result as UpdateCheckResult);
                }
                else
                {
                    _updatesCheckedCallback.Invoke(new UpdateCheckResult { ErrorState = true });
                }
            }
        }
        /// <summary>
        /// Создает список файлов программы для сверки имени, длинны и измененной даты.
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, byte[]> GetProgramFiles()
        {
            // Recursively lists every file under the current directory. The dictionary it builds
            // maps each file's path relative to that directory to the MD5 hash of its contents.
            string[] files = Directory.GetFiles(Directory.GetCurrentDirectory(), "*.*", SearchOption.AllDirectories);
            var retVal = new Dictionary<string, byte[]>();

            string updDir = Path.Combine(Directory.GetCurrentDirectory(), "updates");

            foreach (string file in files)
            {
                // The check is a substring match on the full path, so everything inside the
                // updates folder (archives and config) is left out.
                if (!file.Contains(updDir))
                {
                    try
                    {
                        bool skip = false;
                        if (_userData != null)
                        {
                            foreach (string userDataPath in _userData)
                            {
                                string testPath = Path.Combine(Directory.GetCurrentDirectory(), userDataPath);
                                // The trailing backslash makes the match apply only to files
                                // inside the folder, not to a sibling whose name merely starts
                                // with the same text.
                                if (file.Contains(testPath + "\\"))
                                {
                                    skip = true;
                                }
                            }
                        }
                        if (!skip)
                        {
                            // Контрольная сумма файла.
                            byte[] fileBytes = File.ReadAllBytes(file);
                            // The whole file is read into memory before hashing. A read error is
                            // logged and only that file is left out.
                            byte[] hash = _md5CryptoService.ComputeHash(fileBytes);
                            // The current-directory prefix and leading slashes are removed. For
                            // example, <current>\lib\a.dll becomes the key "lib\a.dll".
                            retVal.Add(file.Replace(Directory.GetCurrentDirectory(), "").Trim('\\').Trim('/'), hash);
                        }
                    }
                    catch (Exception ex)
                    {
                        RC.Get<ILog>().Error(ex, true);
                    }
                }
            }
            // The total counts every file found, including those skipped. The second number counts
            // only the files actually hashed.
            RC.Get<ILog>().Debug("Получен список хеш значений файлов. Общее количество файлов: {0} Количество файлов для проверки: {1}", files.Length, retVal.Count);
            return retVal;
        }

        /// <summary>
        /// Метод загрузки файлов с сервера обновлений.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetFilesDoWork(object sender, DoWorkEventArgs e)
        {
            // Stays true only if every step succeeds. Any exception sets it to false and is
            // logged, and the completion handler receives the value through e.Result.
            bool result = true;
            try
            {
                int status = 0;

                // One archive per run, named by the local time to the second. FileMode.CreateNew
                // below throws if a file with that name already exists.
                _updatePath =
                    Path.Combine(Directory.GetCurrentDirectory(), "updates", @"updates" + DateTime.Now.ToString(dtFileFormat) + ".zip");
                string updateLocationPath = Path.GetDirectoryName(_updatePath);
                if (!Directory.Exists(updateLocationPath))
                {
                    Directory.CreateDirectory(updateLocationPath);
                }

                RC.Get<ILog>().Info(
                    "Получен запрос на загрузку ПО ProgramName='{0}' Version='{1}' GUID='{2}' в папку '{3}'",
                    _updateProgramInfo.ProgramName, _updateProgramInfo.Version, _updateProgramInfo.Guid, updateLocationPath);

                var worker = sender as BackgroundWorker;

                // В случае ошибки канал обновлений стоит пересоздать
                if (_updaterClient.State == CommunicationState.Faulted)
                {
                    _updaterClient = new UpdaterClient(_basicConnectBinding, _endPointAddress);
                }

                Stream resultStream = new MemoryStream();
                string serverVersion = _updateProgramInfo.Version;
                var updateProgramFiles = new Dictionary<string, byte[]>();
                // Local hashes are sent only in file mode. Archive mode sends an empty dictionary.
                if (!_archiveGet)
                {
                    updateProgramFiles = GetProgramFiles();
                }

                Dictionary<string, ObjectTypes> filesToDelete;
                Dictionary<string, ObjectTypes> filesToNotReplace;
                long archiveLength = 0;

                if (_archiveGet)
                {
                    // The server returns objects to delete and, through out parameters, objects
                    // not to replace, the archive length, and the stream. serverVersion is passed
                    // by ref and comes back as the version being delivered.
                    filesToDelete =
                    _updaterClient.GetUpdatesArchive(updateProgramFiles,
                        _updateProgramInfo.Guid, false, _updateProgramInfo.ProgramName,
                        ref serverVersion, out archiveLength, out filesToNotReplace, out resultStream);
                }
                else
                {
                    filesToDelete =
                        _updaterClient.GetUpdates(updateProgramFiles,
                            _updateProgramInfo.Guid, false, _updateProgramInfo.ProgramName,
                            ref serverVersion, out archiveLength, out filesToNotReplace, out resultStream);
                }
                RC.Get<ILog>().Info("Получена с сервера версия: " + serverVersion, true);
                // Формируем файл с информацией о том какие файлы удалять в процессе обновления.
                XDocument doc = new XDocument();
                XElement element = new XElement("root");
                XElement versionElement = new XElement("version");
                versionElement.Value = serverVersion;
                element.Add(versionElement);
                XElement deleteElements = new XElement("objectToDelete");
                foreach (var file in filesToDelete)
                {
                    if (file.Value == ObjectTypes.Folder)
                    {
                        XElement choid = new XElement("Folder");
                        choid.SetAttributeValue("Name", file.Key);
                        deleteElements.Add(choid);
                    }
                    else
                    {
                        XElement choid = new XElement("File");
                        choid.SetAttributeValue("Name", file.Key);
                        deleteElements.Add(choid);
                    }
                }
                element.Add(deleteElements);
                // The deleteElements variable is reused here for the second list.
                deleteElements = new XElement("objectNotToReplace");
                foreach (var file in filesToNotReplace)
                {
                    if (file.Value == ObjectTypes.Folder)
                    {
                        XElement choid = new XElement("Folder");
                        choid.SetAttributeValue("Name", file.Key);
                        deleteElements.Add(choid);
                    }
                    else
                    {
                        XElement choid = new XElement("File");
                        choid.SetAttributeValue("Name", file.Key);
                        deleteElements.Add(choid);
                    }
                }
                element.Add(deleteElements);
                doc.Add(element);
                string updateConfigPath = Path.Combine(Directory.GetCurrentDirectory(), "updates", "updateConfig.xml");
                // The config is saved before the archive is streamed. The CRC failure path below
                // deletes it again.
                doc.Save(updateConfigPath);


                // Вычитывание пакетами по 256 байт.
                // Получение сколько получили на прогрес бар.
                int maxTimes = 1024 * 1024 * 512;
                using (FileStream outputStream = new FileStream(_updatePath, FileMode.CreateNew, FileAccess.Write))
                {

                    var buffer = new byte[256];
                    while (true)
                    {
                        // Выходим если достигли конца файла
                        int read = resultStream.Read(buffer, 0, 256);
                        // Counts reads, not bytes: each read takes 256 off the budget of
                        // 536,870,912, even a short read. The 2,097,152nd read therefore throws
                        // before the end-of-stream check, which limits the download to 512 MiB.
                        maxTimes = maxTimes - 256;
                        if (maxTimes <= 0)
                        {
                            throw new UIException("Обновление зациклилось за полгига");
                        }
                        if (read == 0)
                        {
                            break;
                        }
                        // Записываем полученную информацию.
                        outputStream.Write(buffer, 0, read);

                        // Reports only when the percentage has risen by at least 2 since the last
                        // report. For example, going from 10 to 12 gives -2 < -1, so 12 is
                        // reported. An archiveLength of 0 makes the division throw, and the run
                        // ends with result false.
                        if (status - (int)((outputStream.Position * 100) / archiveLength) < -1)
                        {
                            if (worker != null)
                            {
                                worker.ReportProgress((int)((outputStream.Position * 100) / archiveLength));
                                status = (int)((outputStream.Position * 100) / archiveLength);
                            }
                        }
                    }
                }
                // The stream is disposed only on the success path. An exception during the copy
                // leaves the dispose to the runtime.
                resultStream.Dispose();

                // No progress callback is passed, so the verification doesn't show up on the
                // progress bar.
                if (!checkArchiveConsistencyByCrc(_updatePath))
                {
                    // Если файл существует, то удаляем, так как он поврежден
                    if (File.Exists(_updatePath))
                    {
                        File.Delete(_updatePath);
                    }
                    if (File.Exists(updateConfigPath))
                    {
                        File.Delete(updateConfigPath);
                    }
                    // Sends control to the catch, which logs the error and sets the result to
                    // false.
                    throw new TorsalinException("Архив загрузился некорректно, нужно перезагрузить его");
                }
                // После получения архива нужно извлечь Torsalin.Updater.Replacer.exe, если он есть в архиве, для последующего обновления.
                using (ZipFile zip = new ZipFile(_updatePath))
                {
                    // UTF-8 is used for entry names only when needed, so that the name lookup
                    // below matches names that aren't ASCII.
                    zip.AlternateEncoding = Encoding.UTF8;
                    zip.AlternateEncodingUsage = ZipOption.AsNecessary;
                    if (zip.EntryFileNames.Contains("Torsalin.Updater.Replacer.exe"))
                    {
                        RC.Get<ILog>().Info("Извлекаем из архива Torsalin.Updater.Replacer.exe", true);
                        // Extract without a directory writes into the current directory, and any
                        // existing copy of the replacer there is overwritten.
                        zip["Torsalin.Updater.Replacer.exe"].Extract ( ExtractExistingFileAction.OverwriteSilently);
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                RC.Get<ILog>().Error(ex, true);
            }
            e.Result = result;
        }

        /// <summary>
		/// Метод загрузки с сервера обновлений.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CheckNeedUpdateDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // In archive mode, an empty dictionary is sent.
                Dictionary<string, byte[]> updateProgramFiles = new Dictionary<string, byte[]>();
                if (!_archiveGet)
                {
                    updateProgramFiles = GetProgramFiles();
                }
                // В случае ошибки канал обновлений стоит пересоздать
                if (_updaterClient.State == CommunicationState.Faulted)
                {
                    _updaterClient = new UpdaterClient(_basicConnectBinding, _endPointAddress);
                }
                RC.Get<ILog>().Debug(
                    "Посылка запроса наличия обновления на сервер ProgramName='{0}' Version='{1}' GUID='{2}'",
                    _updateProgramInfo.ProgramName, _updateProgramInfo.Version, _updateProgramInfo.Guid);
                int status = 1;
                long archiveLength = 0;
                Version version;

                // Both calls return the status, the archive size and the version through out
                // parameters. Only the size and the version are used.
                if (_archiveGet)
                {
                    _updaterClient.CheckNeedUpdateArchive(updateProgramFiles, _updateProgramInfo.Guid,
                            false, _updateProgramInfo.ProgramName,
                            _updateProgramInfo.Version, out status, out archiveLength, out version);
                }
                else
                {
                    _updaterClient.CheckNeedUpdate(updateProgramFiles, _updateProgramInfo.Guid,
                            false, _updateProgramInfo.ProgramName,
                            _updateProgramInfo.Version, out status, out archiveLength, out version);
                }
                RC.Get<ILog>().Info("Размер обновления: " + archiveLength.ToString(), true);
                // A successful check returns the size and the server version with ErrorState left
                // false.
                e.Result = new UpdateCheckResult { Size = (int)archiveLength, Version = version };
            }
            catch (EndpointNotFoundException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                // A failed connection gets a readable message. All other errors only set
                // ErrorState.
                e.Result = new UpdateCheckResult { ErrorState = true, ErrorMessage = "Не удалось установить соединение с сервером обновлений" };
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                e.Result = new UpdateCheckResult { ErrorState = true };
            }
        }


        /// <summary>
		/// Метод загрузки с сервера обновлений.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CheckNeedIASUpdateDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The program info comes from the worker argument passed by CheckNeedIASUpdate,
                // not from the shared field.
                UpdateProgramInfo updateProgramInfo = e.Argument as UpdateProgramInfo;

                // В случае ошибки канал обновлений стоит пересоздать
                if (_updaterClient.State == CommunicationState.Faulted)
                {
                    _updaterClient = new UpdaterClient(_basicConnectBinding, _endPointAddress);
                }

                // Хеш файлов пришлось убрать так как плохо работали символьные ссылки. Они вызывали исключения.
                RC.Get<ILog>().Info("===Loader: Проверка необходимости обновления IAS===", true);

                int status = 1;
                long archiveLength = 0;
                Version version;
                // Null is passed in place of a file-hash dictionary, so no local files are
                // compared.
                _updaterClient.CheckNeedIASUpdate(null, updateProgramInfo.Guid,
                        false, updateProgramInfo.ProgramName,
                        updateProgramInfo.Version, out status, out archiveLength, out version);

                RC.Get<ILog>().Info("Размер обновления: " + archiveLength.ToString(), true);
                // The server version is read but not put into this result. Only the size is
                // returned.
                e.Result = new UpdateCheckResult { Size = (int)archiveLength };
            }
            catch (EndpointNotFoundException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                e.Result = new UpdateCheckResult { ErrorState = true, ErrorMessage = "Не удалось установить соединение с сервером обновлений" };
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                e.Result = new UpdateCheckResult { ErrorState = true };
            }
        }

        /// <summary>
        /// Метод вызывается при получении ответа о необходимости соновлений.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckNeedIASUpdateComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Same result handling as updateChecked_RunWorkerCompleted, but it uses the IAS
            // callback and leaves _archiveGet alone.
            if (_updatesIASCheckedCallback != null)
            {
                if (e.Result is UpdateCheckResult)
                {
                    _updatesIASCheckedCallback.Invoke(e.Result as UpdateCheckResult);
                }
                else
                {
                    _updatesIASCheckedCallback.Invoke(new UpdateCheckResult { ErrorState = true });
                }
            }
        }

        /// <summary>
        /// Метод проверки консистенции архива обновлений.
        /// </summary>
        /// <param name="archivePath"></param>
        /// <returns></returns>
        private bool checkArchiveConsistency(string archivePath)
        {
            try
            {
                //Если файл не существует - ошибка
                if (!File.Exists(archivePath))
                {
                    return false;
                }
                //Если архив не открывается - ошибка
                if (!ZipFile.IsZipFile(archivePath, true))
                {
                    return false;
                }
                //Проверяем контрольные суммы
                if (!ZipFile.CheckZip(archivePath, true, Console.Out))
                {
                    return false;
                }
                using (ZipFile zip = ZipFile.Read(archivePath))
                {
                    long arcLen = 0;
                    foreach (ZipEntry entry in zip)
                    {
                        arcLen = arcLen + entry.FileName.Length * 2 + entry.CompressedSize + 30 + 46 + (entry.Comment == null ? 0 : entry.Comment.Length);
                        FieldInfo fi = entry.GetType().GetField("_extraFieldLength", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
                        if (fi != null)
                        {
                            object value = fi.GetValue(entry);
                            if (value != null)
                            {
                                arcLen = arcLen + (short)value;
                            }
                        }
                    }
                    arcLen = arcLen + 22;
                    FileInfo fileInfo = new FileInfo(archivePath);
                    if (fileInfo.Length != arcLen)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true only if the file exists, opens as a zip, passes DotNetZip's own check, has
        /// every entry's recomputed CRC32 equal to its stored CRC, and has the
        /// end-of-central-directory signature at the expected spot. Any exception counts as a
        /// failure.
        /// </summary>
        private bool checkArchiveConsistencyByCrc(string archivePath, Action<int> progress = null)
        {
            try
            {
                // проверка существования файла обновлений
                if (!File.Exists(archivePath))
                {
                    return false;
                }
                //Если архив не открывается - ошибка
                if (!ZipFile.IsZipFile(archivePath, true))
                {
                    return false;
                }
                //Проверяем контрольные суммы (1%)
                if (!ZipFile.CheckZip(archivePath, true, Console.Out))
                {
                    return false;
                }
                // The first 20 percent stands for the library checks above. The other 80 is split
                // evenly across the entries.
                double percent = 20;
                if (progress != null)
                {
                    progress.Invoke((int)percent);
                }
                CRC32 crc32 = new CRC32();
                using (FileStream fileStream = new FileStream(archivePath, FileMode.Open))
                {
                    int zipCommentLength = 0;
                    using (ZipFile zip = ZipFile.Read(fileStream))
                    {
                        // Чекаем стрим с 0 позиции. (80%). Чтобы узнать длину коментария
                        fileStream.Position = 0;
                        // Dividing by 1 when there are no entries avoids a division by zero. In
                        // that case the loop doesn't run and progress stays at 20. With 4 entries
                        // the scale is 20, so progress goes 40, 60, 80, 100.
                        double scale = (100 - percent) / ((zip.Entries.Count > 0) ? zip.Entries.Count : 1);
                        foreach (ZipEntry entry in zip)
                        {
                            // The CRC object is reused, so it is reset before each entry to avoid
                            // carrying state from the last one.
                            crc32.Reset();
                            using (MemoryStream m = new MemoryStream())
                            {
                                // А теперь можно распаковать без исключений
                                entry.Extract(m);
                                // Сбрасываем позицию на начало файла
                                m.Position = 0;
                                // The entry is decompressed into memory and hashed again. This
                                // catches payload damage that the stored metadata alone would not
                                // show.
                                if (crc32.GetCrc32(m) != entry.Crc)
                                {
                                    return false;
                                }
                            }
                            percent = percent + scale;
                            if (progress != null)
                            {
                                progress.Invoke((int)percent);
                            }
                        }
                        // The comment length is needed to find the end record, because the archive
                        // comment sits after that record at the very end of the file.
                        zipCommentLength = (zip.Comment ?? "").Length;
                    }
                    // Чекаем конечный констант. Спозиции конца файла - длинна констанства - 2байта - длинна комментария
                    fileStream.Position = fileStream.Length - 22 - zipCommentLength;
                    byte[] headerSigBytes = new byte[4];
                    fileStream.Read(headerSigBytes, 0, headerSigBytes.Length);
                    // BitConverter reads the bytes in the machine's byte order, which is
                    // little-endian on Windows and matches the zip layout.
                    if (BitConverter.ToInt32(headerSigBytes, 0) != constEndOfCentralDirectorySignature)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion Private Methods 

        #region IDisposable Members

        public void Dispose()
        {
            // Frees the managed resources at once, and SuppressFinalize stops the finalizer from
            // running afterwards.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            //disposing is false if called by finalizer (ie the GC)
            //disposing is true if you called it explicitly. In this case, it's OK to touch other objects
            if (disposing)
            {
                // The MD5 provider is disposed once. Then the client is aborted if it is faulted
                // and closed otherwise, because a faulted WCF channel throws on Close.
                if (!_disposed && _md5CryptoService != null)
                    _md5CryptoService.Dispose();
                _md5CryptoService = null;
                if (_updaterClient.State == CommunicationState.Faulted)
                    _updaterClient.Abort();
                else
                    _updaterClient.Close();
            }
        }

        ~Loader()
        {
            // The finalizer passes false, so it never touches the MD5 provider or the WCF client,
            // which may already have been finalized.
            Dispose(false);
        }

        #endregion

    }
}
