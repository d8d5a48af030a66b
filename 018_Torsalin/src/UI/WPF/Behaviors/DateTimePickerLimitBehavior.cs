/*
 * Keeps a DateTimePicker's value from staying below an attached MinValue. Setting MinValue on a
 * picker detaches any earlier behavior instance stored on that picker, then creates, stores and
 * attaches a new one. The new instance clamps the value at once, then on value changes while the
 * picker holds keyboard focus, and again when focus leaves. A value cleared to null is replaced
 * with the current time.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Windows.Controls;

namespace Torsalin.UI.WPF.Behaviors
{
    public class DateTimePickerLimitBehavior
    {
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.RegisterAttached("MinValue", typeof(DateTime?), typeof(DateTimePickerLimitBehavior),
                new PropertyMetadata(null, MinValueChanged));

        /// <summary>
        /// Private attached slot that holds the behavior instance for each picker, so a later
        /// MinValue change can find and unhook it.
        /// </summary>
        private static readonly DependencyProperty DateTimePickerLimitBehaviorProperty =
            DependencyProperty.RegisterAttached("DateTimePickerLimitBehavior", typeof(DateTimePickerLimitBehavior), typeof(DateTimePickerLimitBehavior),
                new UIPropertyMetadata(null));

        private Microsoft.Windows.Controls.DateTimePicker _dtPicker;

        /// <summary>
        /// True between GotKeyboardFocus and LostKeyboardFocus.
        /// </summary>
        private bool _keyFocus;

        public static DateTime? GetMinValue(DateTimePicker obj)
        {
            return (DateTime?)obj.GetValue(MinValueProperty);
        }

        public static void SetMinValue(DateTimePicker obj, DateTime? value)
        {
            obj.SetValue(MinValueProperty, value);
        }

        private static void MinValueChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is Microsoft.Windows.Controls.DateTimePicker datePicker)
            {
                DateTimePickerLimitBehavior behavior = GetDateTimePickerLimitBehavior(datePicker);

                if (behavior != null)
                {
                    // Unhooks the old instance's handlers, so that one picker never has two
                    // instances reacting to its events.
                    behavior.Detach();
                }

                behavior = new DateTimePickerLimitBehavior();
                SetDateTimePickerLimitBehavior(datePicker, behavior);
                behavior.Attach(datePicker);
            }
        }

        private static DateTimePickerLimitBehavior GetDateTimePickerLimitBehavior(object obj)
        {
            return (DateTimePickerLimitBehavior)((DateTimePicker)obj).GetValue(DateTimePickerLimitBehaviorProperty);
        }

        private static void SetDateTimePickerLimitBehavior(object obj, object value)
        {
            ((DateTimePicker)obj).SetValue(DateTimePickerLimitBehaviorProperty, value);
        }

        private void Attach(DateTimePicker dtPicker)
        {
            _dtPicker = dtPicker;
            RecalculateValueToMin();
            _dtPicker.ValueChanged += _dtPicker_ValueChanged;
            _dtPicker.GotKeyboardFocus += _dtPicker_GotKeyboardFocus;
            _dtPicker.LostKeyboardFocus += _dtPicker_LostKeyboardFocus;
        }

        private void Detach()
        {
            _dtPicker.ValueChanged -= _dtPicker_ValueChanged;
            _dtPicker.GotKeyboardFocus -= _dtPicker_GotKeyboardFocus;
            _dtPicker.LostKeyboardFocus -= _dtPicker_LostKeyboardFocus;
            _dtPicker = null;
        }

        private void RecalculateValueToMin()
        {
            if (_dtPicker == null)
            {
                return;
            }

            // The limit is read from the picker on each call, so the latest MinValue applies. A
            // null limit means no clamping.
            DateTime? minValue = _dtPicker.GetValue(MinValueProperty) as DateTime?;
            if (minValue == null)
            {
                return;
            }

            DateTime? value = _dtPicker.Value;
            if (null == value)
            {
                // An empty value counts as the earliest possible date, so it always falls below
                // any limit and is replaced by the limit.
                value = DateTime.MinValue;
            }

            if (value < minValue)
            {
                // If this assignment raises ValueChanged again, the re-entered check finds the
                // value equal to the limit and does not assign again.
                _dtPicker.Value = minValue;
            }
        }

        private void _dtPicker_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_dtPicker.Value == null)
            {
                // Returns without clamping. The assignment itself raises ValueChanged again with a
                // non-null value.
                _dtPicker.Value = DateTime.Now;
                return;
            }

            // Changes made while the picker lacks keyboard focus are left alone here. The
            // focus-lost handler clamps them later.
            if (_keyFocus)
            {
                RecalculateValueToMin();
            }
        }

        private void _dtPicker_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _keyFocus = true;
        }

        private void _dtPicker_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _keyFocus = false;
            RecalculateValueToMin();
        }
    }
}
