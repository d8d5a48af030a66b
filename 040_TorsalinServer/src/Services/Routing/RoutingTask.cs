/*
 * Describes one named routing task that can be handed to a runner through IRunnable. It carries a
 * TaskState, the time it was pooled, an XML configuration element, a destination and an integer
 * timeout, all read and written by callers through plain properties. Only the name is fixed for
 * the object's life.
 */
using System;
using Torsalin.Common.Logging;
using Torsalin.Common.Threading;
using System.Threading;
using System.Xml;

namespace Torsalin.Server.Services.Routing
{
    public class RoutingTask : IRunnable
    {
        private TaskState state;
        
        private DateTime pooledTime;

        private XmlElement configuration;

        private string destination;

        private int timeout;

        private string name;

        protected Logger log = Logger.GetLogger(typeof (RoutingTask));

        private RoutingTaskManager manager;

        /// <summary>
        /// The constructor sets only the name; State, PooledTime, Configuration, Destination and
        /// Timeout keep their defaults (default TaskState, DateTime.MinValue, null, null, 0) until
        /// assigned.
        /// </summary>
        public RoutingTask(string name)
        {
            this.name = name;
        }
    
        public string Name
        {
            get { return name; }
        }
    
        public TaskState State
        {
            get { return state; }
            set { state = value; }
        }
    
        public DateTime PooledTime
        {
            get { return pooledTime; }
            set { pooledTime = value; }
        }

        public XmlElement Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        public string Destination
        {
            get { return destination; }
            set { destination = value; }
        }

        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        public void Run()
        {
        }

        protected void WriteTheWinner(RoutingPoint routingPoint)
        {
        }
    }
}
