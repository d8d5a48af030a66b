using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Priravo.Bkpo.UI.Commands;
using Priravo.Bkpo.UI.Controls;
using Priravo.Bkpo.UI.Logic;
using Priravo.Bkpo.UI.Properties;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.UI.Notification;
using Data.Gis.Model.Gps;
using Data.Gis.Model.MapController;
using System.Windows.Controls.Ribbon;
using System.Windows.Threading;
using Torsalin.Common.Notification;
using Torsalin.GenUI.Controls;
using Torsalin.ReferenceCollector;
using Torsalin.VlcPlayer;
namespace Priravo.Bkpo.UI
{
	/// <summary>
	/// Главное окно БКПО
	/// </summary>
	public partial class MainWindow : IEntityMonitorSubscriber<NavigationData>
	{
		#region Properties
		/// <summary>
		/// Визуализация состояния курса и положения
		/// </summary>
		public GpsState GpsStateControl { get; private set; }
		/// <summary>
		/// Центральная лента БКПО
		/// </summary>
		public Ribbon Ribbon { get; private set; }
		/// <summary>
		/// Кнопка запуска / останова треккинга
		/// </summary>
		public RibbonToggleButton BtnStartTrack { get; private set; } 
		/// <summary>
		/// Кнопка выбора режима работы
		/// </summary>
		public RibbonToggleButton BtnMode { get; private set; }
		/// <summary>
		/// Кнопка - Отправка сообщения серверу мп
		/// </summary>
		public RibbonButton BtnSendMessage { get; private set; }
		/// <summary>
		/// Кнопка вызова формы окна помощи
		/// </summary>
		public RibbonButton BtnHelp { get; private set; }
		/// <summary>
		/// Кнопка вызова формы параметров
		/// </summary>
		public RibbonApplicationMenuItem BtnSets { get; private set; }
        /// <summary>
        /// Кнопка выхода из системы
        /// </summary>
        public RibbonApplicationMenuItem BtnRelogin { get; private set; }
		#endregion

		#region Services (Traymanager, Exceptions, Geo)

		readonly NotificationTrayIcon notifTrayIcon = new NotificationTrayIcon();

	    readonly MessageNotifierManager messNotifMan;
		#endregion

		#region Constructors & Destructors

		/// <summary>
		/// Конструктор по умолчанию
        /// Стартует общую последовательность загрузки и создания объектов
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();
			
			Window = this;

			// Здесь такой-то костыль, потому что настройки параметров подключения к серверу не в глобальном контексте приложения, а в контексте конкретного окна.
			bkpo.GeoMap.Gis.ClientCreated = (client, c) =>
			{
				var configurable = client as IConfigurable;
				// The container is read at client creation time, not when the handler is attached,
				// so later changes to the context are picked up.
				var configurationContainer = ctx.GetValue<ConfigurationContainer>();
				if (configurable != null) configurationContainer.ConfigureClient(configurable);
				var ctxDepended = client as IClientContextDepended;
                if (ctxDepended != null) App.GlobalLogicContext.Configure(ctxDepended);
			};
			// Clients created by the window context get only the connection configuration, not the
			// global context setup.
			ctx.ClientCreated = (client, c) =>
			{
				var configurable = client as IConfigurable;
				var configurationContainer = ctx.GetValue<ConfigurationContainer>();
				if (configurable != null) configurationContainer.ConfigureClient(configurable);
			};

			Loaded += MainWindowLoaded;
			
			messNotifMan = new MessageNotifierManager(notifTrayIcon);

			// The tray icon is hidden whenever the exception pop-up is shown.
			uex.OnPopUpCalled += () => notifTrayIcon.Visibility = Visibility.Hidden;

            //Уведомления о прохождении мп
            notifTrayIcon.IconTouched += nti_IconTouched;

            Closing += MainWindowClosing;
            Window.SizeChanged += Window_SizeChanged;
            Closed += MainWindow_Closed;
            bkpoUiManager.MainManager = this;
		}

	    void MainWindow_Closed(object sender, EventArgs e)
	    {
	        // The tray icon leaves the tray with the window.
	        messNotifMan.Dispose();
	        notifTrayIcon.Dispose();
	    }

	    #endregion

		#region Event Handlers
        /// <summary>
        /// Загрузка: инициализация трея и подписка на обновление отображения трека
        /// </summary>
		private void MainWindowLoaded(object sender, RoutedEventArgs e)
		{
			BuildRibbon();

			//Инициализация TrayManager'а
			TrayManager.Initialize();

			bkpo.TrackProcessManager.UpdateDisplayActions += UpdateDisplay;
			// The navigation bar shows every fix of the GPS source.
			DataProvider.Subscribe(this);

			CompassControl.UpdateSize();

			// The video pane plays through the player manager over the VideoLib folder beside the program.
			try
			{
				RC.Register(new VlcVideoManager(VlcControlType.WinForm));
				ctrVlcVideo.PageContentLoaded();
			}
			catch (UIException ex)
			{
				uex.PopUp(ex.UIMessage);
			}
        }

        /// <summary>
        /// Закрытие: отключение режима слежения и сохранение настроек
        /// </summary>
		private void MainWindowClosing(object sender, CancelEventArgs e)
		{
			CloseAndSave();
		}

		/// <summary>
		/// Действия при закрытии 
		/// </summary>
		private void CloseAndSave()
		{
            // Tracking is stopped before the data provider loop, and settings are saved last,
            // after both have stopped.
            TrackProcessManager.StopTracking();
			DataProvider.StopDataProviderLoop();
			ctrVlcVideo.PageContentUnloaded();
            SaveAllSettings();
		}
		/// <summary>
		/// Функция сохранения всех настроек приложения
		/// </summary>
		private void SaveAllSettings()
		{
            // Map lat/lon power values go into application settings; Settings.Default.Save must
            // follow for them to persist.
            Settings.Default.MapLatPower = bkpoUiManager.MapVersionsManager.LatPower;
            Settings.Default.MapLonPower = bkpoUiManager.MapVersionsManager.LonPower;
			
			Settings.Default.Save();
            
            
            // The UI manager's own settings are saved separately from the application settings.
            bkpoUiManager.Settings.Save();
		}

		/// <summary>
		/// Построение центральной ленты
		/// </summary>
		private void BuildRibbon()
		{
			Ribbon = new Ribbon();
			var appMenu = new RibbonApplicationMenu();
			Ribbon.ApplicationMenu = appMenu;
			// The ribbon spans all grid columns, whatever their count.
			Ribbon.SetValue(Grid.ColumnSpanProperty, LayoutRoot.ColumnDefinitions.Count);


			var appMenuBtnGroup = new RibbonGroup();
			appMenu.Items.Add(appMenuBtnGroup);
            BtnSets = new RibbonApplicationMenuItem { Header = "Параметры" };
            BtnSets.Click += BtnSets_Click;
            appMenuBtnGroup.Items.Add(BtnSets);

			BtnRelogin = new RibbonApplicationMenuItem { Header = "Выход из системы" };
			BtnRelogin.Click += BtnRelogin_Click;
			appMenuBtnGroup.Items.Add(BtnRelogin);

            ApplicationCommands.Close.AddExecuted(this.Close, false);
		    appMenu.AuxiliaryPaneContent = CreateHelpPaneButtons();
			appMenu.KeyTip = "F";

			var tabCand = new TabhItem { Header = "Рабочие вкладки", KeyTip = "WT", Width = 75 };
			Ribbon.Items.Add(tabCand);

			var helpTab = new TabhItem { Header = "Помощь", KeyTip = "H", Width = 50 };
			Ribbon.Items.Add(helpTab);



			var trackTabGroup = new RibbonTabGroup { Header = "Трекинг и режимы работы" };
			tabCand.Items.Add(trackTabGroup);

			var trackGroup = new RibbonGroup();
			trackTabGroup.Items.Add(trackGroup);

            var btnTK = new MapButtonCommand { SizeDefinition = new RibbonControlSizeDefinition { ImageSize = RibbonImageSize.Small, IsLabelVisible = true }, DisplaceY = BoxGeo.ToPoint().Y, IsToggle = true,IsChecked = !state.Settings.IsTimeCompute, Label = state.Settings.IsTimeCompute ? "In" : "WP" };
		    btnTK.Executed += args =>
		    {
		        // When not in navigation mode, the first press only switches to navigation mode
		        // and leaves the label and time-compute setting unchanged.
		        if (binder.WorkMode != WorkMode.Navigation)
		        {
		            binder.WorkMode = WorkMode.Navigation;
		            return;
		        }
                var btn = args.Sender as RibbonToggleButton;
                if (btn == null) return;

                btn.Label = btn.IsChecked.Value ? "WP" : "In";
                // Checked means waypoint mode ("WP" label when checked), so time computation is
                // the inverse of the checked state; this matches the initial IsChecked and Label
                // in the button's constructor.
                bkpoUiManager.Settings.IsTimeCompute = !btn.IsChecked.Value;
		    };
		    trackGroup.Items.Add(btnTK.CreateButton());

			// The tracking, mode and send buttons of the group, joined to their click handlers.
			BtnStartTrack = new RibbonToggleButton { Label = "Трекинг" };
			BtnStartTrack.Click += BtnStartTrackClick;
			trackGroup.Items.Add(BtnStartTrack);
			BtnMode = new RibbonToggleButton { Label = "Режим" };
			BtnMode.Click += BtnModeClick;
			trackGroup.Items.Add(BtnMode);
			BtnSendMessage = new RibbonButton { Label = "Отправить" };
			BtnSendMessage.Click += BtnSendMessage_Click;
			trackGroup.Items.Add(BtnSendMessage);

			KeyTipService.SetKeyTip(Ribbon, "O");
			LayoutRoot.Children.Add(Ribbon);
			// Row 0 is set to Auto so the added ribbon sizes the top row.
			LayoutRoot.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Auto);
		}

		/// <summary>
		/// Обновление отображения трека
		/// </summary>
		private void UpdateDisplay()
		{
			var track = bkpo.TrackProcessManager.Track;
			if (track.Count > 0) ShowNavigationData(track[track.Count - 1]);
		}

		/// <summary>
		/// Новая точка GPS-источника (DataProvider): последняя с координатами - на навигационную панель
		/// </summary>
		public void Notify(EntityMonitorEvent monitorEvent, ICollection<NavigationData> entities)
		{
			var last = entities.LastOrDefault(d => d != null && d.GgaData != null && d.GgaData.Position != null);
			if (last != null) ShowNavigationData(last);
		}

		private void ShowNavigationData(NavigationData last)
		{
			// Raised on the entity monitor's thread: the fix is shown on the
			// window's thread, on the navigation bar and in the status bar.
			Dispatcher.BeginInvoke(new Action(() =>
			{
				var pos = last.GgaData.Position;
				navBar.Latitude.Text = pos.Latitude.ToString("F6");
				navBar.Longitude.Text = pos.Longitude.ToString("F6");
				navBar.SatelliteCounter.SatelliteCount = last.GgaData.NoOfSats;
				navBar.HeightCounter.DistanceValue = (int)last.GgaData.Altitude;
				if (last.RmcData != null)
				{
					// RMC gives the speed in knots; the bar shows km/h.
					navBar.SpeedCounter.Speed = (int)Math.Round(last.RmcData.Speed * 1.852);
					navBar.Courses.Course = (int)last.RmcData.Course;
					navBar.Dial.Angle = (int)last.RmcData.Course;
				}
				txtCoords.Text = navBar.Latitude.Text + " " + navBar.Longitude.Text;
			}));
		}

		/// <summary>
		/// Нажатие на значок уведомлений в трее
		/// </summary>
		private void nti_IconTouched(object sender, EventArgs e)
		{
			// The messages are seen: the counter on the icon is cleared and the window comes up.
			messNotifMan.Reset();
			Activate();
		}
		#endregion

		#region Events Handlers


		/// <summary>
		/// Изменение размера окна
		/// </summary>
		/// <param name="sender">Объект - отправитель действия</param>
		/// <param name="e">Аргументы события</param>
		private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
		{
		}

		/// <summary>
		/// Показ контрола помощи
		/// </summary>
		private UIElement CreateHelpPaneButtons()
		{
			var mainPanel = new StackPanel();

			var btn = new Button {Width = 70, VerticalAlignment = VerticalAlignment.Top};
            var mbc = new MapButtonCommand { Height = 25, Label = "Помощь", SizeDefinition = new RibbonControlSizeDefinition { ImageSize = RibbonImageSize.Large, IsLabelVisible = true }, IsToggle = true,Image = MakeImageBrush("help.png")};
			mbc.Executed += args =>
			{
			    bkpoUiManager.HelpPaneManager.ManageVisibility(args.Sender.As<RibbonToggleButton>().IsChecked);
			};
            // The help button is available only when the help pane exists and the help pane
            // manager allows the action.
            mbc.CanExecuteF += args => HelpPaneControl != null && bkpoUiManager.HelpPaneManager.AllowAction;
            mbc.Initialize();
		    btn.Content = mbc.CreateButton();
			btn.Resources = FindResource("styleRibbonButton") as ResourceDictionary;
			mainPanel.Children.Add(btn);

			return mainPanel;
		}
		
		#endregion

		/// <summary>
		/// Параметры: настройка навигационных приёмников открывается вкладкой рабочей области
		/// </summary>
		private void BtnSets_Click(object sender, RoutedEventArgs e)
		{
			var page = new Controls.NavReceiver.NavReceiverControl();
			OpenPage(page, page.Header);
		}

		/// <summary>
		/// Зоны и метки открываются вкладками рабочей области, как параметры
		/// </summary>
		private void BtnArea_Click(object sender, RoutedEventArgs e)
		{
			OpenPage(new Controls.Area.AreaList(), "Зоны");
		}

		private void BtnMark_Click(object sender, RoutedEventArgs e)
		{
			OpenPage(new Controls.Mark.MarkList(), "Метки");
		}

		private void OpenPage(UIPageContent page, string header)
		{
			ListDocumentPane.Items.Add(new TabItem { Header = header, Content = page });
			ListDocumentPane.SelectedIndex = ListDocumentPane.Items.Count - 1;
			page.PageContentLoaded();
			page.Activated();
		}

		/// <summary>
		/// Выход из системы: программа запускается заново, со своих шагов запуска и входа
		/// </summary>
		private void BtnRelogin_Click(object sender, RoutedEventArgs e)
		{
			System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
			Application.Current.Shutdown();
		}

		private void BtnSendMessage_Click(object sender, RoutedEventArgs e)
		{
            bkpo.AstroInformationLogic.SendCurrentData();
		}

		private void BtnStartTrackClick(object sender, RoutedEventArgs e)
		{
            // The button is locked for about a second before the track state changes, which guards
            // against repeated clicks.
            StartEnableTimer(BtnStartTrack, BtnStartTrack.IsChecked == true);
			TrackProcessManager.ChangeTrackButtonState();
		}
		private void BtnModeClick(object sender, RoutedEventArgs e)
		{
			StartEnableTimer(BtnMode);
		}

		public void StartEnableTimer(RibbonToggleButton sender, bool stateAfterTimerTick = true)
		{
			var btn = sender;
			// The original label is captured so it can be put back after the "in progress"
			// caption.
			var txt = btn.Label;
			var countTick = 0;
			btn.IsEnabled = false;
			btn.Label = "Выполняется...";
			// Declared before assignment so the callback can reference the timer and stop it; the
			// callback runs on a thread-pool thread and marshals to the UI thread through the
			// Dispatcher.
			System.Threading.Timer tmr = null;
			// The timer fires every 500 ms starting after 500 ms; the button is re-enabled on the
			// second tick, so it stays locked for about one second (2 × 500 ms).
			tmr = new System.Threading.Timer(_ =>
			                                 Dispatcher.Invoke(DispatcherPriority.Background,
			                                                   new Action(() =>
			                                                              	{
			                                                              		countTick++;
			                                                              		// The first tick only counts; restoring happens from
			                                                              		// the second tick on.
			                                                              		if (countTick < 2) return;
			                                                              		// Stops further ticks so the label and checked state
			                                                              		// are restored once; the timer object is not
			                                                              		// disposed here.
			                                                              		tmr.Change(Timeout.Infinite, Timeout.Infinite);
			                                                              		btn.IsEnabled = true;
			                                                              		btn.Label = txt;
			                                                              		// The checked state is forced to the given value,
			                                                              		// true by default, regardless of what the click set.
			                                                              		btn.IsChecked = stateAfterTimerTick;
			                                                              	})),
			                                 null, 500, 500);
		}

		/// <summary>
		/// Изменение видимости панели вкладок
		/// </summary>
		/// <param name="visible">Видимость панели</param>
		public void ChangeTabPainVisible(Visibility visible)
		{
			ListDocumentPane.Visibility = visible;
		}
	}
}
