/*
 * Listens for data changes on behalf of a DataBridge and turns the changes that match into
 * outgoing events. Start reads a subscription list from the "Subscriptions" element of the bridge
 * entry's configuration and builds a query for each subscription. It registers this object as the
 * listener on an opened query only when no equal query instance already exists. Update receives
 * each changed entity entry, asks every stored subscription whether to send it, and adds a
 * ClientSubscriptionEvent to the bridge's event buffer for each one that does. The subscriptions
 * list is shared by these paths and guarded by a single lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Common.Querying;
using Torsalin.Common.Logging;
using System.Data.Entity;
using System.Data;
using Torsalin.Common.Data;

namespace Torsalin.Server.Services.Processing.Bridge
{
    /// <summary>
    /// Обработчик исходящих событий для ProcessingCenterBridge
    /// </summary>
    class DataBridgeOutWorker : IContextListener, IDisposable
    {
        bool disposed;
        Logger log = new Logger(typeof(DataBridgeOutWorker));
        /// <summary>
        /// Subscribe fills this list, UnSubscribe empties it and Update reads it, each only while
        /// holding subscribtionsLock.
        /// </summary>
        List<ClientSubscription> subscriptions = new List<ClientSubscription>();
        object subscribtionsLock = new object();
        DataBridge bridge;
        

        public DataBridgeOutWorker(DataBridge bridge)
        {
            this.bridge = bridge;
        }

        #region IDisposable Members

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

        }

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        /// <param name="disposing">при false производится выгрузка сборки</param>
        private void Dispose(bool disposing)
        {
            // A repeated call returns at once, because the flag is already set.
            if (disposed)
                return;
            disposed = true;
        }

        #endregion


        /// <summary>
        /// Начать прослушивание событий
        /// </summary>
        public void Start()
        {
            Subscribe();
        }

        /// <summary>
        /// Остановить прослушивание событий
        /// </summary>
        public void Stop()
        {
            UnSubscribe();
        }

        /// <summary>
        /// Делает подписки на события
        /// </summary>
        void Subscribe()
        {
            // The list is cleared first, so calling Start again replaces the earlier entries
            // instead of adding to them.
            UnSubscribe();
            
            var xData = bridge.Entry.Configuration.ExtensionElement().SelectElement("Subscriptions");
            if (xData != null)
            {
              // This local variable hides the field, so the field is reached below only through
              // this.subscriptions.
              var subscriptions = XmlSerialization.Deserialize<List<ClientSubscription>>(xData.InnerXml);
              foreach (var subscription in subscriptions)
              {
                  try
                  {
                      // Any exception from here to the end of the try block is logged and skips
                      // only this subscription, and the loop goes on with the next one.
                      IQuery query = QueriesCatalog.OpenQueryContext(bridge.DatabaseContext, subscription.QueryTypeAssemblyQualifiedName).MakeQuery(subscription.QueryName);
                    
                      // Parameters are read by index from 0 until GetQueryParameter returns null.
                      // After each one is added, the query type must have a parameter member whose
                      // Index equals the new count and whose type is String, or an exception is
                      // thrown. For example, the first parameter, read at i = 0, must match the
                      // member with Index 1.
                      for (int i = 0; i < int.MaxValue; i++)
                      {
                        string parameter = subscription.GetQueryParameter(i);
                        if (parameter == null)
                            break;
                        query.Parameters.Add(parameter);
                        QueryTypeMemberParameter member = null;
                        foreach (var m in query.QueryType.Members)
                        {
                            var m2 = m as QueryTypeMemberParameter;
                            if (m2 != null && m2.Index == query.Parameters.Count)
                            {
                                member = m2;
                                break;
                            }
                        }
                        if ((member == null) || (member.DataType != typeof(String)))
                            throw new Exception("Параметр " + parameter + " должен иметь тип String");
                      }

                      var isSubscribed = false;
                      lock (subscribtionsLock)
                      {
                          foreach (var q in query.DataContext.QueryContext.GetQueryInstances())
                          {
                              // An existing instance counts as the same query when its type name
                              // and query name match without regard to case. Its parameter values,
                              // turned into strings with null as empty, must also join to the same
                              // text; for example, values "a" and "b" give ", a, b".
                              if ((q.Query.QueryType.AssemblyQualifiedName.ToUpper() == query.QueryType.AssemblyQualifiedName.ToUpper())
                                  && (q.Query.Name.ToUpper() == query.Name.ToUpper())
                                  && (q.Parameters.SelectMany(p => p.Value == null ? new[] { String.Empty } : p.Value.Cast<object>().Select(v => v.ToString())).Aggregate(String.Empty, (a1, a2) => a1 + ", " + a2) == query.Parameters.SelectMany(p => p.Value == null ? new[] { String.Empty } : p.Value.Cast<object>().Select(v => v.ToString())).Aggregate(String.Empty, (a1, a2) => a1 + ", " + a2)))
                              {
                                  isSubscribed = true;
                                  break;
                              };
                          }

                          // The subscription is stored even when a matching instance already
                          // exists, so Update still checks it.
                          this.subscriptions.Add(subscription);
                      }
                      // Open and Subscribe run only for a query that is not already open in the
                      // context.
                      if (!isSubscribed)
                          query.Open().Subscribe(this);
                  }
                  catch (Exception e)
                  {
                      log.Write(LogType.Error,e);
                  }
              }
            }
        }

        /// <summary>
        /// Отменяет подписки на события
        /// </summary>
        void UnSubscribe()
        {
            lock (subscribtionsLock)
            {
                subscriptions.Clear();
            }
        }

        #region IContextListener Members

        /// <summary>
        /// Обработчик обновления данных
        /// </summary>
        /// <param name="entry">запись обновления</param>
        public void Update(EntityStateEntry entry)
        {
                // Errors are logged and not rethrown, so a failing subscription check does not
                // reach the code that reported the change.
                try
                {
                    lock (subscribtionsLock)
                    {
                        foreach (var subscription in subscriptions)
                        {
                            // The event carries the subscription, the changed entry and the
                            // subscription's filter mask.
                            if (subscription.NeedSendEventHandler(entry))
                            {
                                bridge.EventBuffer.AddEntry(new ClientSubscriptionEvent(subscription, entry, subscription.GetFilterMask()), false);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Write(LogType.Error,e);
                }
        }
      
        #endregion
    }
}
