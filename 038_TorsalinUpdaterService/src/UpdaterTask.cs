/*
 * Runs one update pass over every program the updater configuration lists. It checks that the
 * server is reachable, authenticates over net.tcp for a session, then hashes each program's files
 * and asks an HTTP update service whether an update is needed. When one is, it builds the new
 * version folder: it copies the previous version, removes the objects the server lists and
 * extracts the received zip over the result. It then promotes a config.xml found there to the
 * program directory. Any exception ends the whole pass and is only logged, so later programs wait
 * for the next run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using Torsalin.Common.Logging;
using Torsalin.Common.Net;
using Torsalin.Common.Querying;
using Torsalin.Common.Scheduling;
using Torsalin.Common.Threading;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;
using Torsalin.Updater.Loader.UpdateSystem;
using Torsalin.Updater.Service.Authentication;
using Ionic.Zip;

namespace Torsalin.Updater.Service
{
    /// <summary>
    /// Schedulable task whose connection settings are assigned through properties before Run is
    /// called; Run relies on them to build both service URLs.
    /// </summary>
    internal class UpdaterTask : IRunnable, IDisposable
    {
        /// <summary>
        /// Created in the constructor with the runtime type name; released and set to null only by
        /// Dispose(true).
        /// </summary>
        protected Logger Log;

        private string _name;
        public UpdaterTask(string name)
        {
            Log = new Logger(GetType().Name);
            _name = name;
            RC.Register(this);
        }

        #region Fields

        /// <summary>
        /// AuthService and UpdateServer form the net.tcp authentication URL on port 2666.
        /// UpdateServer and UpdateService form the HTTP update URL on port 3666. AuthLogin and
        /// AuthPassword are the credentials sent.
        /// </summary>
        public String AuthService { get; set; }
        public String AuthPassword { get; set; }
        public String UpdateServer { get; set; }
        public String UpdateService { get; set; }
        public String AuthLogin { get; set; }
        public String Schedule { get; set; }
        public String SchedulerServiceName { get; set; }
        public String Name
        {
            get { return _name; }
        }
        public Torsalin.Common.Threading.TaskState State { get; set; }
        public DateTime PooledTime { get; set; }
        #endregion

        public void Run()
        {
            Version serverVer;
            Stream stream;
            Dictionary<string, ObjectTypes> delObjs;
            try
            {
                // Reachability is checked first, so an unreachable server stops the pass before
                // any authentication attempt.
                if (!NetLib.CheckAddressAvailability(UpdateServer))
                    throw new TorsalinException(string.Format("Сервер {0} не доступен для скачки обновлений", UpdateServer));

                #region Регистрация

                IUser user;
                var authUrl = "net.tcp://" + UpdateServer + ":2666/Intranet/" + AuthService + "/" + AuthService;
                using (var authClient = new ClientAuthentication(typeof(WcfAuthenticationClient), authUrl))
                {
                    // The session id of the returned user is passed with every later update call;
                    // a null user aborts the pass.
                    user = authClient.Authenticate(AuthLogin, AuthPassword);
                }
                if (user == null)
                    throw new TorsalinException("Не аутентифицировался");
                #endregion

                #region Проверка версии и отдача обновленя
                var endpointUrl = new EndpointAddress("http://" + UpdateServer + ":3666/Internet/" + UpdateService + "/" + UpdateService);

                var myBinding = new BasicHttpBinding();
                // Streamed transfer with MTOM lets the update archive arrive as a Stream rather
                // than a buffered message; the ten-minute send and receive timeouts allow for
                // large downloads.
                myBinding.TransferMode = TransferMode.Streamed;
                myBinding.MessageEncoding = WSMessageEncoding.Mtom;
                myBinding.MaxReceivedMessageSize = 20134217728;
                myBinding.ReceiveTimeout = new TimeSpan(0, 10, 0);
                myBinding.SendTimeout = new TimeSpan(0, 10, 0);
                myBinding.ReaderQuotas.MaxDepth = Int32.MaxValue;
                myBinding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                myBinding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                myBinding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                myBinding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;

                using (var client = new UpdaterClient(myBinding, endpointUrl))
                {
                    // The configurator is fetched again on each iteration; a program whose update
                    // info cannot be read is logged and skipped without stopping the loop.
                    var myEnumerator = RC.Get<IUpdaterConfigurator>().GetAllUpdatingPrograms().GetEnumerator();
                    while (myEnumerator.MoveNext())
                    {
                        var name = myEnumerator.Current;
                        var pUpdateInfo = RC.Get<IUpdaterConfigurator>().GetProgramUpdateInfo(name, "All");
                        if (pUpdateInfo == null)
                        {
                            Log.Info(String.Format("Для продукта {0} не удалось прочитать конфиг файл", name));
                            continue;
                        }
                        var path = pUpdateInfo.UpdatePath;
                        // Every file under the update path, in all subdirectories, is hashed so
                        // the server can compare contents.
                        var files = Directory.GetFiles(path, "*.*", SearchOption.AllDirectories);

                        var myDictionary = new Dictionary<string, byte[]>();
                        using (var md5 = new MD5CryptoServiceProvider())
                            foreach (var file in files)
                            {
                                var bytes = File.ReadAllBytes(file);
                                var hash = md5.ComputeHash(bytes);
                                myDictionary.Add(file.Replace(path, "").Trim(new[] { '\\' }).Trim(new[] { '/' }), hash);
                            }

                        Int32 count = 1;
                        long size = 0;
                        client.CheckNeedUpdate(myDictionary, user.SessionId, true, name, pUpdateInfo.LastVersion, out count, out size, out serverVer);
                        // Only a positive reported size leads to a download; otherwise the program
                        // is left unchanged.
                        if (size > 0)
                        {
                            string newVer = "";
                            long zipLen = 0L;
                            var dictionary = client.GetUpdates(myDictionary, user.SessionId, true, name, ref newVer, out zipLen, out delObjs, out stream);

                            var programRoot = Path.Combine(Directory.GetCurrentDirectory(), pUpdateInfo.ProgramDirectory);
                            // newVer names the target subfolder, so it must be non-empty and
                            // resolve strictly inside the program root. A value such as ..\x or an
                            // empty string is rejected, and the stream is disposed before
                            // skipping.
                            if (string.IsNullOrEmpty(newVer) || !IsInsideDirectory(programRoot, Path.Combine(programRoot, newVer)))
                            {
                                Log.Info(String.Format("Для продукта {0} получена недопустимая версия: {1}", name, newVer));
                                if (stream != null)
                                    stream.Dispose();
                                continue;
                            }

                            if (pUpdateInfo.LastVersion != newVer)
                            {
                                // When the version changes, the old version folder is copied to
                                // the new one first. The deletions and the archive then act on a
                                // full copy, and files the server does not resend are carried
                                // over.
                                CopyDirectory(Path.Combine(Directory.GetCurrentDirectory(), pUpdateInfo.ProgramDirectory + "\\" + pUpdateInfo.LastVersion), Path.Combine(Directory.GetCurrentDirectory(), pUpdateInfo.ProgramDirectory + "\\" + newVer));
                            }

                            if (delObjs != null)
                            {
                                // Deletion paths are relative to the new version folder, so they
                                // remove objects from the copy, not from the previous version.
                                var pathToFiles = Path.Combine(Directory.GetCurrentDirectory(), pUpdateInfo.ProgramDirectory + @"\" + newVer);
                                foreach (var objectKey in delObjs.Keys)
                                {
                                    if (delObjs[objectKey] == ObjectTypes.File)
                                    {
                                        var s = Path.Combine(pathToFiles, objectKey);
                                        // Each server-supplied path is confined to the version
                                        // folder before anything is deleted; failing or missing
                                        // entries are logged and skipped.
                                        if (!IsInsideDirectory(pathToFiles, s))
                                        {
                                            Log.Info("Недопустимый путь файла для удаления: " + objectKey);
                                            continue;
                                        }
                                        if (!File.Exists(s))
                                        {
                                            Log.Info("Не могу найти файл для удаления: " + objectKey);
                                            continue;
                                        }

                                        try
                                        {
                                            File.Delete(s);
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.Error(ex);
                                        }
                                    }

                                    // An entry marked Folder is tested separately, so each key is
                                    // acted on only for the type the server gave it.
                                    if (delObjs[objectKey] == ObjectTypes.Folder)
                                    {
                                        var s = Path.Combine(pathToFiles, objectKey);
                                        if (!IsInsideDirectory(pathToFiles, s))
                                        {
                                            Log.Info("Недопустимый путь директории для удаления: " + objectKey);
                                            continue;
                                        }
                                        if (!Directory.Exists(s))
                                        {
                                            Log.Info("Не могу найти директорию для удаления: " + objectKey);
                                            continue;
                                        }

                                        try
                                        {
                                            // Without the recursive flag only empty directories
                                            // are removed; a non-empty one throws, and the
                                            // exception is logged while the loop continues.
                                            Directory.Delete(s);
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.Error(ex);
                                        }
                                    }
                                }
                            }

                            // The archive path is relative to the current directory and is stamped
                            // to the second. With CreateNew, an existing file of the same name
                            // throws and ends the pass.
                            var fileName = Path.Combine(pUpdateInfo.ProgramDirectory, "updates" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".zip");
                            using (var fs = new FileStream(fileName, FileMode.CreateNew, FileAccess.Write))
                            {
                                var buffer = new byte[256];
                                while (true)
                                {
                                    // The stream is copied in 256-byte chunks until Read returns
                                    // 0, which marks its end.
                                    var read = stream.Read(buffer, 0, 256);
                                    if (read == 0) break;
                                    fs.Write(buffer, 0, read);
                                }
                            }
                            stream.Dispose();

                            using (var zip = new ZipFile(fileName, Encoding.UTF8))
                            {
                                var extractPath = Path.Combine(Directory.GetCurrentDirectory(), pUpdateInfo.ProgramDirectory + "\\" + newVer);
                                foreach (ZipEntry entry in zip)
                                {
                                    // Each archive entry is checked against the extraction folder,
                                    // so an entry such as ..\evil.dll is skipped instead of being
                                    // written outside it.
                                    if (!IsInsideDirectory(extractPath, Path.Combine(extractPath, entry.FileName)))
                                    {
                                        Log.Info("Недопустимый путь в архиве: " + entry.FileName);
                                        continue;
                                    }
                                    // Existing files, including those copied from the previous
                                    // version, are overwritten without prompting.
                                    entry.Extract(extractPath, ExtractExistingFileAction.OverwriteSilently);
                                }
                            }
                            #region Если файл config.xml пришел с сервера
                            var pathConfFile = Path.Combine(Directory.GetCurrentDirectory(), pUpdateInfo.ProgramDirectory + "\\config.xml");
                            var updateConfFile = Path.Combine(Directory.GetCurrentDirectory(), pUpdateInfo.ProgramDirectory + "\\" + newVer + "\\config.xml");
                            // The new version folder may hold a config.xml from the archive or
                            // from the copied previous version; either one overwrites the
                            // program-level config.xml.
                            if (File.Exists(updateConfFile))
                            {
                                File.Copy(updateConfFile, pathConfFile, true);
                            }
                            #endregion
                            // The downloaded archive is removed only after extraction and the
                            // config copy succeed; an earlier exception leaves it on disk.
                            File.Delete(fileName);
                        }
                    }
                }
            }
                #endregion

            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        #region Utils

        /// <summary>
        /// Normalizes both paths and requires path to start with the base plus a trailing
        /// separator, ignoring case. For base C:\App\1.2, C:\App\1.2\bin passes, while C:\App\1.2
        /// itself, C:\App\1.20 and C:\App\1.2\..\x fail.
        /// </summary>
        private static bool IsInsideDirectory(string basePath, string path)
        {
            var fullBase = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Recursively copies all subfolders and then the files of sourcePath into destPath,
        /// creating folders as needed and overwriting existing files. Files present only in
        /// destPath are kept.
        /// </summary>
        public static void CopyDirectory(string sourcePath, string destPath)
        {
            if (!Directory.Exists(destPath))
            {
                Directory.CreateDirectory(destPath);
            }

            DirectoryInfo directorie = new DirectoryInfo(sourcePath);

            foreach (DirectoryInfo dir in directorie.GetDirectories())
            {
                if (Directory.Exists(Path.Combine(destPath, dir.Name)) == false)
                    Directory.CreateDirectory(Path.Combine(destPath, dir.Name));

                // Recursion carries the copy to every depth of the tree.
                CopyDirectory(dir.FullName, Path.Combine(destPath, dir.Name));
            }

            foreach (string fil in Directory.GetFiles(sourcePath))
            {
                string file = Path.GetFileName(fil);
                File.Copy(fil, Path.Combine(destPath, file), true);
            }
        }

        #endregion

        #region IDisposable members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, so no managed resource is touched during finalization.
        /// </summary>
        ~UpdaterTask()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the logger; nulling it makes a second call do
            // nothing.
            if (disposing && Log != null)
            {
                Log.Dispose();
                Log = null;
            }
        }

        #endregion
    }
}
