namespace Torsalin.Common.Collections
{
    /// <summary>
    /// True for the item RemoveWithCondition is to take out of the queue.
    /// </summary>
    public delegate bool RemoveCondition(object item);

    /// <summary>
    /// Queue shared between threads. Add and AddOrReplace return false when the item was not
    /// accepted.
    /// </summary>
    public interface IFastSyncQueue
    {
        bool Add(object item);
        bool AddOrReplace(object item);
        object Extract();
        /// <summary>
        /// Overload that waits up to waitTimeout for an item before giving up.
        /// </summary>
        object Extract(int waitTimeout);
        object Peek();
        /// <summary>
        /// Peek with an index reads from the front; PeekFromEnd counts from the back.
        /// </summary>
        object Peek(uint idx);
        object PeekFromEnd(uint idx);
        bool Remove(object item);
        object RemoveWithCondition(RemoveCondition condition);
        bool IsEmpty();
        bool IsFull();
        void Clear();
        int Count { get; }
    }
}
