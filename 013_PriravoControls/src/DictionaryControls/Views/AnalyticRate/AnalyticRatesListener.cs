/*
 * Listens on a client context for progress messages about an analytic-rates file download and
 * raises Downloaded with the file name once a message for this process reports 100. The
 * constructor sets ListenerGuid and then calls Subscribe, which registers a query that passes
 * messages sent from ProgressTaskSender to ProgressTaskReceiver. Update receives those entries and
 * applies the per-client filter. The finalizer unsubscribes through the context that
 * GetClientContext resolves.
 */
using System;
using System.Linq;
using Torsalin.Common.Querying;
using Torsalin.Common.Security;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Data.Galretia.Model.Old;
using Torsalin.Interfaces.Logging;
using System.Threading;

namespace Priravo.Controls.DictionaryControls.Views.AnalyticRate
{
    /// <summary>
    /// Получает событие об окончании загрузки файла с аналитическими ставками
    /// </summary>
    public class AnalyticRatesListener : IContextListener
    {
        /// <summary>
        /// Kept so that UnSubscribe removes the same subscription object that Subscribe registered.
        /// </summary>
        private ClientSubscription clientSubscription;

        internal event Action<string> Downloaded;

        /// <summary>
        /// Идентификатор клиента (компьютер и процесс)
        /// </summary>
        internal string ListenerGuid { get; private set; }

        /// <summary>
        /// Подписывается
        /// </summary>
        public void Subscribe(IClientContext clientContext)
        {
            try
            {
                clientSubscription = new ClientSubscription(this);
                // Narrows delivery to messages from ProgressTaskSender to ProgressTaskReceiver;
                // Update still checks ClientId, so progress from other clients is ignored.
                clientSubscription.SetQuery<DataContractMessage>(a => a.Where(x => x.MessageHeader.MessageTo.Equals("ProgressTaskReceiver") && x.MessageHeader.MessageFrom.Equals("ProgressTaskSender")));

                clientContext.Subscribe(clientSubscription); 
            }
            catch (UIException) { throw; }
            catch (System.Exception ex)
            {
                // Failures other than UIException are logged and rethrown as UIException with the
                // same message.
                RC.Get<ILog>().Error(ex, true);
                throw new UIException(ex.Message);
            }
        }

        /// <summary>
        /// Отписывается
        /// </summary>
        public void UnSubscribe()
        {
            try
            {
                // Every failure except a thread abort is swallowed, since this runs from the
                // finalizer, where an escaping exception would end the process.
                GetClientContext().Unsubscribe(clientSubscription, false); 
            }
            catch (ThreadAbortException) { throw; }
            catch (System.Exception) {}

        }

        /// <summary>
        /// Обрабатывает сообщение о ходе загрузки
        /// </summary>
        public void Update(EntityStateEntry entry)
        {
            if (entry == null) return;
            if (entry.Entity == null || !(entry.Entity is DataMessage)) return;

            try
            {
                var message = entry.Entity as DataMessage;

                // Only messages stamped with this listener's computer-and-process id and sent by
                // ProgressTaskSender are handled.
                if (message.MessageHeader.ClientId == ListenerGuid.ToString() && message.MessageHeader.MessageFrom.Equals("ProgressTaskSender"))
                {
                    var dictionary = message.MessageBody as MessageDrivenDictionary;

                    string fileName = (dictionary.ExtraData != null && dictionary.ExtraData.Count > 0) ? Convert.ToString(dictionary.ExtraData["FriendlyName"].Value) : "";
                    // Progress needs at least two ExtraData entries and a Progress key, else it
                    // counts as 0; ExtraData holding only FriendlyName gives 0 and never fires
                    // Downloaded.
                    int progress = (dictionary.ExtraData != null && dictionary.ExtraData.Count > 1 && dictionary.ExtraData.ContainsKey("Progress")) ?
                        Convert.ToInt32(dictionary.ExtraData["Progress"].Value) : 0;

                    // Only exactly 100 fires the event; intermediate values such as 50 are
                    // ignored.
                    if (progress == 100 && Downloaded != null)
                        Downloaded(fileName);
                }
            }
            catch (UIException) { throw; }
            catch (System.Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException(ex.Message);
            }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public AnalyticRatesListener(IClientContext clientContext)
        {
            if (clientContext == null)
                clientContext = GetClientContext();

            // Set before Subscribe so that Update can match ClientId on the first message that
            // arrives.
            ListenerGuid = ComputerIdentity.GetComputerIdentityWithPtocess();

            Subscribe(clientContext);
        }

        /// <summary>
        /// Деструктор
        /// </summary>
        ~AnalyticRatesListener()
        {
            UnSubscribe();
        }

        /// <summary>
        /// Получает ClientContext
        /// </summary>
        private IClientContext GetClientContext()
        {
            var context = RC.GetContext<YasenOldEntities>();
            // A missing context surfaces as UIException, which the constructor lets propagate.
            if (context == null) throw new UIException("Отсутствует ClientContext");

            return context;
        }
    }
}
