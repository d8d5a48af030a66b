/*
 * Tracks server-side progress of the ISDM import by listening for DataMessage entities sent from
 * "ManagerISDM". The constructor subscribes through the client context, and each matching message
 * reaches Update. Update finds the progress task named "ImportISDM" or registers a new
 * ImportProgressWrapping, parses the XML body with ParseServerData and pushes the percent to that
 * task. At 100 percent it posts a user notification through the entity monitor. The finalizer
 * unsubscribes, and failures in subscribing, updating or parsing are rethrown as UIException.
 */
using System;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Priravo.Common.Interfaces;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Common.Querying.Progress;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Notification;

namespace Priravo.Controls.IsdmControls.ImportIsdm
{
    /// <summary>
    /// Загрузка данных из ИСДМ-Рослесхоз
    /// </summary>
    public class ImportISDMData : IContextListener
    {
        /// <summary>
        /// Подписка в монитор событий
        /// </summary>
        private ClientSubscription _clientSubscription;
        /// <summary>
        /// Holds the last percent parsed from a server message; ParseServerData declares its own
        /// local with the same name, so only Update writes this field.
        /// </summary>
        private int progress;

        /// <summary>
        /// Подписка в монитор событий
        /// </summary>
        public void Subscribe()
        {
            try
            {
                // GetClientContext throws UIException when no context is available, and the first
                // catch rethrows it unchanged; any other failure is logged and wrapped.
                IClientContext context = GetClientContext();
                _clientSubscription = new ClientSubscription(this);
                // The query limits delivery to messages whose header names "ManagerISDM" as
                // sender; Update checks the same sender again.
                _clientSubscription.SetQuery<DataMessage>(agg => agg.Where(x => x.MessageHeader.MessageFrom.Equals("ManagerISDM")));
                context.Subscribe(_clientSubscription);
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex);
                throw new UIException(ex.Message);
            }
        }

        /// <summary>
        /// Отписка от монитора событий
        /// </summary>
        public void UnSubscribe()
        {
            try
            {
                // Every exception except ThreadAbortException is swallowed, so unsubscribing
                // without a context or without an earlier subscription does not throw.
                GetClientContext().Unsubscribe(_clientSubscription, false);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Обновление при получении события
        /// </summary>
        public void Update(EntityStateEntry entry)
        {
            // Entries that are null or carry anything other than a DataMessage are ignored
            // silently.
            if (entry == null)
            {
                return;
            }

            if (entry.Entity == null || !( entry.Entity is DataMessage))
            {
                return;
            }
            
            try
            {
                var msg = entry.Entity as DataMessage;

                if (msg.MessageHeader.MessageFrom.Equals("ManagerISDM"))
                {
                    //Данные с сервера поступили
                    //получаем задачу ProgressWrapping
                    IProgressWrapping progressWrapping = null;
                    // Without a progress monitor the message is dropped and no percent is
                    // recorded.
                    var wrappingManager = RC.Get<IProgressWrappingMonitor>();

                    if (wrappingManager == null)
                    {
                        return;
                    }
                    
                    var tasks = wrappingManager.GetAllTasks();

                    // An empty task list and a list without a task named "ImportISDM" both lead to
                    // registering a new ImportProgressWrapping.
                    if (tasks != null && tasks.Count > 0)
                    {
                        progressWrapping = tasks.Where(x => x.Name == "ImportISDM").FirstOrDefault();
                        
                        // если задачи нет, создаем новую
                        if (progressWrapping == null)
                        {
                            progressWrapping = new ImportProgressWrapping();
                            wrappingManager.AddTask(progressWrapping);
                        }
                    }
                    else
                    {
                        progressWrapping = new ImportProgressWrapping();
                        wrappingManager.AddTask(progressWrapping);
                    }

                    bool download;
                    string message; 
                    // Any parse failure surfaces as UIException and propagates out of Update,
                    // leaving the task's Progress unchanged.
                    progress = ParseServerData(msg.MessageBody, out download, out message);
                    progressWrapping.Progress = progress;
                    
                    // Completion is recognised only by a percent of exactly 100; a message text
                    // from the server, such as an error report, replaces the default success
                    // notice.
                    if (progress == 100)
                    {
                        //Отображать сообщение нужно и об ошибке, поэтому проверяем
                        if (String.IsNullOrEmpty(message))
                        {
                            ShowMessage("Загрузка данных из ИСДМ-Рослесхоз выполнена.");
                        }
                        else
                        {
                            ShowMessage(message);
                        }                        
                    }
                }
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex);
                throw new UIException(ex.Message);
            } 
        }

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public ImportISDMData()
        {
            // Subscribing in the constructor means that creating an instance is enough to start
            // listening, and that creation throws UIException when no client context exists.
            Subscribe();
        }

        /// <summary>
        /// Деструктор
        /// </summary>
        ~ImportISDMData()
        {
            // The finalizer releases the subscription; UnSubscribe suppresses its errors so the
            // finalizer does not throw.
            UnSubscribe();
        }

        /// <summary>
        /// Вывод сообщения
        /// </summary>
        /// <param name="message"></param>
        private void ShowMessage(string message)
        {
            var monitor = RC.Get<IEntityMonitor>();

            if (monitor != null)
            {
                // Each notice gets fresh group and notification ids and is addressed to the
                // current user; nothing is shown when no entity monitor is registered.
                monitor.Notify(EntityMonitorEvent.NotificationEntityAdd, new NotificationModel
                {
                    Date = DateTime.Now,
                    IsMass = false,
                    Level = 2,
                    Message = message,
                    NotificationGroupId = Guid.NewGuid(),
                    NotificationId = Guid.NewGuid(),
                    UserId = RC.Get<IUser>().Id
                });
            }
        }
        
        /// <summary>
        /// Контекст клиента
        /// </summary>
        /// <returns>Контекст клиента</returns>
        private IClientContext GetClientContext()
        {
            // The context is taken for the YasenOldEntities model, the same one the list control
            // uses to send import requests.
            var context = RC.GetContext<Data.Galretia.Model.Old.YasenOldEntities>();
            
            if (context == null)
            {
                throw new UIException("Отсутствует ClientContext");
            }

            return context;
        }
        
        /// <summary>
        /// Разбор сообщения о прогрессе со стороны сервера
        /// </summary>
        /// <param name="data">Сообщение о прогрессе</param>
        /// <param name="download">Признак завершаения импорта</param>
        /// <param name="message">Сообщение об ошибке</param>
        /// <returns>Процент выполнения, если Exception-не число</returns>
        /// <exception cref="UIException">Невозможен, разбор сообщения о прогрессе.</exception>
        private int ParseServerData(object data, out bool download, out string message)
        {
            // Expects the body as an XDocument or an XML string whose root has a child message
            // element with percent, download and message attributes. For example, a message
            // element with percent="40" and download="false" returns 40. A null, empty or rootless
            // body, or one without a message element, returns 0.
            int progress = 0;

            try
            {
                download = false;
                message = null;

                if (data == null)
                {
                    return 0;
                }

                var xmlMessage = data as XDocument;
                
                if (xmlMessage == null)
                {
                    var strMessage = (data as string);
                    if (String.IsNullOrEmpty(strMessage))
                    {
                        return 0;
                    }
                    xmlMessage = XDocument.Parse(strMessage);
                    if (xmlMessage == null)
                    {
                        return 0;
                    }
                }
                var root = xmlMessage.Root;

                if (root == null)
                {
                    return 0;
                }

                var messageElement = root.Element("message");

                if (messageElement == null)
                {
                    return 0;
                }

                var attPercent = messageElement.Attribute("percent");
                var attDownload = messageElement.Attribute("download");
                var attMessage = messageElement.Attribute("message");

                // A non-numeric percent such as "abc" becomes 0, and an unparsable download value
                // becomes false.
                if (!Int32.TryParse(attPercent.Value, out progress))
                {
                    progress = 0;
                }

                if (!Boolean.TryParse(attDownload.Value, out download))
                {
                    download = false;
                }

                message = attMessage.Value;
            }
            catch(UIException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Parse errors and other failures reach callers only as UIException carrying the
                // original message text.
                throw new UIException(ex.Message);
            }

            return progress;
        }
    }
}
