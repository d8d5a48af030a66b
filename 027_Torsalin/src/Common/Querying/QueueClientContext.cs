using System.Collections.Generic;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// A service client that queues the change notices it receives; ClientContext's notify thread
    /// drains the queue to the listeners.
    /// </summary>
    public class QueueClientContext
    {
        private readonly Queue<EntityStateEntry> queue = new Queue<EntityStateEntry>();

        public void Enqueue(EntityStateEntry entry)
        {
            lock (queue) queue.Enqueue(entry);
        }

        public int QueueCount()
        {
            lock (queue) return queue.Count;
        }

        public EntityStateEntry Dequeue()
        {
            lock (queue) return queue.Dequeue();
        }
    }
}
