using System;
using System.Runtime.CompilerServices;

namespace Torsalin.Snap
{
    /// <summary>
    /// Класс, описывающий событие об ошибке интерпретации SNAP-данных
    /// </summary>
    public class ParseErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Текст ошибки интерпретации
        /// </summary>
        public string ErrorText;

        /// <summary>
        /// Создает новый экземпляр класса ParseErrorEventArgs,
        /// указывая текст ошибки
        /// </summary>
        /// <param name="ErrorText">Текст ошибки</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ParseErrorEventArgs(string ErrorText)
        {
            // The text is stored as given; null is not rejected.
            this.ErrorText = ErrorText;
        }
    }
}
