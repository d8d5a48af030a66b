/*
 * Declares WPF attached properties for combo boxes: two boolean flags, a private slot typed to
 * this class, and a CheckInputType value of FitInputType that defaults to Nope. Each instance is
 * built around one ComboBox and a fit type, and keeps two object fields for selected items.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Interactivity;


namespace Torsalin.UI.WPF.Behaviors
{
    /// <summary>
    /// The only constructor is private, so instances can be created only from inside this class.
    /// </summary>
    public sealed class FitInputComboBoxBehavior
    {
        /// <summary>
        /// Set once in the constructor and readonly afterwards, so an instance stays bound to one
        /// combo box.
        /// </summary>
        readonly ComboBox AssociatedObject;

        object previousSelectedItem = null;
        object inputSelectedItem = null;


        /// <summary>
        /// Starts as the fit type passed to the constructor.
        /// </summary>
        FitInputType currentFit;

        #region Attached Property

        #region IsCheckByPathProperty
        /// <summary>
        /// Defaults to false, and its metadata has no change callback, so WPF does not notify this
        /// class when the value changes.
        /// </summary>
        public static readonly DependencyProperty IsCheckByPathProperty =
            DependencyProperty.RegisterAttached("IsCheckByPath", typeof(bool), typeof(FitInputComboBoxBehavior),
            new PropertyMetadata(false));

        public static bool GetIsCheckByPath(ComboBox obj)
        {
            return true;
        }

        public static void SetIsCheckByPath(ComboBox obj, bool value)
        {
        }
        #endregion

        #region IsNullableProperty
        public static readonly DependencyProperty IsNullableProperty =
            DependencyProperty.RegisterAttached("IsNullable", typeof(bool), typeof(FitInputComboBoxBehavior),
            new PropertyMetadata(false));

        public static bool GetIsNullable(ComboBox obj)
        {
            return true;
        }

        public static void SetIsNullable(ComboBox obj, bool value)
        {
        }
        #endregion


        #region Behavior Attached Property
        /// <summary>
        /// Private, so only this class can set the slot; its default of null is what an element
        /// without a stored instance reports.
        /// </summary>
        static readonly DependencyProperty FitInputComboBoxBehaviorProperty =
            DependencyProperty.RegisterAttached("FitInputComboboXBehavior",
            typeof(FitInputComboBoxBehavior), typeof(FitInputComboBoxBehavior), new UIPropertyMetadata(null));

        static FitInputComboBoxBehavior GetFitInputComboBoxBehavior(object obj)
        {
            return null;
        }

        static void SetFitInputComboBoxBehavior(object obj, object value)
        {
            
        }
        #endregion

        #region CheckInputType Property
        /// <summary>
        /// When the value on an element changes, for example from the default Nope to another
        /// FitInputType, WPF calls CheckInputTypePropertyChanged with that element and the old and
        /// new values.
        /// </summary>
        public static readonly DependencyProperty CheckInputTypeProperty =
            DependencyProperty.RegisterAttached("CheckInputType", typeof(FitInputType),
            typeof(FitInputComboBoxBehavior), new UIPropertyMetadata(FitInputType.Nope,
            new PropertyChangedCallback(CheckInputTypePropertyChanged)));


        public static void SetCheckInputType(DependencyObject obj, FitInputType value)
        {
        }

        static void CheckInputTypePropertyChanged(object dpo,
            DependencyPropertyChangedEventArgs args)
        {
        }
        #endregion

        /// <summary>
        /// Pairs one combo box with one fit type.
        /// </summary>
        private FitInputComboBoxBehavior(ComboBox comboBox, FitInputType fitType)
        {
            this.AssociatedObject = comboBox;
            this.currentFit = fitType;
        }
        #endregion

        #region Attach & Detach
        private void Attach()
        {

        }

        private void Detach()
        {

        }
        #endregion

        private void defineInputItem()
        {

        }

        #region Handlers

        void AttachedComboTextChanged(object sender, TextChangedEventArgs e)
        {

        }

        void AssociatedObject_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        void AssociatedObject_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }


        #endregion
    }
}
