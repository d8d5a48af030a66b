using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Torsalin.Common.Logging.Exceptions;
using Torsalin.Common.Utils;
using Torsalin.Common.Database;
using Torsalin.Common.Database.Exceptions;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Server.Management;
using System.Collections;
using Torsalin.Common.Logging.EventArgs;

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
        #endregion

        #region private method

        /// <summary>
        /// Lookups always use a leading slash, so "a" and "/a" find the same entry. An empty name
        /// throws IndexOutOfRangeException at brName[0].
        /// </summary>
        private QueueContainer getQueue(string brName)
        {
            if (brName[0] != BranchNameMap.Slash)
                brName = BranchNameMap.Slash + brName;

            QueueContainer qc;
            dictBranches.TryGetValue(brName, out qc);
            return qc;
        }

        /// <summary>
        /// Keys get a trailing slash, so "/a" is stored as "/a/". Adding a name that already exists
        /// throws ArgumentException from Dictionary.Add.
        /// </summary>
        private void createBranch(string Name, System.Collections.Queue q = null)
        {
            if (Name[Name.Length - 1] != BranchNameMap.Slash)
                Name += BranchNameMap.Slash;

            dictBranches.Add(Name, new QueueContainer(q == null ? new System.Collections.Queue() : q) { 
                Strategy = QueueOverflowStrategy.None
            });
        }
        #endregion

        #region method


        /// <summary>
        /// Throws at Error severity if the branch is unknown. The new limit and strategy are set
        /// together under the lock.
        /// </summary>
        public void ConfigureBranch(string brName, int maxLength, QueueOverflowStrategy strategy)
        {
            QueueContainer q = getQueue(brName);
            if (q == null)
                throw new MsgQueueException(SeverityLevel.Error, "barnch {0} not found", brName);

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
                    createBranch(brName);
                else
                    createBranch(brName.Substring(0, i));
            }

            lock (allLocker)
            {
                (qc.Q as System.Collections.Queue).Enqueue(data);
                hasData = true;
            }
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
                    createBranch(brName);
                else
                    createBranch(brName.Substring(0, i));
            }

            lock (allLocker)
            {
                (qc.Q as System.Collections.Queue).Enqueue(msg);
                hasData = true;
            }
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

        protected override void StartService()
        {
            
        }

        protected override void StopService()
        {
          
        }

        protected override void UnInitializeService()
        {
            
        }
        #endregion
    }
}
