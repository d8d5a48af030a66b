/*
 * Extends ObservableCollection so that a PropertyChanged on any item implementing
 * INotifyPropertyChanged is raised again as the collection's ItemPropertyChanged event.
 * OnCollectionChanged hooks added items and unhooks removed ones, ClearItems unhooks every item
 * first, and the handler passes the item and property name on through OnItemPropertyChanged. Items
 * that do not implement the interface are skipped by OfType.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Specialized;
using System.ComponentModel;
namespace Torsalin.Common.Collections
{
    public partial class NotifyPropertyChangedObservableCollection<T> : ObservableCollection<T>, IDisposable
    {
        /// <summary>
        /// Clears the collection; ClearItems detaches the item PropertyChanged handlers.
        /// </summary>
        public void Dispose()
        {
            Clear();
        }

        public event ItemPropertyChangedEventHandler ItemPropertyChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // A Move lists the same item as old and new, so it is unhooked and hooked again and
            // keeps a single subscription; a Replace unhooks the old item and hooks the new one.
            if (e.OldItems != null)
                foreach (INotifyPropertyChanged item in e.OldItems.OfType<INotifyPropertyChanged>())
                    item.PropertyChanged -= convertedItem_PropertyChanged;
            if (e.NewItems != null)
                foreach (INotifyPropertyChanged item in e.NewItems.OfType<INotifyPropertyChanged>())
                    item.PropertyChanged += convertedItem_PropertyChanged;
            base.OnCollectionChanged(e);
        }

        protected override void ClearItems()
        {
            // The Reset raised by Clear carries no OldItems, so the items are unhooked here while
            // they are still in the collection.
            foreach (INotifyPropertyChanged item in this.OfType<INotifyPropertyChanged>())
                item.PropertyChanged -= convertedItem_PropertyChanged;
            base.ClearItems();
        }

        protected virtual void OnItemPropertyChanged(object item, string propertyName)
        {
            // The sender is the collection; the changed item goes in the arguments.
            var handler = ItemPropertyChanged;
            if (handler != null)
                handler(this, new ItemPropertyChangedEventArgs(item, propertyName));
        }

        private void convertedItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnItemPropertyChanged(sender, e.PropertyName);
        }
    }

    public delegate void ItemPropertyChangedEventHandler(object sender, ItemPropertyChangedEventArgs e);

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
