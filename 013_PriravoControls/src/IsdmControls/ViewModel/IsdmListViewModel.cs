/*
 * A view model for a grid of ISDM fire records loaded from a YasenOldEntities client context. It
 * supports date-range filtering, deletion, drawing on a map, report printing and matching against
 * local fires. In List mode the constructor may start a load right away. In Compare mode it starts
 * with an empty collection that ShowCompareData fills from another instance's results. Loading,
 * comparing and the compare-mode print run on background tasks started with Task.Factory.StartNew,
 * and loading and comparing show WaitContainerVisibility around that work. The shared
 * coordinatesFormat is read from saved adjustments at construction, replaced by entity-monitor
 * notifications, and applied when each row decorator is created.
 */
using System.Collections.Generic;
using Torsalin.Exceptions;
using Torsalin.GenUI.Data;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Logging;
using Torsalin.UI.MVVM;
using Torsalin.Enums;
using System.Linq;
using Torsalin.GenUI.Controls;
using Data.Galretia.Model.Old;
using System;
using Torsalin.Interfaces.Environment;
using System.Collections.ObjectModel;
using Priravo.Client.Interfaces;

using Priravo.Controls.GisControls;
using Priravo.Controls.GisControls.RouteControls;
using Priravo.Controls.GisControls.RouteControls.ViewModel;

using Priravo.Controls.Model;
using Priravo.Calculation;


using Data.Gis.Model.GeoObject.Geometries;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.UI.Adjustment;
using Torsalin.UI.Adjustment.Controls;
using Torsalin.UI.WPF;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using MenuItem = System.Windows.Controls.MenuItem;
using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.Views;
using System.Windows;
using System.Threading.Tasks;

using Priravo.Common.Helpers;
using Priravo.Common.ViewModel;
using Priravo.Common.Interfaces;
using Priravo.Common.Model.Adjustments;
using Priravo.Common;
using Priravo.Common.Model;


using Data.Galretia.Client;
using Data.Gis.Services;
using Data.Gis.Model.MapController;
using Data.Linking.Model;
using System.Data.Objects.DataClasses;
using ReferenceCollector = Torsalin.ReferenceCollector;







namespace Priravo.Controls.IsdmControls.ViewModel
{
	/// <summary>
	/// Subscribes to the event dispatcher for GIS menu refreshes and to the entity monitor for
	/// adjustment changes, so each instance built by the main constructor registers with both.
	/// </summary>
	public class IsdmListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEventSubscriber, IEntityMonitorSubscriber<AdjustmentNotification>
	{
		/// <summary>
		/// Format handed to each IsdmFireDecorator and FireViewModel when it is created; changing
		/// it does not alter rows already built.
		/// </summary>
		private CoordinatesFormatEnum coordinatesFormat;
		/// <summary>
		/// Replaced on every refresh with the Leshoz rows for the selected year range and branch.
		/// </summary>
		private IList<Leshoz> leshozList;
		private RelayCommand compareWithLocalCommand;
		private RelayCommand addInPPMCommand;
		private FrameworkElement cardContainerContent;
		private DateTime beginDate;
		private DateTime endDate;
		private bool isByLastObservationDate;
		private bool isExpanded;

		public bool IsByLastObservationDate
		{
			get
			{
				return isByLastObservationDate;
			}

			set
			{
				// Unlike the date setters, this one does not compare against the old value, so
				// every assignment raises the change and starts a full reload.
				isByLastObservationDate = value;
				RaisePropertyChanged("IsByLastObservationDate");
				UpdateData();
			}
		}

		public DateTime BeginDate
		{
			get
			{
				return beginDate;
			}

			set
			{
				// Changing either date only notifies the binding; the list reloads when
				// IsByLastObservationDate is set or the refresh runs.
				if (beginDate != value)
				{
					beginDate = value;
					RaisePropertyChanged("BeginDate");
				}
			}
		}

		public DateTime EndDate
		{
			get
			{
				return endDate;
			}

			set
			{
				if (endDate != value)
				{
					endDate = value;
					RaisePropertyChanged("EndDate");
				}
			}
		}

		public RelayCommand CompareWithLocalCommand
		{
			get
			{
				// Both commands use DeleteCanExecute as their can-execute predicate, so they are
				// enabled under the same condition as deletion.
				return compareWithLocalCommand ??
					(compareWithLocalCommand = new RelayCommand(CompareWithLocal, DeleteCanExecute));
			}
		}

		public RelayCommand AddInPPMCommand
		{
			get
			{
				return addInPPMCommand ?? (addInPPMCommand = new RelayCommand(AddPpm, DeleteCanExecute));
			}
		}

		public FrameworkElement CardContainerContent
		{
			get
			{
				return cardContainerContent;
			}

			private set
			{
				cardContainerContent = value;
				RaisePropertyChanged("CardContainerContent");
			}
		}

		public IsdmViewModelMode Mode { get; set; }

		public bool IsMobile
		{
			get
			{
				if (!ReferenceCollector.RC.Get<IPriravoAssociation>().IsMobile)
					return false;
				return true;
			}
		}

		public bool IsExpanded
		{
			get
			{
				return isExpanded;
			}
			set
			{
				if (isExpanded != value)
				{
					isExpanded = value;
					RaisePropertyChanged("IsExpanded");
				}
			}
		}

		public ObservableCollection<IsdmFireDecorator> IsdmFireList { get; private set; }

		/// <summary>
		/// In the designer the method returns before subscribing or touching services, leaving Mode
		/// and the collections unset.
		/// </summary>
		public IsdmListViewModel(IsdmViewModelMode mode)
		{
			if (IsInDesignMode)
				return;

			Mode = mode;

			RC.Get<IEventDispatcher>()
					.Subscribe("NeedGisMenuUpdate", this);
			ReferenceCollector.RC.Get<IEntityMonitor>()
								.Subscribe(this);

			// The coordinate format is loaded before any refresh so the first decorators are built
			// with the saved format.
			var adjustmentCoordFormat = new CoordinateFormatAdjustmentModel();
			ReferenceCollector.RC.Get<IAdjustmentSaver>().Fill(adjustmentCoordFormat);
			coordinatesFormat = adjustmentCoordFormat.CoordinateFormat;

			// Begin is midnight today and end is the current time; RefreshInternal widens the end
			// to the last second of that day.
			BeginDate = DateTime.Now.Date;
			EndDate = DateTime.Now;
			if (Mode == IsdmViewModelMode.List)
			{
				var xceedAdjustment = new XceedSettingsAdjustmentModel();
				RC.Get<IAdjustmentSaver>().Fill(xceedAdjustment);
				// The initial load runs only when grid auto-filters are not being saved.
				if (!xceedAdjustment.IsSaveAutoFilters)
					RefreshCommand.Execute(null);
			}
			else
			{
				// Compare mode never loads from the database here; ShowCompareData adds rows to
				// this empty collection.
				IsdmFireList = new ObservableCollection<IsdmFireDecorator>();
			}
		}

		public IsdmListViewModel() : this(IsdmViewModelMode.List)
		{
		}

		/// <summary>
		/// Each read builds a new menu collection, which is why Notify raises a change for this
		/// property to rebuild it.
		/// </summary>
		public ObservableCollection<MenuItem> ShowMenuItems
		{
			get
			{
				return ReferenceCollector.RC.Get<GisMenuCreator>()
											.CreateGisMenu(true);
			}
		}

		/// <summary>
		/// StartNew returns as soon as the task is queued, so failures inside RefreshInternal are
		/// caught there rather than by these handlers.
		/// </summary>
		internal void UpdateData()
		{
			try
			{
				WaitContainerVisibility = Visibility.Visible;

				Task.Factory.StartNew(RefreshInternal);
			}
			catch (ClientContextException e)
			{
				MessageBox.Show(e.UIMessage, "Ошибка получения списка пожаров ИСДМ");
			}

			catch (Exception e)
			{
				RC.Get<ILog>()
						.Error("Ошибка получения списка пожаров ИСДМ", e);
				throw new UIException("Ошибка получения списка пожаров ИСДМ. Подробности в логе");
			}
		}

		/// <summary>
		/// Runs on a background task when started from UpdateData, and replaces IsdmFireList as a
		/// whole rather than editing it.
		/// </summary>
		protected override void RefreshInternal()
		{
			try
			{
				IClientContext clientContext = ReferenceCollector.RC.GetContext<YasenOldEntities>();
				{
					var begin = BeginDate;
					// Example: an EndDate of 14:30 on 3 June becomes 23:59:59 on 3 June, so fires
					// later that day are included.
					var end = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59);

					// Branches other than NationalCenter load all Leshoz rows with that code in
					// the year range; NationalCenter additionally filters by the association's
					// trimmed okrug code.
					if (RC.Get<IPriravoAssociation>()
							.BranchType != PriravoBranchType.NationalCenter)
					{
						leshozList = clientContext
							.GetList<Leshoz>(x => x.Where(w => w.cod_lesvo == "00" && w.Year >= begin.Year && w.Year <= end.Year)
													.OrderBy(o => o.name_lesh));
					}
					else
					{
						var okrugCode = RC.Get<IPriravoAssociation>()
										.OkrugCode;
						leshozList = clientContext
							.GetList<Leshoz>(x => x.Where(w => w.cod_lesvo == "00" && w.Ter.Okrug.cod.Trim() == okrugCode && w.Year >= begin.Year && w.Year <= end.Year)
													.OrderBy(o => o.name_lesh));
					}

					// The setter is private and does not notify, so the explicit
					// RaisePropertyChanged after filling is what makes bound views pick up the new
					// collection.
					IsdmFireList = new ObservableCollection<IsdmFireDecorator>();
					IList<ISDMFire> isdmFires;
					// By default a fire is kept if it was first fixed by the end and not
					// liquidated before the begin. Example: begin 1 June, end 3 June 23:59:59; a
					// fire first fixed 20 May and liquidated 2 June is kept, while one liquidated
					// 31 May is not. The year clause also requires FirstFixDate to fall within the
					// begin-to-end year span.
					if (!IsByLastObservationDate)
					{
						isdmFires = clientContext
							.GetList<ISDMFire>(x =>
											x.Include("ISDMFireState").Include("ISDMFireZona").Include("ISDMFireExclusionReason").Include("Ter").Include("Leshoz")
												.Where(q => q.FirstFixDate.Year >= begin.Year && q.FirstFixDate.Year <= end.Year &&
															(q.FirstFixDate <= end && (q.LiqDate == null || q.LiqDate >= begin)))
												.OrderBy(q => q.FirstFixDate));
					}
					else
					{
						// In last-observation mode only fires whose LastFixDate lies between begin
						// and end are kept, and fires with no LastFixDate are excluded. Ordering
						// is still by FirstFixDate.
						isdmFires = clientContext
							.GetList<ISDMFire>(x =>
											x.Include("ISDMFireState").Include("ISDMFireZona").Include("ISDMFireExclusionReason").Include("Ter").Include("Leshoz")
												.Where(q => q.LastFixDate.HasValue && ((q.LastFixDate.Value.Year >= begin.Year && q.LastFixDate.Value.Year <= end.Year) && q.LastFixDate <= end && q.LastFixDate >= begin))
												.OrderBy(q => q.FirstFixDate));
					}
					foreach (var isdmFire in isdmFires)
						IsdmFireList.Add(new IsdmFireDecorator(isdmFire, coordinatesFormat));
					RaisePropertyChanged(nameof(IsdmFireList));
				}
			}
			catch (ClientContextException e)
			{
				MessageBox.Show(e.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception e)
			{
				RC.Get<ILog>()
						.Error("Ошибка получения пожаров ИСДМ-Рослесхоз.", e);
				MessageBox.Show("Ошибка получения пожаров ИСДМ-Рослесхоз. Подробности в логе", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			finally
			{
				// The wait indicator is hidden whether the load succeeded, failed or raised a
				// message box.
				WaitContainerVisibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Selected rows are reloaded by id from a fresh context, marked deleted and saved in one
		/// call. Grid rows are removed only after the save returns, so a failed save leaves the
		/// list unchanged.
		/// </summary>
		protected override void DeleteInternal()
		{
			try
			{
				var selectedIsdmFires = SelectedItems.OfType<IsdmFireDecorator>();
				if (!selectedIsdmFires.Any())
					return;
				var dataContext = ReferenceCollector.RC.GetContext<YasenOldEntities>();
				var ids = selectedIsdmFires.Select(x => x.Fire.id)
											.ToList();
				var isdmFiresToDelete = dataContext.GetList<ISDMFire>(q => q.Where(x => ids.Contains(x.id)))
													.ToList();
				isdmFiresToDelete.ForEach(x => x.MarkAsDeleted());
				dataContext.SaveObject(isdmFiresToDelete);
				isdmFiresToDelete
					.ForEach(x =>
							{
								// A row missing from the list gives null here; Remove then returns
								// false and nothing changes.
								var isdmF = IsdmFireList.FirstOrDefault(y => y.Fire.id == x.id);
								IsdmFireList.Remove(isdmF);
							});
			}
			catch (ClientContextException e)
			{
				MessageBox.Show(e.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception e)
			{
				RC.Get<ILog>()
						.Error("Ошибка удаления пожаров ИСДМ-Рослесхоз.", e);
				MessageBox.Show("Ошибка удаления пожаров ИСДМ-Рослесхоз. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Draws every selected fire and joins each returned extent into one box, starting from
		/// BoundingBox.Empty. The map is centred only if at least one drawing added to that box.
		/// </summary>
		protected override void ShowOnMapInternal(object parameter)
		{
			try
			{
				var isdmFires = SelectedItems.OfType<IsdmFireDecorator>();
				if (!isdmFires.Any())
					return;
				var mapController = GetWebMapAsDefaultController(parameter);

				var mapDrawer = RC.Get<IMapDrawer>();
				var box = BoundingBox.Empty;
				foreach (var isdmFire in isdmFires)
					box = box.Join(mapDrawer.DrawIsdmFire(mapController, isdmFire.Fire, isdmFire.Leshoz));
				if (Mode == IsdmViewModelMode.Compare)
				{
					// In Compare mode the local fires attached to each selected row by
					// ShowCompareData are drawn too, flattened across all selected rows.
					foreach (var yasenFire in isdmFires.SelectMany(iF => iF.PossibleLocalFires, (iF, yaF) => yaF.Fire))
						box = box.Join(mapDrawer.DrawYasenFire(mapController, yasenFire, yasenFire.Dinamika));
				}
				if (box != BoundingBox.Empty)
					mapController.CenteringToObject(box);
				// FlashMap controllers are refreshed explicitly after drawing.
				if (mapController.MapType == MapControllerType.FlashMap)
					mapController.Refresh();
			}
			catch (UIException ui)
			{
				RC.Get<ILog>()
					.Error(ui);
				MessageBox.Show(ui.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception ex)
			{
				RC.Get<ILog>()
						.Error(ex);
				MessageBox.Show("При отображении пожара произошла ошибка. Подробности для программиста в логе.",
					"Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// List mode sends the selected ids to a server-side report. Compare mode computes the
		/// matches on a background task and then generates a report with the compare window dates.
		/// </summary>
		protected override void PrintInternal()
		{
			if (!SelectedItems.OfType<IsdmFireDecorator>().Any())
				return;
			if (Mode == IsdmViewModelMode.List)
			{
				var data = SelectedItems.OfType<IsdmFireDecorator>()
										.Select(x => x.Fire.id)
										.ToList();
				var actionUnit = new ActionUnit(
					"generateServerReport",
					"MessageDrivenProcessingCenter.Yasen;ListOfFiresIsdmTask")
				{
					Source = "Execute",
					FriendlyName = "Список пожаров ИСДМ-Рослесхоз"
				};
				actionUnit.ExtraData.Add("data", data);
				RC.Get<IActionManager>()
					.Execute(actionUnit);
			}
			else
			{
				Task.Factory.StartNew(() =>
				{
					var isdmFires = SelectedItems.OfType<IsdmFireDecorator>();
					if (!isdmFires.Any())
						return;

					// Item1 is the hour tolerance, Item2 the radius in km, and Item3 and Item4 the
					// time window also passed to the report.
					var settings = GetCompareSettings(isdmFires);
					var data = GetIsdmLocalCompare(isdmFires, settings.Item1, settings.Item2, settings.Item3, settings.Item4);

					RC.Get<IActionManager>()
					.Execute(new ActionUnit("generateReport",
						"Сопоставление пожаров по данным ИСДМ-Рослесхоз и субъекта",
						new Dictionary<string, object>
						{
							{"data", data},
							{"BeginDate", settings.Item3},
							{"EndDate", settings.Item4},
						}));
				});
			}
		}

		/// <summary>
		/// Widens the selected fires' time span by the saved hour tolerance. Example: with 6 hours,
		/// earliest FirstFixDate 10 June 08:00 and latest LastFixDate 12 June 18:00, the window is
		/// 10 June 02:00 to 13 June 00:00. If no selected fire has a LastFixDate, Max yields null,
		/// GetValueOrDefault gives MinValue, and the window ends at the current time. Callers check
		/// for an empty selection first because Min throws on an empty sequence.
		/// </summary>
		private Tuple<int, int, DateTime, DateTime> GetCompareSettings(IEnumerable<IsdmFireDecorator> isdmFires)
		{
			var comparesettings = new IsdmAdjustmentModel();
			RC.Get<IAdjustmentSaver>().Fill(comparesettings);
			var hoursDiff = comparesettings.CompareHourDiff;
			var kmRange = comparesettings.CompareMaxRadius;
			var from = isdmFires.Min(x => x.FirstFixDate)
								.AddHours(-hoursDiff);
			var to = isdmFires.Max(x => x.LastFixDate).GetValueOrDefault();
			to = to != DateTime.MinValue
					? to.AddHours(hoursDiff)
					: DateTime.Now;
			return new Tuple<int, int, DateTime, DateTime>(hoursDiff, kmRange, from, to);
		}

		private void CompareWithLocal()
		{
			WaitContainerVisibility = Visibility.Visible;
			// Only the spinner is set on the calling thread; the search itself runs on a
			// background task.
			Task.Factory.StartNew(CompareWithLocalInternal);
		}

		private void CompareWithLocalInternal()
		{
			try
			{
				var isdmFires = SelectedItems.OfType<IsdmFireDecorator>();
				if (!isdmFires.Any())
					return;
				var settings = GetCompareSettings(isdmFires);
				var compareResult = GetIsdmLocalCompare(isdmFires, settings.Item1, settings.Item2, settings.Item3, settings.Item4)
														.ToList();
				var isdmFiresToShow = new List<IsdmFireDecorator>();

				// Keeps only selected rows whose result entry has a non-null ISDM fire and at
				// least one matching local fire.
				foreach (var isdmFireDecorator in isdmFires)
				{
					if (compareResult.Any(o => o.Item1 != null && isdmFireDecorator != null && isdmFireDecorator.Fire != null && o.Item1.id == isdmFireDecorator.Fire.id && o.Item2 != null && o.Item2.Count > 0))
						isdmFiresToShow.Add(isdmFireDecorator);
				}

				// ShowCompareData creates WPF views and view models, so it is marshalled to the UI
				// thread with BeginInvoke.
				Application.Current.Dispatcher.BeginInvoke(new Action(() => ShowCompareData(compareResult, isdmFiresToShow)));
			}
			catch (UIException ui)
			{
				RC.Get<ILog>()
					.Error(ui);
				MessageBox.Show(ui.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception ex)
			{
				RC.Get<ILog>()
						.Error(ex);
				MessageBox.Show(
					"При поиске региональных пожаров произошла ошибка. Подробности для программиста в логе.",
					"Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			finally
			{
				WaitContainerVisibility = Visibility.Collapsed;
			}
		}

		private IEnumerable<Tuple<ISDMFire, List<Fires>>> GetIsdmLocalCompare(IEnumerable<IsdmFireDecorator> isdmFires, int hoursDiff, int kmRange, DateTime from, DateTime to)
		{
			try
			{
				// Loads local fires in the compare window, then pairs each ISDM fire with local
				// fires within the hour and kilometre limits.
				var originYasenFires = CalculateNearestYasenFiresFromIsdm.GetLocalFires(Guid.Empty, from, to);

				var compareResult = CalculateNearestYasenFiresFromIsdm.CompareLocalFiresToIsdm(isdmFires.Select(x => x.Fire).ToList(),
					originYasenFires, hoursDiff, kmRange);

				return compareResult;
			}
			catch (UIException)
			{
				throw;
			}
			catch (Exception ex)
			{
				RC.Get<ILog>()
						.Error(ex);
				throw new UIException(
					"При поиске региональных пожаров произошла ошибка. Подробности для программиста в логе.",
					ex);
			}
		}

		/// <summary>
		/// Builds a new Compare-mode view model, which subscribes to the dispatcher and monitor
		/// like any other instance. It is filled with the same decorator objects shown in this
		/// grid.
		/// </summary>
		private void ShowCompareData(IEnumerable<Tuple<ISDMFire, List<Fires>>> compareFires, IEnumerable<IsdmFireDecorator> isdmFires)
		{
			var vm = new IsdmListViewModel(IsdmViewModelMode.Compare);

			foreach (var cmpF in compareFires.ToList())
			{
				if (cmpF.Item1 != null)
				{
					var isdmF = isdmFires.FirstOrDefault(x => x.Fire.id == cmpF.Item1.id);
					if (isdmF != null)
					{
						// The local-fire list is replaced on the shared decorator, so it also
						// appears on the corresponding row of the source grid.
						isdmF.PossibleLocalFires = new ObservableCollection<FireViewModel>();
						foreach (var fire in cmpF.Item2.ToList())
						{
							isdmF.PossibleLocalFires.Add(new FireViewModel(fire, coordinatesFormat));
						}

						vm.IsdmFireList.Add(isdmF);
					}
				}
			}

			// An open comparison page is reused and activated. Its DataContext is cleared and then
			// set to the new view model. Otherwise a new page is opened.
			var tabItemView = ReferenceCollector.RC.Get<IUIPageManager>().Find(typeof(CompareIsdmLocalList).FullName)
								.FirstOrDefault();
			if (tabItemView != null)
			{
				var viewCompare = tabItemView.PageContent as CompareIsdmLocalList;
				var dataGrid = (FrameworkElement)viewCompare;
				dataGrid.DataContext = null;
				dataGrid.DataContext = vm;
				tabItemView.Activate();
			}
			else
			{
				var view = new CompareIsdmLocalList { DataContext = vm };
				RC.Get<IUIPageManager>()
					.Open(view);
			}
		}

		/// <summary>
		/// Only the first selected fire is used. A route point is prefilled with its number and its
		/// coordinates converted to decimal, then shown in this view model's card container.
		/// </summary>
		private void AddPpm()
		{
			var selectedItems = SelectedItems.OfType<IsdmFireDecorator>();
			if (!selectedItems.Any())
				return;
			var isdmFireDecorator = selectedItems.First();
			try
			{
				var point = new RoutePoint
				{
					Id = Guid.NewGuid(),
					Name = isdmFireDecorator.Number,
					Longitude = (decimal)isdmFireDecorator.Fire.fDolgota,
					Latitude = (decimal)isdmFireDecorator.Fire.fShirota
				};
				var uiPage = RC.Get<IUIPageManager>()
								.Find("ППМ").FirstOrDefault();
				RoutePointListViewModel routePointListViewModel = null;
				// If the route point page is open, its grid view model's UpdateData becomes the
				// card's callback; otherwise the card gets a null callback.
				if (uiPage != null)
					routePointListViewModel = ((uiPage.PageContent as RoutePointList).dgwGrid as FrameworkElement).DataContext as RoutePointListViewModel;
				var card = new RoutePointCard();
				if (routePointListViewModel != null)
					card.Initialize(Tuple.Create(point, (Action)routePointListViewModel.UpdateData, CardEditMode.Insert));
				else
					card.Initialize(Tuple.Create(point, default(Action), CardEditMode.Insert));
				CardContainerContent = card;
				CardContainerVisibility = Visibility.Visible;
			}
			catch (UIException ui)
			{
				MessageBox.Show(ui.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception ex)
			{
				RC.Get<ILog>()
						.Error(ex);
				MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.");
			}
		}

		/// <summary>
		/// Reacts only to the menu update event it subscribed to; every other event type is
		/// ignored.
		/// </summary>
		public void Notify(string eventType, object args)
		{
			if (eventType == "NeedGisMenuUpdate")
				RaisePropertyChanged("ShowMenuItems");
		}

		/// <summary>
		/// Only the first notification in the batch is inspected. A new coordinate format affects
		/// rows created afterwards, not rows already in the grid.
		/// </summary>
		public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
		{
			if (entities != null && entities.Count > 0)
			{
				if (entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment"))
					coordinatesFormat = (entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel).CoordinateFormat;
			}
		}

		/// <summary>
		/// On every selection change, the selected fire decorators are broadcast as a new list to
		/// dispatcher subscribers.
		/// </summary>
		protected override void DataGridSelectionChanged(object obj)
		{
			var eventDispatcher = RC.Get<IEventDispatcher>();
			if (eventDispatcher != null)
				eventDispatcher.DispatchEvent("EntitiesSelectedInGrid", SelectedItems.OfType<IsdmFireDecorator>().ToList());
		}
	}
}
