/*
 * Loads detected fire-hazard records for the last seven days from a server method and shows them
 * as a list with local times and formatted coordinates. From the first selected item, the user can
 * open a fire card or a fire-hazard card, and all selected items can be drawn on a map. Refresh
 * runs on a background task: it builds a fresh collection, swaps it in and raises a change
 * notification, and shows the wait container until the task ends. Opening a fire-hazard card first
 * resolves its territory by coordinates and then, failing that, by a settlement name taken from
 * the camera name. The constructor subscribes to a menu event, and Notify answers it by refreshing
 * the menu binding.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Priravo.Client.Interfaces;
using Priravo.Common.Iva;
using Priravo.Common.Brasario.Model;
using Priravo.Common.Model;

using Priravo.Controls.FireControls;
using Priravo.Controls.FireControls.Model;
using Priravo.Controls.GisControls;
using Priravo.Controls.IvaControls.Model;
using Priravo.Controls.BrasarioFireHazardControls;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;

using Data.Gis.Model.MapController;
using Data.Galretia.Model.Old;
using Torsalin.Common.Collections;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using RC = Torsalin.ReferenceCollector.RC;

namespace Priravo.Controls.IvaControls.ViewModel
{
    /// <summary>
    /// SelectedItems, WaitContainerVisibility and the RefreshInternal/ShowOnMapInternal hooks come
    /// from the grid base class; the list data itself lives in ivaPdoList.
    /// </summary>
    public class IvaPdoListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEventSubscriber
    {
        private RelayCommand createFireCardCommand;

        public RelayCommand CreateFireCardCommand
        {
            get
            {
                // The command is created lazily on first read and reused afterwards, so bindings
                // always see the same instance.
                if (createFireCardCommand == null)
                {
                    // Both card commands share CreateCardCanExecute, so they are enabled as soon
                    // as anything is selected.
                    createFireCardCommand = new RelayCommand(CreateFireCard, CreateCardCanExecute);
                }

                return createFireCardCommand;
            }
        }

        private RelayCommand createFireHazardCardCommand;

        public RelayCommand CreateFireHazardCardCommand
        {
            get
            {
                if (createFireHazardCardCommand == null)
                {
                    createFireHazardCardCommand = new RelayCommand(CreateFireHazardCard, CreateCardCanExecute);
                }

                return createFireHazardCardCommand;
            }
        }

        /// <summary>
        /// Сообщения упользователю
        /// </summary>
        private string infoText;

        /// <summary>
        /// Сообщения упользователю
        /// </summary>
        public string InfoText
        {
            get { return infoText; }
            set
            {
                // Notifies only on a real change, so setting the same message twice does not
                // re-trigger bindings.
                if (infoText != value)
                {
                    infoText = value;
                    RaisePropertyChanged("InfoText");
                }
            }
        }

        /// <summary>
        /// Every read builds a new menu collection; Notify raises a change for this property so
        /// that bindings read it again and get a rebuilt menu.
        /// </summary>
        public ObservableCollection<MenuItem> ShowMenuItems => RC.Get<GisMenuCreator>().CreateGisMenu(true);

        /// <summary>
        /// Список ПОО
        /// </summary>
        public NotifyPropertyChangedObservableCollection<IvaPdoListItem> IvaPdoList { get { return ivaPdoList; } }

        /// <summary>
        /// RefreshInternal replaces this instance instead of clearing it, so consumers must re-read
        /// IvaPdoList after its change notification.
        /// </summary>
        private NotifyPropertyChangedObservableCollection<IvaPdoListItem> ivaPdoList = new NotifyPropertyChangedObservableCollection<IvaPdoListItem>();

        public IvaPdoListViewModel()
        {
            // The wait container starts hidden; RefreshInternal shows it and then hides it itself
            // in its continuation.
            WaitContainerVisibility = Visibility.Hidden;
            AutoHideWaitContainer = false;

            // Pairs with Notify below, which reacts only to this event name.
            RC.Get<IEventDispatcher>().Subscribe("NeedGisMenuUpdate", this);
        }

        private void CreateFireHazardCard()
        {
            try
            {
                if (SelectedItems == null)
                {
                    return;
                }

                // Only the first selected list item is used, and selections that contain no
                // IvaPdoListItem end the method silently.
                IvaPdoListItem ivaPdo = SelectedItems.OfType<IvaPdoListItem>().ToList().FirstOrDefault();
                if (ivaPdo == null)
                {
                    return;
                }

                // Missing coordinates are stored as 0, but the territory lookup below runs only
                // when both coordinates are present.
                FireHazard fireHazard = new FireHazard()
                {
                    ExternalId = ivaPdo.PdoId.ToString(),
                    CreationDate = ivaPdo.Discovered,
                    Latitude = (double)(ivaPdo.Latitude ?? 0),
                    Longitude = (double)(ivaPdo.Longitude ?? 0),
                    SmallImageUrl = ivaPdo.PreviewUrl,
                    ImageUrl = ivaPdo.ImageUrl, 
                    VideoUrl = ivaPdo.VideoUrl,
                    Description = "Пожароопасный объект \"ИВА\"", 
                    IsImported = true
                };

                IClientContext clContext =
                    RC.GetContext<YasenOldEntities>();
                // Without a data context the card still opens, just with no OKATO or territory
                // filled in.
                if (clContext != null)
                {
                    // The query preselects records whose lat and lon each lie within 5 of the
                    // point; for example, 55.7/37.6 keeps lat 50.7–60.7 and lon 32.6–42.6.
                    // CalculationCodeOkatok then picks one from that candidate list.
                    if (ivaPdo.Latitude != null && ivaPdo.Longitude != null)
                    {
                        //Попробуем найти по координатам
                        Okatok okatok = FireStaticInfoControl2.CalculationCodeOkatok(
                            (double)ivaPdo.Latitude.Value,
                            (double)ivaPdo.Longitude.Value,
                            new DataForFire
                            {
                                DataOkatok = clContext.GetList<Okatok>(q => q.Where(x => x.lon != null && x.lat != null 
                                        && Math.Abs(x.lat.Value - ivaPdo.Latitude.Value) <= 5 
                                        && Math.Abs(x.lon.Value - ivaPdo.Longitude.Value) <= 5))
                                .ToList()
                            });
                        if (okatok != null)
                        {
                            fireHazard.OkatokId = okatok.OkatokId;

                            // The territory is matched by the OKATO's territory code and by the
                            // year of the discovery date.
                            Ter ter = clContext.GetList<Ter>(q => q.Where(s => s.Year == fireHazard.CreationDate.Value.Year && s.ter1 == okatok.TerCode)
                                .Take(1)).FirstOrDefault();
                            if (ter != null)
                            {
                                fireHazard.TerId = ter.TerId;
                                fireHazard.TerCode = ter.ter1;
                                fireHazard.Ter = ter;
                            }
                        }

                        // SetFireHazardOkatokTer returns false only for a null okatok, so the name
                        // fallback runs only when the coordinate search found nothing. When it
                        // does run, SetFireHazardOkatokTer queries the territory again and
                        // overwrites Ter, while TerId and TerCode stay as set above.
                        if (!SetFireHazardOkatokTer(clContext, fireHazard, okatok))
                        {
                            // Разбор из имени и поиск по имени
                            string[] sn = ivaPdo.CameraName.Split('.');
                            // "Region. Lesnoe" splits into two parts and gives "lesnoe"; a name
                            // without dots gives the whole trimmed name; with three or more parts
                            // only the second part is used.
                            string nameNp = sn.Length > 1 ? sn[1].Trim().ToLower() : sn.Length == 1 ? sn[0].Trim() : null;
                            if (!string.IsNullOrWhiteSpace(nameNp))
                            {
                                FindTerByOkatokNames(clContext, fireHazard, nameNp);
                            }
                        }
                    }
                }
                
                // Looks up an already open page of this card type for the hazard object. An open
                // page is reused with its source reset and brought to front; otherwise a new card
                // opens in preview mode.
                IUIPage card = RC.Get<IUIPageManager>().Find(typeof(FireHazardCard).FullName, fireHazard);
                if (card != null)
                {
                    FireHazardCard fireHpCard = card.PageContent as FireHazardCard;
                    if (fireHpCard != null)
                    {
                        fireHpCard.PdoSource = PdoSource.System;
                    }
                    card.Activate();
                }
                else
                {
                    FireHazardCard iCard = new FireHazardCard()
                    {
                        PdoSource = PdoSource.System
                    };
                    iCard.Initialize(new Tuple<FireHazard, Torsalin.GenUI.Enums.CardEditMode>(fireHazard, Torsalin.GenUI.Enums.CardEditMode.Preview));

                    RC.Get<IUIPageManager>().Open(iCard);
                }
            }
            catch (UIException ex)
            {
                // UIException messages are shown as they are; any other error is logged and
                // replaced by a generic message box text.
                MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("Ошибка при открытии карточки пожароопасного объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private bool CreateCardCanExecute()
        {
            // Checks only that something is selected, not that it is a list item; the actions
            // filter by type themselves.
            return SelectedItems != null && SelectedItems.Count > 0;
        }

        private void CreateFireCard()
        {
            try
            {
                if (SelectedItems == null)
                {
                    return;
                }

                IvaPdoListItem ivaPdo = SelectedItems.OfType<IvaPdoListItem>().ToList().FirstOrDefault();
                if (ivaPdo == null)
                {
                    return;
                }

                // The fire record gets only coordinates (0 when missing) and a note; the card
                // supplies everything else.
                Fires fire = new Fires
                {
                    nShirota = (double)(ivaPdo.Latitude ?? 0M),
                    nDolgota = (double)(ivaPdo.Longitude ?? 0M),
                    cPrim = "Пожароопасный объект системы \"ИВА\""
                };

                FireCard fc = new FireCard();
                fc.Initialize(fire);

                RC.Get<IUIPageManager>().Open(fc);
            }
            catch (UIException ex)
            {
                // Unlike the fire-hazard card, this method reports errors through InfoText instead
                // of a message box.
                InfoText = ex.UIMessage;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                InfoText = "Ошибка при открытии карточки пожара. Подробности в логе.";
            }
        }

        /// <summary>
        /// Установить ТЕР и ОКАТО для очага пожара
        /// </summary>
        /// <param name="clContext">Контекст данных</param>
        /// <param name="fireHazard">Данные о пожароопасном объекте</param>
        /// <param name="okatok">ОКАТО объекта</param>
        private bool SetFireHazardOkatokTer(IClientContext clContext, FireHazard fireHazard, Okatok okatok)
        {
            // Returns true even when no territory matches; in that case Ter is set to null and
            // only Okatok is useful.
            if (okatok == null)
            {
                return false;
            }

            Ter ter = clContext.GetList<Ter>(q => q.Where(x => x.ter1 == okatok.TerCode && x.Year == fireHazard.CreationDate.Value.Year))
                .FirstOrDefault();

            fireHazard.Okatok = okatok;
            fireHazard.Ter = ter;
            return true;
        }

        /// <summary>
        /// Searches OKATO records whose name contains nameNp, ignoring case. An exact name match is
        /// preferred; otherwise the nearest candidate with coordinates is taken if it lies under
        /// 30000 in GeoMath.Distance3 units. Returns false when neither is found.
        /// </summary>
        private bool FindTerByOkatokNames(IClientContext context, FireHazard fireHazard, string nameNp)
        {
            string nameToFind = nameNp.Trim().ToLower();
            List<Okatok> okatoks = context.GetList<Okatok>(q => q.Where(x => x.name.ToLower().Contains(nameToFind))).ToList();
            if (!okatoks.Any())
            {
                return false;
            }

            Okatok okatok = null;

            // For "lesnoe", the candidates "Lesnoe" and "Lesnoe-2" both pass the query, but
            // "Lesnoe" wins here as the exact match.
            okatok = okatoks.FirstOrDefault(s => s.name.ToLower() == nameToFind);

            if (okatok == null)
            {
                // GPSPoint takes longitude first, then latitude, here and in the loop below.
                GPSPoint fireHazardPoint = new GPSPoint((double)fireHazard.Longitude, (double)fireHazard.Latitude);
                // -1 marks that no candidate has been measured yet, so the first candidate with
                // coordinates is always accepted.
                double minDistance = -1;
                Okatok nearestOkatok = null;
                foreach (Okatok s in okatoks)
                {
                    // Candidates without coordinates are skipped; if none has coordinates,
                    // nearestOkatok stays null and the method returns false.
                    if (s.lon != null && s.lat != null)
                    {
                        double curDistance = GeoMath.Distance3(new GPSPoint((double)s.lon.Value, (double)s.lat.Value),
                            fireHazardPoint);

                        if (minDistance < 0 || curDistance < minDistance)
                        {
                            minDistance = curDistance;
                            nearestOkatok = s;
                        }
                    }
                }

                // With distances of 12000 and 45000, the first candidate is kept; if every
                // distance is 30000 or more, nothing is chosen.
                if (nearestOkatok != null && minDistance < 30000)
                {
                    okatok = nearestOkatok;
                }
            }

            if (okatok == null)
            {
                return false;
            }

            Ter ter = context.GetList<Ter>(q => q.Where(x => x.ter1 == okatok.TerCode && x.Year == fireHazard.CreationDate.Value.Year))
                .FirstOrDefault();

            fireHazard.Okatok = okatok;
            fireHazard.Ter = ter;
            return true;
        }

        protected override void RefreshInternal()
        {
            WaitContainerVisibility = Visibility.Visible;

            // Loading runs off the UI thread; all errors are caught inside and end up in InfoText.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var clContext = RC.GetContext<YasenOldEntities>();
                    IAdjustmentSaver adjSaver = RC.Get<IAdjustmentSaver>();

                    // The request covers the last seven days in UTC and carries a new client id on
                    // each refresh.
                    GetIvaPdoRequest req = new GetIvaPdoRequest
                    {
                        ClientId = Guid.NewGuid().ToString(),
                        DateFrom = DateTime.UtcNow.AddDays(-7),
                        DateTo = DateTime.UtcNow
                    };
                    DataContractMessage msg = new DataContractMessage
                    {
                        MessageBody = req
                    };

                    var res = clContext.ProcessObject(msg, "GetPdoFromIvaMethod", new Dictionary<object, object>()) as DataContractMessage;

                    List<IvaPdoRecord> svPdoRecords = res?.MessageBody as List<IvaPdoRecord>;
                    // Any response that is not a list of records is treated as a failure; the
                    // exception is caught below and its message reaches InfoText.
                    if (svPdoRecords == null)
                    {
                        throw new UIException("Сервер не может получить данные");
                    }

                    // The coordinate display format comes from the user's saved settings and is
                    // applied to every row.
                    CoordinateFormatAdjustmentModel adj = new CoordinateFormatAdjustmentModel();
                    adjSaver.Fill(adj);

                    // The new collection is filled fully before RaisePropertyChanged, so the grid
                    // never sees a half-built list.
                    ivaPdoList = new NotifyPropertyChangedObservableCollection<IvaPdoListItem>();
                    // Newest detections first; discovery times arrive in UTC and are converted to
                    // local time for display.
                    foreach (IvaPdoRecord rec in svPdoRecords.OrderByDescending(o => o.Discovered))
                    {
                        ivaPdoList.Add(new IvaPdoListItem
                        {
                            CameraName = rec.CameraName,
                            Discovered = TimeZoneInfo.ConvertTimeFromUtc(rec.Discovered, TimeZoneInfo.Local),
                            IsManual = rec.IsManual,
                            Latitude = rec.Latitude,
                            Longitude = rec.Longitude,
                            LatitudeView = rec.Latitude != null ? GPSPoint.GetFormatString(adj.CoordinateFormat.ToString(), (double)rec.Latitude.Value, 0, "lat") : "",
                            LongitudeView = rec.Longitude != null ? GPSPoint.GetFormatString(adj.CoordinateFormat.ToString(), 0, (double)rec.Longitude.Value, "lon") : "",
                            PdoId = rec.PdoId, 
                            ImageUrl = rec.ImageUrl, 
                            PreviewUrl = rec.PreviewUrl ?? rec.ImageUrl,
                            VideoUrl = rec.VideoUrl
                        });
                    }

                    RaisePropertyChanged("IvaPdoList");
                }
                catch (ClientContextException ex)
                {
                    InfoText = ex.UIMessage;
                }
                catch (Exception ex)
                {
                    const string errStr = "Ошибка обновления списка ПОО от системы ИВА";
                    InfoText = errStr;
                    RC.Get<ILog>().Error(errStr, ex, true);
                }
            }).ContinueWith(c =>
            {
                WaitContainerVisibility = Visibility.Hidden;
            });
        }

        protected override void ShowOnMapInternal(object obj)
        {
            try
            {
                if (SelectedItems == null)
                {
                    return;
                }

                // Unlike the card commands, the map shows every selected list item, not just the
                // first.
                List<IvaPdoListItem> lstSelected = SelectedItems.OfType<IvaPdoListItem>().ToList();
                if (!lstSelected.Any())
                {
                    return;
                }

                IMapController mapController = GetWebMapAsDefaultController(obj);
                IMapDrawer viewModel = RC.Get<IMapDrawer>();
                // Each item becomes a Pdo of type "Confirmed", with missing coordinates drawn at
                // 0; the drawer returns the box that covers what it drew.
                BoundingBox box = viewModel.DrawBrasarioPdo(mapController, lstSelected.Select(s =>
                            new Pdo
                            {
                                CreationDate = s.Discovered,
                                Latitude = s.Latitude != null ? (double) s.Latitude.Value : 0,
                                Longitude = s.Longitude != null ? (double) s.Longitude.Value : 0,
                                LatitudeView = s.LatitudeView,
                                LongitudeView = s.LongitudeView,
                                Name = s.CameraName,
                                Type = "Confirmed"
                            }).ToList());
                // An empty box means nothing was placed, so the map is not re-centred.
                if (box != BoundingBox.Empty)
                {
                    mapController.CenteringToObject(box);

                }

                // Tile maps need an explicit refresh to show the newly drawn objects.
                if (mapController.MapType == MapControllerType.TileMap)
                {
                    mapController.Refresh();
                }

            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                InfoText = ex.UIMessage;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                InfoText = "При отображении произошла ошибка. Подробности для программиста в логе.";
            }
        }

        public void Notify(string eventType, object args)
        {
            // Events other than "NeedGisMenuUpdate" are ignored.
            switch (eventType)
            {
                case "NeedGisMenuUpdate":
                    RaisePropertyChanged("ShowMenuItems");
                    break;
            }
        }
    }
}
