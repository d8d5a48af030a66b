using System;
using System.IO;
using System.Windows;
using Ionic.Zip;
using Torsalin.Common.Querying;
using Utils.Log;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;

namespace Priravo.Bkpo.UI.Initialization
{
    /// <summary>
    /// Состояние защитного файла карты
    /// </summary>
    public enum MapXFileMapStatus
    {
        Ok,
        NotFound,
        Invalid
    }

    /// <summary>
    /// Ключ и хеш защитного файла
    /// </summary>
    public class MapXFile
    {
        public string Key { get; set; }
        public string Hash { get; set; }
    }

    /// <summary>
    /// Проверка защитного файла карты MapX.xml в каталоге программы (лицензионная проверка).
    /// The protection file's format and key are not part of this program: the check stays in force
    /// and refuses every file it finds; without the file the status is NotFound.
    /// </summary>
    public class MapXFileMap
    {
        public MapXFileMapStatus Status { get; private set; }
        public string ErrorMessage { get; private set; }
        public MapXFile MapFile { get; private set; }

        public static MapXFileMap Initialize()
        {
            if (!File.Exists(UtilityXML.mxxPath))
                return new MapXFileMap { Status = MapXFileMapStatus.NotFound, ErrorMessage = "Защитный файл не найден: " + UtilityXML.mxxPath };
            return new MapXFileMap { Status = MapXFileMapStatus.Invalid, ErrorMessage = "Защитный файл не прошёл проверку: " + UtilityXML.mxxPath };
        }
    }

    /// <summary>
    /// Пути защитного файла и временной папки частей карты
    /// </summary>
    public static class UtilityXML
    {
        /// <summary>Имя временной папки частей карты</summary>
        public static string tempMap = "TempMap";

        /// <summary>Защитный файл в каталоге программы</summary>
        public static string mxxPath = AppDomain.CurrentDomain.BaseDirectory + @"MapX.xml";

        /// <summary>Число частей карты на выбор (0 - архив распаковывается целиком)</summary>
        public static int maxCount;

        public static string getFullPathTempMap(string directory)
        {
            return Path.Combine(directory, tempMap);
        }

        /// <summary>Удаляет файлы частей карты; папки, которой ещё нет, чистить не нужно</summary>
        public static void deleteAllFilseMaps(string directory)
        {
            if (!Directory.Exists(directory))
                return;
            foreach (var file in new DirectoryInfo(directory).GetFiles())
                file.Delete();
        }
    }

    /// <summary>
    /// Окно выбора частей карты: ОК или Отмена
    /// </summary>
    public class ChooseMapFiles : Window
    {
        public ChooseMapFiles()
        {
            Title = "Выбор частей карты";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var panel = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new Thickness(10) };
            var ok = new System.Windows.Controls.Button { Content = "ОК", IsDefault = true, Width = 75, Margin = new Thickness(5) };
            ok.Click += (s, e) => DialogResult = true;
            panel.Children.Add(ok);
            panel.Children.Add(new System.Windows.Controls.Button { Content = "Отмена", IsCancel = true, Width = 75, Margin = new Thickness(5) });
            Content = panel;
        }
    }

    /// <summary>
    /// Окно сообщения с ответом в виде MessageBoxResult
    /// </summary>
    public static class MessageBoxResultWrapper
    {
        public static MessageBoxResult Show(string caption, string text, MessageBoxButtons buttons = MessageBoxButtons.OK,
            MessageBoxIcon icon = MessageBoxIcon.None, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            switch (System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon, defaultButton))
            {
                case DialogResult.Yes: return MessageBoxResult.Yes;
                case DialogResult.No: return MessageBoxResult.No;
                case DialogResult.OK: return MessageBoxResult.OK;
                case DialogResult.Cancel: return MessageBoxResult.Cancel;
                default: return MessageBoxResult.None;
            }
        }
    }

    /// <summary>
    /// Запись о выбранном защитном файле
    /// </summary>
    public class LogWriteMapFile
    {
        public LogWriteMapFile(string path, string key, string hash, bool isDeleted)
        {
            Path = path;
            Key = key;
            Hash = hash;
            IsDeleted = isDeleted;
        }

        public string Path { get; }
        public string Key { get; }
        public string Hash { get; }
        public bool IsDeleted { get; }
    }

    public static class MapXFileExtensions
    {
        /// <summary>
        /// Записывает в журнал выбор защитного файла пользователем контекста
        /// </summary>
        public static void Execute(this ClientContext context, LogWriteMapFile entry)
        {
            trace.log($"Защитный файл {entry.Path} ({entry.Key}, {entry.Hash}) выбран пользователем {context.CurrentUser?.Login}");
        }

        public static void RestoreFromMinimized(this Window window)
        {
            window.Dispatcher.Invoke((Action)(() => window.WindowState = WindowState.Normal));
        }

        /// <summary>
        /// Распаковывает zip-архив в папку
        /// </summary>
        public static void UnZip(this string zipPath, string targetDirectory)
        {
            using (var zip = ZipFile.Read(zipPath))
                zip.ExtractAll(targetDirectory, ExtractExistingFileAction.OverwriteSilently);
        }
    }
}
