/*
 * Extends the base state manager so that abonents going online or offline on the server are logged
 * as statistic events and broadcast. After each change, every state record is pushed to the UI
 * data message worker. Real transitions send at once; repeats are throttled to one push per
 * interval.
 */
using Torsalin;
using System;
using System.Collections;
using System.Collections.Generic;
using Yasen.Server.Linking.Interfaces;
using Priravo.Common.Linking;
using Priravo.Common.Linking;
using Priravo.Common.Linking.Model;
using Data.Linking.Model;

namespace Priravo.Server.Linking.Services
{
    public class ServerAbonentStateManager : AbonentStateManager
    {
        /// <summary>
        /// Minimum gap between unforced pushes, in milliseconds.
        /// </summary>
        int sendInterval = 15000;
        System.DateTime lastSentInfo = System.DateTime.MinValue;
        /// <summary>
        /// Отправляет абонентам данные о состояниях всех абонентов
        /// </summary>
        /// <param name="force">Отправить данные независимо от интервала отправки</param>
        public void PostAllStates(bool force = false)
        {
            // Because lastSentInfo starts at MinValue, the first unforced call always sends.
            if (force || (DateTime.Now.Subtract(lastSentInfo).TotalMilliseconds > sendInterval))
            {
                // The timestamp is updated before sending, so it still advances when no worker is
                // registered.
                lastSentInfo = DateTime.Now;
                lock (((ICollection)states).SyncRoot)
                {
                    foreach (AbonentStateRecordEventArgs p in states)
                    {
                        var uimWorker = Torsalin.ReferenceCollector.RC.Get<IUIDataMessageWorker>();
                        if (uimWorker!=null)
                            uimWorker.AbonentState(p.State.AbonentNumber, p.State.ChanneId, p.State.State);
                    }
                }
            }
        }

        public override void AbonentOnline(int abonentNumber, int channelId, int? source = null)
        {
            // Read before the base call so a real offline-to-online transition can force a push.
            bool wasOnline = IsAbonentOnline(abonentNumber);
            base.AbonentOnline(abonentNumber, channelId, source);
            Torsalin.ReferenceCollector.RC.GetUnsafe<Torsalin.Interfaces.Statistic.IStatistic>().RegisterEvent("Abonent", abonentNumber.ToString(), "StateChange", "Online");
            // не изменил - отправляем только по умолчанию
            PostAllStates(!wasOnline);
        }
        public override void AbonentOffline(int abonentNumber, int channelId, int? source = null)
        {
            bool wasOnline = IsAbonentOnline(abonentNumber);
            base.AbonentOffline(abonentNumber, channelId, source);
            Torsalin.ReferenceCollector.RC.GetUnsafe<Torsalin.Interfaces.Statistic.IStatistic>().RegisterEvent("Abonent", abonentNumber.ToString(), "StateChange", "Offline");
            // Forced only if the abonent was online, so a repeated offline report waits for the
            // interval.
            PostAllStates(wasOnline);
        }
    }
}
