// Stand-in for SQL Server Compact's SqlCeConnection: it keeps its connection string and state, and
// refuses to open, as on a machine without the SQL Server Compact engine.
using System.Data;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }

        public override string Database => string.Empty;

        public override string DataSource => string.Empty;

        public override string ServerVersion => null;

        public override ConnectionState State => ConnectionState.Closed;

        public override void Open()
        {
            throw new InvalidOperationException("SQL Server Compact is not installed.");
        }

        public override void Close()
        {
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new InvalidOperationException("SQL Server Compact is not installed.");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new InvalidOperationException("SQL Server Compact is not installed.");
        }

        protected override DbCommand CreateDbCommand()
        {
            throw new InvalidOperationException("SQL Server Compact is not installed.");
        }
    }
}
