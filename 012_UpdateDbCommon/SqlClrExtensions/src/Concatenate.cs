using System;
using System.Data.SqlTypes;
using System.IO;
using System.Text;
using Microsoft.SqlServer.Server;

/// <summary>
/// dbo.Concatenate(@input, @delim): the group's non-null values joined with the delimiter, or NULL
/// for a group without values.
/// </summary>
[Serializable]
[SqlUserDefinedAggregate(Format.UserDefined, MaxByteSize = -1, IsInvariantToNulls = true, IsInvariantToDuplicates = false, IsInvariantToOrder = false)]
public class Concatenate : IBinarySerialize
{
    private StringBuilder result;
    private string delimiter;

    public void Init()
    {
        result = new StringBuilder();
        delimiter = string.Empty;
    }

    public void Accumulate(SqlString input, SqlString delim)
    {
        if (input.IsNull)
            return;
        delimiter = delim.IsNull ? string.Empty : delim.Value;
        if (result.Length > 0)
            result.Append(delimiter);
        result.Append(input.Value);
    }

    /// <summary>
    /// Joins a partial result of a parallel plan.
    /// </summary>
    public void Merge(Concatenate other)
    {
        if (other.result.Length == 0)
            return;
        if (result.Length > 0)
            result.Append(other.delimiter);
        result.Append(other.result);
    }

    public SqlString Terminate()
    {
        return result.Length == 0 ? SqlString.Null : new SqlString(result.ToString());
    }

    public void Read(BinaryReader r)
    {
        delimiter = r.ReadString();
        result = new StringBuilder(r.ReadString());
    }

    public void Write(BinaryWriter w)
    {
        w.Write(delimiter);
        w.Write(result.ToString());
    }
}
