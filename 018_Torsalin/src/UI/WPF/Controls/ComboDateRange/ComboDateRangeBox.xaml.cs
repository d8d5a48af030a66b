/*
 * A combo box with two boolean dependency properties that bindings or styles can set, and whose
 * preview mouse-wheel override does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Torsalin.UI.WPF.Controls.ComboDateRange
{
    internal class ComboDateRangeBox : ComboBox

    {
        #region Свойства

        /// <summary>
        /// Defaults to false; the wrapper below forwards to GetValue and SetValue, so values set by
        /// styles or bindings are what it returns.
        /// </summary>
        public static readonly DependencyProperty IsShowDateRangeAlwaysProperty =
            DependencyProperty.Register(nameof(IsShowDateRangeAlways), typeof(bool), typeof(ComboDateRangeBox),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to true, unlike the property above.
        /// </summary>
        public static readonly DependencyProperty IsShowNotOnlyDateRangeProperty =
            DependencyProperty.Register(nameof(IsShowNotOnlyDateRange), typeof(bool), typeof(ComboDateRangeBox),
                new PropertyMetadata(true));

        public bool IsShowDateRangeAlways
        {
            get { return (bool)GetValue(IsShowDateRangeAlwaysProperty); }
            set { SetValue(IsShowDateRangeAlwaysProperty, value); }
        }


        public bool IsShowNotOnlyDateRange
        {
            get { return (bool)GetValue(IsShowNotOnlyDateRangeProperty); }
            set { SetValue(IsShowNotOnlyDateRangeProperty, value); }
        }


        /// <summary>
        /// The base method is not called, so its preview wheel handling is skipped.
        /// </summary>
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            // Do not handle mouse wheel event
        }
        #endregion
    }
}
