/*
 * Keeps an in-memory record of data exchanges, grouped by an integer abonent key, with each
 * element tying a DataKey and ChannelId to a Date and an integer Status. RegisterData inserts or
 * refreshes elements, and the other methods read them back as statuses, counts, unanswered
 * summaries and elapsed time. Every method locks the stats dictionary itself.
 */
using Priravo.Server.Linking.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Priravo.Server.Linking.Services
{
    public class DataExchangeStatistic
    {
        /// <summary>
        /// Maps each abonent to its elements and is also the lock object for every method.
        /// </summary>
        Dictionary<int, List<DataExchangeStatisticElement>> stats = new Dictionary<int, List<DataExchangeStatisticElement>>();

        public DataExchangeStatistic()
        {
        }

        /// <summary>
        /// Copies the matches from all abonents into a new list, so the caller can enumerate it
        /// after the lock is released.
        /// </summary>
        public IList<DataExchangeStatisticElement> GetStatElemensForSend(string dataKey)
        {
            lock (stats)
            {
                return (from x in (stats.Values.SelectMany(s => s, (s, el) => new { s, el })).Where(a => a.el.DataKey == dataKey)
                        select x.el).ToList();
            }
        }

        private void CheckStatElement(int Abonent)
        {
            lock (stats)
            {
                // Checked only under the lock: the counters call this outside their own lock,
                // while another thread may be adding a key.
                if (!stats.ContainsKey(Abonent))
                {
                    stats[Abonent] = new List<DataExchangeStatisticElement>();
                }
            }
        }

        public void RegisterData(int Abonent, string DataKey, int ChannelId, int Status = 0)
        {
            lock (stats)
            {
                // Monitor locks are re-entrant, so calling CheckStatElement while this thread
                // already holds the lock does not deadlock.
                CheckStatElement(Abonent);
                var existStatElements = (from x in stats[Abonent]
                                         where x.DataKey == DataKey && x.ChannelId == ChannelId
                                         select x).ToList();
                // Matching elements are updated in place, so registering the same key on the same
                // channel again does not raise the counts.
                if (existStatElements.Count > 0)
                {
                    existStatElements.ForEach(x =>
                    {
                        x.Status = Status;
                        x.Date = DateTime.Now;
                    });
                }
                else
                {
                    stats[Abonent].Add(new DataExchangeStatisticElement()
                    {
                        ChannelId = ChannelId,
                        DataKey = DataKey,
                        Date = DateTime.Now,
                        Status = Status
                    });
                }
            }

        }

        /// <summary>
        /// Searches all abonents. A status 1 element wins, so statuses 2 and 1 for one key give 1.
        /// Otherwise the first match's status is returned, and -1 if the key was never registered.
        /// </summary>
        public int GetMessageStatus(string dataKey)
        {
            lock (stats)
            {
                var elems = (from x in (stats.SelectMany(s => s.Value, (s, elem) => new { s, elem })).Where(a => a.elem.DataKey == dataKey)
                             select x.elem).ToList();
                var suc = elems.FirstOrDefault(x => x.Status == 1);
                if (suc != null)
                    return suc.Status;
                var sm = elems.FirstOrDefault();
                if (sm != null)
                    return sm.Status;
                return -1;
            }

        }

        public int GetTotalCount(int Abonent, int ChannelId)
        {
            // Creates the abonent's list if it is missing, so the indexer below cannot throw and
            // an unknown abonent yields 0.
            CheckStatElement(Abonent);
            lock (stats)
            {
                return stats[Abonent].Count(x => x.ChannelId == ChannelId);
            }

        }

        /// <summary>
        /// Sums over all abonents without creating any entry.
        /// </summary>
        public int GetTotalCount(int ChannelId)
        {
            lock (stats)
            {
                return (from x in stats
                        select x.Value.Count(y => y.ChannelId == ChannelId)).Sum();
            }
        }

        public int GetSentCount(int Abonent, int ChannelId)
        {
            CheckStatElement(Abonent);
            lock (stats)
            {
                return stats[Abonent].Count(x => x.ChannelId == ChannelId && x.Status == 1);
            }

        }
        public int GetSentCount(int ChannelId)
        {
            lock (stats)
            {
                return (from x in stats
                        select x.Value.Count(y => y.ChannelId == ChannelId && y.Status == 1)).Sum();
            }
        }

        public int GetFailCount(int Abonent, int ChannelId)
        {
            CheckStatElement(Abonent);
            lock (stats)
            {
                return stats[Abonent].Count(x => x.ChannelId == ChannelId && x.Status == 2);
            }

        }
        public int GetFailCount(int ChannelId)
        {
            lock (stats)
            {
                return (from x in stats
                        select x.Value.Count(y => y.ChannelId == ChannelId && y.Status == 2)).Sum();
            }
        }

        /// <summary>
        /// Unlike the counters, this does not create the abonent first, so an unknown abonent makes
        /// the indexer throw KeyNotFoundException.
        /// </summary>
        public void ClearCount(int abonent, int channelId)
        {
            lock (stats)
            {
                var elm = (from x in stats[abonent].Where(x => x.ChannelId == channelId) select x).ToList();
                // Removal runs over the copied list because the stored list cannot change while it
                // is being enumerated.
                elm.ForEach(x => stats[abonent].Remove(x));
            }
        }

        /// <summary>
        /// An abonent qualifies if any of its elements has status 0. Each of its distinct channels
        /// is then reported with a count of all its elements, whatever their status. For example,
        /// channel 1 with statuses 0 and 1 gives a count of 2.
        /// </summary>
        public dynamic GetUnansweredCounts()
        {
            lock (stats)
            {
                var unAnswered = from x in stats.Where(x => x.Value.Any(y => y.Status == 0))
                                 select x;
                var total = new List<object>();
                foreach (var item in unAnswered)
                {
                    foreach (var ch in item.Value.Select(x => x.ChannelId).Distinct())
                    {
                        total.Add(new { Abonent = item.Key, ChannelId = ch, Count = stats[item.Key].Count(x => x.ChannelId == ch) });
                    }
                }
                return total;
            }
        }

        public TimeSpan GetElaspedSinceLastTicket(int abonent, int channel)
        {
            CheckStatElement(abonent);
            lock (stats)
            {
                // First throws InvalidOperationException when the abonent has no element on this
                // channel.
                var date = (from x in stats[abonent].Where(x => x.ChannelId == channel)
                            orderby x.Date descending
                            select x).First().Date;
                return (DateTime.Now - date);
            }
        }
    }
}
