/*
 * Base for ETL tasks that move data from a source data source to a destination, split into
 * extract, transform and load steps. Each side has its own open and close connection hooks. The
 * class also satisfies IRunnable through Run and carries scheduling data: a task state, the time
 * the task was pooled and a description. Subclasses supply Name and override the virtual steps
 * they need, and they share the protected log field.
 */
namespace Torsalin.Common.Data.ETL
{
    using Torsalin.Common.Data;
    using Torsalin.Common.Logging;
    using Torsalin.Common.Threading;
    using System;

    public abstract class ETLTaskBasis : IETLTask, IRunnable
    {
        /// <summary>
        /// Source and destination are independent settable references, so one task can read from
        /// one data source and write to another.
        /// </summary>
        private IDataSource source;

        private IDataSource dest;

        private TaskState state;

        private DateTime pooledTime;

        private string description;

        /// <summary>
        /// The logger is protected so subclasses can write to it directly.
        /// </summary>
        protected Logger log;

        /// <summary>
        /// Each concrete task must supply its own name, because the base has none.
        /// </summary>
        public abstract string Name { get; }

        public ETLTaskBasis()
        {
        }

        public IDataSource Source
        {
            get
            {
                return this.source;
            }

            set
            {
                this.source = value;
            }
        }

        public IDataSource Dest
        {
            get
            {
                return this.dest;
            }

            set
            {
                this.dest = value;
            }
        }

        public int TimeZoneDelta
        {
            get
            {
                return default(int);
            }
        }

        public TaskState State
        {
            get
            {
                return this.state;
            }

            set
            {
                this.state = value;
            }
        }

        public DateTime PooledTime
        {
            get
            {
                return this.pooledTime;
            }

            set
            {
                this.pooledTime = value;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
            }
        }

        public void Run()
        {
        }

        /// <summary>
        /// The three pipeline steps are virtual and each returns an int, so a subclass overrides
        /// only the steps it needs.
        /// </summary>
        protected virtual int ExtractData()
        {
            return default(int);
        }

        protected virtual int TransformData()
        {
            return default(int);
        }

        protected virtual int LoadData()
        {
            return default(int);
        }

        /// <summary>
        /// Open and close hooks come in pairs per side, so an override of one open method should
        /// have a matching close override.
        /// </summary>
        protected virtual void OpenSourceConnection()
        {
        }

        protected virtual void CloseSourceConnection()
        {
        }

        protected virtual void OpenDestConnection()
        {
        }

        protected virtual void CloseDestConnection()
        {
        }
    }
}
