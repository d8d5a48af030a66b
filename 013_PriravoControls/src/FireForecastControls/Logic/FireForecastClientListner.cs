/*
 * Listens, through a client context subscription, for messages addressed to one client id, and
 * reacts when a message carries a fire forecast response by refreshing the forecasts list page and
 * bringing it to the front. Start registers a subscription whose query keeps only
 * DataContractMessage items sent to the id given at construction, and the context then hands
 * matching entries to Update. Stop unsubscribes and drops the context reference. Update does its
 * UI work by queuing actions on the application dispatcher rather than touching pages directly.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;
using Priravo.Controls.FireForecastControls;
using Torsalin.GenUI.Interfaces;
using Torsalin.Common.Notification;
using Priravo.Calculation.Model;
using Priravo.Controls.GisControls;
using Torsalin.Common;
using Torsalin.Interfaces.Logging;

namespace Priravo.Controls.FireForecastControls.Logic
{
    public class FireForecastClientListner : IContextListener, IClientContextDepended
    {
        #region Поля

        /// <summary>
        /// Клиентский контекст
        /// </summary>
        private IClientContext clientContext;

        /// <summary>
        /// Подписка на передачу сообщения
        /// </summary>
        private ClientSubscription subscription;

        /// <summary>
        /// Идентификатор клиента
        /// </summary>
        public string UniqFireForecastClientListnerId { get; private set; }

        #endregion Поля

        #region Конструкторы

        /// <summary>
        /// A null context makes Start and Stop do nothing, since both check it before acting.
        /// </summary>
        public FireForecastClientListner(IClientContext clientContext, string clientId)
        {
            this.clientContext = clientContext;
            UniqFireForecastClientListnerId = clientId;
        }

        #endregion Конструкторы

        #region Методы

        /// <summary>
        /// Отмена подписки
        /// </summary>
        public void Stop()
        {
            try
            {
                // Both checks make a repeated Stop harmless, and nulling the subscription lets the
                // state checks in Start see that nothing is active.
                if (clientContext != null && subscription != null)
                {
                    clientContext.Unsubscribe(subscription, false);
                    subscription = null;
                }
                // The context is cleared even when there was no subscription, so after Stop a
                // later Start finds a null context and cannot subscribe again on this instance.
                clientContext = null;
            }
            catch (Torsalin.Exceptions.TorsalinException)
            {
            }
            catch (Exception ex)
            {
                // Only exceptions other than TorsalinException get here; that framework exception
                // is swallowed without logging.
                Torsalin.ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Запуск подписки
        /// </summary>
        public void Start()
        {
            try
            {
                // The null check on subscription keeps a second Start from creating a second
                // subscription.
                if (clientContext != null && subscription == null)
                {
                    subscription = new ClientSubscription(this);
                    // The query runs over a list of messages and keeps those whose header
                    // MessageTo equals this listener's id, so messages to other clients never
                    // reach Update.
                    subscription.SetQuery<DataContractMessage>((Expression<Func<System.Collections.Generic.List<DataContractMessage>, System.Collections.Generic.IEnumerable<DataContractMessage>>>)(q => q.Where(s => s.MessageHeader.MessageTo == UniqFireForecastClientListnerId)));
                    clientContext.Subscribe(subscription);
                }
            }
            catch (Torsalin.Exceptions.TorsalinException)
            {
            }
            catch (Exception ex)
            {
                Torsalin.ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        public void Update(EntityStateEntry entry)
        {
            try
            {
                // Only a message whose body is a TypedObject wrapping a FireForecastResponce
                // triggers UI work; every other entry is ignored. A null entry throws here and is
                // logged below.
                if (entry.Entity is DataContractMessage data && data.MessageBody is TypedObject)
                {
                    if ((data.MessageBody as TypedObject).Value is FireForecastResponce response)
                    {
                        var pageManager = RC.Get<IUIPageManager>();
                        // Pages are looked up by the full type name of the list control, and only
                        // the first match is used for the refresh.
                        var pages = pageManager.Find(typeof(FireForecastList).FullName);
                        var currentPage = pages.FirstOrDefault();
                        if (currentPage != null)
                        {
                            // The refresh runs only if the page content is a FireForecastList
                            // whose grid has the list view model as DataContext; otherwise the
                            // queued action does nothing.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke
                            (new Action(() =>
                                {
                                    var pContent = currentPage.PageContent as FireForecastList;
                                    if (pContent != null && pContent.grid != null && pContent.grid.DataContext is Priravo.Controls.FireForecastControls.ViewModel.FireForecastListViewModel)
                                    {
                                        (pContent.grid.DataContext as Priravo.Controls.FireForecastControls.ViewModel.FireForecastListViewModel).RefreshCommand.Execute(null);
                                    }
                                })
                            );
                        }

                        // This action is queued after the refresh action on the same dispatcher,
                        // so the list is refreshed before the page is opened or activated.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke
                        (new Action(() =>
                             {
                                 // The ID and Type here identify the list page to the page
                                 // manager, both for finding an open page and for opening a new
                                 // one.
                                 var creqfp = new PageInfo()
                                 {
                                     Caption = "Прогнозы",
                                     ID = "Priravo_Controls_FireForecastControls_FireForecastList",
                                     Type = "Priravo.Controls.FireForecastControls.FireForecastList"
                                 };

                                 // This reassigns the variable that the refresh action also
                                 // captured; the refresh action was queued first, so it has
                                 // already read its page by the time this runs.
                                 currentPage = pageManager.Find(creqfp);
                                 if (currentPage == null)
                                 {
                                     pageManager.Open(creqfp, false);
                                 }
                                 else
                                 {
                                     // The page is looked up again through a fresh page manager
                                     // lookup instead of reusing the currentPage value found just
                                     // above.
                                     RC.Get<IUIPageManager>().Find(creqfp).Activate();
                                 }
                             })
                        );
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike Start and Stop, every exception here is logged, including
                // TorsalinException.
                Torsalin.ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        #endregion Методы
    }
}
