using System;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torsalin.UI.WPF.Controls;

namespace Torsalin.UI.WPF.Helpers
{
    /// <summary>
    /// Поле ошибок (ErrorBox) окна и его значок
    /// </summary>
    public static partial class ExceptionHelper
    {
        public enum ExceptionType
        {
            None,
            Error
        }

        /// <summary>
        /// Последнее созданное поле ошибок
        /// </summary>
        public static ErrorBox ErrorBox { get; private set; }

        /// <summary>
        /// Сведения об ошибке, показанной в поле; закрытие поля их сбрасывает
        /// </summary>
        public static object ExceptionContext { get; set; }

        public static void SetErrorBox(ErrorBox errorBox)
        {
            ErrorBox = errorBox;
        }

        /// <summary>
        /// Системный значок ошибки; для None - без значка
        /// </summary>
        public static ImageSource GetIcon(ExceptionType type)
        {
            if (type == ExceptionType.None)
                return null;
            return Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Error.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Копирует ошибку (со стеком и вложенными) в буфер обмена
        /// </summary>
        public static void CopyErrorToClipboard(this Exception ex)
        {
            Clipboard.SetText(ex.ToString());
        }
    }

    /// <summary>
    /// Журнал ошибок в папке Errors рядом с временными файлами пользователя: файл на каждый день
    /// </summary>
    public class FolderErrorsLogger
    {
        public static FolderErrorsLogger Instance { get; } = new FolderErrorsLogger();

        public string Folder { get; set; } = Path.Combine(Path.GetTempPath(), "Errors");

        public void LogError(Exception ex)
        {
            lock (this)
            {
                Directory.CreateDirectory(Folder);
                File.AppendAllText(Path.Combine(Folder, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                    DateTime.Now.ToString("HH:mm:ss ") + ex + System.Environment.NewLine);
            }
        }
    }
}
