using System.ComponentModel;
using Torsalin.Common.Collections;
using Xunit;

namespace Torsalin.Tests
{
    public class ObservableCollectionTests
    {
        private class Item : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public void Touch() { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Name")); }
        }

        [Fact]
        public void ItemChangesReachTheCollectionUntilItIsDisposed()
        {
            var item = new Item();
            var changed = 0;
            var collection = new NotifyPropertyChangedObservableCollection<Item> { item };
            collection.ItemPropertyChanged += (s, e) => changed++;

            item.Touch();
            collection.Dispose();
            item.Touch();

            Assert.Equal(1, changed);
            Assert.Empty(collection);
        }
    }
}
