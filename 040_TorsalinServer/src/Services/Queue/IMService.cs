using System;
using System.Collections.Generic;
using Torsalin.Common.Querying;

namespace Torsalin.Server.Services.Queue {
    public interface IMService {
        /// <summary>
        /// The branch names a separate queue.
        /// </summary>
        void Put(string Branch, object Obj);
        void Put(string Branch, Message mObj);
        Message Get(string Branch);
        IList<Message> Get(string branch, Func<Message, bool> searchFunc);
        /// <summary>
        /// This sets the length limit for a branch and what happens when a Put would exceed it.
        /// </summary>
        void ConfigureBranch(string brName, int maxLength, QueueOverflowStrategy strategy);
        /// <summary>
        /// Puts the message into the branch; the key tags what the message is about (a task,
        /// a device).
        /// </summary>
        void ProduceMessage(string branch, Message message, string key);
    }

    public enum QueueOverflowStrategy {
        /// <summary>
        /// Default overflow strategy. Deletes first object from queue.
        /// </summary>
        None = 0,

        /// <summary>
        /// Ignores new object if queue is overflowed.
        /// </summary>
        IgnoreNew = 1,
        
        /// <summary>
        /// Clears queues if queue is overflowed.
        /// </summary>
        Clear = 2
    }
}
