/*
 * Represents a SQL table name split into schema and name, parsed from strings like "sales.Orders"
 * with the schema defaulting to "dbo". Implicit conversions run both ways, so strings and
 * TableName values are interchangeable, and equality compares both parts with case-sensitive
 * string comparison. The list extension uses the string conversion and the == operator together to
 * search for a table given as text.
 */
using System;
using System.Collections.Generic;

namespace Torsalin.Common.DataBase
{
    public class TableName
    {
        public const string DefaultSchema = "dbo";

        string name;
        string schema;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Schema
        {
            get { return schema; }
            set { schema = value; }
        }

        public TableName(string tableName, string schema)
        {
            this.name = tableName;
            this.schema = schema;
        }

        public TableName(string name)
        {
            int dotIndex = name.IndexOf('.');
            // Only the first dot splits, and a dot at index 0 is not a separator: "x.y.z" gives
            // schema "x" and name "y.z", while ".t" keeps name ".t" with schema dbo.
            if (dotIndex > 0)
            {
                this.name = name.Substring(dotIndex + 1);
                this.schema = name.Substring(0, dotIndex);
            }
            else
            {
                this.name = name;
                schema = DefaultSchema;
            }
        }

        public override string ToString()
        {
            // A null schema from the two-argument constructor concatenates as empty, giving
            // ".name".
            return schema + '.' + name;
        }

        public string ToString(bool withBrackets)
        {
            if (withBrackets)
                return '['+schema + "].[" + name+']';
            return ToString();
        }

        public override int GetHashCode()
        {
            // Hashes only the name, which stays consistent with Equals because equal values share
            // a name; names differing only by schema land in the same bucket.
            return name.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (System.Object.ReferenceEquals(this, obj)) return true;
            var other = obj as TableName;
            if ((System.Object)other == null) return false;

            // String equality is ordinal and case-sensitive, so dbo.Orders and DBO.orders are not
            // equal.
            return this.name == other.name && this.schema == other.schema;
        }

        public static bool operator ==(TableName one, TableName two)
        {
            // Two null references count as equal, one null as unequal, so comparing with null
            // never dereferences.
            if (System.Object.ReferenceEquals(one, null) && System.Object.ReferenceEquals(two, null))
                return true;
            if (System.Object.ReferenceEquals(one, null) || System.Object.ReferenceEquals(two, null))
                return false;

            return one.name == two.name && one.schema == two.schema;
        }

        public static bool operator !=(TableName one, TableName two)
        {
            if (System.Object.ReferenceEquals(one, null) && System.Object.ReferenceEquals(two, null))
                return false;
            if (System.Object.ReferenceEquals(one, null) || System.Object.ReferenceEquals(two, null))
                return true;

            return one.name != two.name || one.schema != two.schema;
        }

        public TableName AddAfter(string postfix)
        {
            // Uses the two-argument constructor, so the schema is kept and dots in the postfix are
            // not re-parsed: sales.Orders with "_tmp" gives sales.Orders_tmp.
            return new TableName(name + postfix, Schema);
        }

        public TableName AddBefore(string prefix)
        {
            return new TableName(prefix + name, Schema);
        }

        public static implicit operator TableName(string name)
        {
            return new TableName(name);
        }

        public static implicit operator string(TableName name)
        {
            // A null TableName converts to a null string.
            if (System.Object.ReferenceEquals(name, null))
                return null;
            return name.ToString();
        }
    }

    public static class TableNameExtension
    {
        public static bool Contains(this List<TableName> collection, string tableName)
        {
            // The string is parsed by the same constructor, so "Orders" matches a list entry
            // dbo.Orders.
            TableName tName = tableName;
            return collection.Exists(x => x == tName);
        }
    }
}
