using System.Collections;
using System.Data.SqlTypes;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.Server;

/// <summary>
/// RegexMatches and RegexReplace over .NET regular expressions.
/// </summary>
public class RegularExpression
{
    /// <summary>
    /// RegexMatches(@input, @pattern): one row for each capture of each group (group 0 is the whole
    /// match) of each match; MatchID counts the matches from 0.
    /// </summary>
    [SqlFunction(FillRowMethodName = "FillMatch", TableDefinition = "MatchID int, MatchIndex int, MatchValue nvarchar(4000), GroupID int, GroupIndex int, GroupValue nvarchar(4000), CaptureIndex int, CaptureValue nvarchar(4000)")]
    public static IEnumerable Matches(SqlString input, SqlString pattern)
    {
        if (input.IsNull || pattern.IsNull)
            yield break;
        int matchId = 0;
        foreach (Match match in Regex.Matches(input.Value, pattern.Value))
        {
            for (int groupId = 0; groupId < match.Groups.Count; groupId++)
            {
                Group group = match.Groups[groupId];
                foreach (Capture capture in group.Captures)
                    yield return new object[] { matchId, match.Index, match.Value, groupId, group.Index, group.Value, capture.Index, capture.Value };
            }
            matchId++;
        }
    }

    public static void FillMatch(object row, out SqlInt32 matchId, out SqlInt32 matchIndex, out SqlString matchValue, out SqlInt32 groupId, out SqlInt32 groupIndex, out SqlString groupValue, out SqlInt32 captureIndex, out SqlString captureValue)
    {
        var values = (object[])row;
        matchId = (int)values[0];
        matchIndex = (int)values[1];
        matchValue = (string)values[2];
        groupId = (int)values[3];
        groupIndex = (int)values[4];
        groupValue = (string)values[5];
        captureIndex = (int)values[6];
        captureValue = (string)values[7];
    }

    /// <summary>
    /// RegexReplace(@input, @pattern, @replacement); NULL when any argument is NULL.
    /// </summary>
    [SqlFunction(IsDeterministic = true, IsPrecise = true)]
    public static SqlString Replace(SqlString input, SqlString pattern, SqlString replacement)
    {
        if (input.IsNull || pattern.IsNull || replacement.IsNull)
            return SqlString.Null;
        return new SqlString(Regex.Replace(input.Value, pattern.Value, replacement.Value));
    }
}
