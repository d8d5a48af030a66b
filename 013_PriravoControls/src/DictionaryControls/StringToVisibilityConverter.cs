/*
 * Multi-value converter that shows an element only when a matching dictionary entry's ExtraData is
 * set to something other than "False". values[0] is the key and values[1] a DictionaryItem whose
 * grandchild items are searched by Data.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Priravo.Controls.DictionaryControls.ViewModels;
using System.Linq;

namespace Priravo.Controls.DictionaryControls
{
    class StringToVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// MultiBinding конвертер, проверяет не откывается ли катогория виды строений с настройками полей в качестве обязательных.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var dictionaryItem = values[1] as DictionaryItem;
            if (dictionaryItem == null || values[0] == null)
                return Visibility.Collapsed;
            var firstOrDefault = dictionaryItem.Items.SelectMany(items => items.Items, (items, it) => new { items, it }).Where(a => a.it.Data == values[0].ToString()).Select(a => a.it).ToList();
            if (firstOrDefault == null || firstOrDefault.Count() == 0)
                return Visibility.Collapsed;

            // With several matches the second is used, not the first: matches A, B, C give B.
            DictionaryItem item = firstOrDefault.Count() > 1 ? firstOrDefault[1] : firstOrDefault.First();

            if (string.IsNullOrEmpty(item.ExtraData))
                return Visibility.Collapsed;

            // String.Equals is ordinal and case-sensitive, so "false" leaves the element visible.
            if (item.ExtraData.Equals("False"))
                return Visibility.Collapsed;

            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
