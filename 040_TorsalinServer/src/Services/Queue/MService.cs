using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Torsalin.Common.Logging.Exceptions;
using Torsalin.Common.Utils;
using Torsalin.Common.DataBase;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Server.Management;
using System.Collections;
using Torsalin.ReferenceCollector;

namespace Torsalin.Server.Services.Queue
{
    /// <summary>
    /// MaxLength defaults to 0. Strategy is set to None when the branch is created.
    /// </summary>
    internal class QueueContainer
    {
        public object Q;
        public int MaxLength;
        public QueueOverflowStrategy Strategy;

        public QueueContainer(System.Collections.Queue queue)
        {
            Q = queue;
        }
    }

    /// <summary>
    /// represents message queue service
    /// </summary>
    public class MService : ServiceBasis, IMService
    {
        #region constructor
        public MService()
        {
        }
        #endregion

        #region Data member
        /// <summary>
        /// Guards queue contents and branch settings. getQueue and createBranch run without taking
        /// it.
        /// </summary>
        readonly object allLocker = new object();

        /// <summary>
        /// dictionary contains branch and queue.
        /// <para>queue may be tree or common.</para>
        /// </summary>
        readonly Dictionary<String, QueueContainer> dictBranches =
            new Dictionary<String, QueueContainer>();

        readonly Dictionary<string, List<System.Collections.Queue>> treeBranches = 
            new Dictionary<string, List<System.Collections.Queue>>();

        /// <summary>
        /// Set when data was put into any branch.
        /// </summary>
        bool hasData;
        #endregion

        #region private method

        /// <summary>
        /// Lookups always use a leading and a trailing slash, as createBranch stores the names, so
        /// "a", "/a" and "/a/" find the same entry. An empty name throws IndexOutOfRangeException at
        /// brName[0].
        /// </summary>
        private QueueContainer getQueue(string brName)
        {
            if (brName[0] != BranchNameMap.Slash)
                brName = BranchNameMap.Slash + brName;
            if (brName[brName.Length - 1] != BranchNameMap.Slash)
                brName += BranchNameMap.Slash;

            QueueContainer qc;
            dictBranches.TryGetValue(brName, out qc);
            return qc;
        }

        /// <summary>
        /// Keys get a leading and a trailing slash, so "/a" is stored as "/a/". A name that already
        /// exists returns its branch.
        /// </summary>
        private QueueContainer createBranch(string Name, System.Collections.Queue q = null)
        {
            if (Name[0] != BranchNameMap.Slash)
                Name = BranchNameMap.Slash + Name;
            if (Name[Name.Length - 1] != BranchNameMap.Slash)
                Name += BranchNameMap.Slash;

            QueueContainer qc;
            lock (allLocker)
            {
                if (!dictBranches.TryGetValue(Name, out qc))
                    dictBranches.Add(Name, qc = new QueueContainer(q == null ? new System.Collections.Queue() : q) { 
                        Strategy = QueueOverflowStrategy.None
                    });
            }
            return qc;
        }

        /// <summary>
        /// Enqueues under the branch's limit: on overflow None drops the oldest object, IgnoreNew
        /// drops the new one, Clear empties the queue first.
        /// </summary>
        private void enqueue(QueueContainer qc, object data)
        {
            lock (allLocker)
            {
                System.Collections.Queue q = qc.Q as System.Collections.Queue;
                if (qc.MaxLength > 0 && q.Count >= qc.MaxLength)
                {
                    if (qc.Strategy == QueueOverflowStrategy.IgnoreNew)
                        return;
                    if (qc.Strategy == QueueOverflowStrategy.Clear)
                        q.Clear();
                    else
                        q.Dequeue();
                }
                q.Enqueue(data);
                hasData = true;
            }
        }
        #endregion

        #region method


        /// <summary>
        /// Creates the branch if it is unknown (modules configure their branches before the first
        /// Put). The new limit and strategy are set together under the lock.
        /// </summary>
        public void ConfigureBranch(string brName, int maxLength, QueueOverflowStrategy strategy)
        {
            QueueContainer q = getQueue(brName);
            if (q == null)
                q = createBranch(brName);

            lock (allLocker)
            {
                q.MaxLength = maxLength;
                q.Strategy = strategy;
            }
        }

        public void Put(string brName, object data)
        {
            QueueContainer qc = getQueue(brName);
            if (qc == null)
            {
                // i is one past the last slash. For "/a/b", i is 3 and the branch "/a/" is
                // created. For "/a/", i equals the length and the whole name is used. With no
                // slash, i is 0 and an error is thrown.
                int i = brName.LastIndexOf(BranchNameMap.Slash) + 1;
                if (i == 0)
                    throw new MsgQueueException(SeverityLevel.Error, "no branch {0} found.", brName);
                else if (i >= brName.Length)
                    qc = createBranch(brName);
                else
                    qc = createBranch(brName.Substring(0, i));
            }

            enqueue(qc, data);
        }

        public void Put(string brName, Message msg)
        {
            QueueContainer qc = getQueue(brName);
            if (qc == null)
            {
                // Here i is the slash itself. For "/a/b", Substring(0, 2) gives "/a", which
                // createBranch turns into "/a/".
                int i = brName.LastIndexOf(BranchNameMap.Slash);
                if (i < 0)
                    throw new MsgQueueException(SeverityLevel.Error, "Creat queue {0} failure, need establish root of it.", brName);
                else if (i >= brName.Length - 1)
                    qc = createBranch(brName);
                else
                    qc = createBranch(brName.Substring(0, i));
            }

            enqueue(qc, msg);
        }

        public void ProduceMessage(string brName, Message msg, string key)
        {
            TorsalinMutableMessage mutable = msg as TorsalinMutableMessage;
            if (mutable != null)
                mutable.Key = key;
            msg.Branch = brName;
            Put(brName, msg);
        }

        public Message Get(string brName)
        {
            QueueContainer qc = getQueue(brName);
            // An unknown or empty branch throws at Warn severity instead of returning null.
            if (null == qc || (qc.Q as System.Collections.Queue).Count <= 0)
                throw new MsgQueueException(SeverityLevel.Warn, "branch {0} not found or empty.", brName);

            lock (allLocker)
            {
                return (qc.Q as System.Collections.Queue).Dequeue() as Message;
            }
        }

        public IList<Message> Get(string brName, Func<Message, bool> searchFunc)
        {
            QueueContainer qc = getQueue(brName);
            if (null == qc || (qc.Q as System.Collections.Queue).Count <= 0)
                throw new MsgQueueException(SeverityLevel.Warn, "branch {0} not found or empty.", brName);

            List<Message> lm = new List<Message>();
            lock (allLocker)
            {
                // Matching only reads the queue, so found messages stay queued. Items stored
                // through the object overload that are not Message objects reach searchFunc as
                // null.
                foreach (object x in (qc.Q as System.Collections.Queue))
                {
                    if (searchFunc(x as Message))
                        lm.Add(x as Message);
                }
            }

            return lm;
        }
        #endregion

        #region Service Membership
        protected override void InitializeService()
        {

        }

        /// <summary>
        /// The queue is found by the channels and services through RC.
        /// </summary>
        protected override void StartService()
        {
            RC.Register<IMService>(this);
        }

        protected override void StopService()
        {
            if (RC.IsRegistered<IMService>() && RC.Get<IMService>() == this)
                RC.Unregister<IMService>();
        }

        protected override void UnInitializeService()
        {
            
        }
        #endregion
    }
}
