/*
 * Serves as a single shared WCF service that tells client programs whether an update exists and
 * delivers it. In the per-file path, clients send MD5 hashes of their files. The service hashes
 * the configured update folder, keeps the files whose hashes differ, drops the configured
 * not-replace files and folders, and streams back a zip that is cached per content set in _zips.
 * In the archive path, a prebuilt "<LastVersion>.zip" is served when the configured version should
 * replace the client's version. The IAS path updates the host itself: it zips the update folder,
 * stops services, relaunches the entry assembly with -update and ends the current process,
 * recording progress through ServerUpdater. Every entry point first resolves the caller from the
 * session Guid; most also check an excluded user group in the database or a configured minimum
 * role.
 */
using UpdateProgramInfo = Torsalin.Updater.Loader.UpdateSystem.UpdateProgramInfo;
using UpdaterCheckAnswer = Torsalin.Updater.Loader.UpdateSystem.UpdaterCheckAnswer;
using System;
using Torsalin.Updater.Service;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Torsalin.Exceptions;
using Torsalin.Common.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Environment;
using Torsalin.Server.Services.Permission;
using Torsalin.Updater.Loader;
using Torsalin.Server.Management.Client;
using System.Linq;
using Torsalin.Server.Updater;
using System.Reflection;
using System.Threading;
using Torsalin.Interfaces.Logging;
using Ionic.Zip;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using Torsalin.Common;
using System.Diagnostics;
using Data.Common.Model;

namespace Torsalin.Updater.Service
{
    /// <summary>
    /// Single instance with Multiple concurrency means one Updater object handles every call,
    /// possibly on several threads at once. Shared instance state such as _zips is therefore
    /// reachable from parallel requests, which is why each access to it takes a lock.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class Updater : IUpdater, IDisposable
    {
        /// <summary>
        /// Created once in the constructor with the runtime type name, then shared by all
        /// concurrent calls on the single instance.
        /// </summary>
        Logger _log;

        #region Constructors

        public Updater()
        {
            _log = new Logger(GetType().Name);
        }

        #endregion

        /// <summary>
        /// Compares the service's own installed files against the IAS update folder and reports the
        /// download size and whether the caller's role allows the update. An unknown session or a
        /// missing configuration throws TorsalinException out of the method, because nothing here
        /// catches it.
        /// </summary>
        public UpdaterCheckAnswer CheckNeedIASUpdate(UpdateProgramInfo systemInfo)
        {
            // The Guid in the request identifies the caller's session; a null user means the
            // session is unknown, and the request is refused.
            var user = RC.Get<IUserSession>().TryGetUser(systemInfo.Guid);
            if (user == null)
                throw new TorsalinException("Для вас обновление запрещено");
            // The "IAS." prefix selects the IAS configuration entry. It also changes the caller's
            // object, so the logged Program Name below shows the prefixed name.
            systemInfo.ProgramName = "IAS." + systemInfo.ProgramName;
            var systemUpdateInfo = RC.Get<IUpdaterConfigurator>().GetProgramUpdateInfo(systemInfo.ProgramName, user.Login);
            if (systemUpdateInfo == null)
                throw new TorsalinException("Обновление этого продукта не поддерживается. " +
                                         "Так как не удалось получить для него конфигурацию обновления");

            // Получаем файлы - что имеем на данный момент
            var clientFilesDictionary = GetProgramFiles(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
            // Whatever hashes the client sent are replaced by hashes of the directory holding this
            // process's entry assembly. The comparison is therefore between the running
            // installation and the update folder, not the client's files.
            systemInfo.FilesHash = clientFilesDictionary;


            // Смотрим 
            var fileForUpdate = GetFilesForUpdate(systemUpdateInfo.UpdatePath, systemInfo);

            // Подсчет объема загрузок
            long lenFiles = 0;
            // GetFilesForUpdate returns paths relative to UpdatePath, so combining with UpdatePath
            // gives the real file. For example, files of 1000 and 2500 bytes give UpdateSize 3500.
            foreach (var f in fileForUpdate)
            {
                var fi = new FileInfo(Path.Combine(systemUpdateInfo.UpdatePath, f));
                lenFiles += fi.Length;
            }

            UpdaterCheckAnswer updaterCheckAnswer = new UpdaterCheckAnswer() { UpdateSize = lenFiles };

            // OperationContext.Current exists only while a WCF operation is running. The remote
            // endpoint property can be missing, so it is read with as and checked for null before
            // logging the host.
            RemoteEndpointMessageProperty endpointProperty = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;

            // Builds one multi-line log entry: caller, mode, program, the client's file list, the
            // chosen files and the total size.
            var sb = new StringBuilder();
            sb.AppendLine("Updater: Check Update");
            if (endpointProperty != null)
            {
                sb.AppendLine("Host: " + endpointProperty.Address);
            }
            sb.AppendLine("Login: " + user.Login);
            sb.AppendLine("IsServer: " + systemInfo.IsServer);
            sb.AppendLine("Program Name: " + systemInfo.ProgramName);
            sb.AppendLine(" ");
            sb.AppendLine("Client Files ");
            sb.AppendLine("=========================================");
            foreach (var item in systemInfo.FilesHash.Keys)
            {
                sb.AppendLine(item);
            }
            sb.AppendLine("=========================================");
            sb.AppendLine(" ");
            sb.AppendLine("Files for update: ");
            sb.AppendLine("=========================================");
            foreach (var item in fileForUpdate)
                sb.AppendLine(item);
            sb.AppendLine("=========================================");
            sb.AppendLine("Total size: " + lenFiles);
            _log.Info(sb.ToString());

            // Проверяем на допустимые права пользователя:
            int minimumUserRole = 1;
            // IsUpdateRestricted overwrites minimumUserRole through out, so the initial 1 never
            // reaches the answer. The answer carries the configured minimum, or 0 when the setting
            // can't be parsed, whether or not the update is restricted.
            if (IsUpdateRestricted(user, out minimumUserRole))
            {
                updaterCheckAnswer.IsUpdateRestricted = true;
            }
            updaterCheckAnswer.MinimumUserRole = minimumUserRole;

            return updaterCheckAnswer;
        }

        /// <summary>
        /// True when the configured minimum role can't be read or the user's role number is above it.
        /// </summary>
        private static bool IsUpdateRestricted(IUser user, out int minimumUserRole)
        {
            // TryParse leaves 0 on failure, so an unreadable setting always restricts. For
            // example, with NeedUserRole "2", a user with role 3 gives 2 < 3, which is restricted,
            // and a user with role 1 is allowed.
            return !int.TryParse(RC.Get<IUpdaterConfigurator>().NeedUserRole, out minimumUserRole) || minimumUserRole < (int)user.UserRole;
        }

        /// <summary>
        /// Stores a fresh result first so that GetIASUpdateResult already shows a running update,
        /// then does the work on a thread-pool thread and returns at once. Any exception from the
        /// worker is copied into that same result object with a finish time and stored again.
        /// </summary>
        public void UpdateIAS(UpdateProgramInfo systemInfo)
        {
            IASUpdateResult result = new IASUpdateResult();
            ServerUpdater.LogIASUpdateResult(result);
            ThreadPool.QueueUserWorkItem(x =>
            {
                try
                {
                    UpdateIASInternal(systemInfo, result);
                }
                catch (Exception ex)
                {
                    result.IsError = true;
                    result.ErrorMessage = ex.Message;
                    result.StackTrace = ex.StackTrace;
                    result.UpdateFinished = DateTime.Now;
                    ServerUpdater.LogIASUpdateResult(result);
                }
            });
        }

        /// <summary>
        /// Repeats the session and configuration checks of CheckNeedIASUpdate, but here a role
        /// restriction is an error instead of a flag in the answer. All failures throw, and
        /// UpdateIAS records them.
        /// </summary>
        private void UpdateIASInternal(UpdateProgramInfo systemInfo, IASUpdateResult result)
        {
            var user = RC.Get<IUserSession>().TryGetUser(systemInfo.Guid);
            if (user == null)
                throw new TorsalinException("Для вас обновление запрещено");
            int minimumUserRole;
            if (IsUpdateRestricted(user, out minimumUserRole))
                throw new TorsalinException("Для вас обновление запрещено");
            systemInfo.ProgramName = "IAS." + systemInfo.ProgramName;
            var systemUpdateInfo = RC.Get<IUpdaterConfigurator>().GetProgramUpdateInfo(systemInfo.ProgramName, user.Login);
            if (systemUpdateInfo == null)
                throw new TorsalinException("Обновление этого продукта не поддерживается. " +
                                         "Так как не удалось получить для него конфигурацию обновления");

            // result.Log adds progress messages to the shared result object;
            // ServerUpdater.LogIASUpdateResult is what stores it.
            result.Log("Создаем архив для обнолвения");

            // The archive goes to the temp folder under a new Guid name, so parallel or repeated
            // runs never pick the same file name.
            string zipName = Path.Combine(Path.GetTempPath(), string.Format("update-{0}.zip", Guid.NewGuid()));
            using (var zip = new Ionic.Zip.ZipFile(zipName))
            {
                new DirectoryInfo(systemUpdateInfo.UpdatePath)
                    .GetFiles("*.*", SearchOption.AllDirectories)
                    .Select(x => x.FullName).ToList().ForEach(x =>
                    {
                        // The entry folder is the file's path relative to UpdatePath. For example,
                        // UpdatePath "C:\Upd" and file "C:\Upd\bin\a.dll" give "\bin\a.dll", which
                        // is trimmed to "bin\a.dll", so the folder is "bin". A file at the top
                        // gives "" and goes to the archive root.
                        zip.AddFile(x, Path.GetDirectoryName(x.Substring(systemUpdateInfo.UpdatePath.Length).Trim(new char[] { '\\' })));
                    });


                zip.Save();
            }

            result.Log("Архив создан");

            result.Log("Подключения у серверу для управления");
            // Opens a management connection as the system user to stop the hosted services before
            // the relaunch.
            using (var connection = new ManagementContext("net.tcp://localhost:2666/Intranet/Management/Management", Common.Environment.User.GetSystemUser()))
            {
                // Errors while stopping services are swallowed. The wait loop below decides when
                // the update continues.
                try
                {
                    result.Log("Остановка сервисов");
                    connection.InvokeOperation("ServiceManager", "Stop", new object[] { "LoggerService", true });
                    connection.InvokeOperation("ServiceManager", "Stop", new object[] { "WCFService", true });
                }
                catch
                {
                }
                // Polls every 100 ms until no ILog is registered in RC, which is taken as the sign
                // that the logger service has stopped. If the registration never goes away, this
                // worker thread keeps waiting.
                while (RC.IsRegistered<ILog>())
                    Thread.Sleep(100);

                result.Log("Сервисы остановлены");
                result.Log("Запуск службы для обновления");

                // Stores the result before the process is replaced, so the progress written so far
                // is kept.
                ServerUpdater.LogIASUpdateResult(result);

                // Passes the -exe switch on to the new process only when this process was started
                // with it.
                string additionArgs = System.Environment.GetCommandLineArgs().Contains("-exe") ? " -exe" : "";
                // Starts a new copy of the entry assembly with -update and the quoted archive
                // path, then kills the current process. On this path the method does not return
                // normally.
                Process.Start(new ProcessStartInfo(Assembly.GetEntryAssembly().Location, string.Format("-update \"{0}\"" + additionArgs, zipName)));
                Process.GetCurrentProcess().Kill();
            }
            if (File.Exists(zipName))
                File.Delete(zipName);
        }

        /// <summary>
        /// Returns whatever ServerUpdater last stored: the running, failed or finished IAS update
        /// result.
        /// </summary>
        public IASUpdateResult GetIASUpdateResult()
        {
            return ServerUpdater.GetLastIASUpdateResult();
        }

        /// <summary>
        /// Storing null clears the last result, so the next GetIASUpdateResult sees no update.
        /// </summary>
        public void CleanUpLastIASUpdateResult()
        {
            ServerUpdater.LogIASUpdateResult(null);
        }


        /// <summary>
        /// Never throws to the caller. An unknown user gets a restricted answer, and a product with
        /// no configuration gets an unrestricted answer with size 0. A user in the excluded group
        /// is restricted; otherwise the size of the filtered changed files is returned. Any
        /// exception is logged and gives size 0.
        /// </summary>
        public UpdaterCheckAnswer CheckNeedUpdate(UpdateProgramInfo systemInfo)
        {
            try
            {
                var user = RC.Get<IUserSession>().TryGetUser(systemInfo.Guid);
                if (user == null)
                {
                    _log.Error("Не удалось определить пользователя запрашивающего обновление");
                    return new UpdaterCheckAnswer { IsUpdateRestricted = true, UpdateSize = 0 };
                }
                var systemUpdateInfo = RC.Get<IUpdaterConfigurator>().GetProgramUpdateInfo(systemInfo.ProgramName, user.Login);
                if (systemUpdateInfo == null)
                {
                    _log.Debug("Обновление этого продукта не поддерживается. " +
                                             "Так как не удалось получить для него конфигурацию обновления");
                    return new UpdaterCheckAnswer { IsUpdateRestricted = false, UpdateSize = 0 };
                }

                // Смотрим пользователей из Active Directory
                // Получаем информацию для проверки
                string dataSourceForTest;
                string excludeClientGroup;
                // Server callers are checked against the IAS authentication settings, where index
                // 0 is the data source and index 1 is the excluded group. Other callers use the
                // data source and excluded group from the program's own update configuration.
                if (systemInfo.IsServer)
                {
                    dataSourceForTest = RC.Get<IUpdaterConfigurator>().GetIasAuthParametr()[0];
                    excludeClientGroup = RC.Get<IUpdaterConfigurator>().GetIasAuthParametr()[1];
                }
                else
                {
                    dataSourceForTest = systemUpdateInfo.DataSource;
                    excludeClientGroup = systemUpdateInfo.ExcludeClientGroup;

                }

                // The group check runs only when both the group name and the data source are
                // non-blank; otherwise every known user passes.
                if (!string.IsNullOrWhiteSpace(excludeClientGroup) &&
                                    !string.IsNullOrWhiteSpace(dataSourceForTest))
                {
                    // Проверили наличие группы пользователя
                    // Если пользователь входит в эту группу и эта группа в списке закрытых - отменяем обновление
                    using (var authenticationContainer = RC.Get<Torsalin.Server.Services.Context.IEfContextFactory>(typeof(Data.Common.Model.Entities).FullName + "." + dataSourceForTest).GetContext<Data.Common.Model.Entities>())
                    {
                        // Loads every group that lists this user's Id. The name test runs in
                        // memory on that list, and an exact match with excludeClientGroup blocks
                        // the update.
                        var userGroups = authenticationContainer.UserGroup.Where(gr => gr.User.Any(us => us.UserId == user.Id)).ToList();
                        if (userGroups.Count > 0)
                        {
                            // Get group name
                            if (userGroups.Any(userGroup => userGroup.Name == excludeClientGroup))
                            {
                                _log.Warning("Для данного пользователя обновления запрещены");
                                return new UpdaterCheckAnswer { IsUpdateRestricted = true, UpdateSize = 0 };
                            }
                        }
                    }
                }

                // Смотрим 
                var updatePath = systemUpdateInfo.UpdatePath;

                // First the hash diff against the client's files, then removal of the configured
                // not-replace entries. The size below counts only what would really be sent.
                var fileToUpdate = GetFilesForUpdate(updatePath, systemInfo);

                var preFilesToUpdate = filterUpdateFiles(fileToUpdate, systemUpdateInfo);

                // Подсчет объема загрузок
                long lenFiles = 0;
                foreach (var f in preFilesToUpdate)
                {
                    var fi = new FileInfo(Path.Combine(updatePath, f));
                    lenFiles += fi.Length;
                }

                UpdaterCheckAnswer updaterCheckAnswer = new UpdaterCheckAnswer { UpdateSize = lenFiles };

                RemoteEndpointMessageProperty endpointProperty = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;

                var sb = new StringBuilder();
                sb.AppendLine("Updater: Check Update");
                if (endpointProperty != null)
                {
                    sb.AppendLine("Host: " + endpointProperty.Address);
                }
                sb.AppendLine("Login: " + user.Login);
                sb.AppendLine("IsServer: " + systemInfo.IsServer);
                sb.AppendLine("Program Name: " + systemInfo.ProgramName);
                sb.AppendLine(" ");
                sb.AppendLine("Client Files ");
                sb.AppendLine("=========================================");
                // Unlike CheckNeedIASUpdate, these keys are the hashes the client sent, because
                // FilesHash is not replaced here.
                foreach (var item in systemInfo.FilesHash.Keys)
                {
                    sb.AppendLine(item);
                }
                sb.AppendLine("=========================================");
                sb.AppendLine(" ");
                sb.AppendLine("Files for update: ");
                sb.AppendLine("=========================================");
                foreach (var item in preFilesToUpdate)
                    sb.AppendLine(item);
                sb.AppendLine("=========================================");
                sb.AppendLine("Total size: " + lenFiles);
                _log.Info(sb.ToString());

                return updaterCheckAnswer;
            }
            catch (Exception ex)
            {
                // Logging the request context is wrapped in its own try, so a failure there (for
                // example a missing OperationContext) is logged and does not escape. The original
                // exception is then logged as well.
                try
                {
                    if (systemInfo != null)
                    {
                        RemoteEndpointMessageProperty endpointProperty = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;

                        var sbErr = new StringBuilder();
                        sbErr.AppendLine("Updater(CheckNeedUpdate): " + ex.Message);
                        if (endpointProperty != null)
                        {
                            sbErr.AppendLine("Host: " + endpointProperty.Address);
                        }
                        sbErr.AppendLine("IsServer: " + systemInfo.IsServer);
                        sbErr.AppendLine("Program Name: " + systemInfo.ProgramName);
                        sbErr.AppendLine(" ");
                        _log.Error(sbErr.ToString());
                    }
                    else
                    {
                        _log.Error("Updater(CheckNeedUpdate): systemInfo==null");
                    }
                }
                catch (Exception ex1)
                {
                    _log.Error(ex1);
                }
                _log.Error(ex);

                // IsUpdateRestricted keeps its default, so an error reads as "nothing to download"
                // and not as a refusal.
                return new UpdaterCheckAnswer { UpdateSize = 0 };
            }
        }

        /// <summary>
        /// Builds or reuses a zip of the changed and filtered files and returns an open read stream
        /// to it, plus the delete and not-replace lists from the configuration. On any failure the
        /// context is logged and null is returned instead of a fault.
        /// </summary>
        public UpdaterAnswer GetUpdates(UpdateProgramInfo systemInfo)
        {
            try
            {
                var user = RC.Get<IUserSession>().TryGetUser(systemInfo.Guid);
                if (user == null)
                    throw new TorsalinException("Для вас обновление запрещено");

                // getSystemUpdateInfo throws TorsalinException when the user is in the excluded
                // group; the catch below turns that into the logged null result.
                var systemUpdateInfo = getSystemUpdateInfo(systemInfo, user);

                var updatePath = systemUpdateInfo.UpdatePath;
                var fileToUpdate = GetFilesForUpdate(updatePath, systemInfo);

                var preFilesToUpdate = filterUpdateFiles(fileToUpdate, systemUpdateInfo);

                #region Трейс для записи информации о запросе на обновление

                RemoteEndpointMessageProperty endpointProperty = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;

                var sb = new StringBuilder();
                sb.AppendLine("Updater: Get Update");
                if (endpointProperty != null)
                {
                    sb.AppendLine("Host: " + endpointProperty.Address);
                }
                sb.AppendLine("Login: " + user.Login);
                sb.AppendLine("IsServer: " + systemInfo.IsServer);
                sb.AppendLine("Program Name: " + systemInfo.ProgramName);
                sb.AppendLine(" ");
                sb.AppendLine("Client Files ");
                sb.AppendLine("=========================================");
                foreach (var item in systemInfo.FilesHash.Keys)
                {
                    sb.AppendLine(item);
                }
                sb.AppendLine("=========================================");
                sb.AppendLine(" ");
                sb.AppendLine("Files for update: ");
                sb.AppendLine("=========================================");
                foreach (var item in preFilesToUpdate)
                    sb.AppendLine(item);
                sb.AppendLine("=========================================");
                _log.Info(sb.ToString());

                #endregion

                // Находим md5 сумм для этих файлов
                var updateHashes = new Dictionary<string, byte[]>();
                // Hashes each file about to be sent, keyed by its relative path. This set is both
                // the cache key for an existing zip and the value stored with a new one.
                using (var md5 = MD5.Create())
                {
                    foreach (var file in preFilesToUpdate)
                    {
                        byte[] md5Hash = md5.ComputeHash(File.ReadAllBytes(Path.Combine(updatePath, file)));
                        updateHashes.Add(file, md5Hash);
                    }
                }

                // Returns the path of a cached zip whose stored hash set matches exactly, or an
                // empty string.
                var addressZip = checkExistenseOfZip(updateHashes);

                // An empty hash set never matches a cached zip, so each request with nothing to
                // send writes and registers a new, empty archive.
                if (string.IsNullOrWhiteSpace(addressZip))
                {
                    // Entry names use the code page 866 encoding, and DotNetZip switches to UTF-8
                    // for names only when they need it.
                    using (ZipFile zip = new ZipFile(System.Text.Encoding.GetEncoding(866)))
                    {
                        zip.AlternateEncoding = Encoding.UTF8;
                        zip.AlternateEncodingUsage = ZipOption.AsNecessary;

                        foreach (var file in preFilesToUpdate)
                        {
                            var s = Path.GetDirectoryName(file);
                            // Each entry is placed under its relative folder, so the client
                            // unpacks the same layout as in UpdatePath.
                            zip.AddFile(Path.Combine(updatePath, file), s);
                        }

                        // Archives are written under ProgramDirectory\tempUpdate with a timestamp
                        // and a Guid in the name. CreateNew throws if the path already exists, and
                        // the Guid makes that practically impossible.
                        string filePath = Path.Combine(systemUpdateInfo.ProgramDirectory, "tempUpdate", string.Format(@"{0:yyyy_MM_dd_HH_mm_ss}_{1}" + ".zip", DateTime.Now, Guid.NewGuid()));
                        if (!Directory.Exists(Path.Combine(systemUpdateInfo.ProgramDirectory, "tempUpdate")))
                            Directory.CreateDirectory(Path.Combine(systemUpdateInfo.ProgramDirectory, "tempUpdate"));
                        using (FileStream fs = new FileStream(filePath, FileMode.CreateNew))
                        {
                            zip.Save(fs);
                            addressZip = filePath;
                        }
                    }
                    // Two requests with the same hash set at the same time can each build a zip.
                    // Both are registered, because the keys are different file paths.
                    lock (_zips)
                    {
                        _zips.Add(addressZip, updateHashes);
                    }
                }

                // The stream is not closed here. It belongs to the answer and stays open while the
                // body is sent.
                var fileinfo = new FileInfo(addressZip);
                var fileStream = new FileStream(addressZip, FileMode.Open, FileAccess.Read);

                UpdaterAnswer updaterAnswer = new UpdaterAnswer { Version = systemUpdateInfo.LastVersion, Length = fileinfo.Length, FileByteStream = fileStream };

                // Передаем файлы для удаления
                foreach (KeyValuePair<string, ObjectTypes> file in systemUpdateInfo.FilesToDelete)
                {
                    updaterAnswer.FilesToDelete.Add(file.Key, file.Value);
                }

                // Передаем недообновляемые файлы
                foreach (KeyValuePair<string, ObjectTypes> file in systemUpdateInfo.NotReplaceObject)
                {
                    updaterAnswer.NotReplaceFiles.Add(file.Key, file.Value);
                }

                return updaterAnswer;
            }
            catch (Exception ex)
            {
                try
                {
                    if (systemInfo != null)
                    {
                        RemoteEndpointMessageProperty endpointProperty = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;

                        var sb = new StringBuilder();
                        sb.AppendLine("Updater(GetUpdates): Update Error for client");
                        if (endpointProperty != null)
                        {
                            sb.AppendLine("Host: " + endpointProperty.Address);
                        }
                        sb.AppendLine("IsServer: " + systemInfo.IsServer);
                        sb.AppendLine("Program Name: " + systemInfo.ProgramName);
                        sb.AppendLine(" ");
                        _log.Error(sb.ToString());
                    }
                    else
                    {
                        _log.Error("Updater(GetUpdates): systemInfo==null");
                    }
                }
                catch (Exception ex1)
                {
                    _log.Error(ex1);
                }

                _log.Error(ex);

                return null;
            }
        }


        /// <summary>
        /// Version-based check against a prebuilt archive. new Version throws on a malformed client
        /// version string, and nothing here catches it. The user and group checks match
        /// CheckNeedUpdate; the configuration is looked up with the client's version.
        /// </summary>
        public UpdaterCheckAnswer CheckNeedUpdateArchive(UpdateProgramInfo systemInfo)
        {
            var user = RC.Get<IUserSession>().TryGetUser(systemInfo.Guid);
            if (user == null)
            {
                _log.Info("Не удалось определить пользователя запрашивающего обновление");
                return new UpdaterCheckAnswer { IsUpdateRestricted = true, UpdateSize = 0 };
            }
            Version userVersion = new Version(systemInfo.Version);
            var systemUpdateInfo = RC.Get<IUpdaterConfigurator>().GetProgramUpdateInfo(systemInfo.ProgramName, userVersion, user.Login);
            if (systemUpdateInfo == null)
            {
                _log.Info("Обновление этого продукта не поддерживается. " +
                                         "Так как не удалось получить для него конфигурацию обновления");
                return new UpdaterCheckAnswer { IsUpdateRestricted = false, UpdateSize = 0 };
            }

            // Смотрим пользователей из Active Directory
            // Получаем информацию для проверки
            string dataSourceForTest;
            string excludeClientGroup;
            if (systemInfo.IsServer)
            {
                dataSourceForTest = RC.Get<IUpdaterConfigurator>().GetIasAuthParametr()[0];
                excludeClientGroup = RC.Get<IUpdaterConfigurator>().GetIasAuthParametr()[1];
            }
            else
            {
                dataSourceForTest = systemUpdateInfo.DataSource;
                excludeClientGroup = systemUpdateInfo.ExcludeClientGroup;

            }

            if (!string.IsNullOrWhiteSpace(excludeClientGroup) &&
                                !string.IsNullOrWhiteSpace(dataSourceForTest))
            {
                // Проверили наличие группы пользователя
                // Если пользователь входит в эту группу и эта группа в списке закрытых - отменяем обновление
                using (var authenticationContainer = RC.Get<Torsalin.Server.Services.Context.IEfContextFactory>(typeof(Data.Common.Model.Entities).FullName + "." + dataSourceForTest).GetContext<Data.Common.Model.Entities>())
                {
                    var userGroups = authenticationContainer.UserGroup.Where(gr => gr.User.Any(us => us.UserId == user.Id)).ToList();
                    if (userGroups.Count > 0)
                    {
                        // Get group name
                        if (userGroups.Any(userGroup => userGroup.Name == excludeClientGroup))
                        {
                            _log.Warning("Для данного пользователя обновления запрещены");
                            return new UpdaterCheckAnswer { IsUpdateRestricted = true, UpdateSize = 0 };
                        }
                    }
                }
            }

            Version systemVersion = new Version(systemUpdateInfo.LastVersion);
            // An update is offered when the configured version is higher, or when notLastButStable
            // is set and the versions differ at all. For example, a client on 2.1 with LastVersion
            // 2.0 and notLastButStable set is offered 2.0.
            if (systemVersion > userVersion || (systemUpdateInfo.notLastButStable && systemVersion != userVersion))
            {
                // The archive must be named after LastVersion inside UpdatePath, for example
                // "2.0.zip". If it is missing, the method falls through to size 0.
                string filenameArchive = Path.Combine(systemUpdateInfo.UpdatePath, string.Format(@"{0}.zip", systemUpdateInfo.LastVersion));
                if (File.Exists(filenameArchive))
                {
                    var archive = new FileInfo(filenameArchive);
                    return new UpdaterCheckAnswer() { UpdateSize = archive.Length, UpdateVersion = systemVersion };
                }
            }

            _log.Debug("Не найден архив с обновлениями");
            return new UpdaterCheckAnswer { UpdateSize = 0 };
        }

        /// <summary>
        /// Reuses CheckNeedUpdateArchive for every rule, then looks up the configuration again to
        /// open the same "&lt;LastVersion&gt;.zip" the check measured. An unknown user or a zero
        /// size gives an answer with an empty version and no stream.
        /// </summary>
        public UpdaterAnswer GetUpdatesArchive(UpdateProgramInfo systemInfo)
        {
            var user = RC.Get<IUserSession>().TryGetUser(systemInfo.Guid);
            if (user == null)
            {
                _log.Warning("Не удалось определить пользователя запрашивающего обновление");
                return new UpdaterAnswer { Version = "", FileByteStream = null, Length = 0 };
            }
            var checkResults = CheckNeedUpdateArchive(systemInfo);
            if (checkResults.UpdateSize > 0)
            {
                Version userVersion = new Version(systemInfo.Version);
                var systemUpdateInfo = RC.Get<IUpdaterConfigurator>().GetProgramUpdateInfo(systemInfo.ProgramName, userVersion, user.Login);
                string filenameArchive = Path.Combine(systemUpdateInfo.UpdatePath, string.Format(@"{0}.zip", systemUpdateInfo.LastVersion));
                FileInfo fileinfoArchive = new FileInfo(filenameArchive);
                // As in GetUpdates, the read stream is handed to the answer and not closed here.
                FileStream fileStreamArchive = new FileStream(filenameArchive, FileMode.Open, FileAccess.Read);

                UpdaterAnswer updaterAnswer = new UpdaterAnswer { Version = systemUpdateInfo.LastVersion, Length = fileinfoArchive.Length, FileByteStream = fileStreamArchive };

                // Передаем файлы для удаления
                foreach (KeyValuePair<string, ObjectTypes> file in systemUpdateInfo.FilesToDelete)
                {
                    updaterAnswer.FilesToDelete.Add(file.Key, file.Value);
                }

                // Передаем недообновляемые файлы
                foreach (KeyValuePair<string, ObjectTypes> file in systemUpdateInfo.NotReplaceObject)
                {
                    updaterAnswer.NotReplaceFiles.Add(file.Key, file.Value);
                }

                return updaterAnswer;
            }
            return new UpdaterAnswer { Version = "", FileByteStream = null, Length = 0 };
        }

        /// <summary>
        /// Hashes every file in updatePath and returns the relative paths the client must receive:
        /// files the client lacks, or whose hash differs in any byte. config.xml is left out for
        /// non-server callers. Files that exist only on the client are never listed.
        /// </summary>
        IEnumerable<string> GetFilesForUpdate(string updatePath, UpdateProgramInfo systemInfo)
        {
            // Узнаем, что нам нужно поменять
            var dicfileHashes = GetProgramFiles(updatePath);
            List<string> lefileForUpdate = new List<string>();

            foreach (var fileUpdate in dicfileHashes)
            {
                // Пропускаем конфиг, если пользователь не сервер
                if (fileUpdate.Key == "config.xml" && (!systemInfo.IsServer))
                    continue;
                for (int i = 0; i < fileUpdate.Value.Length; i++)
                {
                    // A missing key means the client has no such file, so it is added at once.
                    // Otherwise the hashes are compared byte by byte, and the first differing byte
                    // adds the file.
                    if (systemInfo.FilesHash.ContainsKey(fileUpdate.Key))
                    {
                        if (fileUpdate.Value[i] == systemInfo.FilesHash[fileUpdate.Key][i])
                            continue;
                        else
                        {
                            lefileForUpdate.Add(fileUpdate.Key);
                            break;
                        }
                    }
                    else
                    {
                        lefileForUpdate.Add(fileUpdate.Key);
                        break;
                    }
                }
            }
            return lefileForUpdate;
        }

        /// <summary>
        /// Recursively hashes every file under directory, keyed by its path relative to it. Files
        /// that can't be read are logged and left out, so they never count as changed.
        /// </summary>
        Dictionary<string, byte[]> GetProgramFiles(string directory)
        {
            Dictionary<string, byte[]> fileHashes = new Dictionary<string, byte[]>();
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                foreach (var file in Directory.GetFiles(directory, "*.*", SearchOption.AllDirectories))
                {
                    try
                    {
                        byte[] fileData = System.IO.File.ReadAllBytes(file);
                        byte[] fileHash = md5.ComputeHash(fileData);
                        // The key is the full path with the directory text removed and separators
                        // trimmed. For example, "C:\App" and "C:\App\bin\x.dll" give "bin\x.dll",
                        // which is the form clients send and the diff compares.
                        fileHashes.Add(file.Replace(directory, "").Trim(new char[] { '\\'}).Trim(new char[] { '/' }), fileHash);
                    }
                    catch (Exception ex)
                    {
                        _log.Error(ex);
                    }
                }

            }
            return fileHashes;
        }


        /// <summary>
        /// Возвращает конфигурацию для обновления программы (при условии, что у пользователя есть доступ к обновлениям) 
        /// </summary>
        /// <param name="systemInfo"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        SystemUpdateInfo getSystemUpdateInfo(UpdateProgramInfo systemInfo, IUser user)
        {
            // Получили конфигурацию
            var systemUpdateInfo = RC.Get<IUpdaterConfigurator>().GetProgramUpdateInfo(systemInfo.ProgramName, user.Login);

            // Same data-source and excluded-group choice as in CheckNeedUpdate: IAS authentication
            // settings for server callers, program settings for others.
            string dataSourceForTest;
            string excludeClientGroup;
            if (systemInfo.IsServer)
            {
                // Если данный полбзователь - сервер, то подключаемся к доменной авторизации пользователя сервера
                dataSourceForTest = RC.Get<IUpdaterConfigurator>().GetIasAuthParametr()[0];
                excludeClientGroup = RC.Get<IUpdaterConfigurator>().GetIasAuthParametr()[1];
            }
            else
            {
                dataSourceForTest = systemUpdateInfo.DataSource;
                excludeClientGroup = systemUpdateInfo.ExcludeClientGroup;

            }
            if (!string.IsNullOrWhiteSpace(excludeClientGroup) &&
                                !string.IsNullOrWhiteSpace(dataSourceForTest))
            {
                // Проверили наличие группы пользователя
                // Если пользователь входит в эту группу и эта группа в списке закрытых - отменяем обновление
                using (var authenticationContainer = RC.Get<Torsalin.Server.Services.Context.IEfContextFactory>(typeof(Data.Common.Model.Entities).FullName + "." + dataSourceForTest).GetContext<Data.Common.Model.Entities>())
                {
                    var userGroups = authenticationContainer.UserGroup.Where(gr => gr.User.Any(us => us.UserId == user.Id)).ToList();
                    if (userGroups.Count > 0)
                    {
                        // Get group name
                        if (userGroups.Any(userGroup => userGroup.Name == excludeClientGroup))
                        {
                            // Here membership in the excluded group is an exception, not a
                            // restricted answer, so GetUpdates ends in its error path and returns
                            // null.
                            throw new TorsalinException("Для вас обновление запрещено");
                        }
                    }
                }
            }
            return systemUpdateInfo;
        }

        /// <summary>
        /// Позволяет исключить из списка на опроеделение корневые папки с ошибочными файлами
        /// </summary>
        /// <param name="preFileToUpdate">Изначальный список на обновелние</param>
        /// <param name="systemUpdateInfo">Конфигурация системы</param>
        /// <returns>Final file list</returns>
        IList<string> filterUpdateFiles(IEnumerable<string> preFileToUpdate, SystemUpdateInfo systemUpdateInfo)
        {
            List<string> filesToUpdate = new List<string>();

            // Not-replace entries are split into files and folders; the matches below ignore case
            // through ToLower on both sides.
            var allFilesNotReplace = systemUpdateInfo.NotReplaceObject.Where(l => l.Value == ObjectTypes.File);
            var allFoldersNotReplace = systemUpdateInfo.NotReplaceObject.Where(i => i.Value == ObjectTypes.Folder);

            foreach (var file in preFileToUpdate)
            {
                // A file listed by exact relative path is dropped without checking its folders.
                if (!allFilesNotReplace.Any(o => o.Key.ToLower() == file.ToLower()))
                {
                    var folder = Path.GetDirectoryName(file);
                    if (!String.IsNullOrWhiteSpace(folder))
                    {
                        // Walks from the file's folder up to the top, testing each prefix. For
                        // example, "bin\plugins\a.dll" tests "bin\plugins", then "bin"; if either
                        // is listed as a folder, the file is skipped. Top-level files are only
                        // checked against the file list.
                        List<string> folders = folder.Split('\\').ToList();
                        string curPath = folder;
                        bool findOutInList = false;
                        while (!String.IsNullOrWhiteSpace(curPath))
                        {
                            if (allFoldersNotReplace.Any(k => k.Key.ToLower() == curPath.ToLower()))
                            {
                                findOutInList = true;
                                break;
                            }
                            folders.Remove(folders.Last());
                            curPath = folders.Count() == 0 ? null : Path.Combine(folders.ToArray());
                        }
                        if (findOutInList) continue;
                    }
                    filesToUpdate.Add(file);
                }
            }

            return filesToUpdate;
        }

        /// <summary>
        /// Maps each generated archive path to the hash set of its contents. It is shared by all
        /// concurrent calls on the single instance, always used under lock, and its files are
        /// deleted in Dispose.
        /// </summary>
        private Dictionary<string, Dictionary<string, byte[]>> _zips = new Dictionary<string, Dictionary<string, byte[]>>();

        /// <summary>
        /// Finds a cached archive with exactly the same content. Counts must match, and every
        /// cached file must be present in curDic with equal hash bytes. Because the counts match,
        /// this is set equality. Returns the archive path, or empty for a null or empty input or
        /// when nothing matches.
        /// </summary>
        string checkExistenseOfZip(Dictionary<string, byte[]> curDic)
        {
            if (curDic == null || curDic.Count() == 0)
                return string.Empty;
            lock (_zips)
            {
                foreach (KeyValuePair<string, Dictionary<string, byte[]>> zip in _zips)
                {
                    bool same = true;
                    if (zip.Value.Count() != curDic.Count)
                        same = false;
                    else
                    {
                        foreach (KeyValuePair<string, byte[]> fileItem in zip.Value)
                        {
                            string filename = (fileItem.Key);
                            if (!curDic.ContainsKey(filename))
                            {
                                same = false;
                                break;
                            }
                            if (!curDic[filename].SequenceEqual(fileItem.Value))
                            {
                                same = false;
                                break;
                            }
                        }
                    }
                    if (same == true)
                    {
                        return zip.Key;
                    }
                }
                return "";
            }
        }

        #region Члены IDisposable

        /// <summary>
        /// Standard dispose pattern: cleanup runs once on an explicit Dispose, and the finalizer is
        /// suppressed after that.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Деструктор класса <see cref="Updater"/>
        /// </summary>
        ~Updater()
        {
            // The finalizer passes false, so during finalization the archive files are not
            // touched.
            Dispose(false);
        }

        /// <summary>
        /// Высвобождает все используемые ресурсы
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Deletes every cached archive still on disk. An exception stops the loop, leaving the
            // remaining files in place, and is only logged.
            if (disposing)
            {
                try
                {
                    lock (_zips)
                    {
                        foreach (var z in _zips)
                            if (File.Exists(z.Key))
                                File.Delete(z.Key);
                    }
                }
                catch (Exception ex)
                {
                    _log.Error(ex);
                }
            }
        }
        #endregion
    }
}
