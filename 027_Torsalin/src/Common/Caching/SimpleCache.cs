/*
 * Fixed-size store ordered newest first: Add puts each item at index 0 and shifts the rest right,
 * dropping the oldest once full, and Find returns the first non-null item the condition accepts,
 * so newer items win.
 */
using System;

namespace Torsalin.Common.Caching
{
    public class SimpleCache
    {
        private object[] internalCollection;

        private int capacity;

        private int pointer;

        private object pointerLockObject;

        public SimpleCache(int capacity)
        {
            if (capacity < 0)
                throw new ArgumentException("Cache capacity cannot be negative");
            this.capacity = capacity;
            pointer = 0;
            pointerLockObject = new object();

            internalCollection = new object[this.capacity];
        }

        public void Add(object item)
        {
            lock (pointerLockObject)
            {
                if (capacity == 0)
                    return;

                // pointer counts filled slots. E.g., with capacity 3 and all slots full, last is
                // 2, so items at 1 and 0 move to 2 and 1, overwriting the oldest, and the new item
                // takes slot 0.
                int last = pointer < capacity ? pointer : capacity - 1;
                for (int i = last - 1; i >= 0; --i)
                    internalCollection[i + 1] = internalCollection[i];
                internalCollection[0] = item;

                if (pointer < capacity)
                    ++pointer;
            }
        }

        public object Find(FindCondition condition)
        {
            foreach (object item in internalCollection)
                if (item != null && (bool)condition.Evaluate(item))
                    return item;

            return null;
        }

    }
}
