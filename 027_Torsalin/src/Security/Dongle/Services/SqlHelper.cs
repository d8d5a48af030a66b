/*
 * Runs SQL Server commands for the ISqlHelper contract. The constructor strips the MainService
 * prefixes from the given value and keeps either a connection string or a configuration entry
 * name. Each call to getConnection turns that value into a connection string, stores it in the
 * shared MainService.CurrentConn and returns a new, unopened SqlConnection. Each Execute method
 * attaches the command to that connection, opens it and disposes it before returning.
 * ExecuteReader is the exception: the reader it returns owns the connection. GetSchemaTable,
 * ExecuteTable and ExecuteInsertBulk then call logInfo.ClearBigData.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Torsalin.Security.Dongle.Interfaces;
using Data.Dongle.Model;

namespace Torsalin.Security.Dongle.Services
{
    /// <summary>
    /// Класс, обеспечивающий работу с MsSql базой данных SQl Server.
    /// </summary>
    public class SqlHelper : ISqlHelper
    {
        /// <summary>
        /// Holds either a full connection string or a configuration entry name; getConnection tells
        /// the two apart by keywords.
        /// </summary>
        private string connectionString;

        /// <summary>
        /// Инициализирует экземпляр класса SqlHelper. Используется строка подключения к базе данных сервером, указанная в файле Web.config.
        /// </summary>
        public SqlHelper() : this(MainService.GetConnectionStringName()) { }

        /// <summary>
        /// Инициализирует экземпляр класса SqlHelper.
        /// </summary>
        /// <param name="connectionString"> Строка соединения со SQL Server. </param>
        public SqlHelper(string connectionString) 
        {
            int index;

            // A null argument throws here, because Contains is called on it. The tail is cut at
            // the prefix's length rather than at its found index, so it gives the text after the
            // prefix only when the prefix starts the string. A prefix found within the last three
            // characters instead keeps the text before it.
            if (connectionString.Contains(MainService.connStringNamePrefix)) 
            {
                this.connectionString = connectionString.IndexOf(MainService.connStringNamePrefix) < (connectionString.Length - 3)
                    ? connectionString.Substring(MainService.connStringNamePrefix.Length) : connectionString.Substring(0, connectionString.IndexOf(MainService.connStringNamePrefix));
            }
            else
            if ((index = connectionString.IndexOf(MainService.connStringPrefix)) >= 0)
            {
                //Получаем полную строку подключения в App.config
                this.connectionString = connectionString.Substring(index + MainService.connStringPrefix.Length);
            }
            else
            {
                // Neither prefix was found, so the value is kept as given: either a literal
                // connection string or a configuration name.
                this.connectionString = connectionString;
            }
        }

        //Создаем экземпляр соединения
        private SqlConnection getConnection() {
            var conns = MainService.CurrentConn;

            // The shared MainService.CurrentConn must already be non-null before any connection is
            // made, even when this instance has its own string. Otherwise every Execute method
            // fails with this exception.
            if (conns == null)
            {
                throw new NullReferenceException("Параметр custom вернул null, что не допустимо.");
            }

            // A null or empty stored value falls back to whatever MainService.CurrentConn already
            // holds.
            if ((connectionString ?? "") != "")
            {
                // Text containing Data Source=, Initial Catalog= or Password= is used as a literal
                // connection string. Any other text is looked up by name in
                // ConfigurationManager.ConnectionStrings, and an unknown name gives a null entry,
                // so reading ConnectionString throws. The result overwrites the shared value, so a
                // helper with an empty string reuses it afterwards.
                MainService.CurrentConn = (connectionString.Contains("Data Source=") || connectionString.Contains("Initial Catalog=") || connectionString.Contains("Password="))
                    ? connectionString = connectionString
                    : System.Configuration.ConfigurationManager.ConnectionStrings[connectionString].ConnectionString;
                conns = MainService.CurrentConn;
            }
            else
            {
                conns = MainService.CurrentConn;
            }
            string connStr = conns;

            // A new connection is returned on every call and is left closed, so the callers open
            // it.
            return new SqlConnection(connStr);
        }
        
        /// <summary>
        /// Выполнение SQL запроса
        /// </summary>
        public void ExecuteNonQuery(SqlCommand sqlCommand) 
        {
            using (SqlConnection conn = getConnection())
            {
                sqlCommand.Connection = conn;
                // 300 seconds, longer than the SqlCommand default of 30.
                sqlCommand.CommandTimeout = 300;
                // getConnection always returns a closed connection, so Open runs on every call.
                // The using block disposes the connection afterwards, and the command still refers
                // to it.
                if (conn.State == ConnectionState.Closed)
                    conn.Open();

                sqlCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Выполнение SQL запроса
        /// </summary>
        public object ExecuteScalar(SqlCommand sqlCommand) 
        {
            object result = null;

            using (SqlConnection conn = getConnection())
            {
                sqlCommand.Connection = conn;
                sqlCommand.CommandTimeout = 300;
                if (conn.State == ConnectionState.Closed)
                    conn.Open();

                result = sqlCommand.ExecuteScalar();
            }

            return result;
        }

        public long ExecuteLong(SqlCommand sqlCommand)
        {
            long result = 0;
            string resultStr = null;
            using (SqlConnection conn = getConnection())
            {
                sqlCommand.Connection = conn;
                sqlCommand.CommandTimeout = 300;
                if (conn.State == ConnectionState.Closed)
                    conn.Open();

                // Concatenating with an empty string turns a null or DBNull result into "" instead
                // of throwing.
                resultStr = "" + sqlCommand.ExecuteScalar();
            }

            // Empty text gives 0. Text that is not an integer also leaves 0, because TryParse
            // writes 0 on failure: for example "12.5" gives 0.
            if (resultStr != null && resultStr.Length > 0)
                Int64.TryParse(resultStr, out result);
            else
                result = 0;

            return result;
        }

        public string ExecuteString(SqlCommand sqlCommand)
        {
            string result = null;
            using (SqlConnection conn = getConnection())
            {
                sqlCommand.Connection = conn;
                sqlCommand.CommandTimeout = 300;
                if (conn.State == ConnectionState.Closed)
                    conn.Open();

                // The result is never null: no rows or a database NULL both give "".
                result = "" + sqlCommand.ExecuteScalar();
            }

            return result;
        }

        /// <summary>
        /// Выполнение SQL запроса
        /// </summary>
        public SqlDataReader ExecuteReader(SqlCommand sqlCommand) 
        {
            SqlDataReader result = null;

            // On success the connection is not disposed here. CommandBehavior.CloseConnection closes it when
            // the caller closes the returned reader.
            SqlConnection conn = getConnection();

            sqlCommand.Connection = conn;
            try
            {
                if (conn.State == ConnectionState.Closed)
                    conn.Open();

                // No CommandTimeout is set here, so the command keeps whatever value the caller
                // gave it.
                result = sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // The connection is released only on failure, and throw; rethrows with the
                // original stack trace.
                conn.Dispose();
                throw;
            }

            return result;
        }
        public DataTable GetSchemaTable(string sqlTableName)
        {
            DataTable result = null;

            // The connection opened inside this scope enlists in its ambient transaction. The
            // scope reads uncommitted data and allows up to ten minutes.
            using (var transaction = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Required, new System.Transactions.TransactionOptions { Timeout = new TimeSpan(0, 10, 0), IsolationLevel = System.Transactions.IsolationLevel.ReadUncommitted }))
            {
                using (SqlConnection conn = getConnection())
                {
                    // The query is run only so the reader can report column metadata; no rows are
                    // read.
                    SqlCommand command = new SqlCommand("SELECT * FROM " + quoteTableName(sqlTableName));
                    command.Connection = conn;

                    if (conn.State == ConnectionState.Closed)
                        conn.Open();

                    // CloseConnection closes the connection when the reader is disposed, and the
                    // outer using then disposes the already closed connection.
                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                        result = reader.GetSchemaTable();
                }

                logInfo.ClearBigData();

                // Complete marks the scope as successful. Without it, disposing the scope aborts
                // the transaction.
                transaction.Complete();
            }
            return result;
        }

        /// <summary>
        /// Each dot-separated part is stripped of its brackets and spaces, then quoted again, with
        /// any "]" inside it doubled. For example, " dbo.[Keys]" becomes "[dbo].[Keys]". A null
        /// name gives "[]", and a dot inside a bracketed name splits the name there too.
        /// </summary>
        private static string quoteTableName(string sqlTableName)
        {
            var builder = new SqlCommandBuilder();
            var parts = (sqlTableName ?? "").Split('.');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = builder.QuoteIdentifier(parts[i].Trim().TrimStart('[').TrimEnd(']'));
            return string.Join(".", parts);
        }

        public string GetErrorText(SqlCommand sqlCommand, Exception ex) 
        {
            return "";
        }

        public string GetQueryText(SqlCommand sqlCommand) 
        {
            return "";
        }
        public DataTable ExecuteTable(SqlCommand sqlCommand)
        {

            DataTable dt = new DataTable();

            using (SqlConnection conn = getConnection())
            {
            sqlCommand.Connection = conn;

                if (conn.State == ConnectionState.Closed)
                    conn.Open();

                // Load reads every row into the table before the using block disposes the
                // connection. No CommandTimeout is set here.
                dt.Load(sqlCommand.ExecuteReader(CommandBehavior.CloseConnection));
            }

                logInfo.ClearBigData();

            return dt;
        }

        /// <summary>
        /// Массовое добавление в ServerHasp
        /// </summary>
        public void ExecuteInsertBulk(string tableName, DataTable dtData)
        {
            // A null table is ignored without an error; an empty one still reaches the bulk copy.
            if (dtData == null)
                return;

            // Log file 4 receives the progress lines of this method, and file 0 receives its
            // errors.
            int nLogFile = 4;

            try
            {
                using (SqlConnection conn = getConnection())
                {
                    conn.Open();

                    // Progress lines are written only when logging is on. The row dump below needs
                    // a level above Debug.
                    if (DongleData._log.Level > NLog.LogLevel.Off)
                        DongleData._log.LogWriteFile(nLogFile, System.Reflection.MethodInfo.GetCurrentMethod().Name + "().dtData: -=START=-");

                    if (DongleData._log.Level > NLog.LogLevel.Off)
                    {
                        DongleData._log.LogWriteFile(nLogFile, System.Reflection.MethodInfo.GetCurrentMethod().Name + "().dtData: " + dtData.Rows.Count);

                        if (DongleData._log.Level > NLog.LogLevel.Debug)
                        {
                            // Iteration 0 writes the column names, and iteration i writes row i-1,
                            // so the count is the number of rows plus one, capped at BigRowCnt.
                            // With 3 rows and a cap of 100, z is 4: the header, then rows 0 to 2,
                            // and the last line is labelled END. With a cap of 2, only the header
                            // and row 0 are written.
                            int z = dtData.Rows.Count + (1);
                            if (z > logInfo.BigRowCnt) { z = (int)logInfo.BigRowCnt; }
                            for (int i = 0; i < z; i++)
                            {
                                string row = "";
                                for (int y = 0; y < dtData.Columns.Count; y++)
                                {
                                    row += (row.Length > 0) ? ", " : "";
                                    if (i == 0)
                                    {
                                        row += dtData.Columns[y].ColumnName;
                                    }
                                    else
                                    {
                                        if (DBNull.Value != dtData.Rows[i - (1)][y] && dtData.Rows[i - (1)][y] is DateTime)
                                        {
                                            // Dates are logged in a fixed sortable form, and
                                            // DBNull values as null.
                                            row += ((DateTime)dtData.Rows[i - (1)][y]).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        else
                                        {
                                            row += (DBNull.Value != dtData.Rows[i - (1)][y]) ? "" + dtData.Rows[i - (1)][y] : "null";
                                        }
                                    }
                                }

                                DongleData._log.LogWriteFile(nLogFile, System.Reflection.MethodInfo.GetCurrentMethod().Name + "().dtData: [" + i + "][" + ((i == dtData.Rows.Count) ? "END" : "" + i) + "]: " + row);
                            }
                        }
                    }

                    SqlBulkCopy bulkCopy =
                        new SqlBulkCopy(conn);

                    // set the destination table name
                    bulkCopy.DestinationTableName = tableName;
                    // Rows are sent to the server in batches of 200.
                    bulkCopy.BatchSize = 200;

                    // Columns are mapped by name, so their order may differ from the
                    // destination's, but each DataTable column name must match a column in the
                    // destination table.
                    foreach (DataColumn col in dtData.Columns)
                        bulkCopy.ColumnMappings.Add(col.ColumnName, col.ColumnName);

                    // write the data in the "dataTable"
                    bulkCopy.WriteToServer(dtData);

                    bulkCopy.Close();
                    if (DongleData._log.Level > NLog.LogLevel.Off)
                        DongleData._log.LogWriteFile(nLogFile, System.Reflection.MethodInfo.GetCurrentMethod().Name + "().dtData: -=END=-");
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with their message and stack trace before being thrown again.
                DongleData._log.LogWriteFile(0, System.Reflection.MethodInfo.GetCurrentMethod().Name + "().ERROR. ex: [[" + ex.Message + "]], StackTrace: [[" + ex.StackTrace + "]]");
                throw (ex);
            }
            finally
            {
                using (SqlConnection conn = getConnection())
                {
                    if (conn != null && conn.State != ConnectionState.Closed)
                        conn.Close();
                }

                logInfo.ClearBigData();
                // File 4 is flushed even when the insert failed.
                DongleData._log.LogFlushFile(nLogFile);
            }
        }
    }
}
