using System.Collections.ObjectModel;

namespace Torsalin.Gis.Tile.Collections
{
    /// <summary>
    /// Наблюдаемая коллекция, изменения которой из разных потоков идут по очереди
    /// </summary>
    public class ConcurrentObservableCollection<T> : ObservableCollection<T>
    {
        private readonly object sync = new object();

        protected override void InsertItem(int index, T item)
        {
            lock (sync) base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            lock (sync) base.RemoveItem(index);
        }

        protected override void SetItem(int index, T item)
        {
            lock (sync) base.SetItem(index, item);
        }

        protected override void ClearItems()
        {
            lock (sync) base.ClearItems();
        }
    }
}
