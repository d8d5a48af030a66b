/*
 * A DataGrid that applies a sort order from the StartSortColumns string after each change to its
 * items. The string is a list of entries split by ';'. Each entry is a property name, optionally
 * followed by '=' and a ListSortDirection name.
 */
namespace Torsalin.UI.WPF.Controls {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public class SmartDataGrid : DataGrid {
        public static readonly DependencyProperty StartSortColumnsProperty;
        private List<SortDescription> oldSorting;

        static SmartDataGrid() {
            StartSortColumnsProperty = DependencyProperty.Register("StartSortColumns", typeof(string), typeof(SmartDataGrid), new PropertyMetadata(string.Empty));
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e) {
            base.OnItemsChanged(e);
            // The default sort is applied again after every item change, so any sorting in place
            // is replaced each time.
            this.SetDefaultSort();
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue) {
            base.OnItemsSourceChanged(oldValue, newValue);
        }

        private void SetDefaultSort() {
            // Nothing happens when StartSortColumns is blank or there are no items yet.
            if (!string.IsNullOrWhiteSpace(this.StartSortColumns) && (this.ItemContainerGenerator.Items.Count > 0)) {
                this.oldSorting = (from d in this.Items.SortDescriptions select new SortDescription(d.PropertyName, d.Direction)).ToList<SortDescription>();
                this.Items.SortDescriptions.Clear();
                foreach (string str in this.StartSortColumns.Split(new char[] { ';' })) {
                    string[] strArray2 = str.Split(new char[] { '=' });
                    ListSortDirection ascending = ListSortDirection.Ascending;
                    // Entries without a direction sort ascending. For example,
                    // "Name=descending;Date" sorts by Name descending, then Date ascending. An
                    // entry such as "Name=down" fails to parse and is dropped.
                    if ((strArray2.Length < 2) || Enum.TryParse<ListSortDirection>(strArray2[1].ToLower(), true, out ascending)) {
                        using (this.Items.DeferRefresh()) {
                            this.Items.SortDescriptions.Add(new SortDescription(strArray2[0], ascending));
                        }
                    }
                }
            }
        }

        public string StartSortColumns {
            get {
                return (string) base.GetValue(StartSortColumnsProperty);
            }
            set {
                base.SetValue(StartSortColumnsProperty, value);
            }
        }
    }
}
