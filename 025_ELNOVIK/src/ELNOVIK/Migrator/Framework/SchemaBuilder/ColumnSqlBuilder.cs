using System;
using System.Data;
using System.Globalization;

namespace ELNOVIK.Migrator.Framework.SchemaBuilder
{
    /// <summary>
    /// T-SQL text of column definitions: type names, nullability, identity and defaults.
    /// </summary>
    public static class ColumnSqlBuilder
    {
        /// <summary>
        /// E.g. [Name] nvarchar(50) NOT NULL DEFAULT ('') ; the primary key is left to the caller.
        /// </summary>
        public static string Definition(Column column)
        {
            var p = column.ColumnProperty;
            var sql = "[" + column.Name + "] " + TypeName(column.ColumnType);
            // SQL Server numbers only integer columns; an identity Guid gets new ids by default.
            var guidIdentity = (p & ColumnProperty.Identity) != 0 && column.ColumnType.DataType == DbType.Guid;
            if ((p & ColumnProperty.Identity) != 0 && !guidIdentity)
                sql += " IDENTITY(1,1)";
            if ((p & ColumnProperty.NotNull) != 0)
                sql += " NOT NULL";
            else if ((p & ColumnProperty.Null) != 0)
                sql += " NULL";
            if (column.DefaultValue != null || guidIdentity)
                sql += " DEFAULT (" + Literal(column.DefaultValue ?? "newid()") + ")";
            return sql;
        }

        /// <summary>
        /// A string is taken as a SQL expression as it stands; other values become literals.
        /// </summary>
        public static string Literal(object value)
        {
            if (value is bool)
                return (bool)value ? "1" : "0";
            var formattable = value as IFormattable;
            return formattable != null && !(value is string)
                ? formattable.ToString(null, CultureInfo.InvariantCulture)
                : Convert.ToString(value);
        }

        public static string TypeName(ColumnType type)
        {
            var n = type.Length;
            switch (type.DataType)
            {
                case DbType.AnsiString: return "varchar(" + Size(n, 8000, 255) + ")";
                case DbType.AnsiStringFixedLength: return "char(" + (n ?? 1) + ")";
                case DbType.String: return "nvarchar(" + Size(n, 4000, 255) + ")";
                case DbType.StringFixedLength: return "nchar(" + (n ?? 1) + ")";
                case DbType.Binary: return "varbinary(" + Size(n, 8000, 8000) + ")";
                case DbType.Boolean: return "bit";
                case DbType.Byte: return "tinyint";
                case DbType.Int16: return "smallint";
                case DbType.Int32: return "int";
                case DbType.Int64: return "bigint";
                case DbType.Currency: return "money";
                case DbType.Single: return "real";
                case DbType.Double: return "float";
                case DbType.Decimal: return "decimal" + Precision(type);
                case DbType.VarNumeric: return "numeric" + Precision(type);
                case DbType.Date: return "date";
                case DbType.DateTime: return "datetime";
                case DbType.Guid: return "uniqueidentifier";
                case DbType.Xml: return "xml";
                default: throw new NotSupportedException("Column type not supported: " + type.DataType);
            }
        }

        private static string Size(int? length, int max, int byDefault)
        {
            var n = length ?? byDefault;
            return n > max ? "max" : n.ToString(CultureInfo.InvariantCulture);
        }

        private static string Precision(ColumnType type)
        {
            if (type.Length == null)
                return "(18, 0)";
            return "(" + type.Length + ", " + (type.Scale ?? 0) + ")";
        }
    }
}
