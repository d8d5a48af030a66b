/*
 * Keeps a ListBox scrolled to its newest entry by listening for additions to its item collection.
 * The constructor subscribes only when the ListBox's ItemsSource is an IList, and Release
 * unsubscribes under the same check, so it should be called once scrolling is no longer wanted.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Behaviors
{
    class Capture
    {
        private readonly INotifyCollectionChanged _notifyCollectionChanged;
        private readonly ListBox _listBox;
        private readonly IList _log;

        public Capture(ListBox listBox)
        {
            _listBox = listBox;
            _notifyCollectionChanged = (INotifyCollectionChanged) listBox.Items;
            _log = listBox.ItemsSource as IList;

            if (_log != null)
            {
                _notifyCollectionChanged.CollectionChanged += _notifyCollectionChanged_CollectionChanged;
            }
        }

        private void _notifyCollectionChanged_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                // Picks the last of the added items, e.g. three items added at once give index 2,
                // and an empty batch returns early.
                var newItemIndex = e.NewItems.Count - 1;
                if (newItemIndex < 0)
                {
                    return;
                }
                var itemToScroll = e.NewItems[newItemIndex];
                // Only additions scroll, so replaced or moved items, which also carry NewItems,
                // are ignored.
                if(e.Action == NotifyCollectionChangedAction.Add)
                {
                    _listBox.ScrollIntoView(itemToScroll); 
                }
            }
        }

        public void Release()
        {
            if(_log != null)
            {
                _notifyCollectionChanged.CollectionChanged -= _notifyCollectionChanged_CollectionChanged;
            }
        }
    }
}
