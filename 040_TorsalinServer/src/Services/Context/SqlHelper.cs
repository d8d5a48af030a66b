/*
 * Runs SqlCommands against SQL Server and turns their results into scalars, longs, strings,
 * readers or DataTables. A command without a connection gets a newly opened one built from a
 * DataSourceSetting: either the one given to the six-argument constructor or, with the name-only
 * constructor, the setting registered under that name in the IRootContextService obtained through
 * RC. Each Execute method wraps a SqlException in an Exception whose message comes from
 * GetErrorText, carrying the connection details without the password and a runnable script of the
 * query from GetQueryText.
 */
using System;
using System.Globalization;
using System.Data.SqlClient;
using System.Data;
using Torsalin.Common.Data;
using Torsalin.ReferenceCollector;
namespace Torsalin.Server.Services.Context
{
    public class SqlHelper : ISqlHelper
    {
        /// <summary>
        /// Used only by GetQueryText to render DateTime parameter values as quoted literals.
        /// </summary>
        private string dateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        private string efContextName;
        public string DateFormat
        {
            get
            {
                return dateFormat;
            }
            set
            {
                dateFormat = value;
            }
        }
        private DataSourceSetting dataSourceSetting;
        public SqlHelper(string efContextName)
        {
            this.efContextName = efContextName;
        }
        /// <summary>
        /// A helper over the data source given by a context data service's own settings.
        /// </summary>
        public SqlHelper(string provider, string dataSource, string initialCatalog, string integratedSecurity, string userId, string password)
        {
            dataSourceSetting = new DataSourceSetting { Provider = provider, DataSource = dataSource, InitialCatalog = initialCatalog, IntegratedSecurity = integratedSecurity, UserID = userId, Password = password };
        }
        private SqlConnection getConnection()
        {
            // An explicit setting wins; otherwise the named setting is fetched from the root
            // context on every call, so updated settings reach new connections. The setting's
            // ToString serves as the connection string, and a name with no setting makes that call
            // throw.
            var connection = new SqlConnection((dataSourceSetting ?? RC.Get<IRootContextService>().GetDataSourceSetting(efContextName)).ToString());
            if (connection.State == ConnectionState.Closed)
                connection.Open();
            return connection;
        }
        private void ensureConnection(SqlConnection c)
        {
            if (c == null)
            {
                throw new ArgumentNullException("c");
            }

            // Opens caller-supplied connections that are still closed.
            if (c.State != ConnectionState.Open)
            {
                c.Open();
            }
        }
        public void ExecuteNonQuery(SqlCommand sqlCommand)
        {
            // The command keeps this connection, so running the same command again reuses it
            // instead of opening another.
            if (sqlCommand.Connection == null)
                sqlCommand.Connection = getConnection();
            ensureConnection(sqlCommand.Connection);
            try
            {
                sqlCommand.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                // The SqlException stays as the inner exception; only the message changes.
                throw new Exception(GetErrorText(sqlCommand, ex), ex);
            }
        }
        public object ExecuteScalar(SqlCommand sqlCommand)
        {
            if (sqlCommand.Connection == null)
                sqlCommand.Connection = getConnection();
            ensureConnection(sqlCommand.Connection);
            try
            {
                return sqlCommand.ExecuteScalar();
            }
            catch (SqlException ex)
            {
                throw new Exception(GetErrorText(sqlCommand, ex), ex);
            }
        }
        public long ExecuteLong(SqlCommand sqlCommand)
        {
            // Only long and int results convert: an int 5 from count(*) gives 5L, while null,
            // DBNull, decimal or any other type gives 0.
            var v = ExecuteScalar(sqlCommand);
            if (v is long)
                return (long)v;
            else if (v is int)
                return (long)(int)v;
            else
                return 0;
        }
        public string ExecuteString(SqlCommand sqlCommand)
        {
            var result = ExecuteScalar(sqlCommand);
            // When there is no row the result is null, which gives an empty string.
            if (result == null)
                return "";
            else
                return result.ToString();
        }
        public SqlDataReader ExecuteReader(SqlCommand sqlCommand)
        {
            if (sqlCommand.Connection == null)
                sqlCommand.Connection = getConnection();
            ensureConnection(sqlCommand.Connection);
            try
            {
                return sqlCommand.ExecuteReader();
            }
            catch (SqlException ex)
            {
                throw new Exception(GetErrorText(sqlCommand, ex), ex);
            }
        }
        public DataTable GetSchemaTable(string sqlTableName)
        {
            const string sqlFormat =
@"select *, OBJECT_DEFINITION(object_id(@objectName)) as ModelDefinition from INFORMATION_SCHEMA.COLUMNS 
where TABLE_NAME = @tableName
{0}
order by ORDINAL_POSITION";
            if (string.IsNullOrEmpty(sqlTableName))
                return new DataTable();

            // Brackets are removed and the last dot splits the name: "[dbo].[Orders]" gives schema
            // "dbo" and table "Orders", while a bare "Orders" leaves schema null and drops the
            // schema filter.
            string tableName = sqlTableName.Replace("[", "").Replace("]", "");
            string schemaName = null;
            int dot = tableName.LastIndexOf('.');
            if (dot >= 0)
            {
                schemaName = tableName.Substring(0, dot);
                tableName = tableName.Substring(dot + 1);
            }

            var sqlCommand = new SqlCommand(string.Format(sqlFormat, schemaName != null ? "and TABLE_SCHEMA = @schemaName" : ""));
            // The object name keeps its brackets, since object_id resolves it like any SQL Server
            // name; OBJECT_DEFINITION's result fills ModelDefinition on every row.
            sqlCommand.Parameters.AddWithValue("@objectName", sqlTableName);
            sqlCommand.Parameters.AddWithValue("@tableName", tableName);
            if (schemaName != null)
                sqlCommand.Parameters.AddWithValue("@schemaName", schemaName);
            return ExecuteTable(sqlCommand);
        }
        public string GetErrorText(SqlCommand sqlCommand, Exception ex)
        {
            const string errFormat =
@"{0}
{1}
driver:{2}
constr:{3}
q:{4}
server:{5}
db:{6}
";
            var connection = sqlCommand.Connection;
            string connectionString = "";
            if (connection != null && !string.IsNullOrEmpty(connection.ConnectionString))
            {
                var builder = new SqlConnectionStringBuilder(connection.ConnectionString);
                // Removing Password keeps it out of the reported connection string.
                builder.Remove("Password");
                connectionString = builder.ConnectionString;
            }
            return string.Format(errFormat,
                ex != null ? ex.Message : "",
                ex != null ? ex.StackTrace : "",
                connection != null ? connection.GetType().FullName : "",
                connectionString,
                GetQueryText(sqlCommand),
                connection != null ? connection.DataSource : "",
                connection != null ? connection.Database : "");
        }
        public string GetQueryText(SqlCommand sqlCommand)
        {
            string query = "";
            // Each parameter becomes a declare line ahead of the command text, so the result runs
            // as a script: an NVarChar "@n" of size 50 holding a'b gives declare @n nvarchar(50) =
            // N'a''b'.
            foreach (SqlParameter parameter in sqlCommand.Parameters)
            {
                string name = parameter.ParameterName;
                if (!name.StartsWith("@"))
                    name = "@" + name;

                string typeName = parameter.SqlDbType.ToString().ToLower();
                if (parameter.SqlDbType == SqlDbType.NVarChar || parameter.SqlDbType == SqlDbType.VarChar
                    || parameter.SqlDbType == SqlDbType.NChar || parameter.SqlDbType == SqlDbType.Char
                    || parameter.SqlDbType == SqlDbType.VarBinary)
                {
                    // Size 0 is written as (max), so the declared variable does not cut the value
                    // short.
                    typeName += parameter.Size > 0 ? "(" + parameter.Size + ")" : "(max)";
                }

                object value = parameter.Value;
                string text;
                if (value == null || value == DBNull.Value)
                    text = "null";
                else if (value is DateTime)
                    text = "'" + ((DateTime)value).ToString(dateFormat) + "'";
                else if (value is string)
                    text = "N'" + ((string)value).Replace("'", "''") + "'";
                else if (value is bool)
                    text = (bool)value ? "1" : "0";
                else
                    text = Convert.ToString(value, CultureInfo.InvariantCulture);

                query += string.Format("declare {0} {1} = {2}\r\n", name, typeName, text);
            }
            query += sqlCommand.CommandText;
            return query;
        }
        public DataTable ExecuteTable(SqlCommand sqlCommand)
        {
            var result = new DataTable();
            // The reader is disposed once Load has read it.
            using (var reader = ExecuteReader(sqlCommand))
            {
                result.Load(reader);
            }
            return result;
        }
    }
}
