/*
 * Clears leftover archive and SQL files from a working directory. DeleteLeftOvers scans the
 * directory's top level, picks files whose extension is .zip or .sql in any letter case, and
 * passes each one to ReallyDelete. ReallyDelete clears the read-only flag before deleting, so
 * protected files are removed too.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Ionic.Zip;
using Torsalin.Common.Logging;

namespace Torsalin.Security
{
    public static class IonicZipHelper
    {        
        /// <summary>
        /// Очищает рабочий каталог по условию
        /// </summary>
        /// <param name="wokrDirectory">Рабочая директория</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteLeftOvers(string wokrDirectory)
        {
            string[] extensions = new string[] {".zip", ".sql"};
            // Lowercasing the extension lets names such as "DUMP.SQL" match.
            Func<string, bool> cond = (f) => extensions.Contains(Path.GetExtension(f).ToLowerInvariant());
            // Only the top directory is enumerated, so subdirectories are never searched; a
            // missing directory throws DirectoryNotFoundException.
            foreach (var f in Directory.EnumerateFiles(wokrDirectory, "*.*"))
            {
                if (cond(f))
                {
                    ReallyDelete(f);
                }
            }
        }
        
        /// <summary>
        /// Безопасное мягкое удаление файла
        /// </summary>
        /// <param name="fileName">Путь к файлу</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ReallyDelete(object fileName)
        {
            var fileInfo = new FileInfo(fileName.ToString());
            var attributes = fileInfo.Attributes;
            // FileInfo.Delete fails on a read-only file, so only that flag is removed and all
            // other attributes are kept.
            fileInfo.Attributes = attributes & ~FileAttributes.ReadOnly;
            fileInfo.Delete();
        }
    }
}
