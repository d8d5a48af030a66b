using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Torsalin.UI.MVVM
{
    /// <summary>
    /// Observable list of view models that a view binds to as a whole.
    /// </summary>
    public class ListViewModel<T> : ObservableCollection<T>
    {
        public ListViewModel()
        {
        }

        public ListViewModel(IEnumerable<T> items)
            : base(items)
        {
        }

        /// <summary>
        /// Runs the action on each item in order.
        /// </summary>
        public void ForEach(Action<T> action)
        {
            foreach (T item in this)
                action(item);
        }
    }
}
