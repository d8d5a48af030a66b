/*
 * Registers WPF attached properties and a direct routed event on this type for numeric entry in a
 * TextBox: the value type, a two-way value, upper and lower decimal bounds, and a fraction digit
 * count. A private attached property can hold an instance of the class on an element. Each
 * instance keeps per-box state: the TextBox, negativity flags, a separator string, and three key
 * sets that sort keys into digit and minus keys, navigation keys and editing modifiers. Change
 * callbacks are registered only for Value, MaxValue and MinValue.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Torsalin.UI.WPF.Behaviors
{
    public sealed class NumberBoxStrictFractionalBehavior
    {
        string template = "^";
        private string pattern;
        /// <summary>
        /// KeyConverter turns Key values into their string names and back, and each behavior
        /// instance holds its own converter.
        /// </summary>
        private KeyConverter keyConverter;
        private bool canBeNegative;
        private bool isNegative;
        private int positiveDigit = 16;
        private int negativeDigit = 15;
        private string separator = ",";

        /// <summary>
        /// Declared without a modifier, so it is private to this class, like template.
        /// </summary>
        TextBox m_TextBox;

        #region Dependency Props

        /// <summary>
        /// Defaults to typeof(decimal), so an element that never sets TypeValue reports decimal as
        /// its value type.
        /// </summary>
        public static readonly DependencyProperty TypeValueProperty = DependencyProperty.RegisterAttached(
            "TypeValue",
            typeof(Type),
            typeof(NumberBoxStrictFractionalBehavior),
            new PropertyMetadata(typeof(decimal)));

        /// <summary>
        /// The property is typed object, so the default 0 is a boxed int, not a decimal, and
        /// reading Value from an untouched element yields Int32 0. BindsTwoWayByDefault makes a
        /// binding without an explicit Mode write edits back to its source. OnValueChanged runs
        /// whenever the effective value changes.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached(
            "Value",
            typeof(object),
            typeof(NumberBoxStrictFractionalBehavior),
            new FrameworkPropertyMetadata(
                0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnValueChanged));

        /// <summary>
        /// With decimal.MaxValue as the default, the upper bound covers the whole decimal range
        /// until it is set. OnMaxValueChanged fires only on a change and not for the default
        /// itself.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.RegisterAttached(
            "MaxValue",
            typeof(decimal),
            typeof(NumberBoxStrictFractionalBehavior),
            new PropertyMetadata(decimal.MaxValue, OnMaxValueChanged));

        /// <summary>
        /// The default minimum is decimal.Zero, not decimal.MinValue, so an unconfigured element
        /// has the range 0 to decimal.MaxValue.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.RegisterAttached(
            "MinValue",
            typeof(decimal),
            typeof(NumberBoxStrictFractionalBehavior),
            new PropertyMetadata(decimal.Zero, OnMinValueChanged));

        /// <summary>
        /// Registered without a change callback, so setting DigitFraction triggers nothing in this
        /// class, and the value is seen only when read. The default is 0.
        /// </summary>
        public static readonly DependencyProperty DigitFractionProperty = DependencyProperty.RegisterAttached(
            "DigitFraction",
            typeof(int),
            typeof(NumberBoxStrictFractionalBehavior),
            new PropertyMetadata(0)
            );


        /// <summary>
        /// With the Direct strategy the event is raised only on its source element and neither
        /// bubbles nor tunnels, so handlers must be attached to that element itself.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(NumberBoxStrictFractionalBehavior));
        #endregion

        #region Sets and Gets
        /// <summary>
        /// The TextBox parameter type on these accessors limits XAML use of the attached properties
        /// to TextBox and its subclasses, although the registrations themselves name no target
        /// type.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static Type GetTypeValue(TextBox obj)
        {
            return default(Type);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetTypeValue(TextBox obj, Type value)
        {
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static object GetValue(TextBox obj)
        {
            return default(object);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static void SetValue(TextBox obj, object value)
        {

        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static decimal GetMaxValue(TextBox obj)
        {
            return default(decimal);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static void SetMaxValue(TextBox obj, decimal value)
        {
            
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static decimal GetMinValue(TextBox obj)
        {
            return default(decimal);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static void SetMinValue(TextBox obj, decimal value)
        {

        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static int GetDigitFraction(TextBox obj)
        {
            return 0;
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static void SetDigitFraction(TextBox obj, int value)
        {

        }
        /// <summary>
        /// The handler type matches the RoutedEventHandler that ValueChangedEvent was registered
        /// with, and the accessors take any DependencyObject rather than only a TextBox.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static void AddValueChangedHandler(DependencyObject d, RoutedEventHandler handler)
        {

        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static void RemoveValueChangedHandler(DependencyObject d, RoutedEventHandler handler)
        {

        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static DependencyProperty GetValueProperty(DependencyObject obj)
        {
            return default(DependencyProperty);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static NumberBoxStrictFractionalBehavior GetNumberBoxStrictFractionalBehavior(object obj)
        {
            return default(NumberBoxStrictFractionalBehavior);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private static void SetNumberBoxStrictFractionalBehavior(object obj, object value)
        {
            
        }
        #endregion

        /// <summary>
        /// Because the field is private, only this class can read or write the stored instance.
        /// UIPropertyMetadata(null) means an element with nothing attached reads null.
        /// </summary>
        private static readonly DependencyProperty NumberBoxStrictFractionalBehaviorProperty = DependencyProperty.RegisterAttached(
          "NumberBoxStrictFractionalBehavior",
          typeof(NumberBoxStrictFractionalBehavior),
          typeof(NumberBoxStrictFractionalBehavior),
          new UIPropertyMetadata(null));

        #region Constructors

        /// <summary>
        /// The constructor is private, so instances can be created only from inside this class.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private NumberBoxStrictFractionalBehavior(TextBox textBox)
        {

        }
        #endregion

        #region Methods

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Attach()
        {

        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Detach()
        {

        }

        /// <summary>
        /// Accepts object where PropertyChangedCallback passes a DependencyObject. Method-group
        /// contravariance in C# allows this, and the same signature serves all three registered
        /// callbacks.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void OnValueChanged(object d, DependencyPropertyChangedEventArgs e)
        {

        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void OnMaxValueChanged(object d, DependencyPropertyChangedEventArgs e)
        {

        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void OnMinValueChanged(object d, DependencyPropertyChangedEventArgs e)
        {

        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void m_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string AddFraction(string number, string fraction)
        {
            return default(string);
        }

        /// <summary>
        /// Both take the TextBox as an argument instead of reading m_TextBox, so any box can be
        /// passed in.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private decimal GetMaxValueDec(TextBox mTextBox)
        {
            return default(decimal);
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private decimal GetMinValueDec(TextBox mTextBox)
        {
            return default(decimal);
        }

        /// <summary>
        /// keyDown, m_TextBox_LostKeyboardFocus and Pasting have the signatures of KeyEventHandler,
        /// KeyboardFocusChangedEventHandler and DataObjectPastingEventHandler. They can therefore
        /// be subscribed to a TextBox's key, focus and paste events.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void keyDown(object sender, KeyEventArgs e)
        {

        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void m_TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void calculateValueToMaxMin()
        {

        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Pasting(object sender, DataObjectPastingEventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Holds 22 keys: the ten main-row digits, the ten numeric-pad digits, and the two minus
        /// keys Subtract and OemMinus. Like the other two sets this is an instance field, so each
        /// behavior builds its own copy, and HashSet gives constant-time Contains checks.
        /// </summary>
        HashSet<Key> numbers = new HashSet<Key>
            { Key.NumPad0, Key.NumPad1, Key.NumPad2, Key.NumPad3, Key.NumPad4,
              Key.NumPad5, Key.NumPad6, Key.NumPad7, Key.NumPad8, Key.NumPad9, Key.D0,
              Key.D1, Key.D2, Key.D3, Key.D4,
              Key.D5, Key.D6, Key.D7, Key.D8, Key.D9,
              Key.Subtract, Key.OemMinus };


        /// <summary>
        /// Holds twelve keys: Tab, both Ctrl keys, the letter A, Home, End, Back, Delete and the
        /// four arrows.
        /// </summary>
        HashSet<Key> navigation = new HashSet<Key> {Key.Tab,
            Key.LeftCtrl, Key.A, Key.RightCtrl,
            Key.End, Key.Home,Key.Back,Key.Delete,
            Key.Left, Key.Up, Key.Right, Key.Down
        };

        /// <summary>
        /// Overlaps the navigation set in Home, End and Back, so those three keys belong to both
        /// sets, while the two Shift keys appear only here.
        /// </summary>
        HashSet<Key> modification = new HashSet<Key> { Key.LeftShift, Key.RightShift, Key.Home, Key.End, Key.Back };
    }
}
