using System;
using System.Data;

namespace ELNOVIK.Migrator.Framework
{
    /// <summary>
    /// Table (or other object) name with its schema; a string "Meteo.Meteo" or "Fires" converts to it.
    /// Schema null means the connection's default schema.
    /// </summary>
    public class SchemaQualifiedObjectName
    {
        public string Name { get; set; }

        public string Schema { get; set; }

        public static implicit operator SchemaQualifiedObjectName(string name)
        {
            if (name == null)
                return null;
            var parts = name.Split(new[] { '.' }, 2);
            return parts.Length == 1
                ? new SchemaQualifiedObjectName { Name = Unquote(parts[0]) }
                : new SchemaQualifiedObjectName { Schema = Unquote(parts[0]), Name = Unquote(parts[1]) };
        }

        private static string Unquote(string s)
        {
            return s.Trim().TrimStart('[').TrimEnd(']');
        }

        /// <summary>
        /// Bracketed name ready for T-SQL, e.g. [Meteo].[Meteo] or [Fires].
        /// </summary>
        public override string ToString()
        {
            return string.IsNullOrEmpty(Schema) ? "[" + Name + "]" : "[" + Schema + "].[" + Name + "]";
        }
    }

    [Flags]
    public enum ColumnProperty
    {
        None = 0,
        Null = 1,
        NotNull = 2,
        Identity = 4,
        PrimaryKey = 8 | NotNull,
        PrimaryKeyWithIdentity = PrimaryKey | Identity
    }

    /// <summary>
    /// Action of a foreign key on delete or update; None writes no clause.
    /// </summary>
    public enum ForeignKeyConstraint
    {
        None,
        NoAction,
        Cascade,
        SetNull,
        SetDefault,
        Restrict
    }

    /// <summary>
    /// Column data type: a DbType with optional length (or precision) and scale.
    /// </summary>
    public class ColumnType
    {
        public ColumnType(DbType dataType)
        {
            DataType = dataType;
        }

        public ColumnType(DbType dataType, int length)
            : this(dataType)
        {
            Length = length;
        }

        public ColumnType(DbType dataType, int length, int scale)
            : this(dataType, length)
        {
            Scale = scale;
        }

        public DbType DataType { get; private set; }

        public int? Length { get; private set; }

        public int? Scale { get; private set; }

        public static ColumnType Boolean() { return new ColumnType(DbType.Boolean); }

        public static ColumnType DateTime() { return new ColumnType(DbType.DateTime); }

        public static ColumnType Guid() { return new ColumnType(DbType.Guid); }

        public static ColumnType Int16() { return new ColumnType(DbType.Int16); }

        public static ColumnType Int32() { return new ColumnType(DbType.Int32); }

        public static ColumnType NVarchar(int length) { return new ColumnType(DbType.String, length); }
    }

    public static class DbTypeExtensions
    {
        /// <summary>DbType.String.WithSize(50) is nvarchar(50).</summary>
        public static ColumnType WithSize(this DbType type, int size)
        {
            return new ColumnType(type, size);
        }
    }

    /// <summary>
    /// Column definition for AddTable and AddColumn. DefaultValue: a string is written as a SQL
    /// expression ("getdate()", "''"), other values as literals.
    /// </summary>
    public class Column
    {
        public Column(string name, ColumnType type, ColumnProperty property = ColumnProperty.None, object defaultValue = null)
        {
            Name = name;
            ColumnType = type;
            ColumnProperty = property;
            DefaultValue = defaultValue;
        }

        public Column(string name, DbType type, ColumnProperty property = ColumnProperty.None, object defaultValue = null)
            : this(name, new ColumnType(type), property, defaultValue)
        {
        }

        /// <summary>Takes a factory as written without the call, e.g. ColumnType.Guid.</summary>
        public Column(string name, Func<ColumnType> type, ColumnProperty property = ColumnProperty.None, object defaultValue = null)
            : this(name, type(), property, defaultValue)
        {
        }

        public string Name { get; set; }

        public ColumnType ColumnType { get; set; }

        public ColumnProperty ColumnProperty { get; set; }

        public object DefaultValue { get; set; }

        public bool IsPrimaryKey
        {
            get { return (ColumnProperty & ColumnProperty.PrimaryKey) == ColumnProperty.PrimaryKey; }
        }
    }
}
