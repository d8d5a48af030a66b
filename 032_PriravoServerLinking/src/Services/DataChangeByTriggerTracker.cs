/*
 * Polls the trigger-written DataEvent rows addressed to "ISServer" every 15 seconds and turns
 * insert and update events into outgoing Queue rows for each abonent set up in RecievedDataCopy.
 * Each row is then pushed through the DataExchangeManagerService given to the constructor. Each
 * tick first deletes the polled events in one context, then routes them in a second context, so an
 * event is consumed even if routing it fails later. Update events are written back as nEventID 4
 * markers, which survive the deletion step for seven days. PauseTimer and ResumeTimer stop and
 * restart polling, and Dispose ends it.
 */
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using Data.Linking.Model.Old;
using Torsalin.Common.Data;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Context;
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Timers;

namespace Priravo.Server.Linking.Services
{
	public class DataChangeByTriggerTracker : IDisposable
	{
        #region private constants
        /// <summary>
        /// Seconds after an incoming Queue row during which its sender is not sent the same key
        /// back; e.g. an incoming row added 40 seconds ago blocks its abonent, one added 75 seconds
        /// ago does not.
        /// </summary>
        private const int autoSendBackTimeout = 60;
        #endregion
        #region private fields

        private Timer checkTimer;

        /// <summary>
        /// Passed to IContextDataService in CreateContext, so it selects the database for every
        /// context this tracker opens.
        /// </summary>
        private string linkingContextName;

        private DataExchangeManagerService exchanger;

        /// <summary>
        /// Only the timer handler takes this lock, and always inside the manager's MegaLocker.
        /// </summary>
        private object locker = new object();

        #endregion

        #region update data

        public DataChangeByTriggerTracker(DataExchangeManagerService exManager,string linkingContextName)
        {
            // System.Timers.Timer repeats by default and raises Elapsed on thread-pool threads, so
            // a tick longer than 15000 ms can overlap the next; the two locks in the handler make
            // such ticks run one after another.
            checkTimer = new Timer(15000);
            checkTimer.Elapsed += checkTimer_Elapsed;
            checkTimer.Start();

            exchanger = exManager;
            this.linkingContextName = linkingContextName;
        }

        private void checkTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			var mngr = RC.Get<IDataExchangeManager>();
            lock (mngr.MegaLocker)
            {
                // Any exception escaping the steps below is logged by the outer catch, so the
                // timer keeps firing on later ticks.
                try
                {
                    lock (locker)
                    {
                        List<DataEvent> events = null;
                        using (var context = CreateContext())
                        {
                            events = context.DataEvent.Where(x => x.cRcvr == "ISServer").ToList();
                            // ID-4 events no older than seven days stay in the database and are
                            // dropped from the list, so they are neither deleted nor routed; e.g.
                            // one dated 3 days ago stays, one dated 10 days ago is deleted with
                            // the rest.
                            var addTableEventsToDelete = events.Where(w => w.nEventID == 4 && (DateTime.Now.Subtract(w.Date).TotalDays <= 7)).ToList();
                            foreach (var eventToD in addTableEventsToDelete)
                            {
                                events.Remove(eventToD);
                            }
                            try
                            {
                                // Every other polled event is deleted before any routing; if
                                // saving fails the error is logged and routing still runs over the
                                // same list, so those rows can be polled again next tick.
                                events.ForEach(x => context.DeleteObject(x));
                                context.SaveChanges();
                            }
                            catch (Exception ex)
                            {
                                RC.Get<ILog>().Error(ex, true);
                            }
                        }

                        // A fresh context is used; the event objects belong to the disposed first
                        // context and are added to this one only when they become markers.
                        using (var context = CreateContext())
                        {
                            if (events.Count > 0)
                            {
                                // Active routing rules are loaded once per tick and filtered per
                                // event by message type below.
                                var repostedModels = context.RecievedDataCopy.Where(x => x.lAct == true).ToList();
                                var logins = context.ServerLogin.ToList();
                                var loginAbonentId = logins.Select(x => x.cAbonentID).ToList();
                                var abons = context.Abonent.Where(x => loginAbonentId.Any(y => y == x.id)).ToList();
                                // Maps each ServerLogin id to its Abonent, or to null when
                                // cAbonentID matches none; duplicate login ids make ToDictionary
                                // throw, which the outer catch logs, ending the tick after the
                                // deletions are already saved.
                                var lginAbnt =
                                    logins.ToDictionary(x => x.id, x => abons.FirstOrDefault(y => y.id == x.cAbonentID));

                                #region создаем копии событий в очереди обмена

                                foreach (var elem in events)
                                {
                                    // Resolves the trigger's object_id to a table name through
                                    // sys.objects; First throws when nothing matches, which ends
                                    // the tick through the outer catch and leaves the remaining
                                    // events unrouted.
                                    string table =
                                        context.ExecuteStoreQuery<string>("select name from sys.objects where object_id=@p0", elem.object_id)
                                            .First();
                                    // Events of tables with no MessageType are logged and skipped,
                                    // which leaves them deleted.
                                    MessageType msgType = context.MessageType.FirstOrDefault(x => x.cTable == table);
                                    if (msgType == null)
                                    {
                                        RC.Get<ILog>().Warn("Тип сообщения не найден для таблицы: {0}", table);
                                        continue;
                                    }
                                    var routings = repostedModels.Where(x => x.nMessageType == msgType.id).ToList();
                                    IList<string> repostForMasters = new List<string>();

                                    // Rules whose cAbonent is "master", compared trimmed and
                                    // case-insensitively, name no destination; instead the data
                                    // owners found by ServerDataOwnerService for this table, key
                                    // and each rule's Parameter are collected, and Union drops
                                    // duplicates.
                                    var masterForwards = routings.Where(x => x.cAbonent.Trim().ToLower() == "master");
                                    if (masterForwards.Any())
                                    {
                                        foreach (var mfElem in masterForwards)
                                        {
                                            repostForMasters =
                                                repostForMasters.Union(
                                                    RC.Get<ServerDataOwnerService>()
                                                        .GetDataOwner(context, msgType.cTable, elem.cKeyID, mfElem.Parameter)).ToList();
                                        }
                                    }


                                    Queue prev = null;
                                    // Only inserts (1) and updates (3) are routed; any other event
                                    // ID, including expired ID-4 markers, reaches the else branch
                                    // and is dropped.
                                    if (elem.nEventID == 1 || elem.nEventID == 3) //вставка или обновление
                                    {
                                        foreach (var repostElem in routings)
                                        {
                                            // Rules whose login is missing from lginAbnt are
                                            // logged and skipped; rules whose login has no Abonent
                                            // are skipped silently.
                                            if (!lginAbnt.ContainsKey(repostElem.cServerLogin))
                                            {
                                                RC.Get<ILog>().Warn("Ключ не найден в словаре: {0}", repostElem.cServerLogin);
                                                continue;
                                            }
                                            if (lginAbnt[repostElem.cServerLogin] == null) continue;

                                            IList<string> destination = new List<string>();//назначение

                                            // For master rules destination is the same list object
                                            // as repostForMasters, so a sender removed below stays
                                            // removed for later master rules of this event.
                                            if (repostElem.cAbonent.Trim().ToLower() == "master")
                                                destination = repostForMasters;
                                            else
                                            {
                                                var destAbonent = context.Abonent.FirstOrDefault(x => x.id == repostElem.cAbonent);
                                                if (destAbonent != null)
                                                    destination.Add(destAbonent.cVip);
                                            }

                                            // Latest incoming Queue row for this key and message
                                            // type; besides the timeout check it supplies
                                            // cSourceAbonent and the original source for GPS-like
                                            // tables.
                                            prev =
                                                context.Queue.Include("QueueChannel").OrderByDescending(x => x.dDateAdd).FirstOrDefault(
                                                    x => x.cKeyID == elem.cKeyID && x.bIncoming && x.nMessageType == msgType.id);
                                            if (prev != null && (DateTime.Now.Subtract(prev.dDateAdd)).TotalSeconds < autoSendBackTimeout)
                                            {
                                                if (destination.Contains(prev.cAbonent))
                                                    destination.Remove(prev.cAbonent); //если за период автоотправки были входящие события от этого абонента - запрещаем сброс на него пока не закроются события
                                            }
                                            foreach (var dest in destination)//добавляем в очередь обмена
                                            {
                                                string keyId = null;
                                                // An outgoing row for the same key, destination and
                                                // message type is reused instead of being added
                                                // again.
                                                Queue exists = context.Queue.Include("QueueChannel").FirstOrDefault(x => x.cKeyID.Trim() == elem.cKeyID.Trim() && !x.bIncoming && x.cAbonent == dest && x.nMessageType == msgType.id);
                                                // These four tables, compared case-insensitively,
                                                // record their original sender in cSourceAbonent and
                                                // use it as OriginalSource.
                                                var isRouteGps = msgType.cTable.ToLower().Equals("bkpoflight") || msgType.cTable.ToLower().Equals("gpsevent") ||
                                                                    msgType.cTable.ToLower().Equals("gpspoint") || msgType.cTable.ToLower().Equals("_unstructureddata");
                                                QueueRawModel dataobject;

                                                if (exists == null)
                                                {
                                                    var queue = new Queue
                                                    {
                                                        id = keyId = cGuid.Guid(),
                                                        cKeyID = elem.cKeyID,
                                                        bIncoming = false,
                                                        dDateAdd = DateTime.Now,
                                                        cAbonent = dest,
                                                        cServerLogin = repostElem.cServerLogin,
                                                        nMessageType = msgType.id,
                                                        cSourceAbonent = (isRouteGps)? (prev!=null? prev.cAbonent: lginAbnt[repostElem.cServerLogin].cVip): null
                                                    };
                                                    context.Queue.AddObject(queue);
                                                }
                                                else
                                                {
                                                    exists.dDateAdd = DateTime.Now;
                                                    keyId = exists.id;
                                                    // A reused row gets a fresh date, and its channels
                                                    // with status 1 are set to 4; its existing id
                                                    // becomes the message Key.
                                                    exists.QueueChannel.Where(x => x.nStatus == 1).ToList().ForEach(x => x.nStatus = 4);
                                                }
                                                // The Queue row is saved before the self-send check
                                                // below, so it is stored even for a destination that
                                                // is then skipped.
                                                context.SaveChanges();
                                                dataobject = new QueueRawModel { Id = keyId, KeyId = elem.cKeyID, TableName = table };

                                                //отсылаем только в том случае, если адрес назначения не равен изначальному адресу источника и адресу маршрутизатора, для GPS - проверяем на источник
                                                try
                                                {
                                                    // For GPS-like tables with a prev row the original
                                                    // source is the abonent that sent it, otherwise the
                                                    // routing login's cVip; e.g. a gpspoint key last
                                                    // received from "12" gives 12 even if the login's
                                                    // cVip is "7". A non-numeric value throws, which is
                                                    // logged below for this destination only.
                                                    int routedByInt = int.Parse(prev != null && isRouteGps ? prev.cAbonent : lginAbnt[repostElem.cServerLogin].cVip);
                                                    //нельзя отправлять на себя же, также нельзя отправлять на абонентов, которые не упоминаются в таблице Abonent
                                                    int destInt;
                                                    // Non-numeric destinations are skipped without
                                                    // sending or logging.
                                                    if (int.TryParse(dest, out destInt))
                                                    {
                                                        // A destination equal to the original source is only
                                                        // logged; e.g. dest "12" with routedByInt 12 is not
                                                        // sent to.
                                                        if (destInt == routedByInt)
                                                        {
                                                            RC.Get<ILog>().Info(string.Format("!?!?!?!NO NEED SEND to same abon: OriginalSource={0} Dest={1} RoutedBy={2}", routedByInt, destInt, int.Parse(lginAbnt[repostElem.cServerLogin].cVip)), true);
                                                            continue;
                                                        }

                                                        // RoutedBy is always the routing login's abonent,
                                                        // while OriginalSource differs from it for GPS-like
                                                        // tables.
                                                        exchanger.SendDataToAbonent(new TorsalinRawMessage
                                                        {
                                                            DataObject = dataobject,
                                                            TotalDestintaion = int.Parse(dest),
                                                            RoutedBy = int.Parse(lginAbnt[repostElem.cServerLogin].cVip),
                                                            OriginalSource = routedByInt,
                                                            Key = keyId
                                                        }, null);
                                                    }
                                                }
                                                catch (LinkingTransferException) { }
                                                catch (Exception ex)
                                                {
                                                    // LinkingTransferException is ignored silently; any
                                                    // other error is logged, and in both cases the loop
                                                    // goes on with the next destination.
                                                    RC.Get<ILog>().Error(ex, true);
                                                }

                                            }
                                        }

                                        // Inserts stop here, so they stay deleted and write no
                                        // marker.
                                        if (elem.nEventID == 1)    //вставка
                                            continue;

                                        //обновление - удаляем запись о добавлении
                                        var ev = context.DataEvent.FirstOrDefault(x => x.cKeyID == elem.cKeyID && x.cRcvr == elem.cRcvr && x.nEventID == 4 && x.object_id == elem.object_id);
                                        // Any existing ID-4 marker for the same key, receiver and
                                        // object is deleted and saved before the new one is
                                        // written.
                                        if (ev != null)
                                        {
                                            ev.nEventID = 100;
                                            context.DeleteObject(ev);
                                            context.SaveChanges();
                                        }
                                        // The update event becomes the new marker; its Date is
                                        // kept, so the seven-day window counts from the original
                                        // event.
                                        elem.nEventID = 4;
                                    }
                                    else
                                        continue;
                                    try
                                    {
                                        // MarkAsAdded lets the entity from the first, now
                                        // disposed, context be inserted as a new row by this one;
                                        // a failure is logged and the loop continues.
                                        elem.MarkAsAdded();
                                        context.DataEvent.AddObject(elem);
                                        context.SaveChanges();
                                    }
                                    catch (Exception ex)
                                    {
                                        RC.Get<ILog>().Error(ex, true);
                                    }
                                }

                                #endregion
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    RC.Get<ILog>().Error(ex, true);
                }
            }
		}

        private LinkingEntities CreateContext()
        {
            // Returns a new context from the named data service's factory on every call; callers
            // dispose it with using.
            return RC.Get<IContextDataService>(linkingContextName).EfContextFactory.GetContext<LinkingEntities>();
        }
        #endregion
        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Must not be called after Dispose, which sets checkTimer to null.
        /// </summary>
        public void PauseTimer()
        {
            checkTimer.Stop();
        }

        /// <summary>
        /// Must not be called after Dispose, which sets checkTimer to null.
        /// </summary>
        public void ResumeTimer()
        {
            checkTimer.Start();
        }

        #endregion

        /// <summary>
        ///     Освобождает неуправляемые и управляемые ресурсы
        /// </summary>
        /// <param name="isdisposing">
        ///     Если true, освобождает управляемые и неуправляемые ресурсы; false — освобождает только неуправляемые
        ///     ресурсы.
        /// </param>
        protected virtual void Dispose(bool isdisposing)
        {
            // The null check makes a second Dispose call do nothing.
            if (checkTimer != null)
            {
                checkTimer.Close();
                checkTimer.Dispose();
                checkTimer = null;
            }
        }
	}
}
