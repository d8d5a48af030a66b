/*
 * Logs an exception and then shows it to the user in an error message box, except for task
 * cancellations, which are logged but not shown.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace Torsalin.UI.WPF.Helpers
{
    /// <summary>
    /// Класс вспомогательных методов обработки исключений
    /// </summary>
    public static partial class ExceptionHelper
    {
		/// <summary>
		/// Обработать исключение со стандартной реализацией пользовательского интерфейса
		/// </summary>
		/// <param name="ex">Исключение</param>
		/// <param name="operationName">Название операции</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void HandleDefaultUI(Exception ex, string operationName = null)
        {
            // Logging comes first, so even cancelled tasks reach the error log before the early
            // return.
            FolderErrorsLogger.Instance.LogError(ex);

            if (ex is TaskCanceledException)
            {
                return;
            }

            // Without an operation name, a generic phrase is inserted into the message text.
            string name = string.IsNullOrEmpty(operationName) ? "выполнения операции" : operationName;

            // An inner exception whose message contains this marker gets a dedicated message about
            // a loaded value that does not fit the current column, and nothing is copied to the
            // clipboard.
            if (ex.InnerException != null && ex.InnerException.Message.Contains("Аргумент с проверкой"))
            {
                MessageBox.Show($"Одно из загруженных значений не является даточным " +
	                                        $"для текущей колонки. Операция {name} не может быть выполнена, пока не будет исправлен справочник.",
	                    @"Ошибка",
	                    MessageBoxButton.OK,
	                    MessageBoxImage.Error);
    
            }
            else
            {
                var message = $"Операция {name} не может быть выполнена, возникла ошибка. Вы можете скопировать ошибку.\nОшибка - {ex.Message}.";
	            
	            MessageBox.Show(message,
					@"Ошибка",
					MessageBoxButton.OK,
					MessageBoxImage.Error);
	            // MessageBox.Show blocks until the dialog is closed, so the error is copied to the
	            // clipboard only afterwards.
	            ex.CopyErrorToClipboard();
            }
        }
    }
}
