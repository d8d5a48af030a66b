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
        /// Overridden with an empty body, so Clear() leaves the items in place and raises no change
        /// notification.
        /// </summary>
        protected override void ClearItems()
        {
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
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
