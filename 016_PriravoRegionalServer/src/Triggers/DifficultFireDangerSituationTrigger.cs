/*
 * Watches change notifications for four entity sets and, for each queued change, copies a fire
 * hazard record together with its linked fire, geo, dinamika, leshoz, Okatok and RNK rows, saves
 * them, and can then report the hazard to the ITK-OS bridge. Update appends incoming entries to a
 * bounded list guarded by processingLock, and DoDiffWork takes them off the front one at a time
 * and runs the copy step outside the lock. Start must run first: it opens the subscriptions and
 * loads the four boolean switches, while Stop or Dispose closes the subscriptions again. The
 * remaining private methods build and compare XML forms and hand them to the notification manager
 * per confirmation status and per recipient type.
 */
namespace Priravo.Regional.Server.Triggers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using System.Data.Common;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Xml.Linq;
    using Data.Galretia.Model.Old;
    using Torsalin.Common.Threading;
    using Torsalin.Server.ItkOs.Bridge;
    using Torsalin.Server.Services.Notification;
    using System.Drawing;
    using Priravo.Common;
    using Data.Gis.Model;
    using Torsalin.Common.Helpers;
    using Torsalin.Common.Querying;
    using Torsalin.Server.Management;

    /// <summary>
    /// Триггер ТО "Сложная пожароопасная ситуация"
    /// </summary>
    public partial class DifficultFireDangerSituationTrigger : IContextListener, IDisposable
    {

        #region Private properties

        
        /// <summary>
        /// Подписка на сущности FireHazard
        /// </summary>
        private ClientSubscription fireHazardSubscription;

        /// <summary>
        /// Подписка на сущности Fire
        /// </summary>
        private ClientSubscription fireSubscription;

        /// <summary>
        /// Подписка на сущности Okatok
        /// </summary>
        private ClientSubscription okatoSubscription;

        /// <summary>
        /// Подписка на сущности Dinamika
        /// </summary>
        private ClientSubscription dinamikaSubscription;

        /// <summary>
        /// Указатель отправлять ли уведомления в муниципальное образование
        /// </summary>
        private bool municipalSetting;

        /// <summary>
        /// Указатель отправлять ли уведомления в регионалное образование
        /// </summary>
        private bool regionalSetting;


        /// <summary>
        /// Указатель отправлять ли уведомления об угрозе населенным пунктам
        /// </summary>
        private bool threathenSetting;

        /// <summary>
        /// Указатель автоматической отправки в ИТК-ОС
        /// </summary>
        private bool automaticSendFireHazardToItkOs;

        /// <summary>
        /// Обработчик очереди событий
        /// </summary>
        private AsynchronousSealedWorker difficultFireDangerSituationWorker;

        /// <summary>
        /// Очередь событий на обработку
        /// </summary>
        private List<EntityStateEntry> updateEventPool = new List<EntityStateEntry>();

        /// <summary>
        /// Блокировка доступа к очереди
        /// </summary>
        private readonly object processingLock = new object();

        /// <summary>
        /// Последнее время активности триггера
        /// </summary>
        private DateTime? triggerLastActiveTime;

        /// <summary>
        /// Уже освобожден?
        /// </summary>
        private bool disposed;
        #endregion
        #region Public properties

        /// <summary>
        /// Наименование центрального процессингового центра
        /// </summary>
        public string CommonProcessingCenterName { get; set; }

        /// <summary>
        /// Наименование процессингового центра
        /// </summary>
        public string ProcessingCenterName { get; set; }

        /// <summary>
        /// Коды субъектов
        /// </summary>
        public string SubjectCodes { get; set; }

        /// <summary>
        /// Наименование сервиса файлового моста
        /// </summary>
        public string ItkOsBridgeServiceName { get; set; }

        /// <summary>
        /// Таймаут исполнения обращений к сервису файлового моста (в случае, если не понадобилась авторизация)
        /// </summary>
        public int TimeoutMs { get; set; }
        #endregion



        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public DifficultFireDangerSituationTrigger(
            string processingCenterName, 
            string commonProcessingCenterName,
            string subjectCodes, 
            string itkOsBridgeServiceName, 
            int timeout)
        {
            // The constructor only stores configuration: no subscription is opened and no setting
            // is read until Start is called.
            CommonProcessingCenterName = commonProcessingCenterName;
            ProcessingCenterName = processingCenterName;
            // SubjectCodes is later tested with string.Contains against a subject number, so it
            // acts as a plain text list rather than a parsed set.
            SubjectCodes = subjectCodes;
            ItkOsBridgeServiceName = itkOsBridgeServiceName;
            // TimeoutMs is passed unchanged to both bridge calls in
            // DifficultFireDangerSituationProcessing.
            TimeoutMs = timeout;
        }

        #region Disposing
        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) does the work; suppressing finalization afterwards follows the usual
            // dispose pattern.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag turns a second Dispose into a no-op, so Stop runs at most once
            // through this path, though Stop can still be called directly.
            if (!disposed)
            {
                if (disposing)
                {
                    // Subscriptions are released only on the explicit disposing path; a call with
                    // false just marks the instance as disposed.
                    Stop();
                }
                disposed = true;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Start.
        /// </summary>
        public void Start()
        {
            Log.For(this).Info("PerformServiceAsync on. Start trigger.");
            
            // The notify entries already tracked by the context are removed before subscribing;
            // ToList takes a copy first so the loop does not change the collection it is walking.
            using (var context = ContextFactory.Get())
            {
                foreach (var yen in context.EntityNotifies.Local.ToList())
                {
                    context.EntityNotifies.Local.Remove(yen);
                }

                // Each Subscribe(this) registers this instance as the listener, which is why the
                // class implements IContextListener and receives changes through Update.
                var query = OldQuery.Select<FireHazard>(context);
                // Создаем подписку на сущности FireHazard
                fireHazardSubscription = query.Subscribe(this);

                // Fires changes go to the same Update method, yet processing looks up a FireHazard
                // by the entry Id, so an Id with no matching hazard makes First throw.
                var query2 = OldQuery.Select<Fires>(context);
                fireSubscription = query2.Subscribe(this);

                // Создаем подписку на сущности Dinamika
                var query3 = OldQuery.Select<Dinamika>(context);
                dinamikaSubscription = query3.Subscribe(this);

                // Создаем подписку на сущности Okatok
                var query4 = OldQuery.Select<Okatok>(context);
                okatoSubscription = query4.Subscribe(this);
            }

            Log.For(this).Info("Subscribe for FireHazard, FIRES, Dinamika, Okatok.");

            // The four switches are read after the subscriptions are open, so any change that
            // arrives in between still sees their default value of false.
            municipalSetting =
                Convert.ToBoolean(
                    Settings.GetSetting(Settings.Key_DifficultFireDangerSituationTrigger_MunicipalSetting));

            regionalSetting =
                Convert.ToBoolean(
                    Settings.GetSetting(Settings.Key_DifficultFireDangerSituationTrigger_RegionalSetting));

            threathenSetting =
                Convert.ToBoolean(
                    Settings.GetSetting(Settings.Key_DifficultFireDangerSituationTrigger_ThreathenSetting));

            // Convert.ToBoolean accepts "True" or "False" in any case and gives false for null;
            // any other text throws FormatException, and Start then stops with the subscriptions
            // already open.
            automaticSendFireHazardToItkOs =
                Convert.ToBoolean(
                    Settings.GetSetting(Settings.Key_DifficultFireDangerSituationTrigger_AutomaticSendFireHazardToItkOs));
        }

        /// <summary>
        /// Stop.
        /// </summary>
        public void Stop()
        {
            // The null-conditional Dispose calls let Stop run before Start or twice in a row
            // without touching a missing subscription.
            Log.For(this).Info("Trigger stop.");

            // Удаляем подписку
            fireHazardSubscription?.Dispose();

            // Удаляем подписку
            fireSubscription?.Dispose();

            okatoSubscription?.Dispose();
            dinamikaSubscription?.Dispose();

            // Clearing the fields lets a later Start create fresh subscriptions instead of finding
            // disposed ones.
            fireHazardSubscription = null;
            fireSubscription = null;
            okatoSubscription = null;
            dinamikaSubscription = null;
        }
        #endregion

        public void Update(EntityStateEntry entry)
        {
            // The activity time is stamped outside the lock, so it records the latest call even
            // when the list is being trimmed.
            triggerLastActiveTime = DateTime.Now;
            lock (processingLock)
            {
                // The list holds at most 100 entries: at 100 the oldest 10 are dropped before the
                // new one is added, so 100 becomes 90 and then 91.
                if (updateEventPool.Count >= 100)
                {
                    Log.For(this).Warn("Очередь результатов обработки сообщений переполнена. Часть данных о сообщениях будет утрачена. Проверьте стабильность работы триггера!");
                    updateEventPool.RemoveRange(0, 10);
                }
                // After the lock is released the worker is asked to run DoDiffWork; when the
                // worker field is null nothing is scheduled and entries stay in the list.
                updateEventPool.Add(entry);
            }

            // очередь работает асинхронно
            difficultFireDangerSituationWorker?.EnqueueRepeatIfNotDuplicate(DoDiffWork);
        }

        #region Private methods

        /// <summary>
        /// Очередь работает асинхронно
        /// </summary>
        private void DoDiffWork(AsynchronousSealedWorker worker)
        {
            // Each call handles exactly one entry and returns at once when the list is empty.
            var hasData = false;

            EntityStateEntry nextEntry;
            lock (processingLock)
            {
                hasData = updateEventPool.Count > 0;
                if (hasData)
                {
                    // Entries are taken from the front, so they are processed in arrival order,
                    // oldest first.
                    nextEntry = updateEventPool[0];
                    updateEventPool.RemoveAt(0);
                }
                else
                    return;
            }

            // The slow database and network work runs outside the lock, so Update can keep adding
            // entries meanwhile; the bool returned by processing is ignored.
            if (hasData)
                DifficultFireDangerSituationProcessing(nextEntry);
        }

        /// <summary>
        /// Сложная пожароопасная ситуация
        /// </summary>
        private bool DifficultFireDangerSituationProcessing(EntityStateEntry entry)
        {

            Log.For(this).Info("Начало обработки.");
            using (var context = YasenDbContextFactory.CreateOldContext(short.MaxValue))
            {
                // When the previous state is a FireHazard its Id is used as a second match;
                // otherwise both sides of the test compare against entry.Id.
                var originalId = (entry.Original as FireHazard)?.Id ?? entry.Id;
                // First throws InvalidOperationException when no FireHazard matches either Id, and
                // that exception leaves the method before anything is saved.
                var fireHazard = context.FireHazard.First(obj => obj.Id == entry.Id || obj.Id == originalId);

                // This in-memory list of the hazard's fires is reused below to find the Okatok and
                // RNK rows by fire code.
                var fires = context.Fires.Where(obj => fireHazard.Fires.Contains(obj.Id)).ToList();

                // One timestamp is taken and written to every copy, so all records created in this
                // pass carry the same date.
                var date = DateTime.Now;

                #region Create FireHazard
                // The copy gets a new Id, and every clone below is treated the same
                // way. The copy's Id is read back in the loops below, so the fires and the
                // Dinamika copy are linked to whatever Id it holds at that time.
                FireHazard createdFh = fireHazard.Clone();
                createdFh.Id = Guid.NewGuid();
                // Sending and supply fields are reset on the copy so it does not inherit the
                // source's transfer state, and both forecast and supply dates become the shared
                // timestamp.
                createdFh.FileSendingStatus = null;
                createdFh.SendBygdStatus = HidrometSendStatuses.JobDoesNotPerform;
                createdFh.FirstForecastDate = date;
                createdFh.ResourceSuppliedDate = date;
                createdFh.ResourceSuppliedStatus = 1;
                createdFh.FileSendingStatus = null;

                // Each fire Id listed on the source hazard is copied and its new Id is appended to
                // the copy's Fires list, so the two hazards end up pointing at separate fire rows.
                foreach (var fire in fireHazard.Fires)
                {
                    // First throws when a listed fire Id has no Fires row, which stops the whole
                    // copy before SaveChanges.
                    var f = context.Fires.First(obj => obj.Id == fire);
                    var createdFire = f.Clone();
                    createdFire.Id = Guid.NewGuid();
                    createdFire.FirstForecastDate = date;
                    createdFire.Change20014 = date;
                    createdFire.Change20012 = date;
                    // The locally tracked entries are searched before the database, so a geo entry
                    // added earlier in this context is found too; only the first match is copied.
                    var geoEntry = context.GEO_Entries.Local.FirstOrDefault(i => i.LinkKpId == f.Id) ?? context.GEO_Entries.FirstOrDefault(i => i.LinkKpId == f.Id);
                    if (geoEntry != null)
                    {
                        var createdGeoEntry = geoEntry.Clone();
                        // The geo copy is re-pointed at the new fire by both its Guid link and the
                        // column value built from that Guid, and is flagged with LinkFromTemp.
                        createdGeoEntry.LinkKpId = createdFire.Id;
                        createdGeoEntry.LinkObjKey = createdFire.Id.ToSignColumnValue();
                        createdGeoEntry.LinkFromTemp = true;
                        context.GEO_Entries.Add(createdGeoEntry);
                    }
                    context.Fires.Add(createdFire);
                    createdFh.Fires.Add(createdFire.Id);
                }

                // With FR_Indicator equal to 1 the score moves up to the start of the next band:
                // 750 becomes 901, 1200 becomes 1501, 1800 becomes 2001, and 2500 is set to 2001.
                if (createdFh.FR_Indicator == 1)
                {
                    if (createdFh.BalScene <= 900)
                    {
                        createdFh.BalScene = 901;
                    }
                    else if (createdFh.BalScene >= 901 && createdFh.BalScene <= 1500)
                    {
                        createdFh.BalScene = 1501;
                    }
                    else if (createdFh.BalScene >= 1501 && createdFh.BalScene <= 2000)
                    {
                        createdFh.BalScene = 2001;
                    }
                    else if (createdFh.BalScene >= 2001)
                    {
                        createdFh.BalScene = 2001;
                    }
                    createdFh.BalSceneOld = null;
                }
                else
                {
                    // Otherwise any score from 901 upward falls back to 901, for example 1800
                    // becomes 901, while a score of 900 or less is left as it is.
                    if (createdFh.BalScene >= 901 && createdFh.BalScene <= 1500)
                    {
                        createdFh.BalScene = 901;
                    }
                    else if (createdFh.BalScene >= 1501 && createdFh.BalScene <= 2000)
                    {
                        createdFh.BalScene = 901;
                    }
                    else if (createdFh.BalScene >= 2001)
                    {
                        createdFh.BalScene = 901;
                    }
                    createdFh.BalSceneOld = null;
                }
                // Only SaveChanges further down writes the copy; until then it is tracked in the
                // context together with the fire and geo copies.
                context.FireHazard.Add(createdFh);
                #endregion

                #region Create Dinamika
                // Only the first Dinamika row of the source hazard is copied, and First throws
                // when the hazard has none.
                var dinamika = context.Dinamika.First(obj => obj.FireHazard == fireHazard.Id);
                Dinamika createdDinamika = dinamika.Clone();

                createdDinamika.Id = Guid.NewGuid();
                // Linking the Dinamika copy to createdFh.Id is what ties it to the new hazard
                // rather than the source.
                createdDinamika.FireHazard = createdFh.Id;
                createdDinamika.Date = date;
                createdDinamika.FileSendingStatus = null;

                context.Dinamika.Add(createdDinamika);

                #endregion

                #region Create Leshoz

                // Leshoz rows are matched by hazard code, not by Id.
                var leshoz = context.Leshoz.Where(obj => obj.FireHazardCode == fireHazard.FireHazardCode);

                foreach (var l in leshoz)
                {
                    Leshoz createdLeshoz = l.Clone();
                    // Each copy gets a new Id, like the other clones.
                    createdLeshoz.Id = Guid.NewGuid();
                    // createdFh.FireHazardCode is not reassigned in this method, so the Leshoz
                    // copies take whatever code the hazard copy carries.
                    createdLeshoz.FireHazardCode = createdFh.FireHazardCode;
                    createdLeshoz.FirstForecastDate = date;
                    context.Leshoz.Add(createdLeshoz);
                }

                #endregion

                #region Create Okatok
                // The inner Where, Select and Contains keep an Okatok row only when some loaded
                // fire has the same code; with fires coded A and B, rows coded A and C give one
                // copy, for A.
                var okatoks = context.Okatok.Where(obj => fires.Where(f => f.FireCode == obj.FiresCode)
                    .Select(i => i.FireCode).ToList().Contains(obj.FiresCode));
                foreach (var o in okatoks)
                {
                    Okatok createdOkatok = o.Clone();
                    createdOkatok.Id = Guid.NewGuid();
                    // The copy takes the code of the first loaded fire whose code equals the
                    // source row's code, so it stays attached to that same fire code.
                    createdOkatok.FiresCode = fires.Where(f => f.FireCode == o.FiresCode).Select(i => i.FireCode).FirstOrDefault();
                    createdOkatok.FirstForecast = date;
                    createdOkatok.Change40000 = date;
                    context.Okatok.Add(createdOkatok);
                }
                #endregion

                #region Create RNK
                // RNK rows are chosen the same way as the Okatok rows, by matching the fire code
                // against the loaded fires.
                var rnks = context.RNK.Where(obj => fires.Where(f => f.FireCode == obj.FireCode)
                        .Select(i => i.FireCode).ToList().Contains(obj.FireCode));
                foreach (var r in rnks)
                {
                    RNK createdRnk = r.Clone();
                    createdRnk.Id = Guid.NewGuid();
                    // As with Okatok, the copy keeps the fire code of the first loaded fire that
                    // equals the source row's code.
                    createdRnk.FireCode = fires.Where(f => f.FireCode == r.FireCode).Select(i => i.FireCode).FirstOrDefault();
                    createdRnk.FirstForecast = date;
                    createdRnk.Change23000 = date;
                    context.RNK.Add(createdRnk);
                }
                #endregion
                // One SaveChanges writes every copy made above together; it runs before the bridge
                // step, so a failure while sending does not undo the saved rows.
                context.SaveChanges();
                #region ItkOsBridge

                // Если включено автоматическая передача в ИТК-ОС
                if (automaticSendFireHazardToItkOs)
                {
                    // This branch runs only when the switch read in Start was true.
                    Log.For(this).Info("Начало отправки данных в Итк Ос");

                    long itcOsReturnCode;
                    string message;

                    #region Инициализация параметров запроса FireHazard

                    // Channel code 3 is reused for the service lookup, the log record, the file
                    // name suffixes and both bridge calls.
                    var channelCode = 3;

                    // This flag starts as true and decides whether the final command is sent; only
                    // an unexpected reply text can set it to false.
                    var throwAviablePossible = true;

                    // The request fields are filled from the source hazard, not from the copy
                    // saved above.
                    var currentFireHazardDescription =
                        new
                            NameValueCollection
                        {
                            {"ForecastName", context.SubjectForecast.FirstOrDefault(i => i.Id == fireHazard.Subject).Name},
                            {"ProcessingCenterName", ProcessingCenterName},
                            {"SubjectCode", fireHazard.Subject.ToString()},
                            {"DeclaredMessageCode", Constants.ItkOsSavePointCode},
                            {"ForecastCode", fireHazard.FireHazardCode},
                            {"FireHazard", "1"},
                            {"StatusCode", fireHazard.ConfirmationStatus.ToString()},
                            {"FireDanger", Enum.GetName(typeof(FireDanger), fireHazard.FireLevel)},
                            {
                                "DateBegin",
                                fireHazard.StartCalculationPeriod != null
                                    ? fireHazard.StartCalculationPeriod.ToDateTimeOffset().ToString("O")
                                    : ""
                            }, {
                                "DateEnd",
                                fireHazard.EndCalculationPeriod != null
                                    ? fireHazard.EndCalculationPeriod.ToDateTimeOffset().ToString("O")
                                    : ""
                            },
                            {
                                "DateLocalFixation",
                                fireHazard.DateTimeForecastReceipt.ToDateTimeOffset().ToString("O")
                            }, {"CompositeStatus", fireHazard.CompositeStatus.ToString()}
                        };

                    // The bridge client is disposed when the block ends, including when an
                    // exception is thrown inside it.
                    using (var client = new ItkOsBridgeClient())
                    {
                        client.Connect();

                        #region Учитывая что может быть несколько регионов, уточняем надо ли добавлять к текущему коду
                        // The service details are fetched before the subject check, so this call
                        // is made even when the subject is not handled here.
                        var commonProcessingCenterInfo =
                            client.GetServiceInformation(CommonProcessingCenterName, channelCode,
                                Constants.ProcessingSaveObjectServiceCode, Constants.ProtocolVersion,
                                Constants.ServiceVersion);

                        // Contains is a substring test on the configured text: with SubjectCodes
                        // "11,50", subject 1 also passes because "1" occurs inside it.
                        if (SubjectCodes.Contains(fireHazard.Subject.ToString()))
                        {
                            // A record with status "Ожидание" is written before the send, keyed by
                            // this instance's hash code; its file names join the message constants
                            // with ".3".
                            writeLog(new WriteLogParams
                            {
                                logId = this.GetHashCode(),
                                channelCode = channelCode,
                                direction = "РД",
                                declaredMessageCode = Constants.ItkOsSavePointCode,
                                description = "Передача отчетного документа",
                                inFileName = Constants.ItkOsSavePointMessage + "." + channelCode,
                                outFileName =
                                    Constants.ItkOsReadNotificationsPointMessage + "." +
                                    channelCode,
                                status = "Ожидание",
                                subjCode = fireHazard.Subject.ToString()
                            });

                            #region Отправка сообщний в ИТК-ОС
                            ApplicationMessage message1 = null;
                            // A failed send is logged by message only; message1 stays null, which
                            // keeps the flag true, so the follow-up command is still sent.
                            try
                            {
                                message1 =
                                    client.SendDocumentToService(commonProcessingCenterInfo.ProcessingCenterName,
                                        channelCode,
                                        Constants.ItkOsSavePointCode, Constants.ProtocolVersion,
                                        Constants.ServiceVersion, ItkOsBridgeServiceName, 3, TimeoutMs,
                                        currentFireHazardDescription);
                            }
                            catch (Exception e)
                            {
                                Log.For(this).Error(e.Message);
                            }

                            // The flag turns false only for a non-empty reply that is neither the
                            // success text nor one containing the code 210001 failure text; no
                            // reply, an empty reply or either of those texts keeps it true.
                            if (message1 != null && !string.IsNullOrEmpty(message1.TransferResultText) &&
                                message1.TransferResultText != "Успешное выполнение")
                            {
                                const string throwMessage =
                                    "Не загрузилось (Code: 210001; Error: неизвестная причина сбоя)";

                                throwAviablePossible =
                                    message1.TransferResultText.Contains(throwMessage);
                            }

                            #endregion

                            // This line is logged whatever the outcome of the send above.
                            Log.For(this).Info("Сообщения успешно отправлены в ИТК-ОС");
                            #region Отправка FireHazard в Итк Ос
                            if (throwAviablePossible)
                            {
                                // The command uses the same service, channel, timeout and bridge
                                // service name as the document send.
                                client.ExecuteCommandToService(
                                    commonProcessingCenterInfo.ProcessingCenterName, channelCode,
                                    Constants.ItkOsSavePointCode,
                                    Constants.ItkOsReadNotificationsPointCode, Constants.ProtocolVersion,
                                    Constants.ServiceVersion, ItkOsBridgeServiceName, 3, TimeoutMs,
                                    Constants.ReadNotificationsPointName,
                                    "",
                                    out itcOsReturnCode, out message);
                            }
                            #endregion
                        }

                        #endregion
                    }

                    #endregion
                }
                #endregion
            }
            // The method returns true on every normal exit; failures leave it as exceptions that
            // reach the worker.
            Log.For(this).Info("Конец обработки.");
            return true;
        }

        /// <summary>
        /// Строим дерево xml для отправки
        /// </summary>
        private XElement GetFireHazardXml(FireHazard fh, YasenOldEntities oc)
        {
            // getOkato and getRnk pick the row with the latest change date for a fire, and
            // getLeshoz ignores its argument and matches on the hazard's code.
            Func<Fires, Okatok> getOkato = y => oc.Okatok.Where(x => x.FiresCode == y.FireCode).OrderByDescending(i => i.Change40000).FirstOrDefault();
            Func<Okatok, string> getOkatoCode = y => y.Okato;
            Func<Fires, string> getDistrict7 = y => y.District7;
            Func<Fires, decimal> getLatitudeF = y => y.LatitudeF.Value;
            Func<Fires, decimal> getLongitudeF = y => y.LongitudeF.Value;
            Func<Fires, RNK> getRnk = y => oc.RNK.Where(x => x.FireCode == y.FireCode).OrderByDescending(z => z.Change23000).FirstOrDefault();
            Func<RNK, string> getRr = x => x.Rr;
            Func<Fires, string> getNameL = y => y.NameL;
            Func<Fires, Leshoz> getLeshoz = y => oc.Leshoz.FirstOrDefault(x => x.FireHazardCode == fh.FireHazardCode);
            Func<Leshoz, string> getCodel = x => x.CodeL;
            Func<Fires, string> getAddress = y => y.Address6;
            Func<Fires, decimal> getFireMapLatitude = y => y.FireMapLatitude;
            Func<Fires, decimal> getFireMapLongitude = y => y.FireMapLongitude;

            Func<string, string, string> agregate = (current, district) => (current != null && current.Equals("В"))
                ? "В" : district;
            Func<string, bool> hasDown = f => f != null && f.Equals("В");
            Func<string, string, string> joinDistricts = (current, district) => (current != null && !current.Equals("В"))
                ? (current + "," + district) : district;

            // The XML root carries the forecast code; the first loop below needs each fire to have
            // coordinate values and matching Okatok, RNK and Leshoz rows, or .Value or member
            // access throws.
            var xml = new XElement("Объект", new XAttribute("Код_прогноза", fh.FireHazardCode));

            // This top-level РегОбразование is the element that xml.Element finds later, because
            // nested elements with the same name are not direct children of the root.
            xml.Add(new XElement("РегОбразование", new XAttribute("ОКТМО", fh.MunicipalEducation)));
            xml.Add(new XElement("Субъект", new XAttribute("Код", fh.Subject)));
            xml.Add(new XElement("ПовышенияНС", new XAttribute("Код", fh.FirstForecastByTvlGid)));
            // The "s" format writes the sortable yyyy-MM-ddTHH:mm:ss pattern with no offset.
            xml.Add(new XElement("ДатаВремя_присвоения_кода", new XAttribute("Значение", fh.FirstForecastDate.ToString("s"))));
            xml.Add(new XElement("Тип_ЧС", new XAttribute("Код", fh.ChsTypeCode)));
            xml.Add(new XElement("ЧС_ПВР_ПЗ", new XAttribute("Код", fh.SourceBalCode)));
            xml.Add(new XElement("УчреждениеТипа", new XAttribute("Код", fh.DataProvider)));
            xml.Add(new XElement("ВремяУчрежденияТипа", new XAttribute("Значение", fh.DateTimeForecastReceipt.ToString("s"))));
            xml.Add(new XElement("ДатаВремя_чч_з", new XAttribute("Значение", fh.FirstForecastDate.ToString("s"))));
            xml.Add(new XElement("ДатаВремя_прибытия", new XAttribute("Значение", fh.ResourceSuppliedDate.ToString("s"))));
            xml.Add(new XElement("Потенциально_опасный_район"));

            // Districts are merged in order: the first is taken as is, later ones are joined with
            // commas, and "В" replaces the text and then stays; "12","34","В","56" gives "12",
            // "12,34", "В", "В".
            string current6 = null;
            foreach (var member in oc.Fires.Where(i => fh.Fires.Contains(i.Id)))
            {
                if (current6 == null)
                {
                    current6 = member.District7;
                }
                else if (!current6.Equals("В"))
                {
                    if (!member.District7.Equals("В"))
                        current6 += "," + member.District7;
                    else
                        current6 = "В";
                }
                // Every fire of the hazard adds one МестоЗалегания element with a fixed subject
                // code "11" and its own district, locality, forest and coordinate data.
                xml.Add(new XElement("МестоЗалегания",
                                          new XElement("Субъект", new XAttribute("Код", "11")),
                                          new XElement("РегОбразование", new XAttribute("Код", member.District7)),
                                          new XElement("НаселенныйПункт", new XAttribute("Код", getOkato(member).Okato)),
                                          new XElement("ШиротаГрад", new XAttribute("Значение", member.LatitudeF.Value)),
                                          new XElement("ДолготаГрад", new XAttribute("Значение", member.LongitudeF.Value)),
                                          new XElement("Местность", member.Address6),
                                          new XElement("Лесничество", new XAttribute("ОКТМО", getRnk(member).Rr)),
                                          new XElement("Лесопарк", new XAttribute("Код", member.NameL)),
                                          new XElement("Урочище", new XAttribute("Код", getLeshoz(member).CodeL)),
                                          new XElement("КоординатыДПШиротаМин", new XAttribute("Значение", member.FireMapLatitude)),
                                          new XElement("КоординатыДПДолготаМин", new XAttribute("Значение", member.FireMapLongitude)))
                );
            }
            // The merged district text goes into a Код attribute on the top-level РегОбразование,
            // next to the ОКТМО attribute set earlier.
            xml.Element("РегОбразование").SetAttributeValue("Код", current6);
            // XElement.Add ignores null, so at most one force element appears: ResourceSupplied 0,
            // 1 or 2 picks it, and any other value adds none.
            xml.Add(fh.ResourceSupplied == 0 ? new XElement("АвиаСилы") : null);
            xml.Add(fh.ResourceSupplied == 1 ? new XElement("НаземныеСилы") : null);
            xml.Add(fh.ResourceSupplied == 2 ? new XElement("СмешанныеСилы") : null);
            // The count comes from the hazard's Fires Id list, while the area is summed from the
            // Fires rows found for those Ids and rounded to two places.
            xml.Add(new XElement("ПлгнейПожаров", new XAttribute("Значение", fh.Fires.Count)));
            xml.Add(new XElement("ПлобПожаров", new XAttribute("Значение", Math.Round(oc.Fires.Where(f => fh.Fires.Contains(f.Id)).Sum(f => f.Square), 2))));
            xml.Add(new XElement("ПлобЧС", new XAttribute("Значение", Math.Round(fh.Tsfire, 2))));
            xml.Add(new XElement("КлассПожЧС", new XAttribute("Код", fh.FireLevel)));
            xml.Add(new XElement("ОбВремяСозд", new XAttribute("Значение", fh.StartCalculationPeriod.ToString("s"))));
            xml.Add(new XElement("ОбВремяЛик", new XAttribute("Значение", fh.EndCalculationPeriod.ToString("s"))));
            xml.Add(new XElement("ЧислНаДату", new XAttribute("Значение", fh.FirstForecastDate.ToString("s"))));
            // The second pass runs the same district merge again and adds one ПлПож per fire,
            // reading forest data through the fire's own Rnk and Leshoz collections.
            current6 = null;
            foreach (var member in oc.Fires.Where(i => fh.Fires.Contains(i.Id)))
            {
                if (current6 == null)
                {
                    current6 = member.District7;
                }
                else if (!current6.Equals("В"))
                {
                    if (!member.District7.Equals("В"))
                        current6 += "," + member.District7;
                    else
                        current6 = "В";
                }
                // member.Rnk.First() needs at least one RNK row, and the Урочище lookup needs a
                // Leshoz row whose hazard code equals member.Fire, or the expression throws.
                xml.Add(new XElement("ПлПож",
                                     new XElement("Субъект", new XAttribute("Код", "11")),
                                     new XElement("РегОбразование", new XAttribute("Код", member.District7)),
                                     new XElement("НаселенныйПункт", new XAttribute("Код", getOkato(member).Okato)),
                                     new XElement("ШиротаГрад", new XAttribute("Значение", member.LatitudeF.Value)),
                                     new XElement("ДолготаГрад", new XAttribute("Значение", member.LongitudeF.Value)),
                                     new XElement("Местность", member.Address6),
                                     new XElement("Лесничество", member.Rnk.First().Rr),
                                     new XElement("Лесопарк", new XAttribute("Код", member.NameL)),
                                     new XElement("Урочище", new XAttribute("Код", member.Leshoz.FirstOrDefault(i => i.FireHazardCode == member.Fire).CodeL)),
                                     new XElement("КоординатыДПШиротаМин", new XAttribute("Значение", member.FireMapLatitude)),
                                     new XElement("КоординатыДПДолготаМин", new XAttribute("Значение", member.FireMapLongitude)))
                );
            }
            // The Код attribute is overwritten with the text merged in the second pass.
            xml.Element("РегОбразование").SetAttributeValue("Код", current6);

            return xml;
        }

        private XElement GetXElementWithValue(string xElementName, string value)
        {
            // XAttribute rejects a null value with ArgumentNullException, so every value passed
            // here must be non-null.
            return new XElement(xElementName, new XAttribute("Значение", value));
        }

        private string GetBase64ImageFromUrl(string url)
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    // Any failure, whether in the download or in decoding the bytes as an image,
                    // lands in the empty catch and yields string.Empty.
                    var imageBytes = webClient.DownloadData(url);

                    // Image.FromStream throws on bytes it cannot decode, so reaching the Base64
                    // step means the data parsed as an image.
                    if (Image.FromStream(new MemoryStream(imageBytes)) == null)
                    {
                        return string.Empty;
                    }

                    return Convert.ToBase64String(imageBytes);
                }
            }
            catch { }
            return string.Empty;
        }

        private byte[] GetImageDataFromUrl(string url)
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    // Unlike the Base64 variant, the bytes are returned without checking that they
                    // form an image; any failure gives an empty array.
                    var imageBytes = webClient.DownloadData(url);

                    return imageBytes;
                }
            }
            catch { }
            return new byte[] {};
        }

        /// <summary>
        /// Выбор ЧС с изменениями
        /// </summary>
        private XElement CompareEmergency(XElement oldXmlString, XElement newXml)
        {
            // Чрезвычайная ситуация
            XElement oldNode;
            XElement newNode;

            // For each known section the new value is blanked when it equals the old one, so the
            // result carries only what changed; an old "X" with a new "X" gives "", and a new "Y"
            // stays "Y".
            oldNode =
                oldXmlString.Elements().FirstOrDefault(n => n.Name.LocalName == "РегОбразование");
            // First throws when the new XML has no РегОбразование, while a missing old one only
            // skips this block.
            newNode =
                newXml.Elements().First(n => n.Name.LocalName == "РегОбразование");
            if (oldNode != null && newNode != null)
            {
                // nText falls back to an empty string when the new NaimMO element or its Значение
                // attribute is missing.
                var nText = newNode.Element("NaimMO") == null
                        ? ""
                        : newNode.Element("NaimMO").Attribute("Значение") == null
                            ? ""
                            : newNode.Element("NaimMO").Attribute("Значение").Value;
                // With no NaimMO in the old node the new text is kept; otherwise it is blanked
                // when equal. The old node's NaimMO must then carry Значение.
                newNode.Element("NaimMO")?.SetAttributeValue("Значение", !oldNode.Elements("NaimMO").Any()
                    ? nText
                    : oldNode.Element("NaimMO").Attribute("Значение").Value.Equals(nText)
                        ? ""
                        : nText);

            }

            oldNode = oldXmlString.Elements().FirstOrDefault(n => n.Name.LocalName == "НаименованиеЧС");
            newNode = newXml.Elements().FirstOrDefault(n => n.Name.LocalName == "НаименованиеЧС");
            // Only the old node is checked for null, so whenever the old XML has this element the
            // new one must have it with a Значение attribute too.
            if (oldNode != null)
            {
                newNode.SetAttributeValue("Значение", oldNode.Attribute("Значение").Value.Equals(newNode.Attribute("Значение").Value)
                    ? ""
                    : newNode.Attribute("Значение").Value);
            }

            oldNode = oldXmlString.Elements().FirstOrDefault(n => n.Name.LocalName == "ДатаЧС");
            newNode = newXml.Elements().FirstOrDefault(n => n.Name.LocalName == "ДатаЧС");
            if (oldNode != null)
            {
                newNode.SetAttributeValue("Значение", oldNode.Attribute("Значение").Value.Equals(newNode.Attribute("Значение").Value)
                    ? ""
                    : newNode.Attribute("Значение").Value);
            }

            // For every old Граф the same target is chosen: the first new Граф holding a Позиция
            // coded "6.402".
            oldNode = oldXmlString.Elements("График").FirstOrDefault(n => n.Name.LocalName == "График");
            newNode = newXml.Elements().FirstOrDefault(n => n.Name.LocalName == "График");
            if (oldNode != null)
            {
                foreach (var node in oldNode.Elements("Граф"))
                {
                    var newNodeToCompare = newXml.Descendants("Граф")
                        .Select(x => x.Descendants("Позиция"))
                        .Where(x => x.FirstOrDefault(i => i.Attribute("Код").Value.Equals("6.402")) != null)
                        .FirstOrDefault();
                    // The old value compared here comes from the first Позиция nested inside the
                    // old Граф's Позиция, and only the "6.402" entry of the new XML is blanked or
                    // kept.
                    newNodeToCompare.FirstOrDefault(i => i.Attribute("Код").Value.Equals("6.402")).SetAttributeValue("Значение", node.Element("Позиция").Descendants("Позиция").Attributes("Значение").FirstOrDefault().Value.Equals(newNodeToCompare.FirstOrDefault(i => i.Attribute("Код").Value.Equals("6.402")).Attribute("Значение").Value)
                        ? ""
                        : newNodeToCompare.FirstOrDefault(i => i.Attribute("Код").Value.Equals("6.402")).Attribute("Значение").Value);
                }
            }

            oldNode = oldXmlString.Elements("Описание").FirstOrDefault(n => n.Name.LocalName == "Описание");
            newNode = newXml.Elements().FirstOrDefault(n => n.Name.LocalName == "Описание");
            if (oldNode != null)
            {
                // Описание is compared by element text, which joins all nested text, rather than
                // by an attribute.
                newNode.SetValue(oldNode.Value.Equals(newNode.Value)
                    ? ""
                    : newNode.Value);
            }

            oldNode = oldXmlString.Elements().FirstOrDefault(n => n.Name.LocalName == "НаименованиеОперации");
            newNode = newXml.Elements().FirstOrDefault(n => n.Name.LocalName == "НаименованиеОперации");
            if (oldNode != null)
            {
                newNode.SetAttributeValue("Значение", oldNode.Attribute("Значение").Value.Equals(newNode.Attribute("Значение").Value)
                    ? ""
                    : newNode.Attribute("Значение").Value);
            }

            oldNode = oldXmlString.Elements().FirstOrDefault(n => n.Name.LocalName == "ТипЧС");
            newNode = newXml.Elements().FirstOrDefault(n => n.Name.LocalName == "ТипЧС");
            if (oldNode != null)
            {
                // For ТипЧС, Add appends a string as text content of the new element; equal codes
                // add an empty string, and the Код attribute itself is not changed.
                newNode.Add(oldNode.Attribute("Код").Value.Equals(newNode.Attribute("Код").Value)
                    ? ""
                    : newNode.Attribute("Код").Value);
            }

            oldNode =
                oldXmlString.Elements().FirstOrDefault(n => n.Name.LocalName == "ПрогнозируемыеОпасныеЯвления");
            newNode =
                newXml.Elements().FirstOrDefault(n => n.Name.LocalName == "ПрогнозируемыеОпасныеЯвления");
            if (oldNode != null)
            {
                // Children are paired by element name: only those present in both old and new are
                // compared, and children found only in the new XML are left unchanged.
                foreach (var node in oldNode.Elements())
                {
                    var newChildNode = newNode.Elements().FirstOrDefault(n => n.Name == node.Name);
                    if (newChildNode != null)
                    {
                        newChildNode.SetAttributeValue("Значение",
                            node.Attribute("Значение").Value.Equals(newChildNode.Attribute("Значение").Value)
                                ? ""
                                : newChildNode.Attribute("Значение").Value);
                    }
                }
            }


            // newXml is changed in place, so the caller's instance and the returned one are the
            // same object.
            return newXml;
        }

        /// <summary>
        /// Формируем xml для отправки
        /// </summary>
        private XElement GetEmergency(YasenOldEntities context)
        {
            // Each value comes from the CodeLo row whose Code equals the element name; a missing
            // row makes .Attributes throw NullReferenceException.
            return new XElement("ФормаЧС",
                new XElement("Заголовок",
                     new XElement("Титульная",
                         GetXElementWithValue("Вид", context.CodeLo.FirstOrDefault(x => x.Code == "Вид").Attributes),
                         GetXElementWithValue("Серия", context.CodeLo.FirstOrDefault(x => x.Code == "Серия").Attributes),
                         GetXElementWithValue("Номер", context.CodeLo.FirstOrDefault(x => x.Code == "Номер").Attributes),
                         GetXElementWithValue("ДатаВремяСобытия", context.CodeLo.FirstOrDefault(x => x.Code == "ДатаВремяСобытия").Attributes),
                         GetXElementWithValue("СтепеньОпасности", context.CodeLo.FirstOrDefault(x => x.Code == "СтепеньОпасности").Attributes),
                         GetXElementWithValue("КлассПожара", context.CodeLo.FirstOrDefault(x => x.Code == "КлассПожара").Attributes),
                         GetXElementWithValue("ОбластьЗастрахованности", context.CodeLo.FirstOrDefault(x => x.Code == "ОбластьЗастрахованности").Attributes),
                         GetXElementWithValue("ТипСитуации", context.CodeLo.FirstOrDefault(x => x.Code == "ТипСитуации").Attributes),
                         GetXElementWithValue("ДатаВремяСоздания", context.CodeLo.FirstOrDefault(x => x.Code == "ДатаВремяСоздания").Attributes)),
                     new XElement("Предварительное",
                         GetXElementWithValue("ВнутреннийНомер", context.CodeLo.FirstOrDefault(x => x.Code == "ВнутреннийНомер").Attributes),
                         GetXElementWithValue("ВнешнийНомер", context.CodeLo.FirstOrDefault(x => x.Code == "ВнешнийНомер").Attributes),
                         GetXElementWithValue("НаименованиеОперации", context.CodeLo.FirstOrDefault(x => x.Code == "НаименованиеОперации").Attributes),
                         GetXElementWithValue("ЧСПВРПЗ", context.CodeLo.FirstOrDefault(x => x.Code == "ЧСПВРПЗ").Attributes),
                         GetXElementWithValue("Влияние", context.CodeLo.FirstOrDefault(x => x.Code == "Влияние").Attributes),
                         GetXElementWithValue("ИнтенсивностьРазвития", context.CodeLo.FirstOrDefault(x => x.Code == "ИнтенсивностьРазвития").Attributes),
                         GetXElementWithValue("ОбластьОхвата", context.CodeLo.FirstOrDefault(x => x.Code == "ОбластьОхвата").Attributes),
                         GetXElementWithValue("ВремяУдержания", context.CodeLo.FirstOrDefault(x => x.Code == "ВремяУдержания").Attributes)),
                     new XElement("Оперативная",
                         GetXElementWithValue("ВнутреннийНомер", context.CodeLo.FirstOrDefault(x => x.Code == "ВнутреннийНомер").Attributes),
                         GetXElementWithValue("ВнешнийНомер", context.CodeLo.FirstOrDefault(x => x.Code == "ВнешнийНомер").Attributes),
                         GetXElementWithValue("НаименованиеОперации", context.CodeLo.FirstOrDefault(x => x.Code == "НаименованиеОперации").Attributes),
                         GetXElementWithValue("ЧСПВРПЗ", context.CodeLo.FirstOrDefault(x => x.Code == "ЧСПВРПЗ").Attributes),
                         GetXElementWithValue("Влияние", context.CodeLo.FirstOrDefault(x => x.Code == "Влияние").Attributes),
                         GetXElementWithValue("ИнтенсивностьРазвития", context.CodeLo.FirstOrDefault(x => x.Code == "ИнтенсивностьРазвития").Attributes),
                         GetXElementWithValue("ОбластьОхвата", context.CodeLo.FirstOrDefault(x => x.Code == "ОбластьОхвата").Attributes),
                         GetXElementWithValue("ВремяУдержания", context.CodeLo.FirstOrDefault(x => x.Code == "ВремяУдержания").Attributes)),
                     new XElement("Доклад",
                         GetXElementWithValue("ВнутреннийНомер", context.CodeLo.FirstOrDefault(x => x.Code == "ВнутреннийНомер").Attributes),
                         GetXElementWithValue("ВнешнийНомер", context.CodeLo.FirstOrDefault(x => x.Code == "ВнешнийНомер").Attributes),
                         GetXElementWithValue("НаименованиеОперации", context.CodeLo.FirstOrDefault(x => x.Code == "НаименованиеОперации").Attributes),
                         GetXElementWithValue("ЧСПВРПЗ", context.CodeLo.FirstOrDefault(x => x.Code == "ЧСПВРПЗ").Attributes),
                         GetXElementWithValue("Влияние", context.CodeLo.FirstOrDefault(x => x.Code == "Влияние").Attributes),
                         GetXElementWithValue("ИнтенсивностьРазвития", context.CodeLo.FirstOrDefault(x => x.Code == "ИнтенсивностьРазвития").Attributes),
                         GetXElementWithValue("ОбластьОхвата", context.CodeLo.FirstOrDefault(x => x.Code == "ОбластьОхвата").Attributes),
                         GetXElementWithValue("ВремяУдержания", context.CodeLo.FirstOrDefault(x => x.Code == "ВремяУдержания").Attributes))));
        }

        /// <summary>
        /// Формируем из xml объект сложной пожароопасной ситуации
        /// </summary>
        private DifficultFireDangerSituation CreateDifficultFireDangerSituationObject(XElement emergencyXml)
        {
            // The XML argument is not read here.
            var difficultFireDangerSituation = new DifficultFireDangerSituation();

            return difficultFireDangerSituation;
        }

        /// <summary>
        /// Отправка сообщений сложной пожароопасной ситуации
        /// </summary>
        private void SendEmergencyMessage(XElement xml, XElement sendxml)
        {
            try
            {
                INotificationManager notificationManager =
                NotificationSettingsManager.Create();

                // Distinct leaves one send per confirmation status: settings with statuses 1, 1
                // and 2 produce two calls.
                var statuses = notificationManager.GetNotificationToSettings().Select(n => n.ConfirmationStatus).Distinct().ToList();
                foreach (var status in statuses)
                {
                    // Each status is sent separately; a failure inside one is caught and logged by
                    // SendEmergencyMessageByStatus, so the next status is still sent.
                    SendEmergencyMessageByStatus(xml, sendxml, notificationManager, status);

                }
            }
            catch (Exception ex)
            {
                // Any failure in creating the manager or reading its settings is logged with an
                // empty message.
                Log.For(this).Error("");
            }
        }

        /// <summary>
        /// Отправка сообщения по конрректному статусу
        /// </summary>
        private void SendEmergencyMessageByStatus(XElement xml,
            XElement sendXml,
            INotificationManager notificationManager, int status)
        {
            try
            {
                // resMessage sits outside the callback, so for a recipient type that falls to
                // default the callback returns the text left by the previous call, or an empty
                // string the first time.
                string resMessage = string.Empty;

                // The manager invokes this callback with a recipient type and uses the returned
                // text as the message for that type.
                notificationManager.SendEmergencyMessage(status,
                    messageType =>
                    {
                        switch (messageType)
                        {
                            case NotificationRecipientsType.Municipal:
                                // District codes come from the КодРегОбразования Значение under
                                // each top-level РегОбразование; GroupBy drops duplicates and
                                // nulls, so "12","12","34" gives "12","34".
                                var districtList = xml.Elements("РегОбразование")
                                    .Select(n => n.Elements("КодРегОбразования").Attributes("Значение").FirstOrDefault().Value).ToList()
                                    .GroupBy(i => i)
                                    .Where(g => g.Key != null)
                                    .Select(g => g.Key)
                                    .ToList();
                                resMessage = CreateMunicipalEmergencyNotification(districtList, status, notificationManager, sendXml, "", "");
                                break;
                            case NotificationRecipientsType.Regional:
                                // Regional recipients get the whole form serialized as it is, with
                                // no per-district split.
                                resMessage = xml.Xml();
                                break;

                            case NotificationRecipientsType.Threathen:

                                // Only the last top-level Субъект is used, and within each of its
                                // РегОбразование the last КодРегОбразования supplies the code.
                                var districtThreathen = xml.Elements().LastOrDefault(n => n.Name.LocalName == "Субъект")
                                    .Elements("РегОбразование")
                                    .Select(n => n.Elements().LastOrDefault(x => x.Name.LocalName == "КодРегОбразования").Attributes("Значение").FirstOrDefault().Value).ToList()
                                    .GroupBy(i => i)
                                    .Where(g => g.Key != null)
                                    .Select(g => g.Key)
                                    .ToList();

                                resMessage = CreateThreatLocalityNotification(districtThreathen, status, notificationManager, sendXml, "", "");

                                break;

                            default:
                                break;
                        }

                        return resMessage;
                    });
            }
            catch (Exception ex)
            {
                Log.For(this).Error("");
            }
        }

        /// <summary>
        /// Формирование уведомлений для муниципальных образований по чс
        /// </summary>
        private string CreateMunicipalEmergencyNotification(List<string> districtList, int status,
            INotificationManager notificationManager, XElement sendXml,
            string extraDescription, string oldExtraDescription)
        {
            var resMessage = string.Empty;
            try
            {
                // Each district opens its own context, and resMessage keeps only the text produced
                // for the last district that matched.
                foreach (var district in districtList)
                {
                    Log.For(this).Info("ОКТМО района - " + district);

                    using (var context = YasenDbContextFactory.CreateOldContext())
                    {
                        // Districts with no SpravMo row are skipped without a message.
                        var dim = context.SpravMo.FirstOrDefault(i => i.SOkato.Equals(district));
                        if (dim != null)
                        {
                            // The subject code is SOkato with its last six characters removed, so
                            // "12345678" gives "12"; a code shorter than six characters throws and
                            // is caught below.
                            var subjXmls = sendXml.Descendants("Субъект").LastOrDefault(i => i.Attribute("Код").Value.Equals(dim.SOkato.Substring(0, dim.SOkato.Length - 6)));
                            // The fragment taken is the РегОбразование whose first
                            // КодРегОбразования equals the full SOkato, wrapped in a new
                            // Объект/РегОбразование pair and reparsed as an XDocument.
                            var xmls = subjXmls.Descendants("РегОбразование").Where(i => i.Descendants().FirstOrDefault(x => x.Name.LocalName == "КодРегОбразования").Attribute("Значение").Value.ToString().Equals(dim.SOkato)).FirstOrDefault();
                            var sendXmlToDistrict = new XElement("Объект", new XElement("РегОбразование", xmls));
                            resMessage = notificationManager.CreateMunicipalEmergencyNotification(dim, status,
                                xml: null,
                                oldXml: null,
                                sendXml: XDocument.Parse(sendXmlToDistrict.Xml(true)),
                                extraDescription: extraDescription,
                                oldExtraDescription: oldExtraDescription);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.For(this).Error("");
            }

            return resMessage;
        }

        /// <summary>
        /// Формирование уведомлений для угрожающих ЧС НП
        /// </summary>
        private string CreateThreatLocalityNotification(List<string> localityList, int status,
            INotificationManager notificationManager, XElement sendXml,
            string extraDescription, string oldExtraDescription)
        {
            var resMessage = string.Empty;
            try
            {
                // Same per-code flow as the municipal method: SpravMo lookup, subject prefix from
                // SOkato, then one fragment per code; only the last result is returned.
                foreach (var locality in localityList)
                {
                    Log.For(this).Info("Код НП - " + locality);

                    using (var context = YasenDbContextFactory.CreateOldContext())
                    {
                        var dim = context.SpravMo.FirstOrDefault(i => i.SOkato.Equals(locality));
                        if (dim != null)
                        {
                            // The subject is again SOkato minus its last six characters, and the
                            // Субъект chosen is the last one with that Код.
                            var subjXmls = sendXml.Descendants("Субъект").LastOrDefault(i => i.Attribute("Код").Value.Equals(dim.SOkato.Substring(0, dim.SOkato.Length - 6)));
                            var xmls = subjXmls.Descendants("РегОбразование").Where(i => i.Descendants().FirstOrDefault(x => x.Name.LocalName == "КодРегОбразования").Attribute("Значение").Value.ToString().Equals(dim.SOkato)).FirstOrDefault();
                            var sendXmlToDistrict = new XElement("Объект", new XElement("РегОбразование", xmls));
                            resMessage = notificationManager.CreateThreatLocalityNotification(dim, status,
                                xml: null,
                                oldXml: null,
                                sendXml: XDocument.Parse(sendXmlToDistrict.Xml(true)),
                                extraDescription: extraDescription,
                                oldExtraDescription: oldExtraDescription);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.For(this).Error("");
            }

            return resMessage;
        }

        /// <summary>
        /// Формирование уведомлений для субъектов по чс
        /// </summary>
        private string CreateRegionalEmergencyNotification(List<string> terList, int status,
            INotificationManager notificationManager, XElement sendXml,
            string extraDescription, string oldExtraDescription)
        {
            var resMessage = string.Empty;
            try
            {
                foreach (var ter in terList)
                {
                    Log.For(this).Info("Код субъекта - " + ter);

                    using (var context = YasenDbContextFactory.CreateOldContext())
                    {
                        // The subject is the first two characters of the territory code, for
                        // example "45001" gives "45"; a code shorter than two characters throws
                        // and is caught below.
                        var subj = ter.Substring(0, 2);
                        // Four specific territory codes override the prefix with a fixed subject
                        // code: two map to "50" and two to "77".
                        if (ter == "11009187")
                        {
                            subj = "50";
                        }
                        else if (ter == "11009198")
                        {
                            subj = "50";
                        }
                        else if (ter == "11009184")
                        {
                            subj = "77";
                        }
                        else if (ter == "11009195")
                        {
                            subj = "77";
                        }

                        if (!string.IsNullOrEmpty(subj))
                        {
                            var subjMessage = string.Empty;

                            // With no Субъект in sendXml, subjXml is null and the wrapper becomes
                            // an empty Объект, since null content is ignored; otherwise it is the
                            // first Субъект whose Код equals subj.
                            var subjXml = sendXml.Descendants("Субъект").FirstOrDefault() == null ? sendXml.Descendants("Субъект").LastOrDefault(i => i.Attribute("Код").Value.Equals(subj)) : sendXml.Descendants("Субъект").FirstOrDefault(i => i.Attribute("Код").Value.Equals(subj));
                            var sendXmlToSubj = new XElement("Объект", subjXml);

                            subjMessage = notificationManager.CreateRegionalEmergencyNotification(subj,
                                    status,
                                    xml: null,
                                    oldXml: null,
                                    sendXml: XDocument.Parse(sendXmlToSubj.Xml(true)),
                                    extraDescription: extraDescription,
                                    oldExtraDescription: oldExtraDescription);

                            // Only a non-empty reply replaces resMessage, so the method returns
                            // the last non-empty message over all territories.
                            if (!string.IsNullOrEmpty(subjMessage))
                            {
                                resMessage = subjMessage;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.For(this).Error("");
            }

            return resMessage;
        }

        /// <summary>
        /// Создаем объект муниципальной ЧС
        /// </summary>
        private MunicipalEmergency CreateMunicipalEmergencyObject(XElement municipalEm)
        {
            // The nine fields match the Титульная section built by GetEmergency; each child and
            // its Значение attribute must exist, or NullReferenceException is thrown.
            var municipalEmergency = new MunicipalEmergency
            {
                EmergencyType = municipalEm.Element("Вид").Attribute("Значение").Value,
                SeriesNumber = municipalEm.Element("Серия").Attribute("Значение").Value,
                MarkNumber = municipalEm.Element("Номер").Attribute("Значение").Value,
                DateEvent = municipalEm.Element("ДатаВремяСобытия").Attribute("Значение").Value,
                HarmfulnessFactor = municipalEm.Element("СтепеньОпасности").Attribute("Значение").Value,
                FireClass = municipalEm.Element("КлассПожара").Attribute("Значение").Value,
                UninsuredArea = municipalEm.Element("ОбластьЗастрахованности").Attribute("Значение").Value,
                SituationType = municipalEm.Element("ТипСитуации").Attribute("Значение").Value,
                DateCreated = municipalEm.Element("ДатаВремяСоздания").Attribute("Значение").Value
            };
            return municipalEmergency;
        }

        /// <summary>
        /// Создаем объект региональной ЧС
        /// </summary>
        private RegionalEmergency CreateRegionalEmergencyObject(XElement regionalEmergencyXml)
        {
            var regionalEmergency = new RegionalEmergency()
            {
                EmergencyType = regionalEmergencyXml.Element("Вид").Attribute("Значение").Value,
                SeriesNumber = regionalEmergencyXml.Element("Серия").Attribute("Значение").Value,
                MarkNumber = regionalEmergencyXml.Element("Номер").Attribute("Значение").Value,
                DateEvent = regionalEmergencyXml.Element("ДатаВремяСобытия").Attribute("Значение").Value,
                HarmfulnessFactor = regionalEmergencyXml.Element("СтепеньОпасности").Attribute("Значение").Value,
                FireClass = regionalEmergencyXml.Element("КлассПожара").Attribute("Значение").Value,
                UninsuredArea = regionalEmergencyXml.Element("ОбластьЗастрахованности").Attribute("Значение").Value,
                SituationType = regionalEmergencyXml.Element("ТипСитуации").Attribute("Значение").Value,
                DateCreated = regionalEmergencyXml.Element("ДатаВремяСоздания").Attribute("Значение").Value
            };

            // The two literals join into one element name; the element is optional, and when it is
            // missing the count field keeps its default.
            if (regionalEmergencyXml.Element("Применение_имеющихся_сил_средств-А" +
                        "номер_по_таблице_II") != null)
            {
                // Convert.ToInt64 throws FormatException for non-numeric text and
                // OverflowException for values outside the long range.
                regionalEmergency.NForceAppliedRegionalEmergency = Convert.ToInt64(
                    regionalEmergencyXml.Element("Применение_имеющихся_сил_средств-А" +
                        "номер_по_таблице_II").Attribute("Значение").Value);
            }

            return regionalEmergency;
        }
        #endregion
    }

}
