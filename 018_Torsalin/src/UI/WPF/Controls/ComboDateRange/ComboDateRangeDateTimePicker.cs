/*
 * Extends the date-time picker with two dependency properties: an optional date to compare against
 * and a flag that the PickerMode property reads and writes as either fromBigger or Single. The
 * IMouseable wheel hook and the preview mouse and key overrides sit beside these properties.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Torsalin.UI.WPF.Controls.ComboDateRange.Interfaces;
using Microsoft.Windows.Controls;

namespace Torsalin.UI.WPF.Controls.ComboDateRange
{
    internal class ComboDateRangeDateTimePicker : DateTimePicker, IMouseable
    {
        /// <summary>
        /// The field is typed object, so each accessor below casts it back to DependencyProperty;
        /// the default is null, meaning no date to compare with.
        /// </summary>
        public static readonly object ToCompareDateProperty = DependencyProperty.Register("ToCompareDate",
            typeof(DateTime?), typeof(ComboDateRangeDateTimePicker), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to false, so a new picker reports PickerMode.Single.
        /// </summary>
        public static readonly object IsBiggerCompareProperty = DependencyProperty.Register("IsBiggerCompare",
            typeof(bool), typeof(ComboDateRangeDateTimePicker), new PropertyMetadata(false));

        private Action _mAction;

        public DateTime? ToCompareDate
        {
            get { return (DateTime?)GetValue((DependencyProperty)ToCompareDateProperty); }
            set { SetValue((DependencyProperty)ToCompareDateProperty, (DateTime?)value); }
        }

        public bool IsBiggerCompare
        {
            get { return (bool)GetValue((DependencyProperty)IsBiggerCompareProperty); }
            set { SetValue((DependencyProperty)IsBiggerCompareProperty, (bool)value); }
        }

        /// <summary>
        /// In range mode (fromBigger) the picker compares its date as the start with ToCompareDate.
        /// </summary>
        public PickerMode PickerMode
        {
            get { return IsBiggerCompare ? PickerMode.fromBigger : PickerMode.Single; }
            // Any mode other than fromBigger stores false and reads back as Single; setting
            // fromBigger stores true and reads back as fromBigger.
            set { IsBiggerCompare = value == PickerMode.fromBigger; }
        }

        public ComboDateRangeDateTimePicker()
        {
        }

        public void DoMouseWheel(MouseWheelEventArgs e)
        {
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
        }

        public event Action OnManualChangedDate;
    }
}
