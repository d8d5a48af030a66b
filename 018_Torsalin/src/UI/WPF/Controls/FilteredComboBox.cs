/*
 * A ComboBox that asks its host to filter its items as the user searches, and reports when the
 * current item changes. Enter, a double left click or inputTimer_Tick each run
 * ed_SelectionChanged. When the dropdown is open and the text is long enough and new, that method
 * first raises the bubbling FilterItemsSource event. It then raises RecordSelected if the current
 * item differs from the last one reported. The last filter arguments are kept in a dependency
 * property and the last reported item in a field, so repeated triggers with unchanged text or
 * selection raise nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Torsalin.UI.WPF.Controls
{
    public class FilteredComboBox : ComboBox
    {
        #region Fields
        /// <summary>
        /// Defaults to 2 and is compared with the text length in ed_SelectionChanged, so with the
        /// default the user must type at least two characters, such as "ab", before a filter
        /// request goes out.
        /// </summary>
        public static readonly DependencyProperty MinimunSearchTextLengthProperty = DependencyProperty.Register("MinimunSearchTextLength", typeof(int), typeof(FilteredComboBox), new UIPropertyMetadata(2));
        /// <summary>
        /// When true the length check is bypassed entirely, so text of any length, not only empty
        /// text, can trigger a filter request.
        /// </summary>
        public static readonly DependencyProperty IsEmptyStringSearchableProperty = DependencyProperty.Register("IsEmptyStringSearchable", typeof(bool), typeof(FilteredComboBox), new UIPropertyMetadata(false));
        /// <summary>
        /// Registered without default metadata, so it starts null; it holds the arguments of the
        /// last FilterItemsSource raised, and its SearchString is how a repeat request for the same
        /// text is detected.
        /// </summary>
        public static readonly DependencyProperty FilteredItemsSourceEventArgsProperty = DependencyProperty.Register("FilteredItemsSourceEventArgs", typeof(FilteredComboBoxFilterItemsSourceRoutedEventArgs), typeof(FilteredComboBox));

        /// <summary>
        /// Bubbles, so a handler on any ancestor element can respond by supplying filtered items;
        /// the search text arrives in SearchString.
        /// </summary>
        public static readonly RoutedEvent FilterItemsSourceRoutedEvent = EventManager.RegisterRoutedEvent("FilterItemsSource", RoutingStrategy.Bubble, typeof(FilteredComboBoxFilterItemsSourceRoutedEventHandler), typeof(FilteredComboBox));
        [Category("Custom")]
        [Description("What is the minimum number of charactersthe user must enter before they are allowed to request a record search")]
        [DefaultValue(2)]
        public int MinimunSearchTextLength
        {
            get { return (int)GetValue(MinimunSearchTextLengthProperty); }
            set { SetValue(MinimunSearchTextLengthProperty, value); }
        }
        [Category("Custom")]
        [Description("Allow filter collection when input is empty")]
        [DefaultValue(false)]
        public bool IsEmptyStringSearchable
        {
            get { return (bool)GetValue(IsEmptyStringSearchableProperty); }
            set { SetValue(IsEmptyStringSearchableProperty, value); }
        }

        [Category("Custom")]
        public FilteredComboBoxFilterItemsSourceRoutedEventArgs FilteredItemsSourceEventArgs
        {
            get { return (FilteredComboBoxFilterItemsSourceRoutedEventArgs)GetValue(FilteredItemsSourceEventArgsProperty); }
            set { SetValue(FilteredItemsSourceEventArgsProperty, value); }
        }

        public event FilteredComboBoxFilterItemsSourceRoutedEventHandler FilterItemsSource
        {

            add
            {
                AddHandler(FilterItemsSourceRoutedEvent, value);
            }
            remove
            {
                RemoveHandler(FilterItemsSourceRoutedEvent, value);
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Also bubbles, and carries the newly current item in Value, or null when no item is
        /// current.
        /// </summary>
        public static readonly RoutedEvent RecordSelectedRoutedEvent = EventManager.RegisterRoutedEvent("RecordSelected", RoutingStrategy.Bubble, typeof(FilteredComboBoxRecordSelectedRoutedEventHandler), typeof(FilteredComboBox));
        public event FilteredComboBoxRecordSelectedRoutedEventHandler RecordSelected
        {
            add
            {
                AddHandler(RecordSelectedRoutedEvent, value);
            }
            remove
            {
                RemoveHandler(RecordSelectedRoutedEvent, value);
            }
        }
        #region Constructors

        static FilteredComboBox()
        {
        }

        public FilteredComboBox()
        {
        }

        #endregion Constructors

        #region Event Helpers
        static List<System.WeakReference> __ENCList = new System.Collections.Generic.List<System.WeakReference>();
        #pragma warning disable 0169
        [System.Diagnostics.DebuggerNonUserCode()]
        private static void __ENCAddToList(object value)
        {
        }
        #pragma warning restore 0169

        
        private void raise_FilterItemsSource(object sender, FilteredComboBoxFilterItemsSourceRoutedEventArgs e)
        {
            RaiseEvent(e);
        }
        protected virtual void OnFilterItemsSource(FilteredComboBoxFilterItemsSourceRoutedEventArgs e)
        {
            raise_FilterItemsSource(this, e);
        }
        protected virtual void OnRecordSelected(FilteredComboBoxRecordSelectedRoutedEventArgs e)
        {
            raise_RecordSelected(this, e);
        }

        /// <summary>
        /// Reads the current item of the Items view, not SelectedItem, and a CurrentPosition of -1
        /// gives null. Starting from the null initial value, no event fires until an item becomes
        /// current. Because the stored value is updated after each raise, landing on the same item
        /// twice raises only once.
        /// </summary>
        private void raise_OnRecordSelectedIfValueChanged()
        {
            var value = Items.CurrentPosition > -1 ? Items.GetItemAt(Items.CurrentPosition) : default;
            if (!lastRecordSelectedValueEquals(value))
            {
                FilteredComboBoxRecordSelectedRoutedEventArgs e = new FilteredComboBoxRecordSelectedRoutedEventArgs(RecordSelectedRoutedEvent, this, value);
                OnRecordSelected(e);
                lastRecordSelectedValue = value;
            }
        }

        private void raise_RecordSelected(object sender, FilteredComboBoxRecordSelectedRoutedEventArgs e)
        {
            RaiseEvent(e);
        }
        #endregion
        #region Overrides

        /// <summary>
        /// Enter runs the filter and selection check at once; any other key only stops inputTimer
        /// when one is present.
        /// </summary>
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ed_SelectionChanged(e.Source, null);
            }
            else
            {
                inputTimer?.Stop();
            }
        }

        /// <summary>
        /// Only a double click (ClickCount 2) triggers the check; single clicks leave the filter
        /// and selection reporting untouched.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                ed_SelectionChanged(e.Source, null);
            }
        }

        /// <summary>
        /// Marking the args handled before the base call means SelectionChanged handlers not
        /// registered for handled events are skipped, leaving RecordSelected as the selection
        /// notice this class raises.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            e.Handled = true;
            base.OnSelectionChanged(e);
        }
        #endregion Overrides
        #endregion Methods


        #region Private Fields

        private bool _bolKeyBoardActivity = false;
        private DispatcherTimer inputTimer;
        private bool isInputEventFree = true;
        /// <summary>
        /// Item last sent in RecordSelected; it starts null and is compared with object.Equals, so
        /// two nulls or two equal items count as no change.
        /// </summary>
        private object lastRecordSelectedValue;
        #endregion Private Fields
        #region Private Methods

        /// <summary>
        /// Stopping first makes each start of the timer lead to a single check.
        /// </summary>
        private void inputTimer_Tick(object sender, EventArgs e)
        {
            inputTimer.Stop();
            ed_SelectionChanged(this, null);
        }
        private bool lastRecordSelectedValueEquals(object objValue) => Equals(objValue, lastRecordSelectedValue);
        /// <summary>
        /// Neither the sender nor the arguments are read, so callers pass whatever they have,
        /// including null.
        /// </summary>
        private void ed_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Nothing is raised, not even RecordSelected, while the control has no logical parent.
            if (Parent == null)
            {
                return;
            }
            if (IsDropDownOpen)
            {
                {
                    // Null text counts as length 0; with the default minimum of 2 it passes only
                    // when IsEmptyStringSearchable is true.
                    int iLength = Text == null ? 0 : Text.Length;
                    if ((iLength >= MinimunSearchTextLength) || IsEmptyStringSearchable)
                    {
                        // For example, typing "ab" and pressing Enter raises the event. Pressing
                        // Enter again with "ab" finds the stored SearchString equal and raises
                        // nothing, while "abc" raises again.
                        if (FilteredItemsSourceEventArgs == null || FilteredItemsSourceEventArgs.SearchString != Text)
                        {
                            // The new arguments are stored before raising, so handlers see the
                            // same instance that the next comparison will use.
                            FilteredItemsSourceEventArgs = new FilteredComboBoxFilterItemsSourceRoutedEventArgs(FilterItemsSourceRoutedEvent, this, Text);
                            OnFilterItemsSource(FilteredItemsSourceEventArgs);
                        }
                    }
                }
            }

            // This runs whether or not the dropdown is open or a filter was requested.
            raise_OnRecordSelectedIfValueChanged();
        } 
        #endregion
    }
    /// <summary>
    /// Arguments of FilterItemsSource; SearchString is filled only by the constructor that takes a
    /// search string. Since the instance is kept in FilteredItemsSourceEventArgs, a handler that
    /// changes SearchString alters the text the next request is compared with.
    /// </summary>
    public class FilteredComboBoxFilterItemsSourceRoutedEventArgs : RoutedEventArgs
    {
        private string _strSearchString;

        public string SearchString
        {
            get { return _strSearchString; }
            set { _strSearchString = value; }
        }

        static FilteredComboBoxFilterItemsSourceRoutedEventArgs()
        {
        }
        public FilteredComboBoxFilterItemsSourceRoutedEventArgs()
        {
        }
        public FilteredComboBoxFilterItemsSourceRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }
        public FilteredComboBoxFilterItemsSourceRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }
        public FilteredComboBoxFilterItemsSourceRoutedEventArgs(RoutedEvent routedEvent, object source, string strSearchString)
            : base(routedEvent, source)
        {
            SearchString = strSearchString;
        }

    }
    /// <summary>
    /// Arguments of RecordSelected, where Value is the item that became current, or null when none
    /// is current.
    /// </summary>
    public class FilteredComboBoxRecordSelectedRoutedEventArgs : RoutedEventArgs
    {
        private object _objValue;

        public object Value
        {
            get { return _objValue; }
            set { _objValue = value; }
        }

        static FilteredComboBoxRecordSelectedRoutedEventArgs()
        {
        }
        public FilteredComboBoxRecordSelectedRoutedEventArgs()
        {
        }

        public FilteredComboBoxRecordSelectedRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }

        public FilteredComboBoxRecordSelectedRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }
        public FilteredComboBoxRecordSelectedRoutedEventArgs(RoutedEvent routedEvent, object source, object objValue)
            : base(routedEvent, source)
        {
            Value = objValue;
        }
    }

    /// <summary>
    /// Handler signature for FilterItemsSource; the event accessors attach and detach these through
    /// AddHandler and RemoveHandler.
    /// </summary>
    public delegate void FilteredComboBoxFilterItemsSourceRoutedEventHandler(object sender, FilteredComboBoxFilterItemsSourceRoutedEventArgs e);

    /// <summary>
    /// Handler signature for RecordSelected, attached and detached the same way through the routed
    /// event accessors.
    /// </summary>
    public delegate void FilteredComboBoxRecordSelectedRoutedEventHandler(object sender, FilteredComboBoxRecordSelectedRoutedEventArgs e);
}
