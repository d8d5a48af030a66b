/*
 * Sends each abonent on a channel the list of other abonents that are online on it. Once Start is
 * called, a timer runs a round after 15 seconds and then every 60 seconds. Each round looks up the
 * local node's abonent number in the database. It then puts one rerouting message per target on
 * the channel's read branch of the queue service. Stop disarms the timer and Dispose releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Priravo.Server.Linking.Model;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Queue;
using System.Threading;
using Priravo.Server.Linking.Services;
using System.Data.Objects;
using Data.Linking.Model.Old;

namespace Priravo.Server.Linking.Channels.WcfTcpChannel
{
    internal sealed class WcfChannelAbonentStateSender : IDisposable
    { 
        private WcfTcpChannelService transferer;
        private Timer sendTimer;
        private bool isRunning;

        /// <summary>
        /// Only creates the timer; it stays disarmed until Start runs, here when startTimer is true
        /// or later from the caller.
        /// </summary>
        internal WcfChannelAbonentStateSender(WcfTcpChannelService transferer, bool startTimer = false)
        {
            this.transferer = transferer;
            this.sendTimer = new Timer(sendTimer_Tick);
            if (startTimer) Start();
        }

        private void sendTimer_Tick(object o)
        {
            try
            {
                PostAbonentsOnline();
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed so that it does not escape on the timer's
                // thread, and later ticks keep running.
                RC.GetUnsafe<ILog>().Error(ex, true);
            }
        }

        internal void Start()
        {
            // Without this guard a second Start would re-arm the timer and push the next round
            // back to 15 seconds away.
            if (isRunning)
                return;
            sendTimer.Change(15000, 60000);
            isRunning = true;
        }

        internal void Stop()
        {
            // A value of -1 for both due time and period disables the timer without disposing it,
            // so Start can arm it again.
            sendTimer.Change(-1, -1);
            isRunning = false;
        }

        /// <summary>
        /// метод рассылает по всем абонентам, которые определены в хосте подключения, список всех подключенных на данный момент абонентов
        /// </summary>
        internal void PostAbonentsOnline(int? abonentNumber = null)
        {
            try
            {
                List<int> onlineAbonents = null;
                // With no argument, every abonent returned by the query with the true flag is a
                // target; with a number, only that abonent is.
                if (abonentNumber == null)
                    onlineAbonents = RC.Get<ServerAbonentStateManager>().GetAbonentsOnline(transferer.ChannelId, true);
                else
                {
                    onlineAbonents = new List<int>();
                    onlineAbonents.Add(abonentNumber.Value);
                }
                // Returning here skips the database lookup when there is no one to send to.
                if (onlineAbonents.Count == 0)
                    return;

                int realNodeAbonent;
                using (var linkingDC = transferer.CreateContext())
                {
                    // The current node is the first Abonent row whose id appears as cAbonentID in
                    // no ServerLogin row.
                    var node = linkingDC.Abonent.FirstOrDefault(x => linkingDC.ServerLogin.All(y => y.cAbonentID != x.id));
                    if (node == null)
                        throw new TorsalinException("PostAbonentsOnline: Не найден текущий абонент");
                    // cVip must hold a decimal integer; a FormatException from int.Parse goes to
                    // the general catch below and is wrapped there.
                    realNodeAbonent = int.Parse(node.cVip);
                }
                var queueService = RC.Get<IMService>();
                var allOnlineAbonents = RC.Get<ServerAbonentStateManager>().GetAbonentsOnline(transferer.ChannelId, false);
                foreach (var item in onlineAbonents)
                {
                    // Each target gets the list from the false-flag query without its own number.
                    // Except also drops duplicates, so an online list of 3, 5, 5, 7 sent to 5
                    // becomes 3, 7.
                    queueService.Put(transferer.BranchToReadData, new TorsalinRawMessage
                    {
                        Channel = transferer,
                        IsReroutingData = true,
                        TotalDestintaion = item,
                        RoutedBy = realNodeAbonent,
                        OriginalSource = realNodeAbonent,
                        
                        DataObject = new TorsalinRawNodeInfo(allOnlineAbonents.Except(new[] { item }).ToList())
                        {
                            NodeAbonent = realNodeAbonent
                        }
                    });
                }
            }
            catch (TorsalinException)
            {
                // TorsalinException passes through unwrapped; any other exception is logged and then
                // wrapped.
                throw;
            }
            catch (Exception ex)
            {
                RC.GetUnsafe<ILog>().Error("Ошибка при рассылке списка подключенных абонентов", ex, true);
                throw new TorsalinException("Ошибка при рассылке списка подключенных абонентов", ex);
            }
        }
        public void Dispose()
        {
            if (sendTimer != null)
            {
                sendTimer.Dispose();
                sendTimer = null;
            }
            
        }
    }
}
