/*
 * Reads the statistic events for an event source, and one source's events as a string-keyed
 * dictionary.
 */
using System.Collections.Generic;
using Torsalin.Interfaces.Statistic;

namespace Torsalin.Statistic
{
    public interface IStatistic2
    {
        ICollection<StatisticEvent> GetStatistics(string eventSourceName);
        Dictionary<string, StatEventInfo> GetEvents(string eventSourceName, string sourceID);
    }
}
