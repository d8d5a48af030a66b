/*
 * Declares operations that run a SqlCommand and return its outcome in several shapes: none, a
 * scalar, a long, a string, a reader or a table. It also covers schema lookup and text built from
 * a command.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Torsalin.Server.Services.Context
{
    // Интерфейс помощника выполнения SQL-команд
    public interface ISqlHelper
    {
        void ExecuteNonQuery(SqlCommand sqlCommand);

        object ExecuteScalar(SqlCommand sqlCommand);

        long ExecuteLong(SqlCommand sqlCommand);

        string ExecuteString(SqlCommand sqlCommand);

        SqlDataReader ExecuteReader(SqlCommand sqlCommand);

        /// <summary>
        /// This member takes a table name rather than a command.
        /// </summary>
        DataTable GetSchemaTable(string sqlTableName);

        string GetErrorText(SqlCommand sqlCommand, Exception ex);

        DataTable ExecuteTable(SqlCommand sqlCommand);

        string GetQueryText(SqlCommand sqlCommand);
    }
}
