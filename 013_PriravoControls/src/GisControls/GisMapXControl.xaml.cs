/*
 * Hosts a map page whose WpfMapX view and MapController come from the MapResolver. The constructor
 * restores the saved map path and settings, loads the map, registers the controller in RC under
 * named keys and subscribes to the controller's events. A right-click on the map stores the chosen
 * point, fly area or clicked location in the context menu's Tag. The menu handlers read that Tag
 * to open or create a fire card, a route point, a measurement card or a shapefile export.
 * Selection events fill the shared GisInfoForm and, on an AviaBase branch, send
 * "EntitiesSelectedInGrid" events. ReleaseAll undoes the constructor's subscriptions and disposes
 * the controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using Priravo.Client.Interfaces;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;
using Priravo.Controls.FireControls;
using Priravo.Controls.GisControls.RouteControls;
using Priravo.Controls.Model;

using Data.Common.Model;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.MapController;
using Data.Gis.Model.Style;
using Data.Gis.Model.Utility;
using Data.Gis.Services.Controllers;
using Data.Gis.Services.Interfaces;
using Data.Linking.Model;
using Data.Galretia.Model.Old;

using Torsalin.Common.Notification;
using Torsalin.Enums;
using Torsalin.Exceptions;
using Torsalin.GisLogic;
using Torsalin.Gis.MapX;
using Torsalin.Gis.MapX.Controls;
using Torsalin.Gis.MapX.Controls.Wpf;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;

using Torsalin.UI.WPF.Controls;
using Image = System.Windows.Controls.Image;

namespace Priravo.Controls.GisControls
{
	/// <summary>
	/// Логика взаимодействия для GisMapXControl.xaml
	/// </summary>
	public partial class GisMapXControl : UIPageContent
	{
		#region Константы и поля

		/// <summary>
		/// RC registration keys. The constructor sets the current-map key for every map and sets
		/// the primary key at most once, for the first map created on a mobile client. Activated
		/// sets the current-map key again.
		/// </summary>
		public const string CONSTCurrentMapX = "CurrentMapX";
		public const string CONSTPrimaryMapX = "PrimaryMapX";
		public const string CONSTNavigationMapX = "NavigationMapX";
		public const string CONSTYasenFiresMapX = "YasenFiresMapX";
		public const string CONSTISDMFiresMapX = "ISDMFiresMapX";
		public const string CONSTISDMMeteoMapX = "MeteoMapX";

		/// <summary>
		/// Style group names that the style handlers below pass as the first argument to
		/// IGisStyleManager.AddStyle.
		/// </summary>
		public const string FireStyle = "FireStyle";
		public const string MobObjStyle = "MobObjStyle";
		public const string EventStyle = "EventStyle";
		public const string ISDMStyle = "ISDMStyle";
		public const string AreaStyle = "AreaStyle";
		public const string TrackStyle = "TrackStyle";
		public const string MobObjInGroup = "MobObjInGroup";

		/// <summary>
		/// Created and initialised in the constructor, but it becomes the page Content only in
		/// PageContentLoaded.
		/// </summary>
		WpfMapX mapControl;

		/// <summary>
		/// Taken from the constructor argument, or replaced by a generated "Карта N" name or the
		/// fixed primary-map title.
		/// </summary>
		string title;
		/// <summary>
		/// Set to false only when this control becomes the primary mobile map, so that page cannot
		/// be closed.
		/// </summary>
		bool isClosable;

		/// <summary>
		/// The menu's Tag carries the object picked by the last right-click, and every menu handler
		/// reads its target from Tag.
		/// </summary>
		ContextMenu cntMenu;
		MenuItem createFireCard;
		MenuItem openFireCard;
		// расчет ППМ
		MenuItem createPpm;

		//методика бкпо
		MenuItem createStartPpm; // создать ППМ с точки вылета (начала облета)
		MenuItem createZamerCard; // создать карточку замера площади
		MenuItem createShapeFile; // экспорт ШЕЙП файла
		//out методика бкпо

		// Сохранятель настроек раскладки карты
		public IQuickMapSaver mapSetSaver;

		/// <summary>
		/// Raised from PageContentUnloaded with this control as the argument.
		/// </summary>
		public event Action<UIPageContent> OnMapControlUnloaded;
	    
        #endregion

        #region Properies

        /// <summary>
        /// Resolved once in the constructor through an "as" cast. Its events are unsubscribed and
        /// it is disposed in ReleaseAll.
        /// </summary>
        public MapController MapController { get; private set; }

		#endregion

		#region Construcors

		/// <summary>
		/// The order matters here: the map is initialised before the controller is registered, and
		/// the saved path is synced before the tool, the handlers and the base settings are
		/// applied.
		/// </summary>
		public GisMapXControl(string titleName = null)
		{
			InitializeComponent();

			isClosable = true;

			// определим, запущено ли приложение на смартфоне (планшете)
			var avaAss = RC.Get<IPriravoAssociation>();

			// The resolver hands out a controller for the MapController type. Error paths and
			// ReleaseAll give it back through RemoveMapController.
			MapController = RC.Get<MapResolver>().GetMapController(typeof(MapController)) as MapController;
			mapControl = new WpfMapX();

			mapSetSaver = RC.Get<IQuickMapSaver>();

			title = titleName;
			
			// Восстановим настройки карты из памяти клиента
			var adjSaver = RC.Get<IAdjustmentSaver>();
			// Filled from the adjustments kept by the client. Only ZoomButtonIsRepeat is used
			// here, as the last argument of InitMap.
			GisAdjustmentInfo gisAdj = new GisAdjustmentInfo();
			adjSaver.Fill(gisAdj);

			// With no saved path, a default is built from the assembly folder plus "GISMap" and
			// "map.gst" and recorded in the saver's table under the name "map".
			if (string.IsNullOrEmpty(mapSetSaver.MapPath))
			{
                mapSetSaver.MapPath = QuickMapSaver.GetDefaultMapPath(Path.GetDirectoryName(new Uri(GetType().Assembly.CodeBase).LocalPath) + @"\GISMap", "map.gst");
				mapSetSaver.AddPathToTable(mapSetSaver.MapPath, "map");
			}

			// Each failure is handled differently. A MapControllerException gives the controller
			// back and shows a warning, and construction goes on. A missing file is logged, the
			// controller is given back, and the error is rethrown as a MapControllerException,
			// which aborts construction. Any other error is only logged.
			try
			{
				mapControl.InitMap(MapController, mapSetSaver.MapPath, gisAdj != null && gisAdj.ZoomButtonIsRepeat);
			}
			catch (MapControllerException e)
			{
				RC.Get<MapResolver>().RemoveMapController(MapController);
				MessageBox.Show(Application.Current.MainWindow, e.UIMessage, @"Уведомление", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
			catch (FileNotFoundException e)
			{
				RC.Get<ILog>().Error(e, true);
				RC.Get<MapResolver>().RemoveMapController(MapController);
                throw new MapControllerException(e.Message);
			}
			catch (Exception e)
			{
				RC.Get<ILog>().Error(e, true);
			}

			//registered that object -to geting info aboyt all controll.
			if (!RC.IsRegistered<IMapController>(CONSTPrimaryMapX) && avaAss.IsMobile)
			{
				// The primary map is also the current map and the IAreaCalculator, and it gets a
				// fixed title.
				RC.Register<IMapController>(MapController, CONSTPrimaryMapX);
				RC.Register<IMapController>(MapController, CONSTCurrentMapX);

				RC.Register<IAreaCalculator>(MapController);

				title = "Карта (главная)";

				isClosable = false;
			}
			else
			{
				// Every non-primary map becomes the current map. A title is generated only when
				// the caller gave none.
				RC.Register<IMapController>(MapController, CONSTCurrentMapX);
				if (string.IsNullOrWhiteSpace(title))
				{
					// The resolver's map count is reduced by one on mobile, where the primary map
					// exists. For example, a count of 3 gives "Карта 2" on mobile and "Карта 3"
					// elsewhere.
					if (avaAss.IsMobile) // если приложение PRIRAVO на смартфоне
					{
						title = "Карта " + (RC.Get<MapResolver>().GetCountMap(typeof(MapController)) - 1);
					}
					else
					{
						title = "Карта " + RC.Get<MapResolver>().GetCountMap(typeof(MapController));
					}
				}
			}

			// The saver gets the path the controller actually loaded, which the next session
			// starts from.
			mapSetSaver.MapPath = mapControl.MapController.CurrentMapPath;

			//perfoming rectangle zoom
			MapController.SetCurrentTool(MapTools.RectangleZoom);

			//Add handler event of mapController
			MapController.OnMobObjSetStyle += mapController_OnMobObjSetStyle;
			// Each handler subscribed here has a matching unsubscribe in ReleaseAll, which must
			// stay in step with this list.
			MapController.OnEventSetStyle += mapController_OnEventSetStyle;
			MapController.OnDefaultSetChanged += mapController_OnDefaultSetChanged;
			MapController.OnMapMouseMoveGpsPoint += mapController_OnMapMouseMoveGpsPoint;
			MapController.OnSelect += mapController_OnSelect;
			MapController.OnGetInfoAboutClickMap += mapController_OnGetInfoAboutClickMap;
			MapController.OnMapMouseUp += MapController_OnMapMouseUp;
			MapController.OnMapViewChanged += MapController_OnMapViewChanged;

			//Initilize map assoated properties from before session setting saved in externail place--mayb be db or etc.
			MapController.SetBaseSittings(mapSetSaver.OldMapXSettingsHash);

			//Set style for all mobject if it exists
			if (RC.Get<IMapDrawer>().ParentAbonents != null)
				MapController.SetMobObjsToSetStyle(RC.Get<IMapDrawer>().ParentMobileAbonents.Cast<IDrawMobObject>().ToList());
			// The local abonent is added to the styled set after the parent abonents are applied.
			if (RC.Get<IMapDrawer>().LocalAbonent != null)
				MapController.AddMobObjsToSetStyle(RC.Get<IMapDrawer>().LocalAbonent);


			// Styles are applied to GPS events only when the shared event collection exists.
			if (GPSEventCollection.AllEvents != null)
				MapController.SetEventStyle(GPSEventCollection.AllEvents.ToList());

            // Built last. The mouse-up handler checks cntMenu for null before using it.
            CreateContextMenu();
		}

        /// <summary>
        /// Every item is created and wired whatever the branch, so ReleaseAll can unsubscribe all
        /// of them. Which items the menu actually holds depends on the mobile flag and the branch
        /// type.
        /// </summary>
        private void CreateContextMenu()
        {
            cntMenu = new ContextMenu
            {
                Placement = PlacementMode.Mouse
            };
            createFireCard = new MenuItem
            {
                Header = "Создать карточку пожара",
            };
            // Both fire-card items share this handler. The mouse-up handler chooses which one is
            // visible, and CreateOrShowFireCard decides by the object's ID whether to create or
            // open.
            createFireCard.Click += new RoutedEventHandler(CreateFireCardClick);
            createFireCard.Icon = new System.Windows.Controls.Image
            {
                Source = RC.Get<IUIImageResolver>().Resolve("fire_red.ico", 16),
                Width = 16
            };

            openFireCard = new MenuItem
            {
                Header = "Открыть карточку пожара",
            };
            openFireCard.Click += new RoutedEventHandler(CreateFireCardClick);
            openFireCard.Icon = new System.Windows.Controls.Image
            {
                Source = RC.Get<IUIImageResolver>().Resolve("fire_red.ico", 16),
                Width = 16
            };

            createPpm = new MenuItem
            {
                Header = "Создать ППМ"
            };
            createPpm.Click += new RoutedEventHandler(CreatePpmClick);
            createPpm.Icon = new System.Windows.Controls.Image
            {
                Source = RC.Get<IUIImageResolver>().Resolve("pinBlue.ico", 16),
                Width = 16
            };

            createStartPpm = new MenuItem
            {
                Header = "Создать ППМ (вылет)"
            };
            createStartPpm.Click += new RoutedEventHandler(CreatePpmStartClick);
            createStartPpm.Icon = new System.Windows.Controls.Image
            {
                Source = RC.Get<IUIImageResolver>().Resolve("pinBlue.ico", 16),
                Width = 16
            };

            createZamerCard = new MenuItem
            {
                Header = "Создать карточку замера"
            };
            createZamerCard.Click += new RoutedEventHandler(CreateZamerClick);
            createZamerCard.Icon = new System.Windows.Controls.Image
            {
                Source = RC.Get<IUIImageResolver>().Resolve("form28.ico", 16),
                Width = 16
            };

            createShapeFile = new MenuItem
            {
                Header = "Экспорт в SHP"
            };
            createShapeFile.Click += new RoutedEventHandler(CreateShapeClick);
            createShapeFile.Icon = new System.Windows.Controls.Image
            {
                Source = RC.Get<IUIImageResolver>().Resolve("form28.ico", 16),
                Width = 16
            };

            // Both fire-card items are always added. Route points are offered only on mobile, and
            // the start point, measurement card and shapefile export only on an AviaBase branch.
            cntMenu.Items.Add(createFireCard);
            cntMenu.Items.Add(openFireCard);
            if (RC.Get<IPriravoAssociation>().IsMobile)
            {
                cntMenu.Items.Add(createPpm);
            }
            if (RC.Get<IPriravoAssociation>().BranchType == PriravoBranchType.AviaBase)
            {
                cntMenu.Items.Add(createStartPpm);
                cntMenu.Items.Add(new System.Windows.Controls.Separator());
                cntMenu.Items.Add(createZamerCard);
                cntMenu.Items.Add(createShapeFile);
            }
        }
		#endregion

        #region Create Card

        /// <summary>
        /// создание объекта типа flyRoutePoint
        /// </summary>        
        private void CreatePpmClick(object sender, RoutedEventArgs e)
        {
            // Tag can hold a GPSPoint, a GPSFlyArea or the clicked location. Anything else leaves
            // both casts null, and nothing happens.
            var gpsPoint = cntMenu.Tag as GPSPoint;
            var gpsArea = cntMenu.Tag as GPSFlyArea;

            if (gpsPoint == null && gpsArea != null)
            {
                // An area becomes a new ID-less point at its centroid (Y, then X), carrying the
                // area's date and sharing its NamedProperties list.
                GPSPoint temp = new GPSPoint(null, gpsArea.Centroid.Y, gpsArea.Centroid.X, gpsArea.Date);
                temp.NamedProperties = gpsArea.NamedProperties;
                gpsPoint = temp;
            }

            if (gpsPoint != null)
            {
                // The shared info form is closed before the modal route-point dialog opens.
                GisInfoForm.GetInstance().Close();

                // ShowDialog blocks until the route-point form is closed. Its owner is the main
                // window.
                AddPPMRoutePoint frmAddPPMRoutePoint = new AddPPMRoutePoint(gpsPoint) { Owner = Application.Current.MainWindow };
                frmAddPPMRoutePoint.ShowDialog();
            }
        }

        private void CreatePpmStartClick(object sender, RoutedEventArgs e)
        {
            // The last TKL project id comes from the client adjustments. Guid.Parse throws on a
            // malformed id, and that is not caught here.
            var currentAdjustment = new TklAdjustmentModel();
            RC.Get<IAdjustmentSaver>().Fill(currentAdjustment);
            if (String.IsNullOrEmpty(currentAdjustment.LastTklProjectId))
            {
                MessageBox.Show("Загрузите проект для которого необходимо создать точку вылета.", "Уведомление", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var curPrId = Guid.Parse(currentAdjustment.LastTklProjectId);
            var ctx = RC.GetContext<YasenOldEntities>();
            // The project must exist in the database and have a city. Each failed check shows a
            // warning and returns before the Tag is read.
            var currentProject = ctx.GetList<TklProject>(q => q.Where(x => x.Id == curPrId)).FirstOrDefault();
            if (currentProject == null)
            {
                MessageBox.Show("Необходимо сначала сохранить проект.", "Уведомление", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (string.IsNullOrEmpty(Convert.ToString(currentProject.City)))
            {
                MessageBox.Show("Укажите название города в проекте.", "Уведомление", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            var gpsPoint = cntMenu.Tag as GPSPoint;
            var gpsArea = cntMenu.Tag as GPSFlyArea;

            if (gpsPoint == null && gpsArea != null)
            {
                GPSPoint temp = new GPSPoint(null, gpsArea.Centroid.Y, gpsArea.Centroid.X, gpsArea.Date);
                temp.NamedProperties = gpsArea.NamedProperties;
                gpsPoint = temp;
            }

            if (gpsPoint != null)
            {
                GisInfoForm.GetInstance().Close();

                // When Tag held a GPSPoint, its Name and IsSelected are changed on that object
                // itself. For example, a city "Омск" gives the name "Вылет. Омск".
                gpsPoint.Name = string.Format("Вылет. {0}", currentProject.City);
                gpsPoint.IsSelected = true;

                AddPPMRoutePoint frmAddPPMRoutePoint = new AddPPMRoutePoint(gpsPoint) { Owner = Application.Current.MainWindow };
                frmAddPPMRoutePoint.ShowDialog();
            }
            
        }

        /// <summary>
        /// При нажатии правой кнопки мыши на карте проверяется был ли клик по объекту пожара, если да то вызывается событие
        /// создания  карточки пожара //или открытия карточки пожара в зависимости от того был ли объект ранее привязан к карточки или нет
        /// </summary>        
        void MapController_OnMapMouseUp(object sender,MouseCoordEventArgs e)
        {
            //отключим создание карточек пожара для ведущего
            if(RC.Get<IPriravoAssociation>().BranchType == PriravoBranchType.InstructorPost)
                return;

            // The menu opens only for the right button and after CreateContextMenu has run. Any
            // error is logged and the menu stays closed.
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right && cntMenu != null)
                {
                    var mapController = MapController;

                    // Both sequences are null when nothing is selected. Only the first point or
                    // the first area is used.
                    var gpsPoints = (mapController.SelectObjects != null) ? mapController.SelectObjects.OfType<GPSPoint>() : null;
                    var gpsArea = (mapController.SelectObjects != null) ? mapController.SelectObjects.OfType<GPSFlyArea>() : null;
                    object objForFireCard;

                    // A point counts as an existing fire when it has at least two named properties
                    // and the second key contains "№ пожара". Then only "open" is shown.
                    if (gpsPoints != null && gpsPoints.Any() && (gpsPoints.First().NamedProperties).Count > 1 && (gpsPoints.First().NamedProperties)[1].Key.Contains("№ пожара"))
                    {
                        createFireCard.Visibility = Visibility.Collapsed;
                        openFireCard.Visibility = Visibility.Visible;
                        objForFireCard = gpsPoints.First();
                    }
                    else if (gpsArea != null && gpsArea.Any())
                    {
                        // Any selected area offers only "create". A point that fails the fire test
                        // falls through to this area check.
                        createFireCard.Visibility = Visibility.Visible;
                        openFireCard.Visibility = Visibility.Collapsed;
                        objForFireCard = gpsArea.First();
                    }
                    else //если не получилось выделить полигон или точку в контекстном меню для создания карточки пожара,
                        //то ищем координаты на карте, обрабатываем событие получения информации; предлагаем создать новый объект из найденной точки
                    {
                        // With no usable selection, the clicked location is searched on the map,
                        // and the location itself becomes the menu target.
                        mapController.SearchCoordinateOnMap(e.GpsLocation, false);

                        objForFireCard = e.GpsLocation;

                        createFireCard.Visibility = Visibility.Visible;
                        openFireCard.Visibility = Visibility.Collapsed;
                    }

                    // Tag is set before IsOpen so the item handlers see this click's object.
                    cntMenu.Tag = objForFireCard;
                    cntMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
            }
        }

        private void CreateFireCardClick(object sender, RoutedEventArgs e)
        {
            // Both fire-card items route here with the object from the last right-click.
            CreateOrShowFireCard(cntMenu.Tag);
        }

        // создать карточку замера площади
        private void CreateZamerClick(object sender, RoutedEventArgs e)
        {
            // Only a fly area can be measured. Any other Tag shows a warning.
            if (!(cntMenu.Tag is GPSFlyArea))
            {
                MessageBox.Show("Выделите облет для создания карточки замера площади.", "Уведомление", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // спрячем слои кроме облета и пожаров на карте
            var layList = MapController.LayerCollection.Where(lay => 
                lay.Key != StaticTablesDict.ISDM && 
                lay.Key != StaticTablesDict.Fire && 
                lay.Key != StaticTablesDict.FlyArea && 
                lay.Value == LayerType.Static && 
                MapController.GetLayerVisible(lay.Key))
                .Select(lay => lay.Key).ToList();
            // Only static layers other than ISDM, Fire and FlyArea that are visible right now are
            // hidden. After the export, the same list is made visible again, so layers that were
            // already hidden stay hidden.
            layList.ForEach(x => MapController.SetLayerVisible(x, false));

            // The empty Background-priority Invoke waits until the dispatcher has processed
            // higher-priority work such as rendering, so the hidden layers are gone before the
            // export runs.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));

            // Path.GetTempFileName creates the file. When the path contains Russian letters, the
            // image goes under C:\Temp\BKPO instead, using the name of a second temp file. If that
            // fails, the error is logged and the first path is kept.
            string tempFileName = Path.GetTempFileName();
            try
            {
                if (Helpers.IsRussianLatterContains(tempFileName))
                {
                    var tmpPath = @"C:\Temp\BKPO";
                    if (!Directory.Exists(tmpPath))
                    {
                        Directory.CreateDirectory(tmpPath);
                    }
                    string tmpName = Path.GetFileName(Path.GetTempFileName());
                    tempFileName = Path.Combine(tmpPath, tmpName);
                }
            }
            catch (Exception e1)
            {
                RC.Get<ILog>().Error(e1, true);
            }

            // создаем изображение размером 320 на 240
            MapController.ExportMap(null, -1, ImageFormat.Png, tempFileName, 320, 240);

            // делаем слои снова видимыми
            layList.ForEach(x => MapController.SetLayerVisible(x, true));

            // создаем карточку для расчетов данных из облета
            var dispatcher = RC.Get<IEventDispatcher>();
            // Sends the area and the 320×240 PNG path to whoever handles "CreateZamerFireCard".
            // With no dispatcher registered, nothing is sent, although the image has already been
            // written.
            dispatcher?.DispatchEvent("CreateZamerFireCard", new Tuple<object, string>(cntMenu.Tag, tempFileName));
        }

        // Экспорт в ШЕЙП файл
        private void CreateShapeClick(object sender, RoutedEventArgs e)
        {
            // Export also needs a fly area in Tag. The event carries a null path, since no image
            // is made.
            if (!(cntMenu.Tag is GPSFlyArea))
            {
                MessageBox.Show("Выделите на карте хотя бы один облет для экспорта.", "Уведомление", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            var dispatcher = RC.Get<IEventDispatcher>();
            dispatcher?.DispatchEvent("CreateCreateShape", new Tuple<object, string>(cntMenu.Tag, null));
        }

        /// <summary>
        /// An area becomes an ID-less point at its centroid. If the object is neither a point nor
        /// an area, the centroid access throws, and the catch below logs it and shows the error
        /// box.
        /// </summary>
        private void CreateOrShowFireCard(object objectForFireCard)
        {
            try
            {
                GPSPoint gpsPoint = objectForFireCard as GPSPoint;
                GPSFlyArea gpsArea = objectForFireCard as GPSFlyArea;
                if (gpsPoint == null)
                {
                    gpsPoint = new GPSPoint(null, gpsArea.Centroid.Y, gpsArea.Centroid.X, gpsArea.Date);
                    gpsPoint.NamedProperties = gpsArea.NamedProperties;
                }

                // A point with no ID, including every point made from an area, starts a new fire.
                // Otherwise the existing card is opened by ID.
                if (gpsPoint.ID == null)
                {
                    CreateAndOpenNewFire(gpsPoint, gpsArea);
                }
                else
                {
                    OpenFireCard(gpsPoint.ID);
                }
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("Ошибка создания карточки пожара.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        /// <summary>
        /// Открывает карточку пожара. Инициализация может быть GPSPoint или Fires
        /// </summary>        
        private void OpenFireCard(object init)
        {
            try
            {
                // Initialize receives either an ID or a new Fires entity. The card then opens as a
                // page through the page manager. Exceptions go up to CreateOrShowFireCard.
                FireCard fireCrd = new FireCard();
                fireCrd.Initialize(init, true);
                RC.Get<IUIPageManager>().Open(fireCrd, false);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Создаем карточку пожара из точки присутствующей на карте или из карточки ИСДМ с предзаполненными данными 
        /// </summary>        
        private void CreateAndOpenNewFire(GPSPoint pnt, GPSFlyArea area)
        {
            try
            {
                // A missing context stops the creation with a TorsalinException, which the
                // caller's catch reports.
                var ctx = RC.GetContext<YasenOldEntities>();
                if (ctx == null)
                    throw new TorsalinException("Не удалось получить IClientContext.");

                // The new fire always gets the point's coordinates. All other fields are prefilled
                // only when the point has named properties.
                Fires fire = ctx.New<Fires>();
                fire.nShirota = pnt.Latitude;
                fire.nDolgota = pnt.Longitude;

                if (pnt.NamedProperties != null && pnt.NamedProperties.Count > 0)
                {
                    var avaBase = RC.GetUnsafe<IPriravoAssociation>();
                    string terCode = avaBase.SubjectCode;

                    // Сначала заполняем карточку пожара из полей фигур областей на карте.
                    // Это точно фигуры из здешней ГИС и их поля подчиняются нашим правилам ограничения.
                    var modField = pnt.NamedProperties.FirstOrDefault(x => x.Key == "Участковое лесничество");

                    if (!string.IsNullOrEmpty(Convert.ToString(modField.Value)))
                    {
                        // Наименование элементарного лесного участка
                        var lesvoName = modField.Value.ToString().Trim().Replace('ё', 'е');
                        lesvoName = lesvoName.Substring(0, lesvoName.Length - 2);
                        
                        var lesList = ctx.GetList<Leshoz>(q => q
                            .Include("Ter")
                            .Where(x => x.Ter.ter1 == terCode && x.cod_lesvo != "00" && x.Year == DateTime.Now.Year)).ToList();

                        lesList = lesList.Where(x => x.name_lesh.Replace('ё', 'е').ToLower().StartsWith(lesvoName.ToLower())).ToList();

                        // The first match becomes Lesvo. Its Leshoz is this year's row with the
                        // same cod_leshoz and cod_lesvo "00". First throws if there is no such
                        // row.
                        if (lesList.Count > 0)
                        {
                            // заполняем лесничество
                            fire.Lesvo = lesList.First();
                            // ищем лесхоз по уточненному кодферу
                            fire.Leshoz = ctx.GetList<Leshoz>(q => q
                                .Where(x => x.cod_leshoz == fire.Lesvo.cod_leshoz && x.Year == DateTime.Now.Year && x.cod_lesvo == "00")).First();
                        }
                    }

                    // если не получилось определить лесничество, ищем лесхоз по его наименованию
                    if (fire.LeshozId == Guid.Empty)
                    {                       
                        // The fallback runs only while LeshozId is still empty. It reads
                        // "Лесничество" with the same trimming and suffix cut and searches only
                        // rows with cod_lesvo "00".
                        modField = pnt.NamedProperties.FirstOrDefault(x => x.Key == "Лесничество");
                        if (!string.IsNullOrEmpty(Convert.ToString(modField.Value)))
                        {
                            // Наименование лесхоза
                            var leshozName = modField.Value.ToString().Trim().Replace('ё', 'е');
                            leshozName = leshozName.Substring(0, leshozName.Length - 2);

                            var lesList = ctx.GetList<Leshoz>(q => q
                                .Include("Ter")
                                .Where(x => x.Ter.ter1 == terCode && x.cod_lesvo == "00" && x.Year == DateTime.Now.Year)).ToList();

                            lesList = lesList.Where(x => x.name_lesh.Replace('ё', 'е').ToLower().StartsWith(leshozName.ToLower())).ToList();

                            if (lesList.Count > 0)
                            {
                                // заполняем лесхоз
                                fire.Leshoz = lesList.First();
                            }
                        }
                    }

                    // Заполняем район пожара


                    modField = pnt.NamedProperties.FirstOrDefault(x => x.Key == "Район");

                    // The district name drops its last two characters without the "ё" replacement.
                    // Trailing zeros are cut from the territory code, so "5400" becomes "54", and
                    // rows are matched by code prefix and name prefix. The first match sets RnkId.
                    if (!string.IsNullOrEmpty(Convert.ToString(modField.Value)))
                    {
                        var rnName = modField.Value.ToString().Trim();
                        rnName = rnName.Substring(0, rnName.Length - 2);
                        terCode = terCode.TrimEnd('0');

                        var rnList = ctx.GetList<RNK>(q => q
                            .Where(x => x.rn_kod.StartsWith(terCode) && x.rn_name.StartsWith(rnName))).ToList();
                        if (rnList.Count > 0)
                        {
                            RNK rnk = rnList.FirstOrDefault();
                            if (rnk != null)
                            {
                                fire.RnkId = rnk.RnkId;
                            }
                        }
                    }

                    // Наименование кварталов
                    modField = pnt.NamedProperties.FirstOrDefault(x => x.Key == "Квартал");

                    if (!string.IsNullOrEmpty(Convert.ToString(modField.Value)))
                    {
                        // All quarters go into one Dinamika, one row per ';'-separated part,
                        // without trimming. For example, "12;15" gives "12" and "15", while "12;
                        // 15" gives "12" and " 15".
                        Dinamika dinamika = ctx.New<Dinamika>();
                        foreach (var kv in modField.Value.ToString().Split(';'))
                        {
                            DinamikaKvartal quart = ctx.New<DinamikaKvartal>();
                            quart.Kvartal = kv;
                            dinamika.DinamikaKvartal.Add(quart);
                        }
                        fire.Dinamika.Add(dinamika);                        
                    }
                    
                    // заполняем площадь пожара
                    if (area != null)
                    {
                        // The area is copied only when the point has named properties. A Dinamika
                        // is created if the quarters step made none, and the first one receives
                        // the area as a decimal.
                        if (fire.Dinamika.Count == 0)
                        {
                            Dinamika dinamika = ctx.New<Dinamika>();
                            fire.Dinamika.Add(dinamika);
                        }
                        fire.Dinamika.First().PlpokZas = (decimal)area.Area;
                    }
                }

                // The new entity itself, not an ID, is handed to the card.
                OpenFireCard(fire);
            }
            catch (Exception)
            {
                throw;
            }
            return;
        }

        #endregion

        #region Map Controller Events

        /// <summary>
        /// Every view change is reported to the entity monitor, if one is registered, as a
        /// SaveEntity tagged "ChangeScale".
        /// </summary>
        private void MapController_OnMapViewChanged(GPSPoint obj)
        {
            obj.Tag = "ChangeScale";
            RC.Get<IEntityMonitor>()?.Notify(EntityMonitorEvent.SaveEntity, obj);
        }

		/// <summary>
		/// Mouse moves are reported the same way, tagged "ChangeCoords".
		/// </summary>
		private void mapController_OnMapMouseMoveGpsPoint(GPSPoint obj)
		{
			obj.Tag = "ChangeCoords";
            RC.Get<IEntityMonitor>()?.Notify(EntityMonitorEvent.SaveEntity, obj);
		}

		/// <summary>
		/// Keeps the saver in sync: MapPath is copied when present, and the whole table is stored.
		/// The constructor passes it to SetBaseSittings in the next session.
		/// </summary>
		private void mapController_OnDefaultSetChanged(Hashtable obj)
		{
            if (obj != null)
            {
                if (obj.ContainsKey("MapPath"))
                {
                    mapSetSaver.MapPath = (string)obj["MapPath"];
                }

                mapSetSaver.OldMapXSettingsHash = new SHashtable(obj);
            }
		}

		/// <summary>
		/// The style is recorded under the type of whichever controller is registered as current,
		/// which after another map's activation may not be this one.
		/// </summary>
		private void mapController_OnEventSetStyle(GPSEventBase obj)
		{
            RC.Get<IGisStyleManager>().AddStyle(EventStyle, obj.SensorGraphID, RC.Get<IMapController>(CONSTCurrentMapX).GetType(), obj.BitmapName);
		}

        private void mapController_OnMobObjSetStyle(IDrawMobObject obj)
		{
			// Each mobile object gets four style entries keyed by its Number: marker, track, fly
			// area and auto-centering group.
			RC.Get<IGisStyleManager>().AddStyle(MobObjStyle, obj.Number, RC.Get<IMapController>(CONSTCurrentMapX).GetType(), obj.Style);
			RC.Get<IGisStyleManager>().AddStyle(TrackStyle, obj.Number, RC.Get<IMapController>(CONSTCurrentMapX).GetType(), obj.TrackStyle);
			RC.Get<IGisStyleManager>().AddStyle(AreaStyle, obj.Number, RC.Get<IMapController>(CONSTCurrentMapX).GetType(), obj.FlyAreaStyle);
			RC.Get<IGisStyleManager>().AddStyle(MobObjInGroup, obj.Number, RC.Get<IMapController>(CONSTCurrentMapX).GetType(), obj.AutoCenteringGroup);
		}

		private void mapController_OnSelect(System.Collections.Generic.List<object> obj)
		{
			// DataTable entries are dropped. If nothing else is selected, the method returns
			// before the form and the AviaBase events.
			List<object> result = obj.Where(x => x.GetType() != typeof (System.Data.DataTable)).ToList();
			if (result.Count() == 0)
				return;

			// The info form is shared. It is shown and focused only if it was hidden, and IsHide
			// is reset so that happens once.
			GisInfoForm form = GisInfoForm.GetInstance();
			form.Value_OnSelect(result);
			if (form.IsHide)
			{
				form.Show();
				form.Focus();
				form.IsHide = false;
			}

            // AviaBase only: up to four "EntitiesSelectedInGrid" events go out, for areas, ISDM
            // fires, fire records and track names, in that order.
            if (RC.Get<IPriravoAssociation>().BranchType == PriravoBranchType.AviaBase)
            {
                var dispatcher = RC.Get<IEventDispatcher>();

                List<GPSFlyArea> selectedAreas = obj.OfType<GPSFlyArea>().ToList();
                if (dispatcher != null && selectedAreas.Any())
                {
                    dispatcher.DispatchEvent("EntitiesSelectedInGrid", selectedAreas);
                }

                List<Data.Gis.Model.BaseObject.ISDMFire> selectedIsdms = obj.OfType<Data.Gis.Model.BaseObject.ISDMFire>().ToList();
                if (dispatcher != null && selectedIsdms.Any())
                {
                    
                    // ISDM fires are reloaded from the database by ID and wrapped in decorators
                    // with degree-formatted coordinates.
                    var ids = selectedIsdms.Select(x => x.ID).ToList();
                    var yasenContext = RC.GetContext<YasenOldEntities>();
                    var isdmFires = yasenContext.GetList<Data.Galretia.Model.Old.ISDMFire>(q => q
                    .Where(x => ids.Contains(x.id))).ToList();
                    var isdmsRes = isdmFires.Select(i => new IsdmFireDecorator(i, null, CoordinatesFormatEnum.Degree)).ToList();
                    dispatcher.DispatchEvent("EntitiesSelectedInGrid", isdmsRes);
                }

                var gpsFires = obj.OfType<GPSPoint>().ToList();
                if (dispatcher != null)
                {                    
                    // Requires more than two named properties with "№ пожара" in the second key.
                    // When any point qualifies, the IDs of all selected points are queried.
                    if (gpsFires.Any(x => x.NamedProperties.Count > 2 && x.NamedProperties[1].Key.Contains("№ пожара")))
                    {
                        var ids = gpsFires.Select(x => x.ID).ToList();
                        var yasenContext = RC.GetContext<YasenOldEntities>();
                        var fires = yasenContext.GetList<Fires>(q => q
                        .Where(x => ids.Contains(x.id))).ToList();
                        dispatcher.DispatchEvent("EntitiesSelectedInGrid", fires);
                    }
                }

                if (dispatcher != null)
                {                    
                    // Sends the first property value of every selected point whose first key
                    // contains "Путь", if there is any such point.
                    var tracks = gpsFires.Where(x => x.NamedProperties.Count > 0 && x.NamedProperties[0].Key.Contains("Путь")).Select(x => x.NamedProperties[0].Value.ToString()).ToList();
                    if (tracks.Count > 0)
                    {
                        dispatcher.DispatchEvent("EntitiesSelectedInGrid", tracks);
                    }
                }
            }
		}

        /// <summary>
        /// The click info goes to the shared form, which is shown the same way as on selection.
        /// </summary>
        void mapController_OnGetInfoAboutClickMap(object obj)
        {
            GisInfoForm form = GisInfoForm.GetInstance();
            form.Value_OnGetInfoAboutClickMap(obj);
            if (form.IsHide)
            {
                form.Show();
                form.Focus();
                form.IsHide = false;
            }
        }

		#endregion

		#region Public methods

		/// <summary>
		/// Passes straight through to the map view's toolbar.
		/// </summary>
		public void SetButtonState(string btnName, bool? enabled, bool? visible, bool? check)
		{
			mapControl.SetButtonState(btnName, enabled, visible, check);
		}

		/// <summary>
		/// Must be called by the owner to detach this control. The controller is given back to the
		/// resolver and disposed, so this control is unusable afterwards.
		/// </summary>
		public void ReleaseAll()
		{
			//Remove handler event of mapController
			MapController.OnMobObjSetStyle -= mapController_OnMobObjSetStyle;
			MapController.OnEventSetStyle -= mapController_OnEventSetStyle;
			MapController.OnDefaultSetChanged -= mapController_OnDefaultSetChanged;
			MapController.OnMapMouseMoveGpsPoint -= mapController_OnMapMouseMoveGpsPoint;
			MapController.OnSelect -= mapController_OnSelect;
			MapController.OnGetInfoAboutClickMap -= mapController_OnGetInfoAboutClickMap;
			MapController.OnMapMouseUp -= MapController_OnMapMouseUp;
            MapController.OnMapViewChanged -= MapController_OnMapViewChanged;

			//remove from context menu.
			openFireCard.Click -= new RoutedEventHandler(CreateFireCardClick);
			// Removing a newly built RoutedEventHandler works because delegates for the same
			// method and target compare equal.
			createFireCard.Click -= new RoutedEventHandler(CreateFireCardClick);
			createPpm.Click -= CreatePpmClick;
            createZamerCard.Click -= CreateZamerClick;
            createShapeFile.Click -= CreateShapeClick;
            createStartPpm.Click -= CreatePpmStartClick;

			// The false flag differs from the one-argument call used on constructor errors.
			RC.Get<MapResolver>().RemoveMapController(MapController, false);

			MapController.Dispose();
		}

        /// <summary>
        /// The map view replaces whatever Content InitializeComponent set, only once the page has
        /// loaded.
        /// </summary>
        public override void PageContentLoaded()
        {                   
            base.PageContentLoaded();

            mapControl.Margin = new Thickness(2); //very ugly
            Content = mapControl;			
        }

        /// <summary>
        /// The shared info form is hidden with IsHide set, so the next selection or click shows it
        /// again.
        /// </summary>
        public override void PageContentUnloaded()
        {
            if (OnMapControlUnloaded != null)
                OnMapControlUnloaded(this);
            GisInfoForm form = GisInfoForm.GetInstance();
            form.Hide();
            form.IsHide = true;
            base.PageContentUnloaded();
        }

		/// <summary>
		/// Re-registering as current sends later lookups of the current-map key, such as the style
		/// handlers, to this page's controller.
		/// </summary>
		public override void Activated()
		{
			base.Activated();
			RC.Register<IMapController>(MapController, CONSTCurrentMapX);
		}
		
		/// <summary>
		/// Returns the title fixed in the constructor.
		/// </summary>
		public override string GetPageTitle()
		{
			return title;
		}

		/// <summary>
		/// False only for the primary mobile map.
		/// </summary>
		public override bool IsCloseable()
		{
			return isClosable;
		}

		/// <summary>
		/// Written straight to the controller, with no range check here.
		/// </summary>
		public void SetMaxRadiusForSearch(int radiusToSearchObjectsOnMap)
		{
			MapController.MaxRadiusForSearch = radiusToSearchObjectsOnMap;
		}

		#endregion
	}
}
