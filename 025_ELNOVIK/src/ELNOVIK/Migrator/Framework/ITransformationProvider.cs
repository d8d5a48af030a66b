using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace ELNOVIK.Migrator.Framework
{
    /// <summary>
    /// What a migration may do to the database. Table names accept "schema.name" strings.
    /// </summary>
    public interface ITransformationProvider : IDisposable
    {
        /// <summary>Command timeout in seconds for every later command.</summary>
        int CommandTimeOut { get; set; }

        /// <summary>Runs a script; lines holding only GO split it into batches.</summary>
        int ExecuteNonQuery(string sql);

        object ExecuteScalar(string sql);

        IDataReader ExecuteReader(string sql);

        /// <summary>Reads rows into new objects of the type, columns matched to properties by name.</summary>
        IList ExecuteObjects(Type type, string sql);

        int Insert(SchemaQualifiedObjectName table, string[] columns, object[] values);

        /// <summary>Inserts one row per object, from its public properties.</summary>
        int Insert(SchemaQualifiedObjectName table, IEnumerable rows);

        int Update(SchemaQualifiedObjectName table, string[] columns, object[] values, string where = null);

        /// <summary>Per object: updates the row whose key column holds the object's key value.</summary>
        int Update(SchemaQualifiedObjectName table, IEnumerable rows, string keyColumn);

        int Delete(SchemaQualifiedObjectName table, string where = null);

        /// <summary>Per object: updates the row matching it on the key columns, or inserts it.</summary>
        void InsertOrUpdate(SchemaQualifiedObjectName table, IEnumerable rows, params string[] keyColumns);

        void AddTable(SchemaQualifiedObjectName table, params Column[] columns);

        void RemoveTable(SchemaQualifiedObjectName table);

        void RenameTable(SchemaQualifiedObjectName table, string newName);

        bool TableExists(SchemaQualifiedObjectName table);

        void AddColumn(SchemaQualifiedObjectName table, Column column);

        void AddColumn(SchemaQualifiedObjectName table, string column, ColumnType type, ColumnProperty property = ColumnProperty.None, object defaultValue = null);

        void ChangeColumn(SchemaQualifiedObjectName table, string column, ColumnType type, bool notNull);

        void ChangeColumn(SchemaQualifiedObjectName table, string column, Func<ColumnType> type, bool notNull);

        void RemoveColumn(SchemaQualifiedObjectName table, string column);

        void RenameColumn(SchemaQualifiedObjectName table, string oldName, string newName);

        bool ColumnExists(SchemaQualifiedObjectName table, string column);

        void ChangeDefaultValue(SchemaQualifiedObjectName table, string column, object newDefaultValue);

        void AddForeignKey(string name, SchemaQualifiedObjectName table, string column, SchemaQualifiedObjectName refTable, string refColumn,
            ForeignKeyConstraint onDelete = ForeignKeyConstraint.NoAction, ForeignKeyConstraint onUpdate = ForeignKeyConstraint.NoAction);

        /// <summary>checkExisting false adds the key WITH NOCHECK: rows already there are not checked.</summary>
        void AddForeignKey(string name, SchemaQualifiedObjectName table, string column, SchemaQualifiedObjectName refTable, string refColumn,
            bool checkExisting, ForeignKeyConstraint onDelete = ForeignKeyConstraint.NoAction, ForeignKeyConstraint onUpdate = ForeignKeyConstraint.NoAction);

        void AddForeignKey(string name, SchemaQualifiedObjectName table, string[] columns, SchemaQualifiedObjectName refTable, string[] refColumns,
            ForeignKeyConstraint onDelete = ForeignKeyConstraint.NoAction, ForeignKeyConstraint onUpdate = ForeignKeyConstraint.NoAction);

        void AddForeignKey(string name, SchemaQualifiedObjectName table, string[] columns, SchemaQualifiedObjectName refTable, string[] refColumns,
            bool checkExisting, ForeignKeyConstraint onDelete = ForeignKeyConstraint.NoAction, ForeignKeyConstraint onUpdate = ForeignKeyConstraint.NoAction);

        void AddPrimaryKey(string name, SchemaQualifiedObjectName table, params string[] columns);

        void AddUniqueConstraint(string name, SchemaQualifiedObjectName table, params string[] columns);

        void AddCheckConstraint(string name, SchemaQualifiedObjectName table, string checkSql, bool checkExisting = true);

        void RemoveConstraint(SchemaQualifiedObjectName table, string name);

        bool ConstraintExists(SchemaQualifiedObjectName table, string name);

        void AddIndex(string name, bool unique, SchemaQualifiedObjectName table, params string[] columns);

        void RemoveIndex(string name, SchemaQualifiedObjectName table);

        bool IndexExists(string name, SchemaQualifiedObjectName table);

        /// <summary>Versions recorded as applied under the key, in ascending order.</summary>
        IList<long> GetAppliedMigrations(string key);

        void MigrationApplied(long version, string key);

        void MigrationUnApplied(long version, string key);

        void BeginTransaction();

        void Commit();

        void Rollback();
    }
}
