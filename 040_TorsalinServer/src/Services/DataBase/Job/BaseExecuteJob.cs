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

    }
}
