using System;
using System.Collections.Generic;

namespace Torsalin.UI.WPF.Controls
{
    public interface IDropDownContent
    {
        /// <summary>
        ///     Значение выбранного элемента.
        /// </summary>
        String SelectedItemName { get; set; }

        /// <summary>
        ///     Фильтрует данные.
        /// </summary>
        /// <param name="input">
        ///     Текст, на основе которого идет фильтрация.
        /// </param>
        Int32 FilterData(String input);

        void SetData(String input);

        /// <summary>
        /// Returns the matches as a List of strings, instead of filtering the shown data.
        /// </summary>
        List<string> TryFindData(string input);

        /// <summary>
        ///     Очищает компонент.
        /// </summary>
        void Clear();

        /// <summary>
        /// Plain EventHandler: subscribers get nothing beyond the sender.
        /// </summary>
        event EventHandler OnDropContentClose;

        void Expanded();

        void Collapsed();
    }
}
