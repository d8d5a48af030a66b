using System;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace Torsalin.Statistic
{
    [CollectionDataContract]
    [Serializable]
    public class TrackableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Removes the items one by one, so each removal raises its own change notification and the
        /// association fixups see every item leave.
        /// </summary>
        protected override void ClearItems()
        {
            new System.Collections.Generic.List<T>(this).ForEach(t => Remove(t));
        }

        /// <summary>
        /// An item already in the collection is not added twice.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            if (!this.Contains(item))
            {
                base.InsertItem(index, item);
            }
        }

        public bool IsEmpty()
        {
            return Count == 0;
        }

        public TrackableCollection()
        {
        }

        /// <summary>
        /// Never called.
        /// </summary>
        private void TrackItem(T item)
        {
        }
    }
}
