/*
 * A fixed-size ring buffer of object items that producer and consumer threads share under one
 * lock. Writes go to freeIndex and reads come from beginIndex; both indexes wrap modulo capacity,
 * and count holds how many slots are filled. A manual-reset event is set on each add and reset
 * when count falls to zero, which lets Extract(waitTimeout) block until data arrives. Dispose
 * marks the queue stopped and sets the event; after that, adds fail but the items left in the
 * queue can still be read.
 */
using System;
using System.Threading;

namespace Torsalin.Common.Collections
{
    public class FastSyncQueue : IFastSyncQueue, IDisposable
    {
            protected object[] items;
            protected uint capacity;
            protected int count;
            /// <summary>
            /// Next slot to write; on a full queue it equals beginIndex.
            /// </summary>
            protected uint freeIndex;
            protected uint beginIndex;
            protected object addSync;
            protected object extractSync;
            private ManualResetEvent newDateEvent;
            private bool disposed;
            private bool stoped;




            private void Dispose(bool disposing)
            {
                if (!disposed)
                {
                    // Wakes any waiting extractor; a stopped queue takes no more items.
                    stoped = true;
                    newDateEvent.Set();
                    disposed = true;
                }
            }

        public FastSyncQueue(uint capacity)
        {
                this.capacity = capacity;
                items = new object[capacity];
                this.count = 0;
                this.freeIndex = 0;
                this.beginIndex = 0;
                this.disposed = false;
                this.stoped = false;
                this.newDateEvent = new ManualResetEvent(false);
                // Both sides change count and the indexes, so they share one lock.
                this.addSync = new object();
                this.extractSync = this.addSync;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public bool Add(object item)
        {
            lock (addSync)
            {
                // A full queue rejects the item. A zero-capacity queue is always full, so it never
                // reaches the modulo in IncIndexInternal.
                if (stoped || count == capacity) return false;
                AddInternal(item);
                return true;
            }
        }

        public bool AddOrReplace(object item)
        {
            lock (addSync)
            {
                // Zero capacity is checked here because count == capacity would otherwise send the
                // item into ReplaceInternal and a modulo by zero.
                if (stoped || capacity == 0) return false;
                if (count == capacity) ReplaceInternal(item);
                else AddInternal(item);
                return true;
            }
        }

        public object Extract()
        {
            lock (extractSync)
            {
                return count == 0 ? null : ExtractInternal();
            }
        }

        public object Extract(int waitTimeout)
        {
            object item = Extract();
            // A null from the first try means the queue is empty. The wait returns true once an
            // add sets the event, but another consumer may take that item first, so the second
            // Extract can still return null.
            if (item == null && !stoped && newDateEvent.WaitOne(waitTimeout, false))
                item = Extract();
            return item;
        }

        public object Peek() { return Peek(0); }

        public object Peek(uint idx)
        {
            lock (extractSync)
            {
                // Index 0 is the oldest item; e.g. capacity 4, beginIndex 3, idx 2 reads slot
                // (3+2)%4 = 1.
                return idx < count ? items[(beginIndex + idx) % capacity] : null;
            }
        }

        public object PeekFromEnd(uint idx)
        {
            lock (extractSync)
            {
                // Index 0 is the newest item; e.g. capacity 4, beginIndex 2, count 3 reads slot
                // (2+3-1)%4 = 0. Because idx < count, the uint sum cannot drop below zero.
                return idx < count ? items[(beginIndex + (uint)count - 1 - idx) % capacity] : null;
            }
        }

        public bool Remove(object item)
        {
            // The static Equals lets a null item match a stored null. Only the first match,
            // counted from the oldest end, is removed.
            return RemoveWithCondition(x => Equals(x, item)) != null;
        }

        public object RemoveWithCondition(RemoveCondition condition)
        {
            lock (extractSync)
            {
                for (uint i = 0; i < count; i++)
                {
                    object item = items[(beginIndex + i) % capacity];
                    if (condition(item))
                    {
                        RemoveInternal(i);
                        return item;
                    }
                }
                return null;
            }
        }

        public bool IsEmpty() { return count == 0; }

        public bool IsFull() { return count == capacity; }

        public void Clear()
        {
            lock (addSync)
            {
                Array.Clear(items, 0, items.Length);
                count = 0;
                freeIndex = 0;
                beginIndex = 0;
                // The stopped flag is left as it is, so a disposed queue stays closed after Clear.
                newDateEvent.Reset();
            }
        }

        public int Count { get { return count; } }

        protected void AddInternal(object item)
        {
            items[freeIndex] = item;
            freeIndex = IncIndexInternal(freeIndex);
            count++;
            newDateEvent.Set();
        }

        /// <summary>
        /// On a full queue the oldest item gives way to the new one.
        /// </summary>
        protected void ReplaceInternal(object item)
        {
            items[freeIndex] = item;
            freeIndex = IncIndexInternal(freeIndex);
            // On a full queue the slot just written held the oldest item, so the next oldest now
            // sits at the new freeIndex; count stays the same.
            beginIndex = freeIndex;
        }

        protected object ExtractInternal()
        {
            object item = items[beginIndex];
            items[beginIndex] = null;
            beginIndex = IncIndexInternal(beginIndex);
            count--;
            if (count == 0) newDateEvent.Reset();
            return item;
        }

        /// <summary>
        /// Removes the item at index (counted from the oldest); later items move up one place.
        /// </summary>
        protected void RemoveInternal(uint index)
        {
            // E.g. capacity 4, beginIndex 2, count 3, freeIndex 1, index 0: slot 2 takes slot 3,
            // slot 3 takes slot 0, then freeIndex steps back to 0 and that slot is nulled.
            for (uint j = index; j + 1 < count; j++)
                items[(beginIndex + j) % capacity] = items[(beginIndex + j + 1) % capacity];
            // Adding capacity before subtracting keeps the uint from wrapping when freeIndex is 0.
            freeIndex = (freeIndex + capacity - 1) % capacity;
            items[freeIndex] = null;
            count--;
            if (count == 0) newDateEvent.Reset();
        }

        protected uint IncIndexInternal(uint index)
        {
            return (index + 1) % capacity;
        }
    }
}
