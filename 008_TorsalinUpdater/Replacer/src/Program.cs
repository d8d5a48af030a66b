namespace Torsalin.Updater.Replacer
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;

    /// <summary>
    /// Замена файлов программы из загруженного архива обновлений. Запускается Loader.Replace в папке
    /// программы с аргументами: имя архива в папке updates, имя exe программы, перезапуск (True/False).
    /// Архив читается библиотекой среды, а не DotNetZip: DotNetZip.dll тоже может обновляться.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string root = Directory.GetCurrentDirectory();
            string updates = Path.Combine(root, "updates");
            int result = 0;
            try
            {
                // Ждём закрытия программы, запустившей замену.
                foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(args[1])))
                {
                    process.WaitForExit();
                }

                // Удаляемые и не заменяемые объекты, записанные Loader при загрузке архива.
                string updateConfigPath = Path.Combine(updates, "updateConfig.xml");
                var notReplace = new List<string>();
                if (File.Exists(updateConfigPath))
                {
                    XElement config = XDocument.Load(updateConfigPath).Root;
                    foreach (XElement item in config.Elements("objectToDelete").Elements())
                    {
                        string path = localPath(root, item.Attribute("Name").Value);
                        if (item.Name == "Folder" && Directory.Exists(path))
                            Directory.Delete(path, true);
                        else if (File.Exists(path))
                            File.Delete(path);
                    }
                    notReplace.AddRange(config.Elements("objectNotToReplace").Elements().Select(x => localPath(root, x.Attribute("Name").Value)));
                }

                // Сервер обновлений пишет имена в 866, а не представимые в ней - в UTF8.
                string archivePath = Path.Combine(updates, args[0]);
                using (ZipArchive zip = ZipFile.Open(archivePath, ZipArchiveMode.Read, Encoding.GetEncoding(866)))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        string path = localPath(root, entry.FullName);
                        // Себя Loader уже извлёк, не заменяемые объекты остаются, если они есть.
                        if (entry.FullName == "Torsalin.Updater.Replacer.exe" || File.Exists(path) && notReplace.Any(x => path == x || path.StartsWith(x + Path.DirectorySeparatorChar)))
                            continue;
                        Directory.CreateDirectory(entry.Name.Length == 0 ? path : Path.GetDirectoryName(path));
                        if (entry.Name.Length > 0)
                            entry.ExtractToFile(path, true);
                    }
                }
                File.Delete(archivePath);
                File.Delete(updateConfigPath);
            }
            catch (Exception ex)
            {
                result = 1;
                File.AppendAllText(Path.Combine(updates, "Torsalin.Updater.Replacer.log"), DateTime.Now + " " + ex + Environment.NewLine);
            }

            if (args.Length > 2 && bool.Parse(args[2]))
            {
                Process.Start(new ProcessStartInfo(Path.Combine(root, args[1])) { WorkingDirectory = root });
            }
            return result;
        }

        /// <summary>
        /// Путь в папке программы по имени из архива или из updateConfig.xml.
        /// </summary>
        private static string localPath(string root, string name)
        {
            return Path.Combine(root, name.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar));
        }
    }
}
