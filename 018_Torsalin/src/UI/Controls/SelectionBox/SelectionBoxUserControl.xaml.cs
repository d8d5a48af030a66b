/*
 * Supplies binding helpers for the selection box: two converters that shrink bound sizes, the
 * event argument carrying a chosen string, and a button with an opacity dependency property. When
 * the popup's ApplyPressing event passes a SelectionBoxEventArgs, the box closes the popup and
 * swaps its DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Interop;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.Controls.SelectionBox
{
    #region Converters
    internal class WidthTextBox : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Both values must be boxed doubles or the casts throw; e.g. 200 and 20 give 179.
            double a = (double)values[0];
            double b = (double)values[1];
            return a - b - 1;
        }
        public object[] ConvertBack(object value, System.Type[] targetTypes,
            object parameter, System.Globalization.CultureInfo culture)
        {
            double d = (double)value;
            double a = 0, b = 0;
            // Returns two zeros whatever the input.
            return new object[] { a, b };
        }
    }
    internal class WidthHeightButton : IValueConverter
    {
        public object Convert(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            double a = (double)value;
            // Shrinks the bound size by one, e.g. 24 becomes 23.
            return a - 1;
        }
        public object ConvertBack(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
    #endregion Converters

    public class SelectionBoxEventArgs : EventArgs
    {
        public string Data { get; private set; }
        public SelectionBoxEventArgs(string data)
        {
            // Data may be null; the selection box then closes its popup but keeps its DataContext.
            Data = data;
        }
    }

    internal class SelectionBoxButton : System.Windows.Controls.Button
    {
        /// <summary>
        /// The field is typed object, so both accessors cast it back to DependencyProperty; the
        /// default is 1.0.
        /// </summary>
        public static readonly object OpacityButtonProperty =
            DependencyProperty.Register("OpacityButton", typeof(Double), typeof(SelectionBoxButton), new PropertyMetadata(1.0));

        public double OpacityButton
        {
            get { return (double)GetValue((DependencyProperty)SelectionBoxButton.OpacityButtonProperty); }
            set { SetValue((DependencyProperty)SelectionBoxButton.OpacityButtonProperty, value); }
        }
    }
}
