using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Torsalin.Common;
using Torsalin.Common.Logging;
using System.Data.SqlClient;
using Torsalin.Common.Data;
using Torsalin.Common.Scheduling;

namespace Torsalin.Server.Services.DataBase.Job
{
    /// <summary>
    /// Abstract job class in order to take action in database
    /// </summary>
    public abstract class DatabaseJob
    {
        /// <summary>
        /// Xml Element that represents configuration data of this job
        /// </summary>
        private XElement _configuration = null;
        /// <summary>
        /// Custom data for configuring datasource (host,port,dbname,username,password ...)
        /// </summary>
        private DataSourceSetting _dataSourceSetting = null;
        /// <summary>
        /// List of schedule entries.
        /// </summary>
        private readonly List<ISchedule> _schedules = new List<ISchedule>();

        /// <summary>
        /// The default logger of this subsystem
        /// </summary>
        private Logger _logger = Logger.GetLogger("torsalin.Database.Job");
        /// <summary>
        /// Query to execute on target database
        /// </summary>
        private string _query = null;

        /// <summary>
        /// Number of retry on executong query 
        /// </summary>
        private int _trCnt = 3;


        /// <summary>
        /// Properety <see cref="Configuration"/> represents configuration data of this job
        /// </summary>
        public XElement Configuration
        {
            get
            {
                return this._configuration;
            }
            set
            {
                this._configuration = value;
            }
        }

        /// <summary>
        /// Query to execute on target database
        /// </summary>
        public string Query
        {
            get
            {
                return this._query;
            }
            set
            {
                this._query = value;
            }
        }

        /// <summary>
        /// Sets or gets the <see cref="DataSourceSetting"/> for job
        /// </summary>
        public DataSourceSetting DataSourceSetting
        {
            get
            {
                return this._dataSourceSetting;
            }
            set
            {
                this._dataSourceSetting = value;
            }
        }

        /// <summary>
        /// Gets all <see cref="Torsalin.Common.Scheduling.ISchedule"/> that associated to this object
        /// </summary>
        public List<ISchedule> Schedules
        {
            get
            {
                return this._schedules;
            }
        }

        /// <summary>
        /// Gets or sets the default logger for this subsystem
        /// </summary>
        public Logger Logger
        {
            get
            {
                return this._logger;
            }
            set
            {
                this._logger = value;
            }
        }

        /// <summary>
        /// On database failure how many times query will be retry.
        /// </summary>
        public int TryCount
        {
            get
            {
                return this._trCnt;
            }
            set
            {
                this._trCnt = value;
            }
        }

        /// <summary>
        /// Execute job in given database context.
        /// </summary>
        public virtual void ExecuteJob()
        {
            //Validate configuration
            if (this._configuration == null)
            {
                // ExecuteJob only checks that configuration, data source and query are all set,
                // and throws on the first one missing; it sends nothing to the database.
                throw new System.Configuration.ConfigurationErrorsException("Job configuration is null !");
            }

            if (this._dataSourceSetting == null)
            {
                throw new System.Configuration.ConfigurationErrorsException("DatasourceSetting is null !");
            }

            // A query that is empty or only whitespace fails the same way as a null one.
            if (String.IsNullOrWhiteSpace(this._query))
            {
                throw new System.Configuration.ConfigurationErrorsException("Query is null !");
            }  
        }

        /// <summary>
        /// The caller owns the returned connection; it is not opened here and must be opened and
        /// disposed by the caller.
        /// </summary>
        public SqlConnection GetSqlConnection()
        {
            // The server name carries an explicit port in the SqlClient form, e.g. "db1,1433".
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            // A null setting here throws NullReferenceException, because this method does not run
            // the ExecuteJob checks.
            builder.DataSource = this._dataSourceSetting.DataSource;

            builder.InitialCatalog = this._dataSourceSetting.InitialCatalog;

            // Integrated security takes priority over the user name and password, as in DataSourceSetting.ToString.
            if (!string.IsNullOrWhiteSpace(this._dataSourceSetting.IntegratedSecurity))
            {
                builder["Integrated Security"] = this._dataSourceSetting.IntegratedSecurity;
            }
            else
            {
                builder.UserID = this._dataSourceSetting.UserID;
                builder.Password = this._dataSourceSetting.Password;
            }

                                    

            var connection = new SqlConnection(builder.ConnectionString);

            return connection;
        }
    }
}
