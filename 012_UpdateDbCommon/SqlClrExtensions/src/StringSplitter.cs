using System;
using System.Collections;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

/// <summary>
/// dbo.Split(@input): the comma separated elements of a list, trimmed, one row each (StringElement).
/// </summary>
public class StringSplitter
{
    [SqlFunction(FillRowMethodName = "FillRow", TableDefinition = "StringElement nvarchar(128)")]
    public static IEnumerable Split(SqlString input)
    {
        if (input.IsNull)
            return new string[0];
        return Array.FindAll(Array.ConvertAll(input.Value.Split(','), s => s.Trim()), s => s.Length > 0);
    }

    public static void FillRow(object row, out SqlString stringElement)
    {
        stringElement = new SqlString((string)row);
    }
}
