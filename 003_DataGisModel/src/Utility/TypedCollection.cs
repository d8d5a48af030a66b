/*
 * A Collection<T> that raises an event after each insert, removal or replacement, passing the
 * item; Add and Insert reach InsertItem, Remove and RemoveAt reach RemoveItem, and the indexer
 * setter reaches SetItem, while Clear raises nothing.
 */
using System;
using System.Collections.ObjectModel;

namespace Data.Gis.Model.Utility
{
    public class TypedCollectionArgument<T> : EventArgs
    {
        public T Value { get; set; }
        public TypedCollectionArgument(T Value)
        {
            this.Value = Value;
        }
    }

    public class TypedCollection<T> : Collection<T>
    {

        public event EventHandler<TypedCollectionArgument<T>> ElementAdded;

        public event EventHandler<TypedCollectionArgument<T>> ElementDeleted;

        public event EventHandler<TypedCollectionArgument<T>> ElementSetted;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);

            if (ElementAdded != null)
                ElementAdded(this, new TypedCollectionArgument<T>(item));
        }

        protected override void RemoveItem(int index)
        {

            // The item is read before removal because its slot is gone afterwards and the handler
            // needs it.
            T item = this[index];
            base.RemoveItem(index);

            if (ElementDeleted != null)
                ElementDeleted(this, new TypedCollectionArgument<T>(item));
        }

        protected override void SetItem(int index, T item)
        {
            // Handlers receive only the new item; the replaced one is not reported.
            base.SetItem(index, item);
            if (ElementSetted != null)
                ElementSetted(this, new TypedCollectionArgument<T>(item));
        }
    }
}
