using System;
using System.Collections.Generic; 
using Torsalin.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Linq;
using Torsalin.Server.Services.Context;
using Torsalin.Common.Threading;
using Torsalin.Common.Scheduling;
using Torsalin.Common.Logging;
using Torsalin.Common.Data;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.DataBase.Job;
 

namespace Torsalin.Server.Services.DataBase.Job
{
    /// <summary>
    /// Configures the database jobs and schedules them. Jobs are enabling torsalin.server to send custom queries to any database.
    /// </summary>
    public class DatabaseJobSchedulerService : ServiceBasis
    {
        /// <summary>
        /// The default log
        /// </summary>
        Logger _log = Logger.GetLogger("torsalin.Services.DatabaseJobSchedular");
              


        /// <summary>
        /// The <see cref="IRootContextService"/> instance.
        /// </summary>
        IRootContextService _rootContextService = RC.IsRegistered<IRootContextService>() ? RC.Get<IRootContextService>() : null;
        
        
        /// <summary>
        /// Represents the sceduler servie instance
        /// </summary>
        IScheduler _scheduler = null;

        /// <summary>
        /// List of database jobs of this service
        /// </summary>
        private readonly List<DatabaseJob> _jobs = new List<DatabaseJob>();
         

        /// <summary>
        /// Gets or sets the name of the scheduler service.
        /// </summary>
        public string SchedulerServiceName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the data source.
        /// </summary>
        public string DataSource
        {
            get;
            set;
        }

        /// <summary>
        /// The jobs, one child element each: a name attribute, a schedule attribute and the query
        /// as the element's text.
        /// </summary>
        public XElement Configuration
        {
            get;
            set;
        }


        /// <summary>
        /// Configures the jobs to be scheduled from the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        public void ParseJobsConfiguration( XElement data)
        {
            _log.Debug("Caching jobs ...");
            try
            {             
                // Each child element becomes one job keyed by its name attribute; a missing name
                // or a duplicate name throws before any job is added, and the error is logged
                // below.
                var list = data.Elements().ToDictionary(k => k.Attribute("name").Value, v => v);
                
                foreach (KeyValuePair<string, XElement> entry in list)
                {
                    this._log.Debug("Setting job name={0}", entry.Key);
                    DatabaseJob job;

                    // Every entry becomes a BaseExecuteJob whatever its configuration holds; its
                    // query is the element's text and it runs on the service's data source.
                    job = new BaseExecuteJob();
                    job.Query = entry.Value.Value;
                    job.DataSourceSetting = new DataSourceSetting(this.DataSource);
                    job.Schedules.AddRange(ScheduleParser.ToSchedule((string)entry.Value.Attribute("schedule")));
                 
                    // Jobs share the service logger, so task failures are logged under the
                    // service's logger name.
                    job.Logger = this._log;

                    job.Configuration = entry.Value;
                    this._jobs.Add(job);
                 
                   
                }                
            }
            catch (Exception ex)
            {
                // A failure leaves the job list empty and is only logged, so the service still
                // starts and schedules nothing.
                this._log.Error("Caching jobs failed; Reason => {0}", ex.ToString());
            }            
        }
              
      
        /// <summary>
        /// Initializes the service.
        /// </summary>
        protected override void InitializeService()
        {
            // The scheduler must exist before StartService, which schedules through it.
            IExecutor executor = RC.Get<IExecutor>(this.SchedulerServiceName);
            this._scheduler = new Scheduler(executor.MaxTreadsCount, executor);
            ParseJobsConfiguration(this.Configuration);
        }

        /// <summary>
        /// Starts the service.
        /// </summary>
        protected override void StartService()
        {
            // One task is scheduled per pair of job and schedule; a job with no schedules never
            // runs.
            foreach (DatabaseJob job in this._jobs)
            { 
                foreach (ISchedule schedule in job.Schedules)
                {
                   // Each schedule gets its own task object, so each has its own state and pooled
                   // time.
                   this._scheduler.AddTask(new DatabaseJobScheduleTask(job), new List<ISchedule> { schedule });
                }
            }
            this._scheduler.Start();
        }

        /// <summary>
        /// Stops the service.
        /// </summary>
        protected override void StopService()
        {
            this._scheduler.Stop(System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Uninitializes the service.
        /// </summary>
        protected override void UnInitializeService()
        {
            // Schedules are cleared before the job list, because the jobs are no longer reachable
            // once the list is cleared.
            foreach (DatabaseJob job in this._jobs)
            {
                job.Schedules.Clear();
            }
            this._jobs.Clear();
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <returns></returns>
        public override List<object> GetState()
        {
            var states = new List<object>(base.GetState());
            // Doubled braces in the format string give literal braces, e.g. with 2 jobs: "Database
            // Job : {Total:'2'}".
            states.Add(string.Format("Database Job : {{Total:'{0}'}}", this._jobs.Count));

            // One line per job listing its schedules joined by commas; a job with no
            // schedules shows an empty list.
            states.AddRange(from job in this._jobs
                            select (object)string.Format("Database Job '{0}' : {{Schedules:'{1}'}}", job.GetType().Name, string.Join(",", (from schedule in job.Schedules
                                                                                                                                                                select ScheduleParser.ToString(schedule)).ToArray())));
            return states;
        }
    }
}
