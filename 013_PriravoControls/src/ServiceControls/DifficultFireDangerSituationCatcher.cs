/*
 * Listens for server data messages about difficult fire danger situations and turns them into a
 * DifficultFireDangerSituation object that is registered with Torsalin.ReferenceCollector.RC,
 * where the regional emergency form fetches that type. Start opens two client subscriptions on the
 * YasenOldEntities context, both with this instance as listener, and then pulls the current server
 * statistics once. Update is the single entry point for both subscriptions and for that statistics
 * pull. A bare update signal causes a fresh statistics pull, and any other message body is parsed
 * as XML and deserialized. Stop drops both subscriptions and then disposes, Dispose in turn calls
 * Stop, and the disposed flag ends that loop.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Linq.Expressions;
using Torsalin.Common.Security;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Common.Serialization;
using System.Collections.Generic;
using Data.Galretia.Model.Old;
using System.Data;


namespace Priravo.Controls.ServiceControls
{

    public class DifficultFireDangerSituationCatcher : IContextListener, IClientContextDepended, IDisposable
    {
        /// <summary>
        ///  Подписка на сообщения с сервера
        /// </summary>
        private ClientSubscription clientSubscribtion;

        /// <summary>
        ///  Подписка на сообщения об обновлении с сервера
        /// </summary>
        private ClientSubscription updateClientSubscribtion;

        /// <summary>
        /// Set on the first Dispose(bool) call and never cleared, so the Dispose path reaches Stop
        /// at most once per instance.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Получение и обработка сообщения с сервера
        /// </summary>
        /// <param name="entry"></param>
        public void Update(EntityStateEntry entry)
        {
            // UIException and TorsalinException are swallowed without logging; only other
            // exceptions reach the log.
            try
            {
                var message = entry?.Entity as DataMessage;
                if (message != null)
                {
                    // Matches only the signal whose To and From use the spelling
                    // DifficiltFireDangerSituation... and whose body text is exactly
                    // UpdateDifficultFireDangerSituation. Such a message carries no data and only
                    // causes the statistics to be read again, which come back into Update through
                    // the else branch.
                    if (message.MessageHeader.MessageTo.Equals("DifficiltFireDangerSituationCatcher") && message.MessageHeader.MessageFrom.Equals("DifficiltFireDangerSituationTrigger") && $"{message.MessageBody}" == "UpdateDifficultFireDangerSituation")
                    {
                        CheckDifficultFireDangerSituationStatistics();
                    }
                    else
                    {
                        // Any other body is taken as XML; a body that is not well-formed makes
                        // Parse throw, and the general catch logs it.
                        var xml = XElement.Parse("" + message.MessageBody);
                        if (xml != null)
                        {
                            // CreateDifficultFireDangerSituationObject returns null when the
                            // expected elements are missing or deserialization fails, and that
                            // result is passed to Register as it is.
                            Torsalin.ReferenceCollector.RC.Register<DifficultFireDangerSituation>(CreateDifficultFireDangerSituationObject(xml));
                        }
                    }
                }
            }
            catch (UIException)
            { }
            catch (TorsalinException)
            { }
            catch (Exception ex)
            {
                Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
            }
        }
        /// <summary>
        /// Walks root &gt; DifficultFireDangerSituationTrigger &gt; Event &gt; Body &gt;
        /// DifficultFireDangerSituation and deserializes only the first child element found there;
        /// for
        /// &lt;r&gt;&lt;DifficultFireDangerSituationTrigger&gt;&lt;Event&gt;&lt;Body&gt;&lt;DifficultFireDangerSituation&gt;&lt;X/&gt;…
        /// only X is deserialized, and the root name itself is not checked. A missing step leaves
        /// the result null, and an exception is logged and also gives null.
        /// </summary>
        private DifficultFireDangerSituation CreateDifficultFireDangerSituationObject(XElement xml)
        {
            DifficultFireDangerSituation data = null;
            try
            {
                XElement difficultFireDangerSituationXmlData = null;

                var notificationXml = xml.Element("DifficultFireDangerSituationTrigger");
                if (notificationXml != null)
                {
                    var eventXml = notificationXml.Element("Event");
                    if (eventXml != null)
                    {
                        var bodyXml = eventXml.Element("Body");
                        XElement difficultFireDangerSituationXml = null;
                        if (bodyXml != null)
                        {
                            difficultFireDangerSituationXml = bodyXml.Element("DifficultFireDangerSituation");
                        }
                        if (difficultFireDangerSituationXml != null)
                        {
                            difficultFireDangerSituationXmlData = difficultFireDangerSituationXml.Elements().FirstOrDefault();
                        }
                    }
                }
                if (difficultFireDangerSituationXmlData != null)
                {
                    // The as cast yields null instead of throwing if the serializer returns some
                    // other type.
                    data = XmlSerializationHelper.XmlStr2ObjDataContractSerializer(typeof(DifficultFireDangerSituation), difficultFireDangerSituationXmlData.ToString()) as DifficultFireDangerSituation;
                }
            }
            catch (Exception ex)
            {
                Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
            }
            return data;
        }

        /// <summary>
        /// Остановка обработки сообщений с сервера.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (clientSubscribtion != null)
                {
                    // Each field is set to null right after unsubscribing, so the nested Stop
                    // reached through Dispose, or any later Stop, does not unsubscribe a second
                    // time.
                    Torsalin.ReferenceCollector.RC.GetContext<YasenOldEntities>().Unsubscribe(clientSubscribtion, false);
                    clientSubscribtion = null;
                }
                if (updateClientSubscribtion != null)
                {
                    Torsalin.ReferenceCollector.RC.GetContext<YasenOldEntities>().Unsubscribe(updateClientSubscribtion, false);
                    updateClientSubscribtion = null;
                }
                // Dispose calls Stop again through Dispose(true); that inner call finds both
                // fields null, and its own Dispose call returns at once because disposed is
                // already set.
                Dispose();
            }
            catch (TorsalinException)
            { }
            catch (Exception ex)
            {
                Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
            }
        }

        /// <summary>
        /// Обработка сообщений с сервера.
        /// </summary>
        public void Start()
        {
            try
            {
                // Both subscriptions use this instance as listener, so matching messages from
                // either query arrive in Update.
                clientSubscribtion = new ClientSubscription(this);
                // Selects Notification messages whose body text mentions
                // DifficultFireDangerSituation; these take the XML branch in Update.
                Expression<Func<List<DataMessage>, IEnumerable<DataMessage>>> expression = (q => q.Where(
                    s => s.MessageHeader.MessageSubject.Equals("Notification") && s.MessageBody.ToString().Contains("DifficultFireDangerSituation")));
                clientSubscribtion.SetQuery(expression);

                Torsalin.ReferenceCollector.RC.GetContext<YasenOldEntities>().Subscribe(clientSubscribtion);


                updateClientSubscribtion = new ClientSubscription(this);
                // Selects DataContractMessage entries by the same To and From names that Update
                // checks for the update signal.
                Expression<Func<List<DataContractMessage>, IEnumerable<DataContractMessage>>> expressionUpdate = (a => a.Where(
                    x => x.MessageHeader.MessageTo.Equals("DifficiltFireDangerSituationCatcher") && x.MessageHeader.MessageFrom.Equals("DifficiltFireDangerSituationTrigger")));
                updateClientSubscribtion.SetQuery(expressionUpdate);

                Torsalin.ReferenceCollector.RC.GetContext<YasenOldEntities>().Subscribe(updateClientSubscribtion);

                // Pulls the current state once, so data is available before any server message
                // arrives.
                CheckDifficultFireDangerSituationStatistics();
            }
            catch (TorsalinException)
            {
                // A failed start stops and disposes the instance; disposed then stays true, so a
                // later Dispose does not call Stop again.
                Stop();
            }
            catch (Exception ex)
            {
                Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
                Stop();
            }
        }

        /// <summary>
        /// Проверка данных в статистике сервера
        /// </summary>
        private void CheckDifficultFireDangerSituationStatistics()
        {
            try
            {
                // This context is only checked for presence; the statistics themselves come from
                // YasenOldEntities.
                if (Torsalin.ReferenceCollector.RC.GetContext<Data.Common.Model.Entities>() != null)
                {
                    var clientcontext = Torsalin.ReferenceCollector.RC.GetContext<YasenOldEntities>();
                    if (clientcontext != null)
                    {
                        var statistics = "DifficultFireDangerSituationTrigger";

                        string data = clientcontext.GetStatistics(statistics);

                        // A null or empty result, or text containing the marker saying that
                        // subject codes are not set, means nothing new is registered.
                        if (!string.IsNullOrEmpty(data) && !data.Contains("Не заданы коды субъектов"))
                        {
                            var messageHeader = new DataMessageHeader
                            {
                                MessageFrom = "DifficultFireDangerSituationTrigger",
                                MessageTo = "UserId",
                                MessageSubject = "DifficultFireDangerSituation"
                            };

                            // Wrapped as a Modified entry and fed to Update. Its From spelling and
                            // its To value do not match the update signal, so Update parses the
                            // body as XML instead of pulling statistics again.
                            var stateData = new EntityStateEntry(new DataMessage { MessageHeader = messageHeader, MessageBody = data }, EntityState.Modified);

                            Update(stateData);
                        }
                    }
                }
                else
                {
                    // Caught by the catch below and logged, not passed to the caller.
                    throw new UIException("Отсутствует ClientContext");
                }
            }
            catch (Exception ex)
            {
                Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// disposed is set before Stop runs because Stop calls Dispose again; without the flag set
        /// first, the two would recurse.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            disposed = true;

            if (disposing)
            {
                Stop();
            }
        }
    }
}
