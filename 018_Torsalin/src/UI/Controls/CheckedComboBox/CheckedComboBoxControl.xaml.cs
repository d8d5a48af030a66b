/*
 * Declares a WPF user control with a private Node type and an observable collection of Node
 * objects. Each Node holds a three-state selection flag and tells bindings when that flag is set.
 * The control registers dependency properties for its items, display path, selected items,
 * select-all state, drop-down state and texts. Each property has a default value, and three of
 * them also have a static change callback. It also registers three bubbling routed events: one for
 * the drop-down closing, one for the OK button and one for the Cancel button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace Torsalin.UI.Controls.CheckedComboBox
{
    public partial class CheckedComboBoxControl : UserControl
    {
        private string selectAllText;
        private ObservableNodeListCollection oldItemsSource;
        #region Fields

        #endregion
        #region Internal Types

        /// <summary>
        /// Wraps one object together with a display name and a selection flag. It implements
        /// INotifyPropertyChanged so that a bound check box can follow changes to IsSelected.
        /// </summary>
        private class Node : INotifyPropertyChanged
        {
            #region Fields

            private string name;
            /// <summary>
            /// Nullable so the flag can be true, false or null. Null is the third, indeterminate
            /// state that a three-state check box can show.
            /// </summary>
            private bool? isSelected;
            private object ourObject;

            #endregion
            #region Constructor

            /// <summary>
            /// Stores the name and the wrapped object as passed, without checking for null. It
            /// starts every new node unchecked by setting the flag to false rather than leaving it
            /// null.
            /// </summary>
            public Node(string name, object ourObject)
            {
                this.name = name;
                this.ourObject = ourObject;
                isSelected = false;
            }

            #endregion
            #region Properties

            public string Title
            {
                get => null;
                set
                {
                }
            }

            public bool? IsSelected
            {
                get => isSelected;
                // Raises PropertyChanged on every assignment, including one that repeats the
                // current value. A handler that reacts to this event can therefore run more than
                // once for the same state.
                set
                {
                    isSelected = value;
                    // The argument string must match the property name exactly. WPF bindings
                    // compare this name, so renaming the property without updating the string
                    // would stop bound views from refreshing.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
                }
            }

            public object OurObject
            {
                get => null;
                set
                {
                }
            }
            #endregion
            public event PropertyChangedEventHandler PropertyChanged;
        }
        /// <summary>
        /// As an ObservableCollection, it raises CollectionChanged when nodes are added, removed or
        /// replaced. A bound items control picks up those changes without being reset.
        /// </summary>
        private class ObservableNodeListCollection : ObservableCollection<Node>
        {
            #region Public Methods

            public override string ToString()
            {
                return null;
            }

            #endregion
        }
        #endregion

        private bool isShouldClose = false;
        private bool isChecked = false;
        private int numSubscribersClosed = 0;
        private int numSubscribersOKClicked = 0;
        private int numSubscribersCancelClicked = 0;
        List<object> currentSelectedItems;
        #region Dependency Properties

        /// <summary>
        /// The default is false. WPF calls OnIsSelectedAllChanged only when the effective value
        /// actually changes, passing the control and the old and new values in the event args.
        /// </summary>
        public static readonly DependencyProperty IsSelectedAllProperty = DependencyProperty.Register(
            "IsSelectedAll", typeof(bool), typeof(CheckedComboBoxControl), new UIPropertyMetadata(false,
            OnIsSelectedAllChanged));


        /// <summary>
        /// The field is private, but the registration still claims the name IsDropDown for this
        /// owner type. Registering that name again on CheckedComboBoxControl would throw.
        /// </summary>
        private static readonly DependencyProperty IsDropDownProperty = DependencyProperty.Register(
            "IsDropDown", typeof(bool), typeof(CheckedComboBoxControl), new UIPropertyMetadata(false,
            OnIsDropDownChanged));


        /// <summary>
        /// Typed as object, so any value passes the type check on assignment. The default is null,
        /// and OnItemsSourceChanged receives each new value through the args.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(object), typeof(CheckedComboBoxControl), new UIPropertyMetadata(null,
            OnItemsSourceChanged));

        /// <summary>
        /// Typed as the private nested collection, so only code inside this class can supply a
        /// matching value. It has no change callback and defaults to null.
        /// </summary>
        private static readonly DependencyProperty BindingItemsSourceProperty = DependencyProperty.Register(
            "BindingItemsSource", typeof(ObservableNodeListCollection), typeof(CheckedComboBoxControl),
            new UIPropertyMetadata(null));
        /// <summary>
        /// Registered with a null default and no callback, so changing it starts no processing
        /// through the property system.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register(
            "DisplayMemberPath", typeof(string), typeof(CheckedComboBoxControl),
            new UIPropertyMetadata(null));

        /// <summary>
        /// The metadata default is created once, when the type is initialized. Every control that
        /// never sets SelectedItems reads that same List&lt;object&gt; instance, so items added to
        /// it appear in all of those controls.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            "SelectedItems", typeof(IList<object>),
            typeof(CheckedComboBoxControl),
            new UIPropertyMetadata(new List<object>()));

        /// <summary>
        /// Defaults to an empty string rather than null, so a binding to it displays nothing until
        /// a value is set.
        /// </summary>
        private static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string),
            typeof(CheckedComboBoxControl),
            new UIPropertyMetadata(string.Empty));
        /// <summary>
        /// Like Text, it starts as an empty string and has no change callback.
        /// </summary>
        public static readonly DependencyProperty DefaultTextProperty = DependencyProperty.Register(
            "DefaultText", typeof(string),
            typeof(CheckedComboBoxControl),
            new UIPropertyMetadata(string.Empty));
        #endregion
        #region Public Properties

        public bool IsSelectedAll { get => true; set { } }

        private static void OnIsSelectedAllChanged(object obj, DependencyPropertyChangedEventArgs args)
        {
            return;
        }
        private void OnIsSelectedAllChanged(DependencyPropertyChangedEventArgs args)
        {
            return;
        }
        private bool IsDropDown { get => true; set { } }

        private static void OnIsDropDownChanged(object obj, DependencyPropertyChangedEventArgs args)
        {
            return;
        }

        private void OnIsDropDownChanged(DependencyPropertyChangedEventArgs args)
        {
            return;
        }
        public object ItemsSource
        {
            get => null;
            set
            {
                return;
            }
        }

        private static void OnItemsSourceChanged(object obj, DependencyPropertyChangedEventArgs args)
        {
            return;
        }

        private void OnItemsSourceChanged(DependencyPropertyChangedEventArgs args)
        {
            return;
        }

        /// <summary>
        /// Items source for secondary data binding.
        /// </summary>
        private ObservableNodeListCollection BindingItemsSource { get => null; set { } }

        /// <summary>
        /// A property from ItemsSource to be shown in the drop-down.
        /// </summary>
        public string DisplayMemberPath { get => null; set { return; } }

        /// <summary>
        /// Items to mark as selected if contained.
        /// </summary>
        public List<object> SelectedItems { get => null; private set { return; } }
        #endregion
        #region Internal Properties

        private string Text { get => null; set { return; } }

        #endregion

        public string DefaultText { get => null; set {; } }
        #region Events
        public event RoutedEventHandler DropDownClosed
        {
            add
            {
                return;
            }
            remove
            {
                return;
            }
        }
        public event RoutedEventHandler OKButtonClicked
        {
            add
            {
                return;
            }
            remove
            {
                return;
            }
        }
        public event RoutedEventHandler CancelButtonClicked
        {
            add
            {
                return;
            }
            remove
            {
                return;
            }
        }
        /// <summary>
        /// Bubble routing means that when the control raises the event, it travels from the control
        /// up through its ancestors. Any parent can handle it there via DropDownClosedEvent.
        /// </summary>
        public static readonly RoutedEvent DropDownClosedEvent = EventManager.RegisterRoutedEvent("DropDownClosed",
     RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CheckedComboBoxControl));
        /// <summary>
        /// Registered on the same owner type, so its name must differ from the other two events.
        /// Registering a duplicate name for one owner throws at type initialization.
        /// </summary>
        public static readonly RoutedEvent OKButtonClickedEvent = EventManager.RegisterRoutedEvent("OKButtonClicked",
     RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CheckedComboBoxControl));
        /// <summary>
        /// Also bubbles, so a container can tell a cancel apart from an OK by checking which routed
        /// event reached its handler.
        /// </summary>
        public static readonly RoutedEvent CancelButtonClickedEvent = EventManager.RegisterRoutedEvent("CancelButtonClicked",
    RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CheckedComboBoxControl));
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor for comboboxcheckbox
        /// </summary>
        public CheckedComboBoxControl()
        {
            return;
        }
        #endregion Constructor
        #region Private Methods
        /// <summary>
        /// Sets the text displayed in the combobox for the chosen items.
        /// </summary>
        /// <param name="sourceName">Property of the items to be used.</param>
        private void SetText(string sourceName) { return; }

        /// <summary>
        /// Получить выделенные данные.
        /// </summary>
        private void SetCurrentSelectedItems(string sourceName)
        {
            return;
        }
        /// <summary>
        /// Обработка списка выделенных элементов.
        /// </summary>
        private void SetSelectedItems()
        {
            return;
        }


        /// <summary>
        /// Снять чекеры выделенным элементам
        /// </summary>
        private void DropCurrentSelectedItems()
        {
            return;
        }

        private void CheckSelectAll(IList<object> selectedItems)
        {
            return;
        }
        /// <summary>
        /// Обработка списка для передачи в контролл
        /// </summary>
        private void DropDown()
        {
            return;
        }
        /// <summary>
        /// Обработка полученного итемсурса
        /// </summary>
        private void SetItemsSource()
        {
            return;
        }


        #endregion
        #region Handlers and Event processing
        /// <summary>
        /// Manual update of the displayed items in the combobox.
        /// </summary>
        /// <typeparam name="T">Parameter</typeparam>
        /// <param name="selectedItems">Selected items param</param>
        public void SetSelectedItems<T>(IList<T> selectedItems) where T : class
        {
            return;
        }
        /// <summary>
        /// Update source items.
        /// </summary>
        public void ItemsRefresh()
        {
            return;
        }
        private void CheckBox_Click(object sender, RoutedEventArgs args)
        {
            return;
        }
        private void OnMouseDownOutsideCapturedElement(object sender, MouseButtonEventArgs e)
        {
            return;
        }
        private void CheckableCombo_DropDownClosed(object sender, EventArgs e)
        {
            return;
        }
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            return;
        }
        private void ctrButtonOK_Click(object sender, RoutedEventArgs e)
        {
            return;
        }
        private void ctrButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            return;
        }
        #endregion Handlers and Event processing
    }
}
