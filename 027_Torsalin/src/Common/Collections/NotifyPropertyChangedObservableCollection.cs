using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
namespace Torsalin.Common.Collections
{
    public partial class NotifyPropertyChangedObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Raised when a property of an item held in the collection changes, carrying that item and
        /// the property name.
        /// </summary>
        public event ItemPropertyChangedEventHandler ItemPropertyChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Overridden because clearing raises a reset that lists no removed items, so item
        /// subscriptions must be dealt with here.
        /// </summary>
        protected override void ClearItems()
        {

        }

        protected virtual void OnItemPropertyChanged(object item, string propertyName)
        {

        }

        /// <summary>
        /// Forwards a change on one item to the collection-level ItemPropertyChanged event.
        /// </summary>
        private void convertedItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }
    }

    /// <summary>
    /// Carries the changed item as object plus the name of its changed property.
    /// </summary>
    public class ItemPropertyChangedEventArgs : EventArgs
    {
        public object Item { get; private set; }

        public string PropertyName { get; private set; }

        public ItemPropertyChangedEventArgs(object item, string propertyName)
        {
            Item = item;
            PropertyName = propertyName;
        }
    }
}
