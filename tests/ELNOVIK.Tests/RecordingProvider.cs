using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ELNOVIK.Migrator.Providers;

namespace ELNOVIK.Tests
{
    /// <summary>
    /// The real SQL Server provider with its three wire calls recorded instead of sent; applied
    /// versions per key are served to the SchemaInfo query.
    /// </summary>
    internal class RecordingProvider : SqlServerTransformationProvider
    {
        public readonly List<string> Sql = new List<string>();
        public readonly List<object[]> Args = new List<object[]>();
        public readonly Dictionary<string, long[]> Applied = new Dictionary<string, long[]>();
        /// <summary>The table that answers a reader query, picked by its text; null leaves the SchemaInfo answer.</summary>
        public Func<string, DataTable> Tables = sql => null;

        public RecordingProvider() : base("Data Source=127.0.0.1") { }

        protected override int Execute(string sql, params object[] args) { Sql.Add(sql); Args.Add(args); return 1; }

        protected override object Scalar(string sql, params object[] args) { Sql.Add(sql); Args.Add(args); return 0; }

        protected override IDataReader Reader(string sql, params object[] args)
        {
            Sql.Add(sql);
            Args.Add(args);
            var answer = Tables(sql);
            if (answer != null)
                return answer.CreateDataReader();
            var table = new DataTable();
            table.Columns.Add("Version", typeof(long));
            long[] versions;
            if (Applied.TryGetValue((string)args[0], out versions))
                foreach (var v in versions) table.Rows.Add(v);
            return table.CreateDataReader();
        }

        public override void BeginTransaction() { }
        public override void Commit() { }
        public override void Rollback() { }

        /// <summary>(key, version) of each SchemaInfo insert ("+") or delete ("-"), in order.</summary>
        public List<string> Bookkeeping()
        {
            return Sql.Select((s, i) => s.StartsWith("INSERT INTO [dbo].[SchemaInfo]") ? "+" + Args[i][0] + Args[i][1]
                : s.StartsWith("DELETE FROM [dbo].[SchemaInfo]") ? "-" + Args[i][0] + Args[i][1] : null)
                .Where(s => s != null).ToList();
        }
    }
}
