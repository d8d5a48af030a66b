/*
 * Sends data from a hosted or explicitly given abonent to a destination abonent and waits for a
 * reply ticket. BeginSend finds the source number and its ServerLogin in the database, writes an
 * outgoing Queue row for byte arrays and data-context entities, and passes a QueueRawModel or the
 * raw object to SendDataToAbonent. It also registers a DataSendAsyncResult in the shared static
 * resultList, keyed by the message key. parseFunction, hooked as the parsing handler, matches
 * incoming tickets to those results and completes them; EndSend or parseFunction then moves each
 * result to the shared delete list, and a last packet triggers CleanQueue to delete the matching
 * outgoing Queue rows. GetDefaultParent and GetSendCenter walk the abonent parent chain to pick a
 * switch number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using Data.Linking.Model.Old;
using Torsalin.Common.Data;
using Torsalin.Common.DataBase;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Context;
using Queue = Data.Linking.Model.Old.Queue;

namespace Priravo.Server.Linking.Services
{
    /// <summary>
    /// Расширение DataExchangeManager для методов обмена данными по линкам
    /// </summary>
    public static class DataExchangeManagerExtension
    {
        #region чистка очереди обмена 
        /// <summary>
        /// Stores the given list as the shared static _toDeleteList, which EndSend and
        /// parseFunction lock and append to, so a non-null list must be supplied before any send
        /// completes; a later call replaces the list for every caller.
        /// </summary>
        public static void InitSendPoints(this IDataExchangeManager manager, Guid trainId, List<DataSendAsyncResult> toDeleteList = null)
        {
            _toDeleteList = toDeleteList;
        }

        #endregion

        #region Async
        /// <summary>
        /// Отправка данных от заданного, или наиболее подходящего узла к заданному абоненту (неблокирующий вызов)
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="source">кто отправляет</param>
        /// <param name="dest">кому отправляет</param>
        /// <param name="data">отправляемый объект </param>
        /// <param name="callback">функция, которая будет вызыватся при поступлении ответа</param>
        /// <returns></returns>
        public static IAsyncResult BeginSend(this IDataExchangeManager manager, int? source, int dest, object data, AsyncCallback callback, Guid trainId,
            bool allowFuture = true)
        {
            // IsLastPacket takes allowFuture, so by default every send counts as last and cleans
            // the queue once its ticket arrives; AsyncState carries the sent object.
            var result = new DataSendAsyncResult { Callback = callback, AsyncState = data, IsLastPacket = allowFuture, TrainId = trainId };
            string fullSource =null;
            ServerLogin login=null;
            
            using (var context = manager.CreateContext())
            {
                // With no source given, the first hosted abonent becomes the sender and its cVip
                // is parsed as the numeric source; without a hosted abonent or its ServerLogin,
                // the send stops with a logged exception.
                if (source == null)
                {
                    var host = manager.HostedAbonents.FirstOrDefault();
                    if (host == null)
                    {
                        var ex = new TorsalinException("Не удалось определить источник сообщения");
                        RC.Get<ILog>().Error(ex, true);
                        throw ex;
                    }
                    source = int.Parse(host.cVip);
                    login = context.ServerLogin.FirstOrDefault(x => x.cAbonentID == host.id);
                    // fullSource is the source zero-padded to five digits, e.g. 42 becomes
                    // "00042"; the same format is used for cVip lookups and for the queue's
                    // cAbonent.
                    fullSource = source.Value.ToString("00000");

                    if (login == null)
                    {
                        var ex = new TorsalinException("Не удалось определить ServerLogin источника сообщения.");
                        RC.Get<ILog>().Error(ex, true);
                        throw ex;
                    }
                }
                else
                {
                    var senderAbonentNumber = source.Value.ToString("00000");
                    fullSource = senderAbonentNumber;
                    var senderAbonent = context.Abonent.FirstOrDefault(x => x.cVip == senderAbonentNumber);

                    login = context.ServerLogin.FirstOrDefault(x => x.cAbonentID == senderAbonent.id);
                    // When the requested sender has no ServerLogin, the login of the hosted
                    // abonent on the shortest route to dest is used instead, while source and
                    // fullSource keep the originally requested number.
                    if (login == null)
                    {
                        senderAbonentNumber = RC.Get<IRoutingInfoProvider>().GetShortestRouting(manager.HostedAbonents.Select(x => int.Parse(x.cVip)).ToArray(), dest).ToString("00000");
                        ///дальше пробуем поискать коммутатор./если его нету на этом севере, то пробрасываем. 
                        senderAbonent = context.Abonent.FirstOrDefault(x => x.cVip == senderAbonentNumber);
                        login = context.ServerLogin.FirstOrDefault(x => x.cAbonentID == senderAbonent.id);
                    }
                }
            }

            // Регистрация обработчика входящих данных
            lock (((ICollection)resultList).SyncRoot)
            {
                // The parsing handler is added only when the list goes from empty to one entry;
                // doing the check and the Add under one lock keeps concurrent senders from
                // registering it twice.
                if (resultList.Count == 0)
                    manager.AddParsingHandler(parseDelegate);
                resultList.Add(result);
            }

            // Four cases follow by data kind: byte array, ready QueueRawModel, entity from the
            // data context's assembly, and any other non-null object; each sets result.KeyId to
            // the key the reply ticket will carry, which parseFunction compares with message.Key.
            var bytesData = data as byte[];
            var queueRawData = data as QueueRawModel;
            if (bytesData != null)
            {
                // nDataLen is the array length cast to short, so a length above 32767 does not fit
                // and wraps to a negative value.
                var unstructuredData = new UnstructuredData()
                {
                    bData = bytesData,
                    nDataLen = (short)bytesData.Length,
                    id = cGuid.Guid()
                };
                Queue queue = null;
                using (var context = manager.CreateContext())
                {
                    context.UnstructuredData.AddObject(unstructuredData);
                    // The outgoing row points at the stored blob through cKeyID; reading .id of
                    // the "_UnstructuredData" message type throws if that type is not registered.
                    queue = new Queue
                    {
                        bIncoming = false,
                        cKeyID = unstructuredData.id,
                        id = cGuid.Guid(),
                        cAbonent = dest.ToString("00000"),
                        dDateAdd = DateTime.Now,
                        nMessageType =
                            context.MessageType.FirstOrDefault(x => x.cTable == "_UnstructuredData").id,
                        cServerLogin = login.id,
                        cSourceAbonent = fullSource
                    };
                    context.Queue.AddObject(queue);
                    context.SaveChanges();
                }
                if (queue != null)
                {
                    // Only a reference to the queue row is sent, and queue.id serves both as the
                    // message key and as the KeyId awaited for the ticket.
                    manager.SendDataToAbonent(source.Value, dest,
                    new QueueRawModel
                    {
                        Id = queue.id,
                        KeyId = queue.cKeyID,
                        TableName = "_UnstructuredData"
                    }, queue.id);
                    result.KeyId = queue.id;
                }
            }
            else if (queueRawData != null)
            {
                // An already-built queue reference is forwarded as is, its Id acting as message
                // key and KeyId.
                manager.SendDataToAbonent(source.Value, dest,
                    queueRawData, queueRawData.Id);
                result.KeyId = queueRawData.Id;
            }
            else
                #region contextnull
                if (RC.Get<IContextDataService>(RC.Get<IDataExchangeManager>().DataDataContextName).EfContextFactory.ContextType.Assembly ==
                data.GetType().Assembly)
            {
                // The entity's table name and the string form of its first key property value
                // identify the outgoing queue row.
                var tableName = RC.Get<IDataMaterializer>().GetTableNameByEntityType(data.GetType());
                var key =
                    RC.Get<IDataMaterializer>()
                        .GetKeyProperties(data.GetType())
                        .Select(x => x.GetGetMethod().Invoke(data, null))
                        .Select(x => x.ToString()).FirstOrDefault();
                Queue q = null;
                using (var context = manager.CreateContext())
                {
                    // An existing outgoing row for the same key is reused; a new row is created
                    // only when none exists and the table has a registered message type.
                    q = context.Queue.FirstOrDefault(x => x.cKeyID == key && !x.bIncoming);
                    var messageType = context.MessageType.FirstOrDefault(x => x.cTable == tableName.Name);
                    if (q == null && messageType != null)
                    {
                        q = new Queue()
                        {
                            id = cGuid.Guid(),
                            bIncoming = false,
                            cKeyID = key,
                            cAbonent = dest.ToString("00000"),
                            nMessageType = messageType.id,
                            dDateAdd = DateTime.Now,
                            cSourceAbonent = fullSource,
                            cServerLogin = login.id
                        };
                        context.Queue.AddObject(q);
                        context.SaveChanges();
                    }
                    else
                    {
                        context.LoadProperty(q, x => x.QueueChannel);
                        // When a reused row has more than 128 channel entries, the oldest half by
                        // dDate is removed, e.g. 130 entries lose 65, and the remaining 65 get
                        // nTryNumber renumbered 0 to 64 in date order.
                        if (q.QueueChannel.Count > 128)
                        {
                            //Очистка очереди срочно требуется!
                            q.QueueChannel.OrderBy(x => x.dDate)
                                .Take(q.QueueChannel.Count / 2)
                                .ToList()
                                .ForEach(x => q.QueueChannel.Remove(x));
                            context.SaveChanges();
                            byte queueChannelNumber = 0;
                            q.QueueChannel.OrderBy(x => x.dDate).ToList()
                                .ForEach(x => { x.nTryNumber = queueChannelNumber++; });
                        }
                        // Channel entries in status 1 are switched to status 3 and saved before
                        // the reference is sent again.
                        q.QueueChannel.Where(x => x.nStatus == 1).ToList().ForEach(x => x.nStatus = 3);
                        context.SaveChanges();
                    }
                }
                // Square brackets and surrounding spaces are stripped from the table name, e.g. "
                // [X] " becomes "X", before it goes into the sent reference.
                var ssource = tableName.Name.Replace("[", "").Replace("]", "").Trim();
                manager.SendDataToAbonent(source.Value, dest, new QueueRawModel { Id = q.id, KeyId = q.cKeyID, TableName = ssource }, q.id);
                result.KeyId = q.id;
            }
                #endregion contextnull
            else
                #region Очень много говорим и ассинхронно
                if (data != null)
            {
                // Any other object is sent directly under a fresh GUID key and gets no queue row,
                // so CleanQueue finds nothing to delete for it; for null data nothing is sent and
                // KeyId stays unset.
                var queueKey = Guid.NewGuid().ToString();
                manager.SendDataToAbonent(source.Value, dest, data, queueKey);
                result.KeyId = queueKey;
            }
                #endregion Очень много говорим и ассинхронно
            // Возвращаем объект, отвечающий за обработку ответа
            result.AsyncWaitHandle = new ManualResetEvent(false);

            // The wait handle is created unsignalled after sending; a ticket that arrives before
            // this line still sets IsCompleted, which EndSend checks before waiting.
            return result;
        }
        #region DataStrucure
        /// <summary>
        /// Ожидание ответа
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="result">объект, отвечающий за обработку ответа</param>
        /// <returns></returns>
        public static TorsalinRawTicket EndSend(this IDataExchangeManager manager, IAsyncResult result)
        {
            // Blocks until parseFunction signals the handle, then disposes it, so the same result
            // cannot be waited on again.
            if (!result.IsCompleted)
                result.AsyncWaitHandle.WaitOne();

            if (result.AsyncWaitHandle is ManualResetEvent)
                ((ManualResetEvent)result.AsyncWaitHandle).Dispose();
            // The finished result leaves the pending list and joins the shared delete list; a last
            // packet makes CleanQueue delete queue rows for every result gathered so far,
            // including earlier non-last ones.
            var res = result as DataSendAsyncResult;
            if (res != null)
            {
                lock (((ICollection)resultList).SyncRoot)
                {
                    resultList.Remove(res);
                }
                #region _TODELETE
                lock (((ICollection)_toDeleteList).SyncRoot)
                {
                    _toDeleteList.Add(res);
                }
                if (res.IsLastPacket)
                    CleanQueue(manager, res.TrainId, _toDeleteList);

                #endregion _TODELETE
            }

            return res.Ticket;
        }

        /// <summary>
        /// Shared across all sends; results accumulate here until a last packet triggers cleanup,
        /// and the list is set only through InitSendPoints.
        /// </summary>
        private static List<DataSendAsyncResult> _toDeleteList;
        /// <summary>
        /// Serialises CleanQueue, so two last-packet completions do not delete and clear the shared
        /// list at the same time.
        /// </summary>
        private static object cleanLocker = new object();

        /// <summary>
        /// Deletes, for each collected result, the outgoing Queue row whose id equals its KeyId,
        /// saving after each delete, then empties the list; results with no matching row are
        /// skipped.
        /// </summary>
        private static void CleanQueue(IDataExchangeManager manager, Guid trainId, List<DataSendAsyncResult> toDeleteList)
        {
            lock (cleanLocker)
            {
                using (var context = manager.CreateContext())
                {
                    foreach (var dataSendAsyncResult in toDeleteList)
                    {
                        var m = context.Queue.FirstOrDefault(x => x.id == dataSendAsyncResult.KeyId && !x.bIncoming);
                        if (m != null)
                        {
                            context.Queue.DeleteObject(m);
                            context.SaveChanges();
                        }

                    }
                }
                lock (((ICollection)toDeleteList).SyncRoot)
                {
                    toDeleteList.Clear();
                }
            }
        }

        /// <summary>
        /// Получить номер 
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="source"></param>
        /// <returns>0 в случае если метод Parent() не сработал</returns>
        public static int GetDefaultParent(this IDataExchangeManager manager, int source = -1)
        {
            // A source of -1 means the first hosted abonent; the source is padded to five digits,
            // e.g. 1234 to "01234", and the parent abonent's cVip is returned as a number, or 0
            // when there is no parent.
            using (var le = manager.CreateContext())
            {
                if (source == -1)
                {
                    if (manager.HostedAbonents.Count == 0)
                    {
                        var ex = new TorsalinException("Не удалось определить источник сообщения");
                        RC.Get<ILog>().Error(ex, true);
                        throw ex;
                    }
                    source = int.Parse(manager.HostedAbonents.FirstOrDefault().cVip);
                }
                var stringSource = source.ToString("00000");
                var thisAb = le.Abonent.FirstOrDefault(x => x.cVip == stringSource);
                var commutator = le.Abonent.FirstOrDefault(x => x.id == thisAb.idParent);
                if (commutator == null)
                    return 0;
                else return int.Parse(commutator.cVip);
            }
        }

        /// <summary>
        /// Получить номер коммутатора, которому шлется пакет
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="source"></param>
        public static int GetSendCenter(this IDataExchangeManager manager, int source = -1, bool isRetranslator = false)
        {
            // Starts from the source's parent and grandparent; unless isRetranslator, it climbs
            // while the higher node's digits 3 to 5 are not "000". E.g. parent "01234",
            // grandparent "01200", next "01000": "200" moves up to 01200, "000" stops, so 1200 is
            // returned. For a retranslator the parent, 1234, is returned; with no parent, 0.
            using (var le = manager.CreateContext())
            {
                if (source == -1)
                {
                    if (manager.HostedAbonents.Count == 0)
                    {
                        var ex = new TorsalinException("Не удалось определить источник сообщения");
                        RC.Get<ILog>().Error(ex, true);
                        throw ex;
                    }
                    source =
                        int.Parse(manager.HostedAbonents.FirstOrDefault().cVip);
                }
                var stringSource = source.ToString("00000");
                var thisAb = le.Abonent.FirstOrDefault(x => x.cVip == stringSource);
                var par = le.Abonent.FirstOrDefault(x => x.id == thisAb.idParent);
                var commutator = par == null ? null : le.Abonent.FirstOrDefault(x => x.id == par.idParent);
                if (!isRetranslator)
                    while (commutator != null &&
                           commutator.cVip.Substring(2, 3) != "000")
                    {
                        par = commutator;

                        commutator = le.Abonent.FirstOrDefault(x => x.id == par.idParent);
                        if (commutator == null) break;
                    }
                if (par == null) return 0;
                return int.Parse(par.cVip);
            }
        }



        /// <summary>
        /// One delegate instance is kept so AddParsingHandler always receives the same reference.
        /// </summary>
        private static Action<TorsalinRawMessage> parseDelegate = parseFunction;
        /// <summary>
        /// Sends waiting for a ticket; every access locks it through ICollection.SyncRoot, since
        /// parseFunction runs alongside BeginSend and EndSend.
        /// </summary>
        private static List<DataSendAsyncResult> resultList = new List<DataSendAsyncResult>();
        /// <summary>
        /// Handles only ticket messages: the pending result with KeyId equal to message.Key gets
        /// the ticket, is marked completed and its handle is set. With a callback, removal and
        /// cleanup are left to whoever calls EndSend; without one, the same removal and cleanup
        /// happen here using the manager obtained from RC.
        /// </summary>
        private static void parseFunction(TorsalinRawMessage message)
        {
            var ticket = message.DataObject as TorsalinRawTicket;
            if (ticket != null)
            {
                DataSendAsyncResult res;
                lock (((ICollection)resultList).SyncRoot)
                {
                    res = resultList.FirstOrDefault(x => x.KeyId == message.Key);
                }
                if (res != null)
                {
                    res.Ticket = ticket;
                    res.IsCompleted = true;
                    if (res.AsyncWaitHandle is ManualResetEvent)
                        ((ManualResetEvent)res.AsyncWaitHandle).Set();
                }
                // Exceptions from the callback or from cleanup are logged and kept from
                // propagating out of the handler.
                try
                {
                    if (res != null)
                        if (res.Callback != null)
                            res.Callback(res);
                        else
                        {
                            lock (((ICollection)resultList).SyncRoot)
                            {
                                resultList.Remove(res);
                            }
                            #region _TODELETE
                            lock (((ICollection)_toDeleteList).SyncRoot)
                            {
                                _toDeleteList.Add(res);
                            }
                            if (res.IsLastPacket)
                            {
                                IDataExchangeManager m = RC.Get<IDataExchangeManager>();
                                if (m != null)
                                CleanQueue(m, res.TrainId, _toDeleteList);

                            }

                            #endregion _TODELETE
                        }

                }
                catch (Exception ex)
                {
                    RC.Get<ILog>().Error(ex, true);
                }
            }
        }
        #endregion DataStructure
        #endregion Async
    }
}
