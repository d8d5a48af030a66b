/*
 * Serves manual update requests for one installed program from a duplex client, and answers only
 * through the caller's callback channel, never through return values. Both operations start with
 * the same steps: look up the shared updater task, refuse if it is missing or already running,
 * authenticate against the update server, and hash every file under the program's configured
 * update path. CheckUpdates stops after asking the server how many bytes an update would take.
 * LoadUpdates goes on to fetch the update, prepare a version folder, delete the objects the server
 * lists, stream and unpack the archive into that folder, and copy its config.xml up to the program
 * directory when one is present. A single instance serves all callers, so they all share the
 * logger field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.ServiceModel.Channels;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Common.Threading;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;
using Torsalin.Updater.Loader.UpdateSystem;
using Torsalin.Updater.Service.Authentication;
using Torsalin.Updater.Service.Interfaces;
using Ionic.Zip;


namespace Torsalin.Updater.Service
{
    /// <summary>
    /// Класс для ручного обновления ПО
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class UpdaterManual : IUpdaterManual, IDisposable
    {
        /// <summary>
        /// Logger named after the runtime type, so derived classes log under their own name. It is
        /// created in the constructor and released only by Dispose(true).
        /// </summary>
        protected Logger Log;

        /// <summary>
        /// Конструктор
        /// </summary>
        public UpdaterManual()
        {
            Log = new Logger(GetType().Name);
        }

        /// <summary>
        /// Проверка обновлений
        /// </summary>
        /// <param name="programName"></param>
        public void CheckUpdates(string programName)
        {
            // Every outcome below, success or failure, is reported through UpdaterAnswer on the
            // current operation's callback channel.
            Log.Info("Запуск ручной проверки обновления, обновляемое ПО - " + programName);
            try
            {
                // The updater task comes from the shared RC registry. A null result is treated as
                // updates being switched off in this service.
                var uTask = RC.Get<UpdaterTask>();
                if (uTask == null)
                {
                    OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                        new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.Error, Message = "В сервисе приложений отключено обновление систем" });
                    Log.Warning("Попытка ручного обновления - в сервисе приложений отключено обновление систем");
                    return;
                }
                // A task in the Started state is already updating, so the manual request is
                // refused rather than run alongside it.
                if (uTask.State == TaskState.Started)
                {
                    OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                        new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.Error, Message = "Попытка ручного обновления - в настойщее время идет процедура обновления, попробуйте позже" });
                    Log.Warning("Попытка ручного обновления - в настойщее время идет процедура обновления, попробуйте позже");
                    return;
                }
                var endpoint = "net.tcp://" + uTask.UpdateServer + ":2666/Intranet/" + uTask.AuthService + "/" + uTask.AuthService;

                IUser identity;
                // The authentication client is disposed right after the call. Only the returned
                // identity is kept, and its SessionId goes with each later request.
                using (var authentication = new ClientAuthentication(typeof(WcfAuthenticationClient), endpoint))
                {
                    identity = authentication.Authenticate(uTask.AuthLogin, uTask.AuthPassword);
                }
                // A null identity means the login and password from the task were rejected, and
                // the request ends with an Error answer.
                if (identity == null)
                {
                    OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                        new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.Error, Message = "Аутентификация на сервере обновления не пройдена" });
                    Log.Error("Попытка ручного обновления - Аутентификация на сервере обновления не пройдена");
                    return;
                }

                // The update service is reached over HTTP on a different port, with its address
                // built the same way from the task's server and update service name.
                var epA = new EndpointAddress("http://" + uTask.UpdateServer + ":3666/Internet/" + uTask.UpdateService + "/" + uTask.UpdateService);

                // Binding for large transfers: streamed MTOM so the archive is not buffered whole,
                // ten-minute send and receive timeouts, and reader quotas raised to int.MaxValue
                // so large hash dictionaries pass the default limits.
                var bind = new BasicHttpBinding();
                bind.TransferMode = TransferMode.Streamed;
                bind.MessageEncoding = WSMessageEncoding.Mtom;
                bind.MaxReceivedMessageSize = 20134217728;
                bind.ReceiveTimeout = new TimeSpan(0, 10, 0);
                bind.SendTimeout = new TimeSpan(0, 10, 0);
                bind.ReaderQuotas.MaxDepth = int.MaxValue;
                bind.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                bind.ReaderQuotas.MaxArrayLength = int.MaxValue;
                bind.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                bind.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;

                using (UpdaterClient updaterClient = new UpdaterClient(bind, epA))
                {
                    var configurator = RC.Get<IUpdaterConfigurator>();
                    // Update settings are looked up by program name with "All" as the second
                    // argument. A null result means no update is configured for this program.
                    var updateInfo = configurator.GetProgramUpdateInfo(programName, "All");
                    if (updateInfo == null)
                    {
                        OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                        new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.Error, Message = "Для данного ПО обновление не настроено" });
                        Log.Error("Для данного ПО обновление не настроено");
                        return;
                    }
                    var physicalPath = updateInfo.UpdatePath;

                    // Every file in every subfolder of the update path is read whole into memory
                    // and hashed with MD5, so time and memory grow with the size of the installed
                    // program.
                    var allFile = Directory.GetFiles(physicalPath, "*.*", SearchOption.AllDirectories);
                    Dictionary<string, byte[]> allFileHashCode = new Dictionary<string, byte[]>();
                    using (var cript = new MD5CryptoServiceProvider())
                    {
                        foreach (string file in allFile)
                        {
                            var fileData = File.ReadAllBytes(file);
                            var fileHashCode = cript.ComputeHash(fileData);
                            // The key is the path relative to the update path, with separators
                            // trimmed from both ends. For the update path "C:\Upd", the file
                            // "C:\Upd\bin\a.dll" becomes "bin\a.dll".
                            allFileHashCode.Add(file.Replace(physicalPath, "").Trim('\\').Trim('/'), fileHashCode);
                        }
                    }
                    int servMess = 1;
                    Int64 updateSizeByte = 0;
                    Version dataCubesVersion = new Version();
                    // The server compares this hash map with its own files and the last installed
                    // version, then fills the out values. The decision below reads only
                    // updateSizeByte.
                    updaterClient.CheckNeedUpdate(allFileHashCode, identity.SessionId, true,
                                          programName, updateInfo.LastVersion, out servMess, out updateSizeByte,
                                          out dataCubesVersion);
                    // The size is sent as text under the CheckUpdateFinish state: the positive
                    // byte count when an update exists, otherwise "0".
                    if (updateSizeByte > 0)
                    {
                        OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                            new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.CheckUpdateFinish, Message = updateSizeByte.ToString() });
                    }
                    else
                    {
                        OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                            new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.CheckUpdateFinish, Message = "0" });
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception from the steps above, including network and file errors, is logged
                // in full and reported to the caller as a generic Error answer.
                Log.Error(exp);
                OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                        new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.Error, Message = "Не удается проверить обновления, дополнительную информацию смотрите в лог файлах" });
            }
        }

        /// <summary>
        /// Загрузка обновлений
        /// </summary>
        /// <param name="programName"></param>
        public void LoadUpdates(string programName)
        {
            // Runs the same gating, authentication, binding and hashing steps as CheckUpdates,
            // then downloads and installs the update when the server reports a positive size.
            Log.Info("Запуск ручной загрузки обновления, обновляемое ПО - " + programName);
            try
            {
                var uTask = RC.Get<UpdaterTask>();
                if (uTask == null)
                {
                    OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                        new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.Error, Message = "В сервисе приложений отключено обновление систем" });
                    Log.Warning("Попытка ручного обновления - в сервисе приложений отключено обновление систем");
                    return;
                }
                if (uTask.State == TaskState.Started)
                {
                    OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                        new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.Error, Message = "В настойщее время идет процедура обновления, попробуйте позже" });
                    Log.Warning("Попытка ручного обновления - в настойщее время идет процедура обновления, попробуйте позже");
                    return;
                }
                var endpoint = "net.tcp://" + uTask.UpdateServer + ":2666/Intranet/" + uTask.AuthService + "/" + uTask.AuthService;

                IUser identity;
                using (var authentication = new ClientAuthentication(typeof(WcfAuthenticationClient), endpoint))
                {
                    identity = authentication.Authenticate(uTask.AuthLogin, uTask.AuthPassword);
                }
                if (identity == null)
                {
                    OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                        new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.Error, Message = "Аутентификация на сервере обновления не пройдена" });
                    Log.Error("Попытка ручного обновления - Аутентификация на сервере обновления не пройдена");
                    return;
                }

                var epA = new EndpointAddress("http://" + uTask.UpdateServer + ":3666/Internet/" + uTask.UpdateService + "/" + uTask.UpdateService);

                var bind = new BasicHttpBinding();
                bind.TransferMode = TransferMode.Streamed;
                bind.MessageEncoding = WSMessageEncoding.Mtom;
                bind.MaxReceivedMessageSize = 20134217728;
                bind.ReceiveTimeout = new TimeSpan(0, 10, 0);
                bind.SendTimeout = new TimeSpan(0, 10, 0);
                bind.ReaderQuotas.MaxDepth = int.MaxValue;
                bind.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                bind.ReaderQuotas.MaxArrayLength = int.MaxValue;
                bind.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                bind.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;

                using (UpdaterClient updaterClient = new UpdaterClient(bind, epA))
                {
                    var configurator = RC.Get<IUpdaterConfigurator>();
                    var updateInfo = configurator.GetProgramUpdateInfo(programName, "All");
                    if (updateInfo == null)
                    {
                        OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                        new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.Error, Message = "Для данного ПО обновление не настроено" });
                        Log.Error("Для данного ПО обновление не настроено");
                        return;
                    }
                    var physicalPath = updateInfo.UpdatePath;

                    var allFile = Directory.GetFiles(physicalPath, "*.*", SearchOption.AllDirectories);
                    Dictionary<string, byte[]> allFileHashCode = new Dictionary<string, byte[]>();
                    using (var cript = new MD5CryptoServiceProvider())
                    {
                        foreach (string file in allFile)
                        {
                            var fileData = File.ReadAllBytes(file);
                            var fileHashCode = cript.ComputeHash(fileData);
                            allFileHashCode.Add(file.Replace(physicalPath, "").Trim('\\').Trim('/'), fileHashCode);
                        }
                    }
                    int servMess = 1;
                    Int64 updateSizeByte = 0;
                    Version dataCubesVersion = new Version();
                    updaterClient.CheckNeedUpdate(allFileHashCode, identity.SessionId, true,
                                          programName, updateInfo.LastVersion, out servMess, out updateSizeByte,
                                          out dataCubesVersion);


                    // Checking the size first means nothing is downloaded or changed on disk when
                    // the server reports no update.
                    if (updateSizeByte > 0)
                    {
                        string filesPath = "";
                        Int64 sizeArrayOfBytes = 0;
                        Dictionary<string, ObjectTypes> changedObjects;
                        Stream stream;
                        // GetUpdates returns a map of relative paths to object types, which the
                        // loop below deletes. Through the ref argument it sets filesPath to the
                        // target folder name. It also hands back the archive stream, with the
                        // archive's total size in sizeArrayOfBytes.
                        var arrayChangedObject = updaterClient.GetUpdates(allFileHashCode, identity.SessionId, true,
                                              programName, ref filesPath, out sizeArrayOfBytes, out changedObjects, out stream);

                        // The program directory is resolved against the process working directory,
                        // and the target version folder is placed inside it.
                        var programPath = Path.Combine(Directory.GetCurrentDirectory(), updateInfo.ProgramDirectory);
                        string finalPath = Path.Combine(programPath, filesPath);
                        // Rejects a folder name from the server that would resolve outside the
                        // program directory, such as "..\other". The exception ends the load
                        // through the outer catch.
                        if (!IsInsideFolder(programPath, finalPath))
                        {
                            throw new InvalidOperationException("Недопустимый путь обновления: " + filesPath);
                        }

                        // When the target version differs from the installed one, the installed
                        // version folder is first copied to the target, so the archive only has to
                        // carry changes. When they match, files are changed in place.
                        if (updateInfo.LastVersion != filesPath)
                        {
                            UpdaterTask.CopyDirectory(Path.Combine(Directory.GetCurrentDirectory(),
                                                                   updateInfo.ProgramDirectory, updateInfo.LastVersion),
                                                      finalPath);
                        }
                        // Each listed object is removed from the target folder. An entry that
                        // resolves outside the folder is logged and skipped rather than aborting
                        // the update.
                        foreach (var item in arrayChangedObject.Keys)
                        {
                            if (!IsInsideFolder(finalPath, Path.Combine(finalPath, item)))
                            {
                                Log.Error("Недопустимый путь объекта для удаления: " + item);
                                continue;
                            }
                            // Files and folders are told apart by their ObjectTypes value. A
                            // missing object is only logged, and a failed delete is logged while
                            // the loop continues.
                            if (arrayChangedObject[item] == ObjectTypes.File)
                            {
                                var filePath = Path.Combine(finalPath, item);
                                if (File.Exists(filePath))
                                {
                                    try
                                    {
                                        File.Delete(filePath);
                                    }
                                    catch (Exception exp)
                                    {
                                        Log.Error(exp);
                                    }
                                }
                                else
                                {
                                    Log.Info("Не могу найти файл для удаления: " + item);
                                }
                            }
                            if (arrayChangedObject[item] == ObjectTypes.Folder)
                            {
                                var dirPath = Path.Combine(finalPath, item);
                                if (Directory.Exists(dirPath))
                                {
                                    try
                                    {
                                        // Without the recursive flag this removes only an empty
                                        // folder. For a non-empty one it throws, the catch logs
                                        // the error, and the folder stays.
                                        Directory.Delete(dirPath);
                                    }
                                    catch (Exception exp)
                                    {
                                        Log.Error(exp);
                                    }
                                }
                                else
                                {
                                    Log.Info("Не могу найти директорию для удаления: " + item);
                                }
                            }
                        }

                        // Last download percentage sent to the caller, starting at 0.
                        int status = 0;

                        OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                        new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.LoadUpdateStarted, Message = "Начало загрузки обновления" });

                        // The archive gets a name stamped to the second and is saved under the
                        // program directory, relative to the working directory. FileMode.CreateNew
                        // throws if a file with that name already exists.
                        var fileName = Path.Combine(updateInfo.ProgramDirectory, "updates" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".zip");
                        using (var fileStream = new FileStream(fileName, FileMode.CreateNew, FileAccess.Write))
                        {
                            // The stream is copied in 256-byte chunks until Read returns 0, which
                            // marks its end.
                            var buffer = new byte[256];
                            while (true)
                            {
                                var bytesRead = stream.Read(buffer, 0, 256);
                                if (bytesRead == 0)
                                    break;
                                fileStream.Write(buffer, 0, bytesRead);
                                // Progress is sent only when the percentage has risen by at least
                                // 2 since the last report. With a 1000-byte archive, position 30
                                // gives 3 and is sent, 40 gives 4 and is skipped, and 50 gives 5
                                // and is sent.
                                if (status - (int)((fileStream.Position * 100) / sizeArrayOfBytes) < -1)
                                {
                                    status = (int)((fileStream.Position * 100) / sizeArrayOfBytes);
                                    OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                                        new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.LoadUpdate, Message = status.ToString() });
                                }
                            }
                        }
                        // The service stream is closed only once the archive is fully on disk,
                        // before the archive is opened as a zip.
                        stream.Dispose();
                        // Every entry name is checked before anything is extracted. A single entry
                        // that resolves outside the version folder aborts the whole extraction,
                        // leaving the folder as it was after the deletions.
                        using (ZipFile zip = new ZipFile(fileName, Encoding.UTF8))
                        {
                            foreach (ZipEntry entry in zip)
                            {
                                if (!IsInsideFolder(finalPath, Path.Combine(finalPath, entry.FileName)))
                                {
                                    throw new InvalidOperationException("Недопустимый путь в архиве обновления: " + entry.FileName);
                                }
                            }
                            // Existing files are overwritten without prompting, so the changed
                            // files are laid over the copied or existing version folder.
                            zip.ExtractAll(finalPath, ExtractExistingFileAction.OverwriteSilently);
                        }
                        // A config.xml shipped in the version folder replaces the one in the
                        // program directory. Without it, the program's current config stays as it
                        // is.
                        var configFile = Path.Combine(Directory.GetCurrentDirectory(),
                                                      updateInfo.ProgramDirectory, "config.xml");
                        var updConfigFile = Path.Combine(finalPath, "config.xml");
                        if (File.Exists(updConfigFile))
                        {
                            File.Copy(updConfigFile, configFile, true);
                        }
                        // The downloaded archive is removed only after extraction succeeds. If an
                        // earlier step throws, the archive remains on disk.
                        File.Delete(fileName);
                        OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                            new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.LoadUpdateFinish, Message = "Обновление завершено" });
                    }
                    else
                    {
                        // A size that is not positive means nothing was downloaded or changed, and
                        // the caller still receives LoadUpdateFinish.
                        OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                            new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.LoadUpdateFinish, Message = "Обновления отсутствуют" });
                    }
                }
            }
            catch (Exception exp)
            {
                // A failure at any stage, including a rejected path, is logged and reported as
                // Error. Changes already made to the version folder are not undone.
                Log.Error(exp);
                OperationContext.Current.GetCallbackChannel<ICallbackUpdaterManual>().UpdaterAnswer(
                        new ManualUpdateAnswer { ManualUpdaterState = Loader.ManualUpdater.ManualUpdaterState.Error, Message = "Ошибка загрузки обновлений" });
            }
        }

        /// <summary>
        /// Поддержка соединения
        /// </summary>
        public void Ping()
        { }

        /// <summary>
        /// Returns true when path lies inside baseFolder or equals it. Both are made absolute, with
        /// ".." resolved, then stripped of trailing separators and given exactly one. So
        /// "C:\App2\x\" does not match the base "C:\App\", while "C:\App\..\Other" is tested as
        /// "C:\Other". The comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            var fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                           + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                           + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }


        #region [ IDisposable ]
        /// <summary>
        /// Releases the logger and suppresses finalization, since nothing is left for the finalizer
        /// to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, and Dispose(false) releases nothing, so the logger is
        /// released only through an explicit Dispose.
        /// </summary>
        ~UpdaterManual()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Log != null)
                {
                    Log.Dispose();
                    // Clearing the field makes a repeated Dispose skip the logger instead of
                    // disposing it twice.
                    Log = null;
                }
            }
        }

        #endregion
    }
}
