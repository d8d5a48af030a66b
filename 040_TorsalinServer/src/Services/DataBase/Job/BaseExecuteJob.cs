using Torsalin.Common;
using Torsalin.Common.Logging;
using System.Data.SqlClient;
using Torsalin.Common.Data;
using System.ServiceModel.Web;

namespace Torsalin.Server.Services.DataBase.Job
{
    /// <summary>
    /// Represents a job to execute sql querys given as xml elements base on configuration entrys
    /// </summary>
    public class BaseExecuteJob : DatabaseJob
    {
        /// <summary>
        /// Runs the query against the job's database, trying it up to TryCount times; the last
        /// failure goes on to the schedule task, which logs it.
        /// </summary>
        public override void ExecuteJob()
        {
            base.ExecuteJob();

            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    using (SqlConnection connection = GetSqlConnection())
                    using (SqlCommand command = new SqlCommand(Query, connection))
                    {
                        connection.Open();
                        int rows = command.ExecuteNonQuery();
                        Logger.Debug(string.Format("Job query done, rows affected: {0}", rows));
                        return;
                    }
                }
                catch (SqlException ex)
                {
                    if (attempt >= TryCount)
                    {
                        throw;
                    }
                    Logger.Warning(string.Format("Job query failed, attempt {0} of {1}", attempt, TryCount), ex);
                }
            }
        }
    }
}
