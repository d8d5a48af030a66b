using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Threading;
using System.Xml;

using System.ServiceModel;
using Torsalin.Common.Helpers;
using System.Runtime.Serialization;

#if MANAGEMENT_CLIENT
using Torsalin.Server.Management.Client;
#endif
using Torsalin.Server.Management;
using Ionic.Zip;
using System.Diagnostics;

namespace Torsalin.Server.Updater
{
    public class ServerUpdater
    {
        private static DataContractSerializer serializer = new DataContractSerializer(typeof(IASUpdateResult));

        #region Обновление

        /// <summary>
        /// Обновить
        /// </summary>
        public void Update(string archiveFileName, string serviceInstanceName = "Torsalin Application Server", bool startAfterUpdate = true, bool startAsExe = true)
        {
            var result = new IASUpdateResult();
            this.updateResult = result;

            try
            {
                var root = new FileInfo(this.GetType().Assembly.Location).Directory;
                var unzipPath = Path.Combine(root.FullName, "Temp");
                if (Directory.Exists(unzipPath))
                {
                    foreach (var f in Directory.GetFiles(unzipPath))
                        File.Delete(f);
                }

                #region Распаковка
                log("unzip \"" + archiveFileName + "\" to \"" + unzipPath + "\"");
                unzipFiles(archiveFileName, unzipPath);
                #endregion

                var managementLib = Assembly.LoadFile(new FileInfo(this.managementLib.Location).FullName);
                var ionicZip = Assembly.LoadFile(new FileInfo(this.ionicZip.Location).FullName);

                #region Формирование списка мигриуемых моделей
                var foreignModelIds = new List<Guid>();

#if MANAGEMENT_CLIENT
                // The other company bases would come from the management client (010), whose
                // ManagementContext has no CompanyBases/SaveChanges (nor ISystemCompanyBase and
                // TorsalinServerWcfContractClient anywhere); until they exist, no foreign models are migrated.
                var managementContext = new ManagementContext();
                var companyBaseNames = managementContext.CompanyBases.Where(x => !(x is ISystemCompanyBase)).Select(x => x.Name).ToArray();
                foreach (var companyBaseName in companyBaseNames)
                {
                    var companyBase = managementContext.CompanyBases.Single(x => x.Name == companyBaseName);
                    var server = companyBase.TorsalinServerWcfContractClient();
                    if (server == null || !companyBase.IsOnline)
                        continue;

                    var modelInfos = server.Metadata.GetModels();
                    foreignModelIds.AddRange(modelInfos.Select(x => x.Id));
                }
#endif
                #endregion
                
                #region Обновление LogicsA

                var unzipFilePaths = Directory.GetFiles(unzipPath);
                var unzipFileNames = unzipFilePaths.Select(Path.GetFileName);
                var rootFilePaths = Directory.GetFiles(root.FullName);
                this.includeBackupDirectory = foreignModelIds.Select(x => x.ToString()).Concat(new []{"Torsalin.Server.Application.exe", "ECM7Migrator.exe", "7.1.32_"}).ToArray();

                var backUpFilePaths = moveToBackUp(root.FullName, rootFilePaths, Path.Combine(root.FullName, "Backup", result.BackupFolderSuffix));
                log("backUpFiles");
                // The logics are migrated only where the management library carries the migrator.
                var tryLogicsUpdate = managementLib.GetType("Torsalin.AutoUpgrade.MigratorManager") != null;
                // After the fallback succeeds, the full update is tried once more, not again and again.
                var logicsUpdateRetried = false;
                
                while (tryLogicsUpdate)
                {
                    tryLogicsUpdate = false;
                    try
                    {
                        AppDomain.CurrentDomain.AssemblyResolve += this.CurrentDomain_AssemblyResolve;

                        managementLib.GetType("Torsalin.AutoUpgrade.MigratorManager").InvokeStatic("UpdateLogics", root.FullName, Directory.EnumerateDirectories(root.FullName).Where(x => { Guid modelId; return Guid.TryParse(new DirectoryInfo(x).Name, out modelId) && foreignModelIds.Contains(modelId); }).Select(x => new DirectoryInfo(x).FullName));
                    }
                    catch (Exception exUpdate)
                    {
                        log("UpdateError:" + exUpdate);
                        try
                        {
                            log("Try UpdateLogics2");
                            tryLogicsUpdate = !logicsUpdateRetried;
                            logicsUpdateRetried = true;
                            managementLib.GetType("Torsalin.AutoUpgrade.MigratorManager").InvokeStatic("UpdateLogics", root.FullName, new string[]{});
                        }
                        catch (Exception exUpdate2)
                        {
                            log("UpdateError2:" + exUpdate2);
                            try
                            {
                                tryLogicsUpdate = false;
                                log("Try UpdateLogics3");                                
                                managementLib.GetType("Torsalin.AutoUpgrade.MigratorManager").InvokeStatic("UpdateLogics", root.FullName, new string[] { },true);
                            }
                            catch (Exception exUpdate3)
                            {
                                log("UpdateError3:" + exUpdate3);
                                log("Rollback LogicsA");
                                rollbackFilesFromBackUp(root.FullName, Path.Combine(root.FullName, "Backup", result.BackupFolderSuffix), backUpFilePaths.Except(backUpFilePaths.Intersect(unzipFileNames)));

                                log("Start LogicsA");
                                managementLib.GetType("Torsalin.AutoUpgrade.MigratorManager").InvokeStatic("UpdateLogics", root.FullName, Directory.EnumerateDirectories(root.FullName).Where(x => { Guid modelId; return Guid.TryParse(new DirectoryInfo(x).Name, out modelId) && foreignModelIds.Contains(modelId); }).Select(x => new DirectoryInfo(x).FullName));

                                throw;
                            }
                        }
                    }                    
                    finally {
#if MANAGEMENT_CLIENT
                        try
                        {
                            managementContext.SaveChanges();
                        }
                        catch { }
#endif
                    }
                }

                #endregion

                #region Обновление файлов
                log("replace Files...");                
                replaceFiles(unzipPath, root.FullName);
                log("replaced Files.");
                rootFilePaths = Directory.GetFiles(root.FullName);
                #endregion

                log("update OK.");
                log("recalc Xml...");
                var recalcXmlParameters = new Torsalin.Common.RecalcXmlParameters(Path.Combine(unzipPath, "ConfigXmls"));
                var metadataManager = managementLib.GetType("Torsalin.Server.Management.MetadataManager");
                if (metadataManager != null)
                    metadataManager.InvokeStatic("RecalcXml", recalcXmlParameters);
                log("recalced Xml.");
                log("tryUpdateConfigs...");                
                tryUpdateConfigs(root.FullName, result, Path.Combine(Directory.GetDirectories(Path.Combine(root.FullName, "Backup")).Single(x => x.EndsWith(result.BackupFolderSuffix)), "Configs"));
                log("tryUpdateConfigs OK.");                
                result.IsSuccessUpdate = true;

                #region Перезапуск IAS
                // -norestart leaves the server stopped after the update.
                if (startAfterUpdate)
                {
                    log("restart server...");
                
                    if (root.GetFiles().All(x => x.Name != serviceInstanceName + ".exe"))
                    {
                        var fileName = root.GetFiles().Single(x => x.Name.ToLower().Contains("torsalin.application.server")).Name;
                        File.Copy(Path.Combine(root.FullName, fileName), Path.Combine(root.FullName, serviceInstanceName + ".exe"));
                    }

                    var allProcesses = Process.GetProcesses();
                    var proceessesInDirectory = allProcesses.Where(x => {
                        try
                        {
                            var fileName = new FileInfo(x.MainModule.FileName).Name;
                            return fileName == serviceInstanceName + ".exe" ||
                                   fileName == serviceInstanceName + ".exe.exe"
                                   || fileName.ToLower().Contains("torsalin.application.server");
                        }
                        catch { }
                        return false;
                    });

                    foreach (var process in proceessesInDirectory)
                    {                    
                        try
                        {
                            var service = Process.GetProcessById(process.Id);
                            service.Kill();
                            log("closed " + process.MainModule.FileName);
                        }
                        catch(Exception ex) {
                            log("ex:" + ex);
                        }
                    }                           

                    if(File.Exists(Path.Combine(root.FullName, serviceInstanceName+".exe.exe")))
                        File.Delete(Path.Combine(root.FullName, serviceInstanceName + ".exe.exe"));
                

                    try
                    {
                        log("Start() " + serviceInstanceName + ".exe");
                        Thread.Sleep(1000);
                        var process = this.startServer(root.FullName, startAsExe, serviceInstanceName);
                        log("Start() " + serviceInstanceName + ".exe process name = " + process.ProcessName + "process id=" + process.Id);
                    }
                    catch (Exception ex)
                    {
                        log("Start exception: " + ex);
                    }
                
                    log("server started.");
                }
                #endregion
            }
            catch (Exception ex)
            {
                result.IsSuccessUpdate = false;
                result.ExceptionFullInfo = ex.ToString();

                try
                {
                    log("update failed\r\n" + ex.ToString());
                }
                catch { }
            }

            this.updateResult = null;
        }

        

        private void tryUpdateConfigs(string root, IASUpdateResult result, string backUpPath)
        {
            if (!Directory.Exists(backUpPath))
                Directory.CreateDirectory(backUpPath);
        }

        private void checkNewIAS(string root, string instanceName)
        {
        }

        #endregion

        #region Вспомогательные методы
        
        private IEnumerable<string> getLoadedFiles()
        {
            return null;            
        }

        /// <summary>
        /// Перенести в резервную копию
        /// </summary>
        private IEnumerable<string> moveToBackUp(string rootPath, IEnumerable<string> fileNames, string backupPath)
        {
            if (!Directory.Exists(backupPath))
                Directory.CreateDirectory(backupPath);

            var affectedFiles = new List<string>();
            foreach (var fromFilePath in fileNames)
            {
                var fileName = new FileInfo(fromFilePath).Name;
                // Only folders are copied whole; a file of the list (the exe) is backed up as a file.
                var isException = Directory.Exists(fromFilePath) && this.includeBackupDirectory.Any(x => fileName.Contains(x) || fileName == x);
                var toFilePath = Path.Combine(backupPath, fileName);

                if (isException)
                {
                    var toDirectoryPath = Path.Combine(backupPath, fileName);
                    if (Directory.Exists(toDirectoryPath))
                        Directory.Delete(toDirectoryPath, true);

                    DirectoryCopy(fromFilePath, toDirectoryPath, true);
                    affectedFiles.Add(fileName);
                }
                else
                {


                    if (File.Exists(toFilePath))
                        File.Delete(toFilePath);


                    File.Copy(fromFilePath, toFilePath, true);
                    affectedFiles.Add(fileName);

                    // the backups themselves (Backup beside this one) are no configs to back up
                    foreach (var configPath in Directory.GetFiles(rootPath, fileName + ".config", SearchOption.AllDirectories).Where(x => !x.StartsWith(Path.GetDirectoryName(backupPath))))
                    {
                        toFilePath = Path.Combine(backupPath, new FileInfo(configPath).Name);

                        if (File.Exists(toFilePath))
                            File.Delete(toFilePath);

                        File.Copy(configPath, toFilePath, true);
                    }
                }
            }

            File.WriteAllText(Path.Combine(backupPath, "$includeBackupDirectory"), string.Join(System.Environment.NewLine, this.includeBackupDirectory));
            return affectedFiles;
        }


        private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, false);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }



        /// <summary>
        /// Заменить файлы (перенести из распакованного 
        /// </summary>
        private void replaceFiles(string unzipPath, string rootPath)
        {
            var files = new List<string>();
            new DirectoryInfo(rootPath).GetDirectories().Where(x => x.Name != "Backup" && x.Name != "Temp").ForEach(x =>
                    files.AddRange(Directory.GetFiles(x.FullName, "*.*", SearchOption.AllDirectories)));
            
            files.AddRange(Directory.GetFiles(unzipPath, "*.*", SearchOption.AllDirectories));
            
            new DirectoryInfo(unzipPath).GetDirectories().ForEach(x =>
                files.AddRange(Directory.GetFiles(x.FullName, "*.*", SearchOption.AllDirectories)));

            var rootZipFileNames = getZipRootFiles(unzipPath);
            //Обновляем только файлы, включенные в архив


            var sourceFiles = files.Where(x => 
                x.Contains(unzipPath) 
                && rootZipFileNames.Any(y => x.Contains(Path.DirectorySeparatorChar + y)))
                .Select(x => Path.Combine(rootPath, x.Replace(unzipPath, null).Trim(Path.DirectorySeparatorChar)));
            
            var localSourceFiles = sourceFiles.ToList();
            
            if (rootZipFileNames.Any(x=>x=="ClientModelSourceExtendings"))
            {
                //если было полное обновление:
                //возможно, что этих директорий не существует (первый деплой)
                var sources = new []{"BusinessLogicSource","ClientModelSourceExtendings"}
                    .Select(x => Path.Combine(rootPath, x))
                    .Where(Directory.Exists);

                foreach (var source in sources)
                {                    
                    localSourceFiles.AddRange(Directory.GetFiles(source, "*.*", SearchOption.AllDirectories));
                }
            }

            foreach (var crntSourceFile in localSourceFiles)
            {
                try
                {
                    var fileName = new FileInfo(crntSourceFile).Name;
                    var unzipFilePath = Path.Combine(unzipPath, fileName);
                    var rootFilePath = Path.Combine(rootPath, fileName);
                    if (File.Exists(unzipFilePath))
                    {
                        var compareResult = FileHelper.CompareFiles(unzipFilePath, rootFilePath);
                        if (compareResult.IsIdentical)
                            throw new Exception(string.Format("File '{0}': sourcePath='{1}' and destinationPath='{2}' are identical.", unzipFilePath, unzipFilePath, rootFilePath));

                        log("File '" + fileName + "' copy to '" + rootFilePath + "'.");
                        File.Copy(unzipFilePath, rootFilePath, true);
                    }
                    else if (Directory.Exists(crntSourceFile))
                    {
                        log("Directory '" + crntSourceFile + "' copy to '" + rootFilePath + "'.");

                        DirectoryCopy(crntSourceFile, rootFilePath, true);
                    }
                }
                catch (Exception replaceException)
                {
                    log("Directory.Exists(crntSourceFile)=" + Directory.Exists(crntSourceFile));
                    log(replaceException.ToString());
                    throw;
                }
            }
        }

        /// <summary>
        /// Операция отката затронутых файлов
        /// </summary>
        private void rollbackFilesFromBackUp(string rootPath, string backUpPath, IEnumerable<string> backedFiles)
        {
            foreach (var fileName in backedFiles)
            {
                var backUpFilePath = Path.Combine(backUpPath, new FileInfo(fileName).Name);
                var rootFilePath = Path.Combine(rootPath, new FileInfo(fileName).Name);
                if (File.Exists(rootFilePath))
                    File.Delete(rootFilePath);

                if (File.Exists(backUpFilePath))
                {
                    log("file copy:" + new FileInfo(fileName).Name);
                    File.Copy(backUpFilePath, rootFilePath);
                    continue;
                }
                else
                {
                    var backupFolderPath = Path.Combine(backUpPath, fileName);
                    if (Directory.Exists(backupFolderPath))
                    {
                        log("folder copy:" + fileName);
                        DirectoryCopy(backupFolderPath, rootFilePath, true);
                    }
                    continue;
                }
            }

            foreach (var configPath in Directory.GetFiles(backUpPath, "*.config"))
            {
                var configFilePath = new FileInfo(configPath).Name;
                var backedConfigFilePath = Path.Combine(backUpPath, configFilePath);
                var rooteFilePath = Path.Combine(rootPath, configFilePath);
                if (File.Exists(backedConfigFilePath))
                {
                    File.Copy(backedConfigFilePath, rooteFilePath, true);
                    log("config copy:" + new FileInfo(backedConfigFilePath).Name);
                }
            }

            if (this.updateResult != null)
                updateResult.RollbackedFiles.AddRange(backedFiles);
        }

        #endregion

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var assemblyFileName = args.Name.Split(',')[0] + ".dll";
            var fileInfo = new FileInfo(this.managementLib.Location);
            return Assembly.Load(File.ReadAllBytes(Directory.GetFiles(Path.Combine(fileInfo.DirectoryName, "Temp"), assemblyFileName, SearchOption.AllDirectories)[0]));
        }

        /// <summary>
        /// Распаковать файлы
        /// </summary>
        private void unzipFiles(string archivePath, string unpackPath)
        {
            if (!Directory.Exists(unpackPath))
                Directory.CreateDirectory(unpackPath);

            using (var zf = new ZipFile(archivePath))
            {
                zf.ExtractAll(unpackPath, ExtractExistingFileAction.OverwriteSilently);
            }
        }

        /// <summary>
        /// Список  файлов корневого каталога архива (имена)
        /// </summary>
        private IEnumerable<string> getZipRootFiles(string archivePath)
        {
            return Directory.GetFiles(archivePath).Concat(Directory.GetDirectories(archivePath)).Select(x => new FileInfo(x).Name);
        }

        #region log & results

        private Process startServer(string root, bool asExe, string instanceName)
        {
            var processStartInfo = new ProcessStartInfo();
            processStartInfo.FileName = Path.Combine(root, instanceName + (asExe ? ".exe" : null));
            processStartInfo.WorkingDirectory = root;

            var process = new Process();
            process.StartInfo = processStartInfo;

            process.Start();
            return process;
        }

        #endregion

        private void log(string msg)
        {
            var message = "[Updater:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]" + msg + System.Environment.NewLine;
            
            try
            {
                var fileName = Path.Combine(new FileInfo(this.managementLib.Location).Directory.FullName, Path.Combine("Temp", "ServerUpdaterLog.txt"));
                File.AppendAllText(fileName, message);
            }
            catch { }
        }

        public static void LogIASUpdateResult(IASUpdateResult result)
        {
            using (var file = new FileStream(GetIASTempResultFileName(), FileMode.Create))
            using (var writer = XmlDictionaryWriter.CreateTextWriter(file))
                serializer.WriteObject(writer, result);
        }

        private static string GetIASTempResultFileName()
        {
            return Path.Combine(new FileInfo(new Torsalin.ApplicationContextCommon.EnvironmentInfo().EntryAssemblyLocation).Directory.FullName, "Temp", "UpdateResult.xml");
        }

        public static IASUpdateResult GetLastIASUpdateResult()
        {
            IASUpdateResult result;

            try
            {
                using (var file = new FileStream(GetIASTempResultFileName(), FileMode.Open))
                using (var reader = XmlDictionaryReader.CreateTextReader(file, new System.Xml.XmlDictionaryReaderQuotas { MaxArrayLength = 10240 }))
                    result = (IASUpdateResult)serializer.ReadObject(reader);
            }
            catch
            {
                result = null;
            }

            return result;
        }

        private string[] includeBackupDirectory = null;
        private Assembly ionicZip = typeof(ZipFile).Assembly;
        private Assembly managementLib = typeof(Torsalin.Server.Management.Client.ManagementContext).Assembly;

        private IASUpdateResult updateResult = null;        
    }
}
