using Torsalin.Common.Scheduling;
using Torsalin.Common.Threading;
using System;
  
namespace Torsalin.Server.Services.DataBase.Job
{
    /// <summary>
    /// Represents a schedulable task that will be executed by the <see cref="IScheduler"/> 
    /// </summary>
    public class DatabaseJobScheduleTask : IRunnable
    {

        /// <summary>
        /// The database job
        /// </summary>
        private DatabaseJob _workJob = null;
        /// <summary>
        /// The task name 
        /// </summary>
        private string _name;

        /// <summary>
        /// The task state. 
        /// </summary>
        private TaskState _state = TaskState.Pooled;

        /// <summary>
        /// The pooled time.
        /// </summary>
        private DateTime _pooledTime = DateTime.Now;


        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseJobScheduleTask"/> class.
        /// </summary>
        /// <param name="workJob">The database job to execute.</param>
        public DatabaseJobScheduleTask(DatabaseJob workJob)
        {
            this._workJob = workJob;
           
        }


       


        /// <summary>
        /// Runs this instance; Synchronize
        /// </summary>
        public void Run()
        {
            // The state goes to Started before the job runs and back to Pooled afterwards, even
            // when the job threw.
            this.State = TaskState.Started;

            // Exceptions are logged and not rethrown, so a failed run never reaches the scheduler.
            try
            {
                    //execute
                    _workJob.ExecuteJob();      
            }
            catch (Exception exception)
            {
                //set the exception for logging
                _workJob.Logger.Error(exception.ToString());
            }

            this.State = TaskState.Pooled;
        }

        /// <summary>
        /// Gets the task name.
        /// </summary>
        /// <value></value>
        public string Name
        {
            // The name is never assigned in the shown code, so this returns null.
            get
            {
                return _name;
            }
            private set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the runnable can be run or has already been run
        /// </summary>
        /// <value></value>
        public TaskState State
        {
            get
            {
                // Reads and writes of the state lock on the instance, because Run and the
                // scheduler can touch the state from different threads.
                lock (this)
                {
                    return this._state;
                }
            }
            set
            {
                lock (this)
                {
                    this._state = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the pooled time.
        /// </summary>
        /// <value>The pooled time.</value>
        public DateTime PooledTime
        {
            get
            {
                return _pooledTime;
            }
            set
            {
                this._pooledTime = value;
            }
        }
    }
}
