/*
 * Bridges the client messaging layer and three WPF lists of fires, PDOs and cameras. StartDownload
 * builds the view models, asks for regions (or replays cached ones) and opens the list editor.
 * Update then handles each reply: a regions reply starts the fires request, and a full PDO reply
 * starts the cameras request while a region load is in progress. Each reply is given region links
 * and formatted coordinates in UpdateViewModels before it is published. Start must run first,
 * because it loads the connection settings and subscribes to replies addressed to this listener's
 * id; Stop undoes that and drops all cached data.
 */
namespace Priravo.Controls.BrasarioControls.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows;

    using Priravo.Common.Brasario;
    using Priravo.Common.Brasario.Model;
    using Priravo.Common.Model;
    using Priravo.Common.Model.Adjustments;
    using Priravo.Controls.BrasarioControls.ViewModel;

    using Data.Gis.Model.BaseObject;

    using Torsalin.Common.Notification;
    using Torsalin.Common.Querying;
    using Torsalin.Exceptions;
    using Torsalin.GenUI.Enums;
    using Torsalin.GenUI.Interfaces;
    using Torsalin.Interfaces.Environment;
    using Torsalin.ReferenceCollector;
    using Torsalin.UI.Adjustment;
    using ReferenceCollector = Torsalin.ReferenceCollector;
    using Fire = Priravo.Common.Brasario.Model.Fire;


    public class BrasarioClientListner : IContextListener, IClientContextDepended, IEntityMonitorSubscriber<AdjustmentNotification>
    {
        #region Fields
        /// <summary>
        /// Set in the constructor and cleared by Stop; once it is null, Start and StartDownload
        /// both do nothing.
        /// </summary>
        private IClientContext clientContext;

        /// <summary>
        /// Non-null only between Start and Stop; Start checks it so that repeated calls do not
        /// subscribe twice.
        /// </summary>
        private ClientSubscription subscription;

        /// <summary>
        /// Holds the user, password and address copied into every request; it is refilled in Start
        /// and can be replaced in Notify, so a new value takes effect from the next request.
        /// </summary>
        private BrasarioAdjustmentModel brasarioAdjustment;

        /// <summary>
        /// Gives the coordinate format used by UpdateViewModels to build the latitude and longitude
        /// text.
        /// </summary>
        private CoordinateFormatAdjustmentModel coordinateFormatAdjustment;

        private List<Camera> cameras;

        /// <summary>
        /// Cached regions; the first regions reply sets it, and StartDownload reuses it instead of
        /// asking the server again until Stop clears it.
        /// </summary>
        private List<Region> regions;

        private List<Pdo> pdos;

        private List<Fire> fires;

        private BrasarioCamsViewModel camsViewModel;

        private BrasarioFiresViewModel firesViewModel;

        private BrasarioPdosViewModel pdosViewModel;

        /// <summary>
        /// Used as the sender id on every request and as the MessageTo filter of the subscription,
        /// so only replies addressed to this id reach Update.
        /// </summary>
        string uniqBrasarioClientListnerId;

        /// <summary>
        /// Raised when a regions reply arrives and lowered by the cameras reply; while it is
        /// raised, a full PDO reply is followed by a cameras request.
        /// </summary>
        bool isDownLoadingRegions;

        #endregion

        #region Properties
        public BrasarioPdosViewModel PdosViewModel { get { return pdosViewModel; } }

        public BrasarioFiresViewModel FiresViewModel { get { return firesViewModel; } }

        public BrasarioCamsViewModel CamsViewModel { get { return camsViewModel; } }
        #endregion

        /// <summary>
        /// Raised with the PDO list from a single-PDO reply; that list is neither cached nor shown
        /// in the PDO view model.
        /// </summary>
        public event Action<List<Pdo>> GotSinglePdo;
        public BrasarioClientListner(IClientContext clientContext, string clientId)
        {
            this.clientContext = clientContext;
            this.brasarioAdjustment = new BrasarioAdjustmentModel();
            this.coordinateFormatAdjustment = new CoordinateFormatAdjustmentModel();
            this.uniqBrasarioClientListnerId = clientId;
        }

        /// <summary>
        /// Handles one incoming message by the type of its TypedObject value and ignores anything
        /// else; Torsalin UI and platform exceptions are swallowed, and any other exception is
        /// logged.
        /// </summary>
        public void Update(EntityStateEntry entry)
        {
            try
            {
                var message = entry.Entity as DataContractMessage;

                if (message == null || !(message.MessageBody is TypedObject))
                {
                    return;
                }

                var typedObject = message.MessageBody as TypedObject;
                if (typedObject.Value is GetRegionsResponse)
                {
                    var regionsResponse = typedObject.Value as GetRegionsResponse;
                    // Only the first regions reply is stored; later replies keep the cached list.
                    if (regions == null)
                    {
                        regions = regionsResponse.Regions;
                    }
                    // Обновим все данные без привязки к регионам

                    isDownLoadingRegions = true;
                    UpdateFires(); //Лучше всего запускать обновление ленты пожаров
                }
                else if (typedObject.Value is GetFiresResponse)
                {
                    var firesResponse = typedObject.Value as GetFiresResponse;
                    fires = firesResponse.Fires;
                    UpdateViewModels(fires, null, null);
                }
                else if (typedObject.Value is GetPdosResponse)
                {
                    var pdosResponse = typedObject.Value as GetPdosResponse;
                    var pdosm = pdosResponse.Pdos;
                    if (!pdosResponse.IsSinglePdoRequestResponse)
                    {
                        // Full lists are sorted newest first by CreationDate before they are
                        // shown.
                        pdos = pdosm.OrderByDescending(o => o.CreationDate).ToList(); 
                        UpdateViewModels(null, pdos, null);
                        // Chains the cameras request only during a load that began with regions,
                        // so a PDO refresh on its own does not reload cameras.
                        if (isDownLoadingRegions)
                        {
                            UpdateCams();
                        }
                    }
                    else
                    {
                        GotSinglePdo?.Invoke(pdosm);
                    }
                    
                }
                else if (typedObject.Value is GetCamsResponse)
                {
                    var camsResponse = typedObject.Value as GetCamsResponse;
                    cameras = camsResponse.Cams;
                    UpdateViewModels(null, null, cameras);

                    isDownLoadingRegions = false;
                }
                else if (typedObject.Value is Response)
                {
                    // Reached only when the value is none of the types above but is a Response; it
                    // hides all three wait indicators on the WPF dispatcher thread, and each view
                    // model is checked for null because Stop may have cleared it.
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(
                            () =>
                                {
                                    if (firesViewModel != null)
                                    {
                                        firesViewModel.WaitContainerVisibility = Visibility.Hidden;
                                    }
                                    if (pdosViewModel != null)
                                    {
                                        pdosViewModel.WaitContainerVisibility = Visibility.Hidden;
                                    }
                                    if (camsViewModel != null)
                                    {
                                        camsViewModel.WaitContainerVisibility = Visibility.Hidden;
                                    }
                                }));
                }
            }
            catch (Torsalin.Exceptions.UIException)
            {
            }
            catch (Torsalin.Exceptions.TorsalinException)
            {
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }


        /// <summary>
        /// Does nothing without a client context; when the list editor is already open, it only
        /// brings that page forward.
        /// </summary>
        public void StartDownload()
        {
            if (clientContext == null)
            {
                return;
            }
            //Инициализируем ViewModel
            var reportPage = ReferenceCollector.RC.Get<IUIPageManager>().Find("editor.BrasarioList").FirstOrDefault();
            if (reportPage == null)
            {
                // New view models are created on each fresh open, so the editor gets empty lists
                // that the replies fill in later.
                firesViewModel = new BrasarioFiresViewModel();
                pdosViewModel = new BrasarioPdosViewModel();
                camsViewModel = new BrasarioCamsViewModel();

                //Отсылаем сначала запрос за регионами
                fires = null;
                pdos = null;
                cameras = null;
                if (regions == null)
                {
                    // Needs the adjustments that Start fills in; the password is escaped by RFC
                    // 3986 before it is sent.
                    clientContext.SendMessage("MessageDrivenProcessingCenter.Yasen", uniqBrasarioClientListnerId, "BrasarioRequest", new GetRegionsRequest { BrasarioUser = brasarioAdjustment.BrasarioUser, BrasarioPassword = Request.EscapeUriDataStringRfc3986(brasarioAdjustment.BrasarioDecodePassword), BrasarioAddress = brasarioAdjustment.BrasarioAddress }, uniqBrasarioClientListnerId);

                }
                else
                {
                    // Wraps the cached regions in a synthetic message with empty header strings,
                    // so they take the same path through Update as a server reply and start the
                    // fires request.
                    Update(new EntityStateEntry(new DataContractMessage("", "", "", new TypedObject(new GetRegionsResponse { Regions = regions })), EntityState.Added, null));
                }

                //Открываем окно
                ShowBrasarioList();
            }
            else
            {
                reportPage.Activate();
            }
        }

        /// <summary>
        /// Opens the editor on the dispatcher thread and passes the three view models under the
        /// keys fires, pdos and cams.
        /// </summary>
        private void ShowBrasarioList()
        {
            Application.Current.Dispatcher.BeginInvoke(
                new Action(
                    () =>
                    {
                        ReferenceCollector.RC.Get<IEditorManager>().OpenEditor("editor.BrasarioList",
                                                                               null, CardEditMode.Preview,
                                                                               new Dictionary<string, object>
                                                                                   {
                                                                                       { "fires", firesViewModel },
                                                                                       { "pdos", pdosViewModel },
                                                                                       { "cams", camsViewModel }
                                                                                   },
                                                                               null,
                                                                               true,
                                                                               null);
                    }));
        }

        /// <summary>
        /// Clears the shown fires before the request goes out; the reply refills them through
        /// Update.
        /// </summary>
        public void UpdateFires()
        {
            firesViewModel.BrasarioFires = new System.Collections.ObjectModel.ObservableCollection<Fire>();
            // The request covers the last 100 days up to now; for example, called at noon on day
            // 101 it starts at noon on day 1.
            clientContext.SendMessage("MessageDrivenProcessingCenter.Yasen", uniqBrasarioClientListnerId, "BrasarioRequest", new GetFiresRequest() { StartDate = DateTime.Now.AddDays(-100), EndDate = DateTime.Now, BrasarioUser = brasarioAdjustment.BrasarioUser, BrasarioPassword = Request.EscapeUriDataStringRfc3986(brasarioAdjustment.BrasarioDecodePassword), BrasarioAddress = brasarioAdjustment.BrasarioAddress }, uniqBrasarioClientListnerId);
        }

        public void UpdateCams()
        {
            camsViewModel.BrasarioCameras = new System.Collections.ObjectModel.ObservableCollection<Camera>();
            clientContext.SendMessage("MessageDrivenProcessingCenter.Yasen", uniqBrasarioClientListnerId, "BrasarioRequest", new GetCamsRequest{BrasarioUser = brasarioAdjustment.BrasarioUser,BrasarioPassword = Request.EscapeUriDataStringRfc3986( brasarioAdjustment.BrasarioDecodePassword),BrasarioAddress = brasarioAdjustment.BrasarioAddress}, uniqBrasarioClientListnerId);
        }

        /// <summary>
        /// Unlike the fires and cameras requests, this one shows the wait indicator itself; the
        /// period is the last 10 days, and unconfirmed entries are included if the adjustment
        /// allows them.
        /// </summary>
        public void UpdatePdos()
        {
            pdosViewModel.BrasarioPdos = new System.Collections.ObjectModel.ObservableCollection<Pdo>();
            pdosViewModel.WaitContainerVisibility = Visibility.Visible;
            clientContext.SendMessage("MessageDrivenProcessingCenter.Yasen", uniqBrasarioClientListnerId, "BrasarioRequest", new GetPdosRequest {IsSinglePdoRequestResponse = false, IsGetMedia =false , StartDate = DateTime.Now.AddDays(-10), EndDate = DateTime.Now, BrasarioUser = brasarioAdjustment.BrasarioUser, BrasarioPassword = Request.EscapeUriDataStringRfc3986(brasarioAdjustment.BrasarioDecodePassword), BrasarioAddress = brasarioAdjustment.BrasarioAddress, IsAllowUnconfirmedPoo=brasarioAdjustment.IsAllowUnconfirmedPoo}, uniqBrasarioClientListnerId);
        }

        /// <summary>
        /// Asks for PDOs with media within one second either side of startDate; for 12:00:00 the
        /// window is 11:59:59 to 12:00:01, and the reply is raised through GotSinglePdo.
        /// </summary>
        public void GetSinglePdos(DateTime startDate)
        {
            clientContext.SendMessage(
                "MessageDrivenProcessingCenter.Yasen",
                uniqBrasarioClientListnerId,
                "BrasarioRequest",
                new GetPdosRequest
                    {
                        IsGetMedia = true,
                        IsSinglePdoRequestResponse = true,
                        StartDate = startDate.AddSeconds(-1d),
                        EndDate = startDate.AddSeconds(1d),
                        BrasarioUser = brasarioAdjustment.BrasarioUser,
                        BrasarioPassword =
                            Request.EscapeUriDataStringRfc3986(
                                    brasarioAdjustment.BrasarioDecodePassword),
                        BrasarioAddress = brasarioAdjustment.BrasarioAddress,
                        IsAllowUnconfirmedPoo=brasarioAdjustment.IsAllowUnconfirmedPoo
                    },
                uniqBrasarioClientListnerId);
        }

        /// <summary>
        /// A null list is left untouched, so each reply passes only its own list.
        /// </summary>
        private void UpdateViewModels(IList<Fire> fs, IList<Pdo> ps, IList<Camera> cs)
        {
            try
            {
                // Each item is linked to the region with a matching ID. Because its coordinate
                // text is rebuilt inside the region loop, with an empty region list the items are
                // still published but get no formatted coordinates.
                foreach (var region in regions)
                {
                    if (fs != null)
                    {
                        foreach (var fire in fs)
                        {
                            if (fire.Region == region.ID)
                            {
                                fire.RegionObjectView = region;
                            }
                            // Latitude is formatted with the longitude set to 0 and the "lat"
                            // axis, and longitude the same way in reverse, so each view field
                            // holds only its own axis.
                            fire.LatitudeView = GPSPoint.GetFormatString(
                                this.coordinateFormatAdjustment.CoordinateFormat.ToString(),
                                fire.Latitude,
                                0,
                                "lat",
                                null);
                            fire.LongitudeView = GPSPoint.GetFormatString(
                                this.coordinateFormatAdjustment.CoordinateFormat.ToString(),
                                0,
                                fire.Longitude,
                                "lon",
                                null);
                        }
                    }
                    if (ps != null)
                    {
                        foreach (var pdo in ps)
                        {
                            if (pdo.Region == region.ID)
                            {
                                pdo.RegionObjectView = region;
                            }
                            pdo.LatitudeView = GPSPoint.GetFormatString(
                                this.coordinateFormatAdjustment.CoordinateFormat.ToString(),
                                pdo.Latitude,
                                0,
                                "lat",
                                null);
                            pdo.LongitudeView = GPSPoint.GetFormatString(
                                this.coordinateFormatAdjustment.CoordinateFormat.ToString(),
                                0,
                                pdo.Longitude,
                                "lon",
                                null);
                        }
                    }
                    if (cs != null)
                    {
                        foreach (var camera in cs)
                        {
                            if (camera.Region == region.ID)
                            {
                                camera.RegionObjectView = region;
                            }
                            camera.LatitudeView = GPSPoint.GetFormatString(
                                this.coordinateFormatAdjustment.CoordinateFormat.ToString(),
                                camera.Latitude,
                                0,
                                "lat",
                                null);
                            camera.LongitudeView = GPSPoint.GetFormatString(
                                this.coordinateFormatAdjustment.CoordinateFormat.ToString(),
                                0,
                                camera.Longitude,
                                "lon",
                                null);
                        }
                    }
                }
                if (fs != null)
                {
                    // A new ObservableCollection replaces the old one instead of being filled in
                    // place, and the wait indicator is hidden for that list only.
                    firesViewModel.BrasarioFires = new System.Collections.ObjectModel.ObservableCollection<Fire>(fs);
                    firesViewModel.WaitContainerVisibility = Visibility.Hidden;
                }
                if (ps != null)
                {
                    pdosViewModel.BrasarioPdos = new System.Collections.ObjectModel.ObservableCollection<Pdo>(ps);
                    pdosViewModel.WaitContainerVisibility = Visibility.Hidden;
                }
                if (cs != null)
                {
                    camsViewModel.BrasarioCameras = new System.Collections.ObjectModel.ObservableCollection<Camera>(cs);
                    camsViewModel.WaitContainerVisibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                // Any failure while linking or publishing is logged and then reported to the user
                // in a modal error box.
                ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                MessageBox.Show(
                    "Ошибка отображение данных системы Лесной дозор.", 
                    "Ошибка", 
                    MessageBoxButton.OK, 
                    MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Removes both subscriptions only when Start made them, then drops the context, the caches
        /// and the view models; a later Start cannot subscribe again.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (clientContext != null && subscription != null)
                {
                    ReferenceCollector.RC.Get<IEntityMonitor>()
                                      .Unsubscribe<AdjustmentNotification>(this);
                    clientContext.Unsubscribe(subscription, false);
                    subscription = null;
                }

                clientContext = null;

                cameras = null;
                fires = null;
                regions = null;
                pdos = null;
                camsViewModel = null;
                firesViewModel = null;
                pdosViewModel = null;
            }
            catch (TorsalinException)
            {
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>()
                                  .Error(ex, true);
            }
        }

        /// <summary>
        /// Fills both adjustments before subscribing, so the settings are loaded before any reply
        /// is handled.
        /// </summary>
        public void Start()
        {
            try
            {
                if (clientContext != null && subscription == null)
                {
                    ReferenceCollector.RC.Get<IEntityMonitor>()
                                      .Subscribe<AdjustmentNotification>(this);
                    ReferenceCollector.RC.Get<IAdjustmentSaver>().Fill(this.brasarioAdjustment, null, null);
                    ReferenceCollector.RC.Get<IAdjustmentSaver>().Fill(this.coordinateFormatAdjustment, null, null);

                    subscription = new ClientSubscription(this);
                    subscription.SetQuery<DataContractMessage>(q => 
                    q.Where(s => s.MessageHeader.MessageTo == uniqBrasarioClientListnerId));
                    clientContext.Subscribe(subscription);
                }
            }
            catch (TorsalinException)
            {
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>()
                                  .Error(ex, true);
            }
        }

        /// <summary>
        /// Each notification can replace either adjustment by its key; later entries in the
        /// collection override earlier ones.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            if (entities == null)
            {
                return;
            }
            foreach (var entity in entities)
            {
                if (entity.Adjustments.ContainsKey("CONSTBrasarioNotification"))
                {
                    brasarioAdjustment=entity.Adjustments["CONSTBrasarioNotification"] as BrasarioAdjustmentModel;
                }
                if (entity.Adjustments.ContainsKey("CoordinateFormatAdjustment"))
                {
                    coordinateFormatAdjustment = entity.Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel;
                }
            }
        }
    }
}
