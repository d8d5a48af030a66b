/*
 * Registers attached WPF dependency properties and one routed event, all owned by
 * NumberBoxBehavior, so that XAML can put a numeric type, a value, integer bounds and a fraction
 * digit count on a TextBox. The Value, MaxValue and MinValue registrations send every change to
 * static callbacks, while TypeValue and DigitFraction carry only defaults. A private attached
 * property of type NumberBoxBehavior lets an instance of this class be stored on a dependency
 * object. That instance holds fields for the text box, key sets, sign flags and digit settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace Torsalin.UI.WPF.Behaviors
{
    public sealed class NumberBoxBehavior
    {
        /// <summary>
        /// With no access modifier this constructor is private, so instances can only be created
        /// from inside the class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        NumberBoxBehavior(TextBox textBox)
        {
        }
        /// <summary>
        /// Defaults to typeof(decimal) when nothing is set. Its metadata has no property-changed
        /// callback.
        /// </summary>
        public static readonly DependencyProperty TypeValueProperty =
            DependencyProperty.RegisterAttached("TypeValue", typeof(Type), typeof(NumberBoxBehavior),
                new PropertyMetadata(typeof(decimal)));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Type GetTypeValue(TextBox obj)
        {
            return default(Type);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetTypeValue(TextBox obj, Type value)
        {
        }
        private string template;
        private string pattern;

        /// <summary>
        /// KeyConverter is the WPF type converter between Key values and their string names.
        /// </summary>
        private KeyConverter keyConverter;

        private bool canBeNegative;
        private bool isNegative;

        private int positiveDigit;
        private int negativeDigit;
        private string separator;

        /// <summary>
        /// The default metadata value is the boxed int 0. BindsTwoWayByDefault makes a plain
        /// {Binding} on this property write back to its source without Mode=TwoWay, and each change
        /// is routed to OnValueChanged.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.RegisterAttached("Value", typeof(object), typeof(NumberBoxBehavior),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object GetValue(TextBox obj)
        {
            return default(object);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetValue(TextBox obj, object value)
        {
        }

        /// <summary>
        /// Typed int, so the upper bound can only be set within the Int32 range. Left unset it
        /// stays at int.MaxValue, and each change is routed to OnMaxValueChanged.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.RegisterAttached("MaxValue", typeof(int), typeof(NumberBoxBehavior),
                new PropertyMetadata(int.MaxValue, OnMaxValueChanged));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetMaxValue(TextBox obj)
        {
            return default(int);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetMaxValue(TextBox obj, int value)
        {
        }


        /// <summary>
        /// The lower-bound counterpart of MaxValue. It defaults to int.MinValue and sends each
        /// change to OnMinValueChanged.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.RegisterAttached("MinValue", typeof(int), typeof(NumberBoxBehavior),
                new PropertyMetadata(int.MinValue, OnMinValueChanged));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetMinValue(TextBox obj)
        {
            return default(int);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetMinValue(TextBox obj, int value)
        {
        }


        /// <summary>
        /// Defaults to 0 and is registered without a change callback.
        /// </summary>
        public static readonly DependencyProperty DigitFractionProperty =
            DependencyProperty.RegisterAttached("DigitFraction", typeof(int), typeof(NumberBoxBehavior),
                new PropertyMetadata(0));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetDigitFraction(TextBox obj)
        {
            return default(int);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetDigitFraction(TextBox obj, int value)
        {
        }


        /// <summary>
        /// Direct routing raises the event only on the element it is raised for, with no bubbling
        /// or tunnelling through ancestors. Handlers use the plain RoutedEventHandler signature.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(NumberBoxBehavior));
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddValueChangedHandler(DependencyObject d, RoutedEventHandler handler)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveValueChangedHandler(DependencyObject d, RoutedEventHandler handler)
        {
        }
        private TextBox m_TextBox;

        /// <summary>
        /// Hash sets of Key values give constant-time membership checks for a single key.
        /// </summary>
        private HashSet<Key> numbers;
        private HashSet<Key> navigation;
        private HashSet<Key> modification;
        /// <summary>
        /// Private attached property with a null default, so a dependency object carries no
        /// NumberBoxBehavior instance until one is set through this property.
        /// </summary>
        private static readonly DependencyProperty NumberBoxBehaviorProperty =
            DependencyProperty.RegisterAttached("NumberBoxBehavior", typeof(NumberBoxBehavior), typeof(NumberBoxBehavior),
                new UIPropertyMetadata(null));
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DependencyProperty GetValueProperty(DependencyObject obj)
        {
            return default(DependencyProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static NumberBoxBehavior GetNumberBoxBehavior(object obj)
        {
            return default(NumberBoxBehavior);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetNumberBoxBehavior(object obj, object value)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Attach()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void Detach()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void OnValueChanged(object d, DependencyPropertyChangedEventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void OnMaxValueChanged(object d, DependencyPropertyChangedEventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void OnMinValueChanged(object d, DependencyPropertyChangedEventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void m_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        string AddFraction(string number, string fraction)
        {
            return default(string);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        decimal GetMaxValueDec(TextBox mTextBox)
        {
            return default(decimal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        decimal GetMinValueDec(TextBox mTextBox)
        {
            return default(decimal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void keyDown(object sender, KeyEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void m_TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void calculateValueToMaxMin()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Pasting(object sender, DataObjectPastingEventArgs e)
        {
        }
    }
}
