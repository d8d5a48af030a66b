using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using ELNOVIK.Migrator.Framework.SchemaBuilder;
using ELNOVIK.Migrator.Framework.TableNameMappers;
using ELNOVIK.Migrator.Framework.Transformations;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;

namespace ELNOVIK.Migrator.Providers
{
    /// <summary>
    /// Turns the migrations' calls into T-SQL and runs them on SQL Server through one connection.
    /// Every command goes through Execute, Scalar or Reader with its values as @p0, @p1 ...
    /// </summary>
    public class SqlServerTransformationProvider : ITransformationProvider
    {
        /// <summary>Applied versions per key.</summary>
        private const string SchemaInfo = "[dbo].[SchemaInfo]";

        /// <summary>Drops the default constraint of column @p1 of table @p0, if it has one.</summary>
        private const string DropDefaultSql = @"DECLARE @df sysname = (SELECT d.name FROM sys.default_constraints d
JOIN sys.columns c ON c.object_id = d.parent_object_id AND c.column_id = d.parent_column_id
WHERE d.parent_object_id = OBJECT_ID(@p0) AND c.name = @p1);
IF @df IS NOT NULL EXEC(N'ALTER TABLE ' + @p0 + N' DROP CONSTRAINT [' + @df + N']');
";

        private readonly SqlConnection connection;

        private SqlTransaction transaction;

        public SqlServerTransformationProvider(string connectionString)
        {
            connection = new SqlConnection(connectionString);
            CommandTimeOut = 30;
        }

        public int CommandTimeOut { get; set; }

        #region Commands

        public int ExecuteNonQuery(string sql)
        {
            return BatchSplitter.Split(sql).Sum(batch => Execute(batch));
        }

        public object ExecuteScalar(string sql)
        {
            return Scalar(sql);
        }

        public IDataReader ExecuteReader(string sql)
        {
            return Reader(sql);
        }

        public IList ExecuteObjects(Type type, string sql)
        {
            var list = new ArrayList();
            using (var reader = Reader(sql))
                while (reader.Read())
                    list.Add(RowMapper.Read(type, reader));
            return list;
        }

        protected virtual int Execute(string sql, params object[] args)
        {
            using (var command = Command(sql, args))
                return command.ExecuteNonQuery();
        }

        protected virtual object Scalar(string sql, params object[] args)
        {
            using (var command = Command(sql, args))
                return command.ExecuteScalar();
        }

        protected virtual IDataReader Reader(string sql, params object[] args)
        {
            using (var command = Command(sql, args))
                return command.ExecuteReader();
        }

        private SqlCommand Command(string sql, object[] args)
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();
            var command = new SqlCommand(sql, connection, transaction) { CommandTimeout = CommandTimeOut };
            for (int i = 0; i < args.Length; i++)
                command.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return command;
        }

        private bool Exists(string sql, params object[] args)
        {
            return Convert.ToInt32(Scalar(sql, args)) > 0;
        }

        private static string List(IEnumerable<string> columns)
        {
            return string.Join(", ", columns.Select(c => "[" + c + "]"));
        }

        #endregion

        #region Data

        public int Insert(SchemaQualifiedObjectName table, string[] columns, object[] values)
        {
            var names = Enumerable.Range(0, columns.Length).Select(i => "@p" + i);
            return Execute(string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table, List(columns), string.Join(", ", names)), values);
        }

        public int Insert(SchemaQualifiedObjectName table, IEnumerable rows)
        {
            int count = 0;
            foreach (var row in rows)
            {
                var values = RowMapper.GetValues(row);
                count += Insert(table, values.Select(v => v.Key).ToArray(), values.Select(v => v.Value).ToArray());
            }
            return count;
        }

        public int Update(SchemaQualifiedObjectName table, string[] columns, object[] values, string where = null)
        {
            var set = string.Join(", ", columns.Select((c, i) => "[" + c + "] = @p" + i));
            return Execute(string.Format("UPDATE {0} SET {1}{2}", table, set, string.IsNullOrEmpty(where) ? "" : " WHERE " + where), values);
        }

        public int Update(SchemaQualifiedObjectName table, IEnumerable rows, string keyColumn)
        {
            int count = 0;
            foreach (var row in rows)
            {
                var values = RowMapper.GetValues(row);
                var key = values.First(v => string.Equals(v.Key, keyColumn, StringComparison.OrdinalIgnoreCase));
                var set = values.Where(v => !v.Equals(key)).ToList();
                count += Update(table, set.Select(v => v.Key).ToArray(), set.Select(v => v.Value).Concat(new[] { key.Value }).ToArray(),
                    "[" + key.Key + "] = @p" + set.Count);
            }
            return count;
        }

        public int Delete(SchemaQualifiedObjectName table, string where = null)
        {
            return Execute(string.Format("DELETE FROM {0}{1}", table, string.IsNullOrEmpty(where) ? "" : " WHERE " + where));
        }

        public void InsertOrUpdate(SchemaQualifiedObjectName table, IEnumerable rows, params string[] keyColumns)
        {
            foreach (var row in rows)
            {
                var values = RowMapper.GetValues(row);
                var index = values.Select((v, i) => new { v.Key, Param = "@p" + i }).ToList();
                var keys = index.Where(c => keyColumns.Contains(c.Key, StringComparer.OrdinalIgnoreCase)).ToList();
                var where = string.Join(" AND ", keys.Select(c => "[" + c.Key + "] = " + c.Param));
                var set = string.Join(", ", index.Except(keys).Select(c => "[" + c.Key + "] = " + c.Param));
                var sql = string.Format("IF EXISTS (SELECT 1 FROM {0} WHERE {1})\n{2}\nELSE INSERT INTO {0} ({3}) VALUES ({4})",
                    table, where, set.Length == 0 ? "SELECT 0" : "UPDATE " + table + " SET " + set + " WHERE " + where,
                    List(values.Select(v => v.Key)), string.Join(", ", index.Select(c => c.Param)));
                Execute(sql, values.Select(v => v.Value).ToArray());
            }
        }

        #endregion

        #region Tables and columns

        public void AddTable(SchemaQualifiedObjectName table, params Column[] columns)
        {
            var definitions = columns.Select(ColumnSqlBuilder.Definition).ToList();
            var keys = columns.Where(c => c.IsPrimaryKey).Select(c => c.Name).ToList();
            if (keys.Count > 0)
                definitions.Add(string.Format("CONSTRAINT [PK_{0}] PRIMARY KEY ({1})", table.Name, List(keys)));
            Execute(string.Format("CREATE TABLE {0} ({1})", table, string.Join(", ", definitions)));
        }

        public void RemoveTable(SchemaQualifiedObjectName table)
        {
            Execute(string.Format("DROP TABLE {0}", table));
        }

        public void RenameTable(SchemaQualifiedObjectName table, string newName)
        {
            Execute("EXEC sp_rename @p0, @p1", table.ToString(), newName);
        }

        public bool TableExists(SchemaQualifiedObjectName table)
        {
            return Exists("SELECT COUNT(*) FROM sys.tables WHERE object_id = OBJECT_ID(@p0)", table.ToString());
        }

        public void AddColumn(SchemaQualifiedObjectName table, Column column)
        {
            Execute(string.Format("ALTER TABLE {0} ADD {1}{2}", table, ColumnSqlBuilder.Definition(column), column.IsPrimaryKey ? " PRIMARY KEY" : ""));
        }

        public void AddColumn(SchemaQualifiedObjectName table, string column, ColumnType type, ColumnProperty property = ColumnProperty.None, object defaultValue = null)
        {
            AddColumn(table, new Column(column, type, property, defaultValue));
        }

        public void ChangeColumn(SchemaQualifiedObjectName table, string column, ColumnType type, bool notNull)
        {
            Execute(string.Format("ALTER TABLE {0} ALTER COLUMN [{1}] {2} {3}", table, column, ColumnSqlBuilder.TypeName(type), notNull ? "NOT NULL" : "NULL"));
        }

        public void ChangeColumn(SchemaQualifiedObjectName table, string column, Func<ColumnType> type, bool notNull)
        {
            ChangeColumn(table, column, type(), notNull);
        }

        /// <summary>
        /// Drops the column's default constraint first: SQL Server refuses to drop a column that has one.
        /// </summary>
        public void RemoveColumn(SchemaQualifiedObjectName table, string column)
        {
            Execute(DropDefaultSql + string.Format("ALTER TABLE {0} DROP COLUMN [{1}]", table, column), table.ToString(), column);
        }

        public void RenameColumn(SchemaQualifiedObjectName table, string oldName, string newName)
        {
            Execute("EXEC sp_rename @p0, @p1, 'COLUMN'", table + ".[" + oldName + "]", newName);
        }

        public bool ColumnExists(SchemaQualifiedObjectName table, string column)
        {
            return Exists("SELECT COUNT(*) FROM sys.columns WHERE object_id = OBJECT_ID(@p0) AND name = @p1", table.ToString(), column);
        }

        public void ChangeDefaultValue(SchemaQualifiedObjectName table, string column, object newDefaultValue)
        {
            var sql = DropDefaultSql;
            if (newDefaultValue != null)
                sql += string.Format("ALTER TABLE {0} ADD DEFAULT ({1}) FOR [{2}]", table, ColumnSqlBuilder.Literal(newDefaultValue), column);
            Execute(sql, table.ToString(), column);
        }

        #endregion

        #region Constraints and indexes

        public void AddForeignKey(string name, SchemaQualifiedObjectName table, string column, SchemaQualifiedObjectName refTable, string refColumn,
            ForeignKeyConstraint onDelete = ForeignKeyConstraint.NoAction, ForeignKeyConstraint onUpdate = ForeignKeyConstraint.NoAction)
        {
            AddForeignKey(name, table, new[] { column }, refTable, new[] { refColumn }, true, onDelete, onUpdate);
        }

        public void AddForeignKey(string name, SchemaQualifiedObjectName table, string column, SchemaQualifiedObjectName refTable, string refColumn,
            bool checkExisting, ForeignKeyConstraint onDelete = ForeignKeyConstraint.NoAction, ForeignKeyConstraint onUpdate = ForeignKeyConstraint.NoAction)
        {
            AddForeignKey(name, table, new[] { column }, refTable, new[] { refColumn }, checkExisting, onDelete, onUpdate);
        }

        public void AddForeignKey(string name, SchemaQualifiedObjectName table, string[] columns, SchemaQualifiedObjectName refTable, string[] refColumns,
            ForeignKeyConstraint onDelete = ForeignKeyConstraint.NoAction, ForeignKeyConstraint onUpdate = ForeignKeyConstraint.NoAction)
        {
            AddForeignKey(name, table, columns, refTable, refColumns, true, onDelete, onUpdate);
        }

        public void AddForeignKey(string name, SchemaQualifiedObjectName table, string[] columns, SchemaQualifiedObjectName refTable, string[] refColumns,
            bool checkExisting, ForeignKeyConstraint onDelete = ForeignKeyConstraint.NoAction, ForeignKeyConstraint onUpdate = ForeignKeyConstraint.NoAction)
        {
            Execute(string.Format("ALTER TABLE {0}{1} ADD CONSTRAINT [{2}] FOREIGN KEY ({3}) REFERENCES {4} ({5}){6}{7}",
                table, checkExisting ? "" : " WITH NOCHECK", name, List(columns), refTable, List(refColumns),
                Action(" ON DELETE ", onDelete), Action(" ON UPDATE ", onUpdate)));
        }

        private static string Action(string clause, ForeignKeyConstraint action)
        {
            switch (action)
            {
                case ForeignKeyConstraint.Cascade: return clause + "CASCADE";
                case ForeignKeyConstraint.SetNull: return clause + "SET NULL";
                case ForeignKeyConstraint.SetDefault: return clause + "SET DEFAULT";
                case ForeignKeyConstraint.NoAction:
                case ForeignKeyConstraint.Restrict: return clause + "NO ACTION";
                default: return "";
            }
        }

        public void AddPrimaryKey(string name, SchemaQualifiedObjectName table, params string[] columns)
        {
            Execute(string.Format("ALTER TABLE {0} ADD CONSTRAINT [{1}] PRIMARY KEY ({2})", table, name, List(columns)));
        }

        public void AddUniqueConstraint(string name, SchemaQualifiedObjectName table, params string[] columns)
        {
            Execute(string.Format("ALTER TABLE {0} ADD CONSTRAINT [{1}] UNIQUE ({2})", table, name, List(columns)));
        }

        public void AddCheckConstraint(string name, SchemaQualifiedObjectName table, string checkSql, bool checkExisting = true)
        {
            Execute(string.Format("ALTER TABLE {0}{1} ADD CONSTRAINT [{2}] CHECK ({3})", table, checkExisting ? "" : " WITH NOCHECK", name, checkSql));
        }

        public void RemoveConstraint(SchemaQualifiedObjectName table, string name)
        {
            Execute(string.Format("ALTER TABLE {0} DROP CONSTRAINT [{1}]", table, name));
        }

        public bool ConstraintExists(SchemaQualifiedObjectName table, string name)
        {
            return Exists("SELECT COUNT(*) FROM sys.objects WHERE parent_object_id = OBJECT_ID(@p0) AND name = @p1", table.ToString(), name);
        }

        public void AddIndex(string name, bool unique, SchemaQualifiedObjectName table, params string[] columns)
        {
            Execute(string.Format("CREATE {0}INDEX [{1}] ON {2} ({3})", unique ? "UNIQUE " : "", name, table, List(columns)));
        }

        public void RemoveIndex(string name, SchemaQualifiedObjectName table)
        {
            Execute(string.Format("DROP INDEX [{0}] ON {1}", name, table));
        }

        public bool IndexExists(string name, SchemaQualifiedObjectName table)
        {
            return Exists("SELECT COUNT(*) FROM sys.indexes WHERE object_id = OBJECT_ID(@p0) AND name = @p1", table.ToString(), name);
        }

        #endregion

        #region Versions and transactions

        public IList<long> GetAppliedMigrations(string key)
        {
            Execute("IF OBJECT_ID(N'" + SchemaInfo + "', N'U') IS NULL CREATE TABLE " + SchemaInfo +
                " ([Key] nvarchar(200) NOT NULL, [Version] bigint NOT NULL, CONSTRAINT [PK_SchemaInfo] PRIMARY KEY ([Key], [Version]))");
            var versions = new List<long>();
            using (var reader = Reader("SELECT [Version] FROM " + SchemaInfo + " WHERE [Key] = @p0 ORDER BY [Version]", key))
                while (reader.Read())
                    versions.Add(Convert.ToInt64(reader[0]));
            return versions;
        }

        public void MigrationApplied(long version, string key)
        {
            Execute("INSERT INTO " + SchemaInfo + " ([Key], [Version]) VALUES (@p0, @p1)", key, version);
        }

        public void MigrationUnApplied(long version, string key)
        {
            Execute("DELETE FROM " + SchemaInfo + " WHERE [Key] = @p0 AND [Version] = @p1", key, version);
        }

        public virtual void BeginTransaction()
        {
            if (transaction != null)
                return;
            if (connection.State != ConnectionState.Open)
                connection.Open();
            transaction = connection.BeginTransaction();
        }

        /// <summary>Commits the open transaction, if any; later commands run without one.</summary>
        public virtual void Commit()
        {
            if (transaction != null)
                transaction.Commit();
            transaction = null;
        }

        public virtual void Rollback()
        {
            if (transaction != null)
                transaction.Rollback();
            transaction = null;
        }

        public void Dispose()
        {
            Rollback();
            connection.Dispose();
        }

        #endregion
    }
}
