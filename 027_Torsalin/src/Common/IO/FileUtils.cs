/*
 * Deletes temporary files and makes timestamped backup copies of files. Both methods log failures
 * through Trace instead of throwing, with deletion errors handled per file through
 * XmlUtils.EatException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.IO
{
    /// <summary>
    /// Класс базовых утилит для ввода-вывода (не только работа с файлами)
    /// </summary>
    public class FileUtils
    {
       
        /// <summary>
        /// Убиление всех tmp файлов
        /// </summary>
        public static void deleteAllTmpFiles()
        {
            String currentPath = System.Environment.CurrentDirectory;
            // GetFiles runs before the try block, so a missing BackUp folder under the current
            // directory throws to the caller instead of being logged.
            List<string> tmpFiles = new List<string>(Directory.GetFiles(currentPath + "\\BackUp", "*.tmp", SearchOption.AllDirectories));
            try
            {

                tmpFiles.ForEach(delegate (string file)
                {
                    // Each delete is wrapped separately, so one locked file is traced and skipped
                    // while the remaining files are still deleted.
                    XmlUtils.EatException(() => File.Delete(file), true);
                });
            }
            catch (Exception ex)
            {
                Trace.TraceError("Error when remove tmp files: {0}", ex);
            }
        }

        /// <summary>
        /// Создание резервной копии файла
        /// </summary>
        /// <param name="backupFile">Файл, для которого необходимо создать резервную копию</param>
        /// <param name="backupDir">Путь к папке с резервными копиями</param>
        public static void BackupFile(string backupFile, string backupDir = @"Backup")
        {
            if (!File.Exists(backupFile))
                return;
            if (!Directory.Exists(backupDir))
                Directory.CreateDirectory(backupDir);
            // Both slash kinds are normalised to backslashes before taking the last segment, so
            // "data/cfg.xml" gives "cfg.xml".
            string bakFileName = backupFile.Replace("/", "\\").Split('\\')[backupFile.Replace("/", "\\").Split('\\').Length - 1];
            string resFilename = @"{0}\{1}--{2}.bak";
            string newResFileName = string.Empty;
            int count = 0;
            do
            {
                // The first attempt has no suffix; if that name exists, count 1 appends "(1)",
                // then "(2)", until a free name is found, with the timestamp re-read on each pass.
                string numberSuffix = count == 0 ? string.Empty : string.Format("({0})", count);
                newResFileName = string.Format(resFilename, backupDir, bakFileName,
                    DateTime.Now.ToString("yyyy-MM-dd--HH-mm-ss") + numberSuffix);
                count++;
            } while (File.Exists(newResFileName));
            // A failed copy is only traced, so the caller cannot tell whether a backup was made.
            try
            {
                (new FileInfo(backupFile)).CopyTo(newResFileName);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Error when create of backup file: {0}", ex);
            }
        }

    }
}
