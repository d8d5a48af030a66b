/*
 * A WPF user control that serves as drop-down content, showing items from ItemCollection in the
 * Xceed grid part_xgridControl. Callers push typed text through FilterData or SetData, which store
 * it and rebuild _unboundItemCollection as a copy of ItemCollection. Setting
 * IsFilterConditionChecked installs a filter on the grid's item view, and that filter reads the
 * stored text each time the view refreshes. Double-clicking a read-only cell or pressing Enter
 * copies the grid selection into SelectedItem, which is mirrored into InnerSelectedItem and raises
 * PropertyChanged, and then raises OnDropContentClose so the owner can close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Controls.ItemTemplate
{
    /// <summary>
    /// Interaction logic for DropDownContentXceedGrid.xaml
    /// </summary>
    public partial class DropDownContentXceedGrid : UserControl, IDropDownContent, INotifyPropertyChanged
    {
        /// <summary>
        /// Text last passed to FilterData or SetData, and null after Clear; the grid filter reads
        /// it each time the view is refreshed.
        /// </summary>
        private string _currentInputString;

        /// <summary>
        /// Each change passes through selectedItemChanged into InnerSelectedItem, so listeners
        /// bound through INotifyPropertyChanged also see it.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(
                "SelectedItem",
                typeof(object),
                typeof(DropDownContentXceedGrid),
                new PropertyMetadata(null, selectedItemChanged)
            );
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set
            {
                SetValue(SelectedItemProperty, value);
            }
        }
        private static void selectedItemChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DropDownContentXceedGrid ddgrid = (DropDownContentXceedGrid)sender;
            ddgrid.InnerSelectedItem = e.NewValue;
        }



        public static readonly DependencyProperty ItemCollectionProperty =
          DependencyProperty.Register(
              "ItemCollection",
              typeof(IEnumerable<object>),
              typeof(DropDownContentXceedGrid),
              new FrameworkPropertyMetadata(new List<object>(), FrameworkPropertyMetadataOptions.AffectsRender, itemCollectionChanged)
          );
        public IEnumerable<object> ItemCollection
        {
            get
            {
                return (IEnumerable<object>)GetValue(ItemCollectionProperty);
            }
            set
            {
                SetValue(ItemCollectionProperty, value);

            }
        }

        /// <summary>
        /// Working copy of ItemCollection, rebuilt in place by filterSourceCollection and read by
        /// TryFindData and Expanded.
        /// </summary>
        private readonly List<Object> _unboundItemCollection;

        public object InnerSelectedItem
        {
            get
            {
                return this._innSelItem;
            }
            internal set
            {
                this._innSelItem = value;
                this.OnPropertyChanged("InnerSelectedItem");
            }
        }

        private static void itemCollectionChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null) { return; }

        }
        private object _innSelItem;
        private bool _isFilterChecked;

        /// <summary>
        /// Every set, even to the same value, reinstalls the grid filter and refreshes the view.
        /// </summary>
        internal bool IsFilterConditionChecked
        {
            get
            {
                return this._isFilterChecked;
            }
            set
            {
                this._isFilterChecked = value;
                this.filterGrid();
            }
        }

        public DropDownContentXceedGrid()
        {
            this._unboundItemCollection = new List<object>();
            this.InitializeComponent();
        }

        public string SelectedItemName { get; set; }

        /// <summary>
        /// Returns the size of the rebuilt copy, so it counts every item in ItemCollection: with 5
        /// items and input "ab" it returns 5.
        /// </summary>
        public int FilterData(string input)
        {
            this._currentInputString = input;
            return this.filterSourceCollection().Count;
        }

        public void SetData(string input)
        {
            this._currentInputString = input;
            this.filterSourceCollection();
            this.closeDropDown();
        }

        /// <summary>
        /// Compares each item's string form to the input exactly, ignoring case, so items "Red" and
        /// "red" with input "RED" both match. The input is not stored, so the grid filter is
        /// unchanged.
        /// </summary>
        public List<string> TryFindData(string input)
        {
            this.filterSourceCollection();
            List<string> foundResult = new List<string>();
            foreach (object item in this._unboundItemCollection)
            {
                string value = Convert.ToString(item);
                if (value.Equals(input, StringComparison.OrdinalIgnoreCase))
                {
                    foundResult.Add(value);
                }
            }
            return foundResult;
        }

        /// <summary>
        /// The checkbox is unchecked before the flag is reset; resetting the flag reinstalls the
        /// filter, which passes every item once the input is null.
        /// </summary>
        public void Clear()
        {
            this.part_filterCheckBox.IsChecked = false;
            this._currentInputString = null;
            this.IsFilterConditionChecked = false;
            this.filterSourceCollection();
        }

        /// <summary>
        /// The last column's ReadOnly state gates the reselection. After the owner's value is found
        /// the column is made writable, so later calls skip this block while it stays writable.
        /// </summary>
        public void Expanded()
        {
            if (this.part_xgridControl.Columns.Count == 0)
            {
                return;
            }
            ColumnBase column = this.part_xgridControl.Columns[this.part_xgridControl.Columns.Count - 1];

            if (column.ReadOnly)
            {
                //get current of DropDownContent information
                TorsalinDropDownList current = this.Tag as TorsalinDropDownList;
                if (current != null)
                {
                    var currentSelectedItem = current.EditItemValue;
                    foreach (var item in this._unboundItemCollection)
                    {
                        if (item.Equals(currentSelectedItem))
                        {
                            this.SelectedItem = item;
                            // The row is focused only when the grid has a container for the item.
                            var row = this.part_xgridControl.GetContainerFromItem(item) as DataRow;
                            if (row != null)
                            {
                                row.Focus();
                            }
                            this.part_xgridControl.SelectedItem = item;
                            column.ReadOnly = false;
                            // Refreshes the item view so the current filter is applied again.
                            this.filterCollectionViewSource(null, null);

                        }
                    }
                }

            }
        }

        public void Collapsed()
        {
        }

        public event EventHandler OnDropContentClose;

        private void closeDropDown()
        {
            if (this.OnDropContentClose != null)
            {
                this.OnDropContentClose(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clears and refills the shared list and returns that same instance, so callers see the
        /// field itself. If copying throws, the list keeps only what was added before the
        /// exception.
        /// </summary>
        private List<Object> filterSourceCollection()
        {
            List<Object> unboundItemCollection = this._unboundItemCollection;
            unboundItemCollection.Clear();
            try
            {
                if (this.ItemCollection != null)
                {
                    unboundItemCollection.AddRange((IEnumerable<Object>)this.ItemCollection);


                }
            }
            catch (Exception e)
            {
            }

            return unboundItemCollection;
        }

        private void filterGrid()
        {
            ICollectionView itemView = this.part_xgridControl.Items;
            if (itemView != null)
            {
                // A null item always passes. With empty input, a checked filter keeps only the
                // item equal to SelectedItem, and an unchecked filter keeps all items. Otherwise,
                // whether checked or not, an item passes if any public string property starts with
                // the input, ignoring case: input "jo" keeps an item whose Name is "John".
                itemView.Filter = delegate (object item)
                {
                    if (item == null) { return true; }
                    if (this.IsFilterConditionChecked &&
                             (String.IsNullOrEmpty(this._currentInputString) == true))
                    {
                        return object.Equals(this.SelectedItem, item);
                    }

                    if (!this.IsFilterConditionChecked &&
                           (String.IsNullOrEmpty(this._currentInputString) == true))
                    {
                        return true;
                    }


                    var properties = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
                    foreach (PropertyInfo info in properties)
                    {
                        // Indexers are skipped because GetValue would need index arguments.
                        if (info.GetIndexParameters().Length > 0)
                        {
                            continue;
                        }
                        // Properties that are not strings yield null here and so never match.
                        string value = info.GetValue(item, null) as string;
                        if (String.IsNullOrEmpty(value) == false &&
                        value.StartsWith(this._currentInputString, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }
                    }
                    return false;
                };
                itemView.Refresh();
            }

        }

        private void dropDownContent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsInnerSelectedItemChanged"))
            {

            }
        }

        void filterCollectionViewSource(object sender, FilterEventArgs e)
        {
            if (this.part_xgridControl.Items != null)
            {
                this.part_xgridControl.Items.Refresh();
            }
        }

        /// <summary>
        /// Only a double click on a read-only cell commits. SelectedItemName is set only when the
        /// selected item is itself a string, and is null otherwise.
        /// </summary>
        private void onCellClicked(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                if (sender is Cell)
                {
                    Cell cell = sender as Cell;
                    if (cell != null)
                    {
                        if (cell.ReadOnly == true)
                        {
                            this.SelectedItem = this.part_xgridControl.SelectedItem;
                            this.SelectedItemName = this.part_xgridControl.SelectedItem as string;
                            if (this.OnDropContentClose != null)
                            {
                                this.OnDropContentClose(this, EventArgs.Empty);
                            }
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Enter commits the grid's current selection like a double click, but does nothing when no
        /// row is selected.
        /// </summary>
        private void onGridKeyPressed(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Enter)
            {
                DataGridControl dg = (DataGridControl)sender;
                object rowDataItem = dg.SelectedItem;
                if (rowDataItem != null)
                {

                    this.SelectedItem = this.part_xgridControl.SelectedItem;
                    this.SelectedItemName = rowDataItem as string;

                    if (this.OnDropContentClose != null)
                    {
                        this.OnDropContentClose(this, EventArgs.Empty);
                    }
                }

            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised with the name of the changed property; InnerSelectedItem is the only caller.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
