/*
 * Decides, for a message arriving at this server, which replication copies must be sent on, and
 * builds one outgoing TorsalinRawMessage per destination. CheckReroute takes the raw payload bytes
 * from either a TorsalinRawMessage or a SnapRaw and reads the message type from the fourth byte.
 * It then looks up the active RecievedDataCopy rules for that type in the linking database. For
 * rules that are not one-shot it also records the outgoing copy in the Queue table, either by
 * reusing the queue entry of the incoming message or by storing the bytes as a new
 * UnstructuredData row, so the generated message carries a queue key. Each call opens and disposes
 * its own entity context, obtained through the named context service.
 */
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using Data.Linking.Model.Old;
using Torsalin;
using Torsalin.Common.Data;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.Periphery.Com;
using Torsalin.ReferenceCollector;
using Torsalin.Server;
using Torsalin.Server.Services.Context;
using Torsalin.Snap;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Priravo.Server.Linking.Services
{
    /// <summary>
    /// Служба тиражирования данных
    /// </summary>
    public class DataRerouteService
    {
        /// <summary>
        /// Name of the registered IContextDataService that supplies the linking database; every
        /// CreateContext call resolves it again.
        /// </summary>
        string linkingContextName;

        public DataRerouteService(DataExchangeManagerService ex, string linkingContextName)
        {
            this.linkingContextName = linkingContextName;
        }

        /// <summary>
        /// Builds a fresh LinkingEntities from the named context service's EF factory; callers own
        /// the result and dispose it with using, so no context outlives one CheckReroute call.
        /// </summary>
        private LinkingEntities CreateContext()
        {
            LinkingEntities context = RC.Get<IContextDataService>(linkingContextName).EfContextFactory.GetContext<LinkingEntities>();
            return context;
        }

        /// <summary>
        /// Returns one outgoing copy per active replication rule for the message's type byte. The
        /// result is empty when the source is neither an TorsalinRawMessage nor a SnapRaw, when there
        /// is no payload, or when any step throws. It is null only for type 1.
        /// </summary>
        public IList<TorsalinRawMessage> CheckReroute(Object SourceMessage, Object data)
        {
            // Which of the two casts yields non-null selects the payload source, the source
            // abonent number and the queue-keying branch further down.
            TorsalinRawMessage rawMsg = SourceMessage as TorsalinRawMessage;
            SnapRaw snapRaw = SourceMessage as SnapRaw;

            RC.Get<ILog>().Info(string.Format("Подготовка к проверке на тиражирование! Выясняем нужно ли тиражировать вообще data={0}", data), true);

            // bData is used only to check the length and read the type byte; the outgoing copies
            // carry the original data argument, not bData.
            byte[] bData;
            if (snapRaw != null)
            {
                // For a SnapRaw the bytes come from the data argument, not from the SnapRaw
                // itself; if data is not a byte[], bData stays null and an empty list is returned.
                bData = data as byte[];
            }
            else
            if (rawMsg != null)
            {
                RC.Get<ILog>().Info(string.Format("Это TorsalinRawMessage с DataObject={0}", rawMsg.DataObject), true);
                // The type is matched by name, so any class whose name contains UnstructuredData
                // takes the reflection path, and its bData property supplies the bytes.
                if (rawMsg.DataObject != null && rawMsg.DataObject.GetType().Name.Contains("UnstructuredData"))
                {
                    RC.Get<ILog>().Info("Это TorsalinRawMessage с DataObject=UnstructuredData", true);
                    try
                    {
                        // The getter is taken from the DataObject's type but invoked on the data
                        // argument. Data must therefore be an instance of that same type, or the
                        // call throws and is rethrown as TorsalinException.
                        bData = (byte[])rawMsg.DataObject.GetType().GetProperty("bData").GetGetMethod().Invoke(data, null);
                    }
                    catch (Exception logError)
                    {
                        throw new TorsalinException("Ошибка пересылки UnstructuredData!", logError);
                    }
                }
                else
                {
                    // Otherwise the DataObject itself must be a byte array; any other type gives
                    // null, and the call then returns an empty list.
                    bData = rawMsg.DataObject as byte[];
                }
            }
            else
            {
                bData = null;
                RC.Get<ILog>().Info(string.Format("Проверка на тиражирование! data={0}", data), true);
            }

            // src is the abonent number the message came from; it is written into queue rows as
            // five digits, e.g. 42 becomes 00042, and into OriginalSource of each copy.
            int src = 0;
            List<TorsalinRawMessage> retList = new List<TorsalinRawMessage>();
            if (rawMsg != null)
            {
                src = rawMsg.OriginalSource;
            }
            else
            if (snapRaw != null)
            {
                src = snapRaw.Source;
            }
            else
            {
                // Neither a TorsalinRawMessage nor a SnapRaw, so there is no source number and
                // nothing to replicate.
                return retList;
            }

            if (bData != null)
            {
                try
                {
                    // The type byte sits at index 3, so four bytes would hold it, but the check
                    // demands at least five; e.g. a 4-byte payload is only logged as too short.
                    if (bData.Length > 4)
                    {
                        using (LinkingEntities context = CreateContext())
                        {
                            // The first ServerLogin with an abonent ID identifies this server; its
                            // abonent's cVip becomes RoutedBy of every generated copy, so it must
                            // parse as an integer.
                            ServerLogin serverLogin = context.ServerLogin.Where(x => x.cAbonentID != null).FirstOrDefault();
                            if (serverLogin != null)
                            {
                                string abId = serverLogin.cAbonentID;
                                // If no Abonent has that id, FirstOrDefault returns null and
                                // reading cVip throws; the outer catch then logs the error and an
                                // empty list is returned.
                                string routeFrom = context.Abonent.Where(x => x.id == abId).FirstOrDefault().cVip;
                                // Проверка тиражирования есть
                                short type = (short)bData[3];

                                if (type == 1)
                                {
                                    RC.Get<ILog>().Info(string.Format("Тиражирование байтовых данных с типом=1 не поддерживается"), true);
                                    return null;
                                }

                                // Only active rules whose message type has an nVipType equal to
                                // the payload's type byte apply; e.g. bData[3] == 7 selects the
                                // rules for nVipType 7.
                                List<RecievedDataCopy> rdcc = context.RecievedDataCopy.Where(x => x.MessageType.nVipType == type && x.lAct == true).ToList();
                                if (rdcc.Count > 0)
                                {
                                    foreach (var copy in rdcc)
                                    {
                                        // Формирование абонентов куда будет тиражирование
                                        List<int> destAbonents = new List<int>();
                                        // A rule whose cAbonent is "master" adds no destination
                                        // and so yields no copy; otherwise the target abonent's
                                        // cVip is parsed as the destination number. The list holds
                                        // at most one entry.
                                        if (copy.cAbonent != "master") destAbonents.Add(int.Parse(context.Abonent.Where(x => x.id == copy.cAbonent).FirstOrDefault().cVip));

                                        foreach (int destAbonentVip in destAbonents)
                                        {
                                            string keyID = null;
                                            // One-shot rules get a fresh random key and write no
                                            // queue rows, so nothing is saved for them.
                                            if (copy.lOnlyOneSend == true)
                                            {
                                                keyID = cGuid.Guid();
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    // Structured payloads reuse the queue: the incoming
                                                    // Queue row with the message key is used to find or
                                                    // create the matching outgoing row, whose id becomes
                                                    // the copy's key.
                                                    if (rawMsg != null && !(rawMsg.DataObject is byte[]))
                                                    {
                                                        if (rawMsg.Key == null) RC.Get<ILog>().Warn(string.Format("Пересылка сообщения rawMsg.Key is NULL, DataObject={0}", rawMsg.DataObject), true);
                                                        Queue qI = context.Queue.Where(x => x.id == rawMsg.Key && x.bIncoming == true).FirstOrDefault();
                                                        if (qI != null)
                                                        {
                                                            // The outgoing row is looked up under the same id as
                                                            // the incoming one; QueueChannel is loaded eagerly
                                                            // because the reuse branch counts its channels and
                                                            // deletes some of them.
                                                            Queue qO = context.Queue.Include("QueueChannel").Where(x => x.id == rawMsg.Key && x.bIncoming == false).FirstOrDefault();
                                                            if (qO == null)
                                                            {
                                                                RC.Get<ILog>().Info("Пересылка сообщения (Создается новая запись Queue)", true);
                                                                // Значит в очереди еще небыло посланий - создаем запись
                                                                Queue q = new Queue()
                                                                {
                                                                    id = keyID = cGuid.Guid(),
                                                                    dDateAdd = DateTime.Now,
                                                                    bIncoming = false,
                                                                    cAbonent = destAbonentVip.ToString("00000"),
                                                                    cKeyID = qI.cKeyID,
                                                                    cServerLogin = copy.cServerLogin,
                                                                    cSourceAbonent = src.ToString("00000"),
                                                                    nMessageType = qI.nMessageType
                                                                };
                                                                // The new outgoing row gets a new id but copies
                                                                // cKeyID and nMessageType from the incoming row, so
                                                                // it points at the same stored payload.
                                                                context.Queue.AddObject(q);
                                                            }
                                                            else
                                                            {
                                                                RC.Get<ILog>().Info(string.Format("Пересылка сообщения (Используется прошлая запись Queue) {0}", qO.QueueChannel.Count), true);
                                                                // Reusing the row keeps its id as the key and
                                                                // refreshes its date; channel rows with nStatus 1
                                                                // are deleted and the others are kept.
                                                                keyID = qO.id;
                                                                qO.dDateAdd = DateTime.Now;

                                                                qO.QueueChannel.Where(x => x.nStatus == 1).ToList().ForEach(x => context.DeleteObject(x));
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // With no incoming row there is nothing to reuse, so
                                                            // the copy gets a fresh key and no row is written.
                                                            RC.Get<ILog>().Info("Сообщение с таким ключом еще не было получено", true);
                                                            // Если в очереди нет такого ключа - мы однозначно должны создать новый
                                                            keyID = cGuid.Guid();
                                                        }
                                                    }
                                                    else
                                                    if (snapRaw != null || (rawMsg != null && rawMsg.DataObject is byte[]))
                                                    {
                                                        // Byte payloads start without a key; if anything
                                                        // below throws before the Queue row is built, the
                                                        // copy is sent with a null key, e.g. when
                                                        // Convert.ToInt16 overflows for more than 32767
                                                        // bytes.
                                                        keyID = null;
                                                        if (snapRaw == null)
                                                        {
                                                            if (rawMsg.Key != null) RC.Get<ILog>().Info(string.Format("Ключ пакета будет заменен новым!! rawMsg.Key={0}, DataObject={1}", rawMsg.Key, rawMsg.DataObject), true);
                                                            RC.Get<ILog>().Info("Преобразуется rawMsg с DataObject=byte[] к SnapRaw", true);

                                                            // The byte[] message is wrapped as a SnapRaw so that
                                                            // both byte forms share one storing path; the
                                                            // assignment also leaves snapRaw non-null for later
                                                            // destinations.
                                                            snapRaw = new SnapRaw()
                                                            {
                                                                Data = (byte[])rawMsg.DataObject,
                                                                Dest = rawMsg.TotalDestintaion,
                                                                Source = rawMsg.OriginalSource
                                                            };
                                                        }

                                                        RC.Get<ILog>().Info("Пересылка сообщения (Создается новая запись Queue)", true);
                                                        // Значит в очереди еще небыло посланий - создаем запись
                                                        string keyId = cGuid.Guid();
                                                        // The bytes are stored as an UnstructuredData row
                                                        // under keyId, and the Queue row below references
                                                        // that row through cKeyID, using the message type of
                                                        // the _unstructureddata table.
                                                        context.UnstructuredData.AddObject(new UnstructuredData()
                                                        {
                                                            bData = snapRaw.Data,
                                                            id = keyId,
                                                            nDataLen = Convert.ToInt16(snapRaw.Data.Length)
                                                        });
                                                        RC.Get<ILog>().Info("Пересылка сообщения (Создана новая запись UnstructuredData)", true);
                                                        // The lookup compares cTable case-insensitively; if
                                                        // no such MessageType exists, reading id throws and
                                                        // the catch below logs the error.
                                                        short msgType = context.MessageType.Where(m => m.cTable.ToLower() == "_unstructureddata").FirstOrDefault().id;
                                                        Queue q = new Queue()
                                                        {
                                                            id = keyID = cGuid.Guid(),
                                                            dDateAdd = DateTime.Now,
                                                            bIncoming = false,
                                                            cAbonent = destAbonentVip.ToString("00000"),
                                                            cKeyID = keyId,
                                                            cServerLogin = copy.cServerLogin,
                                                            cSourceAbonent = src.ToString("00000"),
                                                            nMessageType = msgType
                                                        };
                                                        context.Queue.AddObject(q);
                                                    }

                                                    // One save per destination commits the new or
                                                    // changed Queue rows, the QueueChannel deletions and
                                                    // the UnstructuredData rows together.
                                                    context.SaveChanges();
                                                }
                                                catch (Exception logError)
                                                {
                                                    // Queue errors are only logged; the copy is still
                                                    // built with whatever keyID had been reached.
                                                    RC.Get<ILog>().Error(logError, true);
                                                }
                                            }

                                            // Each copy carries the original data argument, this
                                            // server as RoutedBy and the destination number; its
                                            // key ties it to the queue row when one was written.
                                            TorsalinRawMessage msg = new TorsalinRawMessage
                                            {
                                                OriginalSource = src,
                                                RoutedBy = int.Parse(routeFrom),
                                                TotalDestintaion = destAbonentVip,
                                                DataObject = data,
                                                Key = keyID
                                            };

                                            retList.Add(msg);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                RC.Get<ILog>().Warn(string.Format("DataRerouteService.CheckReroute не сработал, так как список ServerLogin пуст!"), true);
                            }
                        }
                    }
                    else
                    {
                        RC.Get<ILog>().Warn(string.Format("DataRerouteService.CheckReroute не сработал, так как в сообщении всего {0} байт!", bData.Length), true);
                    }
                }
                catch (Exception logError)
                {
                    // Failures here are logged rather than thrown; copies added to retList before
                    // the failure are still returned.
                    RC.Get<ILog>().Error(logError, true);
                }
            }

            return retList;
        }
    }
}
