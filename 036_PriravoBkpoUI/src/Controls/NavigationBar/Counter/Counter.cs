/*
 * A WPF control that breaks an integer distance into single decimal digits held in dependency
 * properties. Setting DistanceValue, through the wrapper or through WPF directly, runs the change
 * callback, which recomputes all eight digit properties in one pass. The four Label properties
 * take the last four digits of the value as ints. The four Top properties take characters four to
 * seven of the eight-digit padded string, as doubles.
 */
using System.Windows;
using System.Windows.Controls;

namespace Priravo.Bkpo.UI.Controls.NavigationBar.Counter
{
    class Counter : Control
    {
        private enum Digits { Zero, One, Two, Three, Four, Five, Six, Seven, Eight, Nine }

        /// <summary>
        /// Each of these four holds one digit from 0 to 9, with index 0 the thousands place and
        /// index 3 the units place; SetDistanceValue overwrites them on every distance change.
        /// </summary>
        public static readonly DependencyProperty Counter0Label1Property = DependencyProperty.Register("Counter0Label1", typeof(int), typeof(Counter), new UIPropertyMetadata((int)0));
        public static readonly DependencyProperty Counter1Label1Property = DependencyProperty.Register("Counter1Label1", typeof(int), typeof(Counter), new UIPropertyMetadata((int)0));
        public static readonly DependencyProperty Counter2Label1Property = DependencyProperty.Register("Counter2Label1", typeof(int), typeof(Counter), new UIPropertyMetadata((int)0));
        public static readonly DependencyProperty Counter3Label1Property = DependencyProperty.Register("Counter3Label1", typeof(int), typeof(Counter), new UIPropertyMetadata((int)0));
        /// <summary>
        /// Only this property has a change callback, so only a change of distance recomputes the
        /// digits; setting an equal value does not run it.
        /// </summary>
        public static readonly DependencyProperty DistanceValueProperty = DependencyProperty.Register("DistanceValue", typeof(int), typeof(Counter), new UIPropertyMetadata((int)0, OnDistanceValueChanged));
        /// <summary>
        /// These carry digit values from 0 to 9 stored as doubles, taken from the eight-digit form
        /// of the distance.
        /// </summary>
        public static readonly DependencyProperty Counter0Label1TopProperty = DependencyProperty.Register("Counter0Label1Top", typeof(double), typeof(Counter), new UIPropertyMetadata((double)0));
        public static readonly DependencyProperty Counter1Label1TopProperty = DependencyProperty.Register("Counter1Label1Top", typeof(double), typeof(Counter), new UIPropertyMetadata((double)0));
        public static readonly DependencyProperty Counter2Label1TopProperty = DependencyProperty.Register("Counter2Label1Top", typeof(double), typeof(Counter), new UIPropertyMetadata((double)0));
        public static readonly DependencyProperty Counter3Label1TopProperty = DependencyProperty.Register("Counter3Label1Top", typeof(double), typeof(Counter), new UIPropertyMetadata((double)0));

        public int Counter0Label1
        {
            get { return (int)GetValue(Counter0Label1Property); }
            set { SetValue(Counter0Label1Property, value); }
        }

        public int Counter1Label1
        {
            get { return (int)GetValue(Counter1Label1Property); }
            set { SetValue(Counter1Label1Property, value); }
        }

        public int Counter2Label1
        {
            get { return (int)GetValue(Counter2Label1Property); }
            set { SetValue(Counter2Label1Property, value); }
        }

        public int Counter3Label1
        {
            get { return (int)GetValue(Counter3Label1Property); }
            set { SetValue(Counter3Label1Property, value); }
        }

        public int DistanceValue
        {
            get { return (int)GetValue(DistanceValueProperty); }
            set
            {
                // The digit update lives in the property callback rather than here, because
                // bindings and styles set the value without calling this setter.
                SetValue(DistanceValueProperty, value);
            }
        }

        /// <summary>
        /// WPF callbacks are static, so this casts the sender back to its Counter instance and
        /// forwards to the instance handler.
        /// </summary>
        private static void OnDistanceValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((Counter)obj).OnDistanceValueChanged(args);
        }

        private void OnDistanceValueChanged(DependencyPropertyChangedEventArgs args)
        {
            SetDistanceValue();
        }



        public double Counter0Label1Top
        {
            get { return (double)GetValue(Counter0Label1TopProperty); }
            set { SetValue(Counter0Label1TopProperty, value); }
        }

        public double Counter1Label1Top
        {
            get { return (double)GetValue(Counter1Label1TopProperty); }
            set { SetValue(Counter1Label1TopProperty, value); }
        }

        public double Counter2Label1Top
        {
            get { return (double)GetValue(Counter2Label1TopProperty); }
            set { SetValue(Counter2Label1TopProperty, value); }
        }

        public double Counter3Label1Top
        {
            get { return (double)GetValue(Counter3Label1TopProperty); }
            set { SetValue(Counter3Label1TopProperty, value); }
        }

        public Counter()
        {

        }

        /// <summary>
        /// Traced with 1234: the mod form is "1234" and the padded form is "00001234", so Label0 to
        /// Label3 become 1, 2, 3, 4 and Top0 to Top3 become 1.0, 2.0, 3.0, 4.0.
        /// </summary>
        private void SetDistanceValue()
        {
            // The modulo keeps at most four digits, and d4 pads with leading zeros, so 7 becomes
            // "0007".
            string strValueDigits1 = $"{DistanceValue % 10000:d4}";
            // d8 pads but does not truncate, so for 123456789 the string has nine characters and
            // indices 4 to 7 give 5, 6, 7, 8, while the mod form gives 6, 7, 8, 9.
            string strValueDigits2 = $"{DistanceValue:d8}";

            // Subtracting '0' turns a digit character into its numeric value, so '7' becomes 7.
            Counter3Label1 = strValueDigits1[3] - '0';
            Counter2Label1 = strValueDigits1[2] - '0';
            Counter1Label1 = strValueDigits1[1] - '0';
            Counter0Label1 = strValueDigits1[0] - '0';

            Counter3Label1Top = strValueDigits2[7] - '0';
            Counter2Label1Top = strValueDigits2[6] - '0';
            Counter1Label1Top = strValueDigits2[5] - '0';
            Counter0Label1Top = strValueDigits2[4] - '0';
        }
    }
}
