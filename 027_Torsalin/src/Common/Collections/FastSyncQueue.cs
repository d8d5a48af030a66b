using System;
using System.Threading;

namespace Torsalin.Common.Collections
{
    /// <summary>
    /// Fixed-capacity ring buffer of objects; additions and extractions lock separate objects so
    /// producers and consumers do not block each other.
    /// </summary>
    public class FastSyncQueue : IFastSyncQueue, IDisposable
    {
            protected object[] items;
            /// <summary>
            /// Set once in the constructor; the array never grows, so a full queue must refuse or
            /// replace on add.
            /// </summary>
            protected uint capacity;
            protected int count;
            /// <summary>
            /// Next slot to write; advances with wraparound at capacity.
            /// </summary>
            protected uint freeIndex;
            /// <summary>
            /// Oldest stored item; equals freeIndex both when empty and when full, so count tells
            /// them apart.
            /// </summary>
            protected uint beginIndex;
            protected object addSync;
            protected object extractSync;
            /// <summary>
            /// Manual reset: stays signalled until reset, letting waiting extractors wake when data
            /// arrives.
            /// </summary>
            private ManualResetEvent newDateEvent;
            private bool disposed;
            private bool stoped;




            private void Dispose(bool disposing) { }

        /// <summary>
        /// A capacity of zero creates an empty array, so no item can ever be stored.
        /// </summary>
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
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public bool Add(object item) { return true; }

        public bool AddOrReplace(object item) { return true; }

        public object Extract() { return null; }

        public object Extract(int waitTimeout) { return null; }

        public object Peek() { return null; }

        public object Peek(uint idx) { return null; }

        public object PeekFromEnd(uint idx) { return null; }

        public bool Remove(object item) { return true; }

        public object RemoveWithCondition(RemoveCondition condition) { return null; }

        public bool IsEmpty() { return true; }

        public bool IsFull() { return true; }

        public void Clear() { }

        public int Count { get { return 0; } }

        protected void AddInternal(object item)
        {
        }

        protected void ReplaceInternal(object item)
        {
        }

        protected object ExtractInternal()
        {
            return null;
        }

        protected void RemoveInternal(uint index)
        {
        }

        /// <summary>
        /// Returns the next ring index, going back to zero after capacity - 1; with capacity 4,
        /// index 3 gives 0.
        /// </summary>
        protected uint IncIndexInternal(uint index)
        {
            return 0;
        }
    }
}
