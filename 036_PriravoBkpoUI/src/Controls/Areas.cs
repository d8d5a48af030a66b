/*
 * Shows the fly areas recorded for the page's units in a chosen date range in one grid and the
 * points of the selected area in another, and lets the user delete either kind or draw them on a
 * map. PageContentLoaded subscribes to two entity monitors and calls UpdateDataByDate.
 * UpdateDataByDate runs LoadDataFromBase through WindowsServices.RequestService off the UI thread,
 * and each decorator that method builds is passed back through the dispatcher. DataFromBaseLoaded
 * then links area events to areas and binds both grids to the collections held by
 * UnitManagingService. The grid that last got focus is kept in currentSelectedGrid and
 * typeSelectedGrid, and DeleteItem, ShowOnMap and the toolbar state branch on it.
 */
using Priravo.Bkpo.UI.strings;
using Priravo.Client.Bootstrap;
using Priravo.Client.CRUD;
using Priravo.Client.Interfaces;
using Priravo.Client.Logic;
using Priravo.Client.Model;
using Priravo.Common.Services.Faults;
using Priravo.Controls.GisControls;
using Priravo.Controls.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geojson;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.MapController;
using Data.Gis.Model.Models;
using Data.Gis.Services;
using Data.Galretia.Model.Old;
using Torsalin.Common.Exceptions;
using Torsalin.Common.Notification;
using Torsalin.Elements.Faults;
using Torsalin.UI.Adjustment;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Priravo.Bkpo.UI.Controls
{
	/// <summary>
	/// Логика взаимодействия для Areas.xaml
	/// </summary>
	public partial class Areas : Torsalin.GenUI.Controls.UIPageContent,
		IEntityMonitorSubscriber<AdjustmentNotification>,
			IEntityMonitorSubscriber<FlyAreaDecorator>
	{
			#region DatePicker DependencyProperty
		/// <summary>
		/// Дата начала
		/// </summary>
		public static readonly DependencyProperty BegDateProperty =
					DependencyProperty.Register("BegDate", typeof(DateTime), typeof(Areas),
					new PropertyMetadata(DateTime.Now.Date.AddDays(-7)));

		/// <summary>
		/// Дата начала
		/// </summary>
		public DateTime BegDate
		{
			// The default is today minus seven days, taken once when the static field is
			// initialised. For example, a process started on 10 March gets 3 March as the default
			// for every page it opens.
			get { return (DateTime)GetValue(BegDateProperty); }
			set { SetValue(BegDateProperty, value); }
		}

		/// <summary>
		/// Дата конца
		/// </summary>
		public static readonly DependencyProperty EndDateProperty =
					DependencyProperty.Register("EndDate", typeof(DateTime), typeof(Areas),
					new PropertyMetadata(DateTime.Now.Date));

		/// <summary>
		/// Дата конца
		/// </summary>
		public DateTime EndDate
		{
			// Defaults to the date the type was initialised, not the date of each load.
			// UpdateDataByDate shows an error and stops when this is earlier than BegDate.
			get { return (DateTime)GetValue(EndDateProperty); }
			set { SetValue(EndDateProperty, value); }
		}
		#endregion

		private List<SortDescription> oldAreaSorting;
		private List<SortDescription> oldPointSorting;

		/// <summary>
		/// Last coordinate format read from settings. The MeasureUnitsChanged handler compares the
		/// setting against it, so it only rewrites the header texts when the setting really
		/// changed.
		/// </summary>
		private Torsalin.Enums.CoordinatesFormatEnum coordinatesFormat;

		/// <summary>
		/// Grid that last got focus. DeleteItem and the MeasureUnitsChanged handler compare its
		/// Name with the two page grids to pick the list to act on.
		/// </summary>
		private DataGrid currentSelectedGrid;
		/// <summary>
		/// Chooses whose rows ShowOnMap turns into markers. It is set by the GotFocus handlers and
		/// reset to area on every load.
		/// </summary>
		private TrackGridType typeSelectedGrid;

		private object syncRoot = new object();

		/// <summary>
		/// Конструктор класса
		/// </summary>
		public Areas()
		{
			InitializeComponent();

			oldAreaSorting = new List<SortDescription>();
			oldPointSorting = new List<SortDescription>();

			// Starts as a separate grid with no selection, so UpdateRecordStatus counts zero
			// selected items until one of the page grids gets focus.
			currentSelectedGrid = new DataGrid();

			// Bindings without a source of their own resolve against this control, which is where
			// the BegDate and EndDate properties live.
			this.DataContext = this;
		}

		#region Overrides
		public override void PageContentLoaded()
		{
			// When the measure-unit setting changes, this rebuilds the header text of the current
			// selection, taking the area form or the point form depending on currentSelectedGrid.
			WindowsServices.BkpoUIApplication.MeasureUnitsChanged += () =>
			{
				// Returns early when the stored coordinate format already matches the setting, so
				// unrelated unit changes leave the texts alone.
				if (coordinatesFormat == (Torsalin.Enums.CoordinatesFormatEnum)Properties.Settings.Default.Coordinates)
					return;

				coordinatesFormat = (Torsalin.Enums.CoordinatesFormatEnum)Properties.Settings.Default.Coordinates;

				// With no area selected, the null-conditional leaves nothing after the colon. The
				// point text is only rewritten when the point grid's selection is a
				// PointDecorator.
				if (currentSelectedGrid?.Name == areaListDataGrid.Name)
					selectedRecordArea.Text =
						$"{strings.Localisation.AreaIdAlertStr}: {((FlyAreaDecorator)areaListDataGrid.SelectedItem)?.AreaIdAlert}";
				else if (pointListDataGrid.SelectedItem is PointDecorator)
					selectedRecordPoint.Text =
						$"{strings.Localisation.PointStr}: " + ((PointDecorator)pointListDataGrid.SelectedItem).NamePoint;
			};

			// Records the current setting first, so a later change event that carries the same
			// format does nothing.
			coordinatesFormat = (Torsalin.Enums.CoordinatesFormatEnum)Properties.Settings.Default.Coordinates;
			typeSelectedGrid = TrackGridType.area;

			UpdateToolBar(typeSelectedGrid);

			// Both subscriptions route reload notifications to the Notify methods. They are undone
			// in PageContentUnloaded.
			EntityMonitor<AdjustmentNotification>.Subscribe(this);
			EntityMonitor<FlyAreaDecorator>.Subscribe(this);

			// Clears the selections and header texts so nothing from the previous load stays shown
			// while the new data arrives.
			areaListDataGrid.SelectedItem = null;
			pointListDataGrid.SelectedItem = null;

			selectedRecordArea.Text = "";
			selectedRecordPoint.Text = "";

			UpdateDataByDate();
		}

		public override void PageContentUnloaded()
		{
			EntityMonitor<AdjustmentNotification>.Unsubscribe(this);
			EntityMonitor<FlyAreaDecorator>.Unsubscribe(this);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Деактивация кнопок в панели инструментов
		/// </summary>
		private void UpdateRecordStatus()
		{
			// Show on map depends only on the area grid having rows. Delete depends on the grid
			// that last had focus.
			bool isNonEmptyArea = areaListDataGrid.Items.Count > 0;
			btnShowOnMap.IsEnabled = isNonEmptyArea;

			// Delete stays enabled only while the focused grid has at least one selected row.
			btnDelete.IsEnabled = currentSelectedGrid != null ? currentSelectedGrid.SelectedItems.Count > 0 : false;
			btnRefresh.IsEnabled = true;
		}

		/// <summary>
		/// Обновление всей страницы с данными по новым данным даты
		/// </summary>
		public void UpdateDataByDate()
		{
			// The grids are unbound before the checks below, so they stay empty if the date check
			// or the cancel prompt stops the reload.
			areaListDataGrid.ItemsSource = null;
			pointListDataGrid.ItemsSource = null;

			var decoratorts = new ObservableCollection<FlyAreaDecorator>();
			// The dates are copied into locals because the background loader cannot read
			// dependency properties off the UI thread.
			var begin = BegDate;
			var end = EndDate;

			if (end < begin)
			{
				MessageBox.Show(Localisation.DateErrorStr);
				return;
			}

			// When an earlier load is still running, the user is asked to confirm. Cancel keeps
			// that load and abandons this one.
			if (WindowsServices.RequestService.IsPending)
			{
				if (MessageBox.Show($"{Localisation.BkpoFauede}!", "", MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.Cancel)
				{
					return;
				}

				// On OK the running request is cancelled before the new one starts. Its exception
				// handler then sees the aborted exception and returns.
				WindowsServices.RequestService.Cancel();


			}
			// Blocks the calling thread for half a second on every reload that gets past the
			// checks.
			Thread.Sleep(500);

			cardContainer.Visibility = Visibility.Hidden;
			waitContainer.Visibility = Visibility.Visible;

			// Shows the wait panel and runs the loader with the captured dates. DataFromBaseLoaded
			// is the callback that finishes the load, and the lambda handles failures.
			WindowsServices.RequestService.DoAsync(() => { LoadDataFromBase(decoratorts, begin, end); }, DataFromBaseLoaded, null, ex =>
			{
				// An aborted request skips Done and leaves the wait panel to the request that
				// replaced it. Any other failure marks the request done and shows the cards again.
				if (ex is AsyncActionAbortedException)
				{
					return;
				}
				WindowsServices.RequestService.Done();

				waitContainer.Visibility = Visibility.Hidden;
				cardContainer.Visibility = Visibility.Visible;
			});
		}

		/// <summary>
		/// Загрузка данных из БД
		/// </summary>
		/// <param name="items"></param>
		/// <param name="begin"></param>
		/// <param name="end"></param>
		private void LoadDataFromBase(ObservableCollection<FlyAreaDecorator> items, DateTime begin, DateTime end)
		{
			// Runs on the background side of DoAsync. A null list from DriveService means nothing
			// is added.
			List<FlyArea> areaList = Services.DriveService.GetFlyAreaList(begin, end);
			if (areaList != null)
			{
				// Areas are grouped by unit in UnitsDirector order. An area whose UnitID matches
				// none of the units is never decorated.
				foreach (var unit in WindowsServices.UnitsDirector.Units)
				{
					var gpsUnitAreas = areaList.Where(x => x.UnitID.Equals(unit.UnitId)).ToList();

					foreach (var area in gpsUnitAreas)
					{
						var decorator = new FlyAreaDecorator(area);
						// One DriveService query per area fetches its point list.
						var areaPoints = Services.DriveService.GetPointList((int)decorator.Area.ID);

						if (areaPoints.Any())
						{
							// The area keeps only its point IDs. For example, points 11, 12 and 13
							// give VDirs {11, 12, 13}, which RefreshPoints later expands into
							// decorators.
							decorator.Area.VDirs = areaPoints.Select(x => x.ID).ToArray();

							ObservableCollection<PointDecorator> pointDecor;
							// An existing point collection is emptied in place, and RefreshPoints
							// then assigns a newly built one to the decorator.
							if (decorator.FlyAreaPointDecorators == null)
							{
								pointDecor = new ObservableCollection<PointDecorator>();
							}
							else
							{
								pointDecor = (ObservableCollection<PointDecorator>)decorator.FlyAreaPointDecorators;
								pointDecor.Clear();
							}

							// Invoke is synchronous, so the loop waits until the UI thread has
							// rebuilt the points at Background priority before it moves on.
							WindowsServices.Dispatcher.Invoke(() => { RefreshPoints(decorator, pointDecor); }, System.Windows.Threading.DispatcherPriority.Background);
						}

						// Adding to the collection also happens on the UI thread. This is the step
						// where missing zone dates get filled in and saved.
						WindowsServices.Dispatcher.Invoke(() => { AddAreaItemToCollection(items, decorator); }, System.Windows.Threading.DispatcherPriority.Background);
					}
				}
			}
		}

		/// <summary>
		/// Данные по выбранному оператору подгружены
		/// </summary>
		private void DataFromBaseLoaded()
		{
			// Events are attached to the areas before the grids are bound, so the bound rows
			// already carry their on and off events.
			RefreshEventAndAreaLoaded();
			areaListDataGrid.ItemsSource = WindowsServices.UnitManagingService.FlyAreas;
			pointListDataGrid.ItemsSource = WindowsServices.UnitManagingService.FlyAreaPoints;

			UpdateRecordStatus();
			// Delete is switched off after UpdateRecordStatus. Selecting the first row then raises
			// SelectionChanged, which enables it again when a row exists.
			btnDelete.IsEnabled = false;

			if (areaListDataGrid.Items.Count > 0)
				areaListDataGrid.SelectedItem = areaListDataGrid.Items[0];

			// Marks the request finished, so IsPending is false for the next UpdateDataByDate.
			WindowsServices.RequestService.Done();

			waitContainer.Visibility = Visibility.Hidden;
			cardContainer.Visibility = Visibility.Visible;
		}

        /// <summary>
        /// Обновление данных о поворотных точках
        /// </summary>
        /// <param name="flyAreaDecorator"></param>
        /// <param name="pointDecor"></param>
        private void RefreshPoints(FlyAreaDecorator flyAreaDecorator, ObservableCollection<PointDecorator> pointDecor)
        {
            // The first ID is read without a length check. LoadDataFromBase sets VDirs only when
            // the area has at least one point.
            if (flyAreaDecorator.Area.VDirs != null)
			{
				var points = Services.DriveService.GetPoint((int)flyAreaDecorator.Area.VDirs[0]);
				if (points != null)
				{
					var pointsList = new List<PointDecorator> { points };
					int point = 1;
					// The remaining IDs are fetched one by one in array order. For example, VDirs
					// {11, 12, 13} queries 11 first, then 12 and 13, giving three decorators.
					while (point < flyAreaDecorator.Area.VDirs.Length && flyAreaDecorator.Area.VDirs != null)
					{
						pointsList.Add(Services.DriveService.GetPoint((int)flyAreaDecorator.Area.VDirs[point]));
						point++;
					}

					// The decorator gets a new collection. If the first point is not found, its
					// previous points stay in place.
					pointDecor = new ObservableCollection<PointDecorator>(pointsList);
					flyAreaDecorator.FlyAreaPointDecorators = pointDecor;
				}
			}
		}

		/// <summary>
		/// Данные по журналу событий и зонам подгружены
		/// </summary>
		private void RefreshEventAndAreaLoaded()
        {
			// Only AreaCmdEvent entries in each unit's FlyAreaEvents are matched, and only against
			// that unit's areas in UnitManagingService.FlyAreas.
			foreach (var gpsUnit in WindowsServices.UnitsDirector.Units)
			{
				var unitDecoratorArea = WindowsServices.UnitManagingService.FlyAreas.Where(x => x.UnitID.Equals(gpsUnit.UnitId)).ToList();
				var areaCmdEvents = gpsUnit.FlyAreaEvents.Where(x => x is AreaCmdEvent).ToList();

				foreach (var areaEvent in areaCmdEvents)
				{
					var areaId = ((AreaCmdEvent)areaEvent).AreaIdAlert;
					// Matching is by AreaIdAlert. An event whose area is not loaded is skipped.
					var area = unitDecoratorArea.FirstOrDefault(s => s.Area.AreaIdAlert.Equals(areaId));
					if (area != null)
					{
						// State 0x40 is stored as the on event and 0x00 as the off event. When
						// several events share a state, the one latest in the list wins. Other
						// states only update CarId and the points.
						if (((AreaCmdEvent)areaEvent).AreaState == 0x40)
						{
							area.EventDecorator.EventOn = (AreaCmdEvent)areaEvent;
						}
						else if (((AreaCmdEvent)areaEvent).AreaState == 0x00)
						{
							area.EventDecorator.EventOff = (AreaCmdEvent)areaEvent;
						}
						// Every matched area receives the CarId of the first area in this unit's
						// list.
						area.CarId = unitDecoratorArea[0].CarId;
						// Points are fetched again from DriveService for each matched event, so an
						// area with three events is reloaded three times.
						RefreshPoints(area, (ObservableCollection<PointDecorator>)area.FlyAreaPointDecorators);
					}
				}
			}
		}

		/// <summary>
		/// Delete Area or Area point from data base
		/// </summary>
		private void DeleteItem()
		{
			// The branch is chosen by the name of the grid that last had focus. With neither grid
			// focused yet, nothing is deleted.
			if (currentSelectedGrid?.Name == areaListDataGrid.Name)
			{
				if (areaListDataGrid.SelectedItems.Count > 0)
				{
					// The selection is copied to an array before the database calls, so changes to
					// the grid selection cannot affect the loop.
					var areas = areaListDataGrid.SelectedItems.Cast<FlyAreaDecorator>().ToArray();

					string str;
					if (areas.Length == 1)
					{
						// Вы уверены, что хотите удалить зону {0}?
						str = string.Format(Localisation.IsDeleteOneZone, areas[0].AreaIdAlert);
					}
					else
					{
						// Вы уверены, что хотите удалить зоны {0}?
						str = $"{Localisation.IsDeleteZones}:\n{string.Join(" ", areas.Select(a => a.AreaIdAlert))}\n?";
					}

					if (ShowMessageBox(Application.Current.MainWindow, str, Localisation.AttentionStr, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
					{
						foreach (var area in areas.ToArray())
						{
							Services.DriveService.DeleteTrackingUnitFlyArea(area.Area);
							// The unit is looked up by UnitID, and its in-memory events for the
							// area are removed before the storage delete is decided.
							var unit = WindowsServices.UnitsDirector.Units.FirstOrDefault(u => u.UnitId == area.UnitID);
							if (unit != null)
							{
								// get events by area idAlert
								var areaEvents = unit.Events.Where(e => e.AreaIdAlert == area.AreaIdAlert);
								//remove all events by this area
								var removedEventsCount = 0;
								foreach (var ev in areaEvents.ToArray())
								{
									// RemoveEvent returning -1 is not counted as a removal.
									if (unit.RemoveEvent(ev) > -1)
									{
										++removedEventsCount;
									}
								}

								// remove the area events from storage when all of them were removed from the unit
								if (removedEventsCount > 0 && removedEventsCount == unit.FlyAreaEvents.Count(e => e is AreaCmdEvent ae && ae.AreaIdAlert == area.AreaIdAlert)) {
									// Storage is cleared only when the removed count equals the
									// AreaCmdEvent count for this area still found in
									// FlyAreaEvents. For example, 2 removed against 2 found
									// deletes, and 2 against 3 keeps them.
									Services.DriveService.DeleteGpsEvent(area.AreaIdAlert, unit.UnitId);
								}
							}

							// The area's points are deleted by the IDs held in VDirs. An area
							// without loaded points deletes none.
							if (area.Area.VDirs != null)
							{
								foreach (var point in area.Area.VDirs)
								{
									Services.DriveService.DeleteAreaPoint((int)point);
								}
							}
						}
						var begin = BegDate;
						var end = EndDate;
						// Reloads the same date range in the background without the wait panel.
						// The completion callback rebinds the grids and selects the first
						// remaining area.
						WindowsServices.RequestService.DoAsync(() => { LoadDataFromBase(new ObservableCollection<FlyAreaDecorator>(), begin, end); }, () =>
						{
							RefreshEventAndAreaLoaded();
							areaListDataGrid.ItemsSource = WindowsServices.UnitManagingService.FlyAreas;
							pointListDataGrid.ItemsSource = WindowsServices.UnitManagingService.FlyAreaPoints;
							if (areaListDataGrid.Items.Count > 0)
							{
								areaListDataGrid.SelectedIndex = 0;
							}
							else
							{
								areaListDataGrid.SelectedItem = null;
							}

							UpdateRecordStatus();
						}, null, ex => {
							if (ex is AsyncActionAbortedException)
							{
								return;
							}
							// A non-abort failure of the reload shows the "area not deleted"
							// message, even though the deletes above have already run.
							ShowMessageBox(Application.Current.MainWindow, Localisation.AreaNotDeletedStr, Localisation.DeleteAreaStr, MessageBoxButton.OK, MessageBoxImage.Error);
						});
					}
				}
			}
			else if (currentSelectedGrid?.Name == pointListDataGrid.Name)
			{
				if (pointListDataGrid.SelectedItems.Count > 0)
				{
					var points = pointListDataGrid.SelectedItems.Cast<PointDecorator>().ToArray();
					// Index of the first selected row, used afterwards to move the selection to
					// the row just above it.
					int selPointInd = pointListDataGrid.Items.IndexOf(pointListDataGrid.SelectedItem);

					string str;
					if (points.Length == 1)
					{
						// Вы уверены, что хотите удалить точку {0}?
						str = string.Format(Localisation.IsDeleteOnePoint, points[0].NamePoint);
					}
					else
					{
						var pointsName = points.Select(a => a.NamePoint).ToArray();
						// Вы уверены, что хотите удалить точки ...?
						str = $"{Localisation.IsDeleteOnePoint}\n"
							+ $"{string.Join(" ", pointsName)},\n?";
					}
					if (ShowMessageBox(Application.Current.MainWindow, str, Localisation.AttentionStr, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
					{
						// Each point is deleted in the database first. Its owning area is then
						// found by reference among the decorators in the area grid.
						foreach (var point in points.ToArray())
						{
							Services.DriveService.DeleteAreaPoint(point.Point);

							var area = areaListDataGrid.Items.Cast<FlyAreaDecorator>().FirstOrDefault(a => a.FlyAreaPointDecorators != null && a.FlyAreaPointDecorators.Contains(point));
							if (area == null)
							{
								continue;
							}

							var pointDecors = new ObservableCollection<PointDecorator>(
								((ObservableCollection<PointDecorator>)area.FlyAreaPointDecorators).Where(
									p => point.Point.ID != p.Point.ID));

							// RefreshPoints rebuilds that area's point collection from Area.VDirs
							// through DriveService.
							RefreshPoints(area, pointDecors);
						}

						// The shared point list is replaced by a copy that leaves out every
						// deleted decorator, compared by reference, and the grid is rebound to it.
						WindowsServices.UnitManagingService.FlyAreaPoints = new ObservableCollection<PointDecorator>(
							WindowsServices.UnitManagingService.FlyAreaPoints.Where(p => !points.Contains(p)));
						pointListDataGrid.ItemsSource = WindowsServices.UnitManagingService.FlyAreaPoints;
						// The selection moves one row up. An index of 3 selects row 2, and an
						// index of 0 or -1 selects row 0.
						if (pointListDataGrid.Items.Count > 0)
							pointListDataGrid.SelectedIndex = selPointInd > 0 ? selPointInd - 1 : 0;
					}
				}
            }
        }

		/// <summary>
		/// Добавление объекта зоны в коллекцию существующих объектов
		/// </summary>
		/// <param name="items"></param>
		/// <param name="item"></param>
		private void AddAreaItemToCollection(ObservableCollection<FlyAreaDecorator> items, FlyAreaDecorator item)
		{
			if (item != null)
			{
				// Both dates equal to default(DateTime) means they were never set. Both then take
				// the area's ControlTime, and the change is saved before the item is added.
				if (item.BegZone == new DateTime() && item.EndZone == new DateTime())
				{
					item.BegZone = item.Area.ControlTime;
					item.EndZone = item.Area.ControlTime;
					Services.DriveService.UpdateDateFlyArea(item.Area);
				}
				items.Add(item);
			}
		}

		/// <summary>
		/// Добавление объекта точки в коллекцию существующих объектов
		/// </summary>
		/// <param name="items"></param>
		/// <param name="item"></param>
		private void AddPointItemToCollection(ObservableCollection<PointDecorator> items, PointDecorator item)
		{
			if (item != null)
			{
				// Same rule for points: unset zone dates take the point's SetTime and are saved
				// through ModifyAreaPoint.
				if (item.BegZone == new DateTime() && item.EndZone == new DateTime())
				{
					item.BegZone = item.Point.SetTime;
					item.EndZone = item.Point.SetTime;
					Services.DriveService.ModifyAreaPoint(item.Point);
				}
				items.Add(item);
			}
		}

		/// <summary>
		/// Обновление панели инструментов
		/// </summary>
		/// <param name="gridT"></param>
		private void UpdateToolBar(TrackGridType gridT)
		{
			// The emptiness check uses the grid that matches the given type.
			bool isNonEmptyBox = (gridT == TrackGridType.pointers) ?
				!(pointListDataGrid.Items.IsEmpty) : !(areaListDataGrid.Items.IsEmpty);

			switch (gridT)
			{
				case TrackGridType.area:
					btnShowOnMap.IsEnabled = isNonEmptyBox;
					break;
				// For points, the toolbar buttons keep whatever state they already had.
				case TrackGridType.pointers:
					break;
				// Any other grid type disables all three buttons.
				default:
					btnShowOnMap.IsEnabled = false;
					btnDelete.IsEnabled = false;
					btnRefresh.IsEnabled = false;
					break;
			}
		}

		/// <summary>
		/// Shows a message box with the specified text, caption, buttons and icon in front of the specified window.
		/// </summary>
		/// <param name="window"></param>
		/// <param name="text"></param>
		/// <param name="caption"></param>
		/// <param name="btn"></param>
		/// <param name="img"></param>
		/// <returns></returns>
		private MessageBoxResult ShowMessageBox(Window window, string text, string caption, MessageBoxButton btn, MessageBoxImage img)
		{
			// Passing the owner window keeps the dialog in front of the main window.
			return MessageBox.Show(window, text, caption, btn, img);
		}

		/// <summary>
		/// Возвращает абонента на карте по указанному идентификатору
		/// </summary>
		/// <param name="mapDr">объект-карта</param>
		/// <returns>найденный в карте абонент</returns>
		private DrawAbonent GetAbonent(IMapDrawer mapDr, string abId)
		{
			var existedTrackers = mapDr.DrawAbonentList;

			// A null abonent list or a null abId yields null. Otherwise the first abonent whose Id
			// matches is returned.
			var trackPrev = existedTrackers?
				.FirstOrDefault(x => abId != null && x?.Id == abId);

			return trackPrev;
		}
		#endregion

		#region Events
		/// <summary>
		/// При попадании фокуса на грид зон обновляет панель инструментов и запоминает текущий грид
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void areaListDataGrid_GotFocus(object sender, RoutedEventArgs e)
		{
			// The assignment sets typeSelectedGrid and also passes the same value to
			// UpdateToolBar.
			UpdateToolBar(typeSelectedGrid = TrackGridType.area);
			currentSelectedGrid = areaListDataGrid;
		}

		/// <summary>
		/// При попадании фокуса на грид точек обновляет панель инструментов и запоминает текущий грид
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void pointListDataGrid_GotFocus(object sender, RoutedEventArgs e)
		{
			UpdateToolBar(typeSelectedGrid = TrackGridType.pointers);
			currentSelectedGrid = pointListDataGrid;
		}

		/// <summary>
		/// Изменение даты начала периода
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dateBegin_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// Every change of either date triggers a full reload, including the cancel prompt
			// while a load is pending.
			UpdateDataByDate();
		}

		/// <summary>
		/// Изменение даты конца периода
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dateEnd_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			UpdateDataByDate();
		}

		/// <summary>
		/// Событие "при нажатии на кнопку удаления"
		/// </summary>
		/// <param name="sender">объект-вызватель события</param>
		/// <param name="e">аргументы</param>
		private void btnDelete_Click(object sender, RoutedEventArgs e)
		{
			DeleteItem();
		}

		/// <summary>
		/// Событие "при нажатии на кнопку обновления"
		/// </summary>
		/// <param name="sender">объект-вызватель события</param>
		/// <param name="e">аргументы</param>
		private void btnRefresh_Click(object sender, RoutedEventArgs e)
		{
				UpdateDataByDate();
		}

		/// <summary>
		/// при изменении выделения ряда
		/// </summary>
		/// <param name="sender">объект-вызватель события</param>
		/// <param name="e">аргументы</param>
		private void areaListDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Copying the added area's points means later deletes in the shared point list leave
			// the area's own collection untouched. When the selection only shrinks, AddedItems is
			// empty and the texts are kept.
			btnDelete.IsEnabled = !(areaListDataGrid.SelectedItems.Count == 0);
			var selected = e.AddedItems.OfType<FlyAreaDecorator>().FirstOrDefault();
			if (selected != null)
			{
				selectedRecordArea.Text = $"{Localisation.AreaIdAlertStr}: {selected.AreaIdAlert}";
				var pointDecor = (ObservableCollection<PointDecorator>)(selected.FlyAreaPointDecorators);
				// An area without loaded points gets an empty list instead of null.
				WindowsServices.UnitManagingService.FlyAreaPoints = pointDecor == null ? new ObservableCollection<PointDecorator>()
					: new ObservableCollection<PointDecorator>(pointDecor);
			}
		}

		/// <summary>
		/// при изменении выделения ряда
		/// </summary>
		/// <param name="sender">объект-вызватель события</param>
		/// <param name="e">аргументы</param>
		private void pointListDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Delete follows the point grid's selection count. The header text changes only when a
			// point was added to the selection.
			btnDelete.IsEnabled = !(pointListDataGrid.SelectedItems.Count == 0);
			var selected = e.AddedItems.OfType<PointDecorator>().FirstOrDefault();
			if (selected != null)
				selectedRecordPoint.Text = $"{Localisation.PointStr}: {selected.NamePoint}";
		}

		/// <summary>
		/// Отображение точек и милестонов на карте
		/// </summary>
		/// <param name="mapC">тип карты</param>
		private void ShowOnMap(IMapController mapC)
		{
			// Clears the previous track first, so repeated calls do not stack overlays.
			mapC.ClearOverlayTrack();

			if (WindowsServices.Regim != null)
			{
				string impactTag = WindowsServices.Regim.ImpactTag;
				// A missing or empty tag counts as Undefined, so hiding only happens for gis2d and
				// gis3d impacts.
				MapType impactType = (string.IsNullOrEmpty(impactTag) == false) ? WindowsServices.Regim.ImpactType : MapType.Undefined;
				if (impactType == MapType.gis2d || impactType == MapType.gis3d)
				{
					switch (impactTag.ToLowerInvariant())
					{
						case "norsi":
							// The tag is compared after ToLowerInvariant. Tag "norsi" removes the
							// equipment object with that key and id "-1" instead of hiding an
							// abonent.
							mapC.RemoveEquipmentObject("norsi", "-1");
							break;
						default:
							// Hides the abonent named by the current adjustment's AbonentID, if it
							// is on the map.
							DrawAbonent abon = GetAbonent(mapC.CurrentMapDrawer, ((AdjustmentNotification)WindowsServices.Regim.Adjustment).AbonentID);
							if (abon != null)
							{
								mapC.ChangeAbonentVisibility(new[] { abon }, false);
							}
							break;
					}
				}
			}

			// Only GPS data whose CarID belongs to a known unit is kept.
			var carIdList = WindowsServices.UnitsDirector.Units.Select(x => x.UnitId).ToList();
			// The search uses a default BoundingBox and the MaxFlights setting converted to int.
			FlightSearchService fs = new FlightSearchService(new BoundingBox(),
				Convert.ToInt32(Properties.Settings.Default.MaxFlights), "null");
			var results = fs.Search()
				.Where(data => data is GpsData && carIdList.Contains(((GpsData)data).CarID)).ToArray();

			var time = Torsalin.Common.Utils.StandardTime.SyncTime.Now;
			// The period ends at EndDate's date plus the current synchronised time of day. For
			// example, BegDate 1 March 00:00, EndDate 8 March and the time 14:30 give an end of 8
			// March 14:30.
			var deltaTime = EndDate.Date.Date.Add(time.TimeOfDay) - BegDate;
			if (deltaTime.TotalMinutes > 3)
			{
				for (int i = 0; i < results.Length; i++)
				{
					var prevGpsData = results[i];

					// Dates before BegDate are raised to BegDate. The mutated entry is then
					// replaced by a copy made through the GpsData copy constructor.
					if (prevGpsData.Date < BegDate)
					{
						(results[i] as GpsData).Date = BegDate;
						results[i] = new GpsData(prevGpsData as GpsData);
					}

					// Dates after the period end are lowered to it. With the example above, a
					// point at 9 March 10:00 becomes 8 March 14:30.
					if (prevGpsData.Date > EndDate.Date.Date.Add(time.TimeOfDay))
					{
						(results[i] as GpsData).Date = EndDate.Date.Date.Add(time.TimeOfDay);
						results[i] = new GpsData(prevGpsData as GpsData);
					}
				}
			}

			mapC.DrawOverlayTrack(results);

			switch (typeSelectedGrid)
			{
				case (TrackGridType.area):
					// Every area row gets a draggable, half-transparent hidden marker whose Id is
					// the area ID. The selected rows are then made visible by looking markers up
					// under that Id.
					for (int i = 0; i < areaListDataGrid.Items.Count; ++i)
					{
						FlyAreaDecorator flyAreaDecorator = (FlyAreaDecorator)(areaListDataGrid.Items[i]);

						Data.Gis.Model.Models.MapMarker mark =
							new Data.Gis.Model.Models.FlyAreaMarker(flyAreaDecorator.Area.OwnerID.ToString(),
							flyAreaDecorator.Area)
                        { Opacity = 0.5 };
						mark.IsDirvable = true;
						mark.IsMutable = true;
						mark.IsVisible = false;
						mark.Id = flyAreaDecorator.Area.ID.ToString();

						bool result = mapC.AddMapObject(mark);
						// Each marker is subscribed to the MapMarker entity monitor as well as
						// drawn on the current map drawer.
						EntityMonitor<MapMarker>.Subscribe(mark);
                        ((Data.Gis.Model.Models.FlyAreaMarker)mark).AddToMap(mapC.CurrentMapDrawer);
                    }
                    // Rows are mapped back to items by row index, and every marker registered
                    // under the item's ID is shown.
                    foreach (DataGridRow row in areaListDataGrid.MultiselectionItems())
                    {
                        FlyAreaDecorator flyAreaDecorator = (FlyAreaDecorator)(areaListDataGrid.Items[row.GetIndex()]);
                        foreach (MapMarker mark in mapC.GetMapObjectsById(flyAreaDecorator.Area.ID.ToString()))
                        {
                            mark.IsVisible = true;
                        }
                    }

					break;
				case (TrackGridType.pointers):
					// Points follow the same pattern: a hidden marker per row keyed by the point
					// ID, then the selected rows are made visible.
					for (int i = 0; i < pointListDataGrid.Items.Count; ++i)
					{
						PointDecorator pointDecorator = pointListDataGrid.Items[i] as PointDecorator;

						Data.Gis.Model.Models.MapMarker mark =
							new Data.Gis.Model.Models.FlyNamedPointMarker(pointDecorator.Point.ID.ToString(),
							pointDecorator.Point);

						mark.IsDirvable = true;
						mark.IsMutable = true;
						mark.IsVisible = false;
						mark.Id = pointDecorator.Point.ID.ToString();

						bool result = mapC.AddMapObject(mark);
						EntityMonitor<MapMarker>.Subscribe(mark);
						((Data.Gis.Model.Models.FlyNamedPointMarker)mark).AddToMap(mapC.CurrentMapDrawer);
					}
                    foreach (DataGridRow row in pointListDataGrid.MultiselectionItems())
                    {
                        PointDecorator flyAreaDecorator = (PointDecorator)(pointListDataGrid.Items[row.GetIndex()]);
                        foreach (MapMarker mark in mapC.GetMapObjectsById(flyAreaDecorator.Point.ID.ToString()))
                        {
                            mark.IsVisible = true;
                        }
                    }
                    break;
			}
		}
		#endregion

		#region IEntityMonitorSubscriber implementation

		/// <summary>
		/// Метод обратного вызова для обработки событий по сущности "AdjustmentNotification"
		/// </summary>
		/// <param name="monitorEvent"></param>
		/// <param name="entities"></param>
		public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
		{
			// A null collection throws. Only EntitiesReloaded causes a reload, and every other
			// event is ignored.
			if (entities == null)
				throw new ArgumentNullException("entities");

			if (monitorEvent == EntityMonitorEvent.EntitiesReloaded)
			{
				// The reload is queued on the application dispatcher, because the notification may
				// arrive off the UI thread.
				WindowsServices.Application.Dispatcher.BeginInvoke(new Action(UpdateDataByDate));
			}
		}

		/// <summary>
		/// Callback method to receive monitor events for specific entity.
		/// </summary>
		/// <param name="monitorEvent">The monitor event.</param>
		/// <param name="entities">The entities.</param>
		public void Notify(EntityMonitorEvent monitorEvent, ICollection<FlyAreaDecorator> entities)
		{
			if (entities == null)
				throw new ArgumentNullException("entities");

			if (monitorEvent == EntityMonitorEvent.EntitiesReloaded)
			{
				// Unlike the adjustment handler, this reloads directly on the calling thread.
				UpdateDataByDate();
			}
		}
		#endregion
	}
}
