/*
 * Tracks a message that was split into parts and folds the receipts of those parts into answers.
 * RegisterSplitted clones the message once per data packet, marks each clone with SplitSource and
 * records it as None. GetAnswerMessageForSplitted then stores each part's receipt under that
 * source and decides whether to pass the receipt on. Both methods lock the same dictionary's
 * SyncRoot, because the dictionary is shared between calls.
 */
using Priravo.Common.Linking;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using Torsalin.Common.Data;
using Torsalin.Interfaces.Logging;
using Torsalin.Snap;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Priravo.Server.Linking.Services
{
    public class SplitterManager : ISplitterManager
    {
        /// <summary>
        /// The outer key is the original message, and the inner map holds each part's latest ticket
        /// result; an entry is removed once all its parts are Success or Fail.
        /// </summary>
        Dictionary<TorsalinRawMessage, Dictionary<TorsalinRawMessage, TorsalinRawTicketResult>> splitResults = new Dictionary<TorsalinRawMessage, Dictionary<TorsalinRawMessage, TorsalinRawTicketResult>>();

        public TorsalinRawMessage[] RegisterSplitted(TorsalinRawMessage msg, Object[] datas)
        {
            List<TorsalinRawMessage> msgs = new List<TorsalinRawMessage>();

            // Метод РЕГИСТРАТОР
            lock (((ICollection)splitResults).SyncRoot)
            {
                // Registering the same message again replaces its earlier entry; an empty datas
                // array gives an empty entry and no parts.
                splitResults[msg] = new Dictionary<TorsalinRawMessage, TorsalinRawTicketResult>();

                foreach (object packet in datas)
                {
                    TorsalinRawMessage newMsg = msg.Clone() as TorsalinRawMessage;
                    newMsg.DataObject = packet;
                    newMsg.SplitSource = msg;
                    splitResults[msg][newMsg] = TorsalinRawTicketResult.None;
                    msgs.Add(newMsg);
                }
            }

            return msgs.ToArray();
        }

        public TorsalinRawMessage GetAnswerMessageForSplitted(TorsalinRawMessage originalPart, TorsalinRawMessage msgWithTicket)
        {
            // Метод АГРЕГАТОР
            lock (((ICollection)splitResults).SyncRoot)
            {
                // SplitSource must still be registered; otherwise the Dictionary indexer throws
                // KeyNotFoundException, e.g. after the entry has been removed.
                Dictionary<TorsalinRawMessage, TorsalinRawTicketResult> msgResults = splitResults[originalPart.SplitSource];

                if (msgResults != null)
                {
                    // msgWithTicket.DataObject must be a TorsalinRawTicket.
                    TorsalinRawTicket rt = msgWithTicket.DataObject as TorsalinRawTicket;
                    // Every registered part starts as None, so the totals count all parts and the
                    // entry is kept until each part has a final receipt.
                    msgResults[originalPart] = rt.ShortResult;

                    int failedCount = msgResults.Count(x => x.Value == TorsalinRawTicketResult.Fail);
                    int successCount = msgResults.Count(x => x.Value == TorsalinRawTicketResult.Success);
                    int totalCount = msgResults.Count();

                    if (failedCount + successCount == totalCount)
                    {
                        splitResults.Remove(originalPart.SplitSource);
                    }


                    // Only the first failure is passed on, and each success is passed on while no
                    // part has failed; e.g. for parts S, S, F all three tickets are returned, a
                    // later F returns null, and any other result also returns null.
                    if (rt.ShortResult == TorsalinRawTicketResult.Fail)
                    {
                        if (failedCount == 1)
                        {
                            return msgWithTicket;
                        }
                        else return null;
                    }

                    if (rt.ShortResult == TorsalinRawTicketResult.Success)
                    {
                        if (failedCount == 0)
                        {
                            return msgWithTicket;
                        }
                        else return null;
                    }
                    else return null;
                }
                else return null;
            }
        }
    }
}
