/*
 * Backs a grid of route points (ППМ) with add, edit and delete actions. Add and edit open cards
 * inside an embedded card container. Delete is a chain of asynchronous saves, each started from
 * the previous save's callback: segments, then renumbered route links, then deleted route links,
 * then the points, then route lengths, then a refresh. The delete chain passes its lists forward
 * through the async state, and it also shares them through the list fields that DeleteItem resets.
 * The coordinate format, read at startup and updated by adjustment notifications, controls how
 * latitude and longitude text is built on each refresh.
 */
namespace Priravo.Controls.GisControls.RouteControls.ViewModel
{
	using Priravo.Client.Logic;
	using Priravo.Common.Model;
	using Priravo.Controls.DictionaryControls;
	using Data.Gis.Model.BaseObject;
	using Data.Galretia.Model.Old;
	using Torsalin;
	using Torsalin.Common.Notification;
	using Torsalin.Common.Querying;
	using Torsalin.Enums;
	using Torsalin.Exceptions;
	using Torsalin.GenUI.Interfaces;
	using Torsalin.GenUI.Enums;
	using Torsalin.Interfaces.Environment;
	using Torsalin.Interfaces.Logging;
	using Torsalin.UI.Adjustment;
	using Torsalin.UI.MVVM;
	using Torsalin.UI.WPF;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Data.Objects;
	using System.Linq;
	using System.Windows;
	using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;
	using ReferenceCollector = Torsalin.ReferenceCollector;

	/// <summary>
	/// Gets its list, selection, card and wait visibility from the grid base class, and listens for
	/// adjustment notifications so the coordinate format can change at run time.
	/// </summary>
	public class RoutePointListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber<AdjustmentNotification>
	{
		#region Fields
		/// <summary>
		/// Format name passed to GPSPoint.GetFormatString. It is set in the constructor and in
		/// Notify, and is read only in RefreshInternal, so a change shows after the next refresh.
		/// </summary>
		private CoordinatesFormatEnum coordinateFormat;

		/// <summary>
		/// Segments to offer for creation one card at a time. CreateSegment removes each segment
		/// before showing its card and moves on to StartDelete when the list is empty.
		/// </summary>
		private List<RouteSegment> listCreateSegments;

		/// <summary>
		/// Selected points that passed the route check in DeleteItem and will be deleted in the
		/// last save step.
		/// </summary>
		private List<RoutePoint> listPoints;

		/// <summary>
		/// Segments that start or end at any point being deleted, with no repeated Id. StartDelete
		/// deletes them first.
		/// </summary>
		private List<RouteSegment> listSegments;

		/// <summary>
		/// Route links to delete, passed as Item2 of the async state into
		/// SavedRoute2PointBiggerNumber.
		/// </summary>
		private List<Route2Point> listRoutes;

		/// <summary>
		/// Route links whose Number is lowered by one in SavedSegments, passed as Item3 of the
		/// async state.
		/// </summary>
		private List<Route2Point> listRoutesBiggerNumber;

		/// <summary>
		/// Routes whose LengthFlight SavedPoints recomputes after the points are gone.
		/// </summary>
		private List<Route> listRoute;

		/// <summary>
		/// Bound grid source. It is replaced as a whole on each refresh, not edited in place.
		/// </summary>
		private ObservableCollection<RoutePoint> routePointList;

		private UIElement cardContainerContent;

		/// <summary>
		/// Created lazily by the property getter, so every binding shares one command instance.
		/// </summary>
		private RelayCommand addFromOkatokCommand;

		#endregion

		#region Properties

		/// <summary>
		/// Содержимое карточки:
		/// </summary>
		public UIElement CardContainerContent
		{
			get
			{
				return this.cardContainerContent;
			}
			set
			{
				this.cardContainerContent = value;
				this.RaisePropertyChanged("CardContainerContent");
			}
		}

		/// <summary>
		/// Команда добавления элемента:
		/// </summary>
		public RelayCommand AddFromOkatokCommand
		{
			get
			{
				if (this.addFromOkatokCommand == null)
				{
					this.addFromOkatokCommand = new RelayCommand(this.AddFromOkatok);
				}

				return this.addFromOkatokCommand;
			}
		}

		/// <summary>
		/// Список ППМ.
		/// </summary>
		public ObservableCollection<RoutePoint> RoutePointList
		{
			get
			{
				return this.routePointList;
			}

			// Private, because only RefreshInternal swaps the collection; raising the change lets
			// the grid rebind to the new instance.
			private set
			{
				this.routePointList = value;
				this.RaisePropertyChanged("RoutePointList");
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Outside design mode, loads the saved coordinate format, subscribes to adjustment changes
		/// and loads the grid right away.
		/// </summary>
		public RoutePointListViewModel()
			: base()
		{
			if (!this.IsInDesignMode)
			{
				// The model keeps its default format when no adjustment saver is registered,
				// because Fill is then skipped.
				CoordinateFormatAdjustmentModel model = new CoordinateFormatAdjustmentModel();
				IAdjustmentSaver adjustmentSaver = ReferenceCollector.RC.Get<IAdjustmentSaver>();
				if (adjustmentSaver != null)
				{
					adjustmentSaver.Fill(model);
				}

				this.coordinateFormat = model.CoordinateFormat;

				var entityMonitor = ReferenceCollector.RC.Get<IEntityMonitor>();
				// Subscribing here, before the first refresh, means a format change is not missed
				// while the data loads.
				entityMonitor.Subscribe<AdjustmentNotification>(this);

				this.RefreshCommand.Execute(null);
			}
		}
		#endregion

		#region Методы
		/// <summary>
		/// Обновление данных:
		/// </summary>
		protected override void RefreshInternal()
		{
			try
			{
				// Gets the context's observable RoutePoint set and writes the formatted coordinate
				// text onto each entity before the grid sees them.
				ObservableCollection<RoutePoint> lstRoutePoints = ReferenceCollector.RC.GetContext<YasenOldEntities>().GetObservable<RoutePoint>();
				foreach (RoutePoint rPoint in lstRoutePoints)
				{
					// Latitude and longitude are formatted separately: the other coordinate is
					// passed as 0 and the last argument selects which axis to format.
					rPoint.LatitudePartial = GPSPoint.GetFormatString(this.coordinateFormat.ToString(), Convert.ToDouble(rPoint.Latitude), 0, "lat");
					rPoint.LongitutePartial = GPSPoint.GetFormatString(this.coordinateFormat.ToString(), 0, Convert.ToDouble(rPoint.Longitude), "lon");
				}

				this.RoutePointList = lstRoutePoints;
			}
			catch (UIException ex)
			{
				// The error is logged and then shown; a UIException carries its own user text, any
				// other exception gets a generic message pointing to the log.
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				ModalMessageBox.MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Создание нового ППМ:
		/// </summary>
		protected override void AddInternal()
		{
			try
			{
				RoutePointCard card = new RoutePointCard();
				// The card gets a new point with a new Guid, UpdateData as its save callback so
				// the grid reloads after insert, Insert mode, and the close handler wrapped in a
				// one-item tuple.
				card.Initialize(new Tuple<RoutePoint, Action, CardEditMode, Tuple<Action<bool>>>(new RoutePoint { Id = Guid.NewGuid() }, this.UpdateData, CardEditMode.Insert, new Tuple<Action<bool>>(this.CloseCardContaitener)));
				this.CardContainerContent = card;
				this.CardContainerVisibility = Visibility.Visible;
			}
			catch (UIException ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				ModalMessageBox.MessageBox.Show(ex.UIMessage);
			}
			catch (Exception ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				ModalMessageBox.MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.");
			}
		}
		
		/// <summary>
		/// Изменение выбранного ППМ:
		/// </summary>
		protected override void EditInternal()
		{
			try
			{
				// Editing acts on the first selected RoutePoint only; with nothing selected, no
				// card opens.
				if ((this.SelectedItems == null) || (this.SelectedItems.Count == 0))
				{
					return;
				}

				RoutePoint elem = this.SelectedItems.OfType<RoutePoint>().First();
				if (elem == null)
				{
					return;
				}

				RoutePointCard card = new RoutePointCard();
				// Same card as Add, but it gets the existing entity in Update mode, so edits go to
				// the tracked object in the grid list.
				card.Initialize(new Tuple<RoutePoint, Action, CardEditMode, Tuple<Action<bool>>>(elem, this.UpdateData, CardEditMode.Update, new Tuple<Action<bool>>(this.CloseCardContaitener)));

				this.CardContainerContent = card;
				this.CardContainerVisibility = Visibility.Visible;
			}
			catch (UIException ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				ModalMessageBox.MessageBox.Show(ex.UIMessage);
			}
			catch (Exception ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				ModalMessageBox.MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.");
			}
		}

		/// <summary>
		/// Starts the chained delete; see DeleteItem.
		/// </summary>
		protected override void DeleteInternal()
		{
			this.DeleteItem();
		}

		/// <summary>
		/// isDirty is ignored; closing only hides the container and does not reload, because saves
		/// reload through UpdateData.
		/// </summary>
		private void CloseCardContaitener(bool isDirty)
		{
			this.CardContainerVisibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Public so cards can call it as their save callback; it runs the same command the
		/// constructor uses.
		/// </summary>
		public void UpdateData()
		{
			this.RefreshCommand.Execute(null);
		}

		/// <summary>
		/// Reuses an open dictionary tree page if there is one and activates it; otherwise it opens
		/// a new one. In both cases the tree is then pointed at the settlements dictionary.
		/// </summary>
		private void AddFromOkatok()
		{
			try
			{
				IUIPageManager uiPageManager = ReferenceCollector.RC.GetUnsafe<IUIPageManager>();
				// Pages are looked up by the tree's full type name, so at most one such page is
				// reused.
				IUIPage page = uiPageManager.Find(typeof(DictionariesTree).FullName, null);
				DictionariesTree dictionaryTree;
				if (page != null)
				{
					dictionaryTree = page.PageContent as DictionariesTree;
					if (dictionaryTree != null)
					{
						page.Activate();
					}
				}
				else
				{
					dictionaryTree = new DictionariesTree();
					uiPageManager.Open(dictionaryTree, false);
				}

				// Runs on both the reuse path and the new-page path, so a reused tree is also
				// switched to this dictionary.
				dictionaryTree.Initialize("Населенные пункты");
			}
			catch (UIException ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка при открытии списка населенных пунктов", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				ModalMessageBox.MessageBox.Show("При открытии списка населенных пунктов произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Reads only the first notification in the batch and only its CoordinateFormatAdjustment
		/// entry; anything else leaves the format unchanged.
		/// </summary>
		public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
		{
			if (entities != null && entities.Count > 0 && entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment"))
			{
				CoordinateFormatAdjustmentModel model = entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel;
				// The grid is not reformatted here; the new format is used at the next refresh.
				this.coordinateFormat = model.CoordinateFormat;
			}
		}

		/// <summary>
		/// Checks whether removing deletedPoint from a route would leave two equal route points
		/// next to each other. When the two points now joined have no segment between them, it also
		/// outputs a new segment. Points in items are treated as removed too. It returns false only
		/// in the adjacency case, after showing a message.
		/// </summary>
		private bool ValidateDeleteRoutePoint(Route2Point deletedPoint, IEnumerable<Route2Point> pointsList, IList items, out RouteSegment newRouteSegment)
		{
			newRouteSegment = null;
			if (deletedPoint == null || pointsList == null)
			{
				return false;
			}

			try
			{
				IClientContext context = ReferenceCollector.RC.GetContext<YasenOldEntities>();
				Route2Point previewItem = null;
				// Walks the route in Number order. Example: A(1), B(2, deleted), A(3) gives
				// previous A and next A, which is refused. A(1), B(2), C(3) looks up a segment
				// from A to C.
				List<Route2Point> lstRoute2Point = pointsList.OrderBy(x => x.Number).ToList();

				bool isDeletedPoint = false;
				foreach (Route2Point point in lstRoute2Point)
				{
					if (point.Id == deletedPoint.Id)
					{
						// When nothing kept comes before the deleted point, it is at the start of
						// the route and no neighbours get joined, so removal is allowed with no
						// segment.
						if (previewItem == null)
						{
							return true;
						}

						isDeletedPoint = true;
						continue;
					}

					if (!isDeletedPoint)
					{
						// Before the deleted point, the last link whose point is not also being
						// deleted becomes the previous neighbour.
						if (!this.CheckDeletedPoint(point, items))
						{
							previewItem = point;
						}

						continue;
					}
					else
					{
						// After the deleted point, the first link not being deleted is the next
						// neighbour. If every later link is being deleted, the loop ends and the
						// method returns true with no segment.
						if (!this.CheckDeletedPoint(point, items))
						{
							Route2Point nextItem = point;
							if (previewItem != null && nextItem != null)
							{
								if (previewItem.RoutePoint.Id == nextItem.RoutePoint.Id)
								{
									ModalMessageBox.MessageBox.Show(string.Format("Нельзя удалить ППМ '{0}' т.к. в маршруте '{1}' одинаковые ППМ станут располагаться подряд.", deletedPoint.RoutePoint.Name, deletedPoint.Route.Name));
									return false;
								}

								// Looks for a segment running from the previous point to the next
								// point, in that direction only.
								IList<RouteSegment> lstRouteSegments = context.GetList<RouteSegment>(x => x.Where(r => r.RoutePointBegin == previewItem.RoutePoint.Id && r.RoutePointEnd == nextItem.RoutePoint.Id));
								if (lstRouteSegments == null || lstRouteSegments.Count == 0)
								{
									// The new segment is only built and returned, not saved; the
									// caller decides what to do with it.
									newRouteSegment = new RouteSegment { Id = Guid.NewGuid(), RoutePointBegin = previewItem.RoutePoint.Id, RoutePointEnd = nextItem.RoutePoint.Id };
								}

								return true;
							}
						}
					}
				}

				return true;
			}
			catch (UIException)
			{
				// UIException is rethrown without logging; other exceptions are logged first and
				// then rethrown.
				throw;
			}
			catch (Exception ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				throw;
			}
		}

		/// <summary>
		/// Returns true when any entry in items, each cast to RoutePoint, has the same Id as the
		/// link's RoutePointId.
		/// </summary>
		private bool CheckDeletedPoint(Route2Point point, IList items)
		{
			for (int i = 0; i < items.Count; i++)
			{
				if ((items[i] as RoutePoint).Id == point.RoutePointId)
				{
					return true;
				}
			}

			return false;
		}
		#endregion

		#region Удаление сегментов
		/// <summary>
		/// Drives the segment cards one at a time. Each card's callback, CreatedSegmets, calls back
		/// in here until the list is empty, and then the deletes start.
		/// </summary>
		private void CreateSegment()
		{
			try
			{
				if (this.listCreateSegments.Count > 0)
				{
					// The wait overlay is hidden so the user can work in the card.
					this.WaitContainerVisibility = Visibility.Collapsed;
					RouteSegment elem = this.listCreateSegments.FirstOrDefault();
					// Removing the segment before its card opens keeps the loop moving forward:
					// when the callback calls back in, the next segment is taken.
					this.listCreateSegments.Remove(elem);

					RouteSegmentCard card = new RouteSegmentCard();
					// The fourth tuple item is passed as false, and CreatedSegmets runs whether or
					// not the card was saved.
					card.Initialize(new Tuple<RouteSegment, Action<bool>, CardEditMode, bool>(elem, this.CreatedSegmets, CardEditMode.Insert, false));
					this.CardContainerContent = card;
					this.CardContainerVisibility = Visibility.Visible;
				}
				else
				{
					this.StartDelete();
				}
			}
			catch (UIException)
			{
				throw;
			}
			catch (Exception)
			{
				throw;
			}
		}
		#endregion

		/// <summary>
		/// First stage of delete. It checks each selected point, collects what must go with it and
		/// resets every list the save chain reads.
		/// </summary>
		private void DeleteItem()
		{
			try
			{
				if ((this.SelectedItems == null) || (this.SelectedItems.Count == 0))
				{
					return;
				}

				List<RoutePoint> lstSelectedPoints = this.SelectedItems.OfType<RoutePoint>().ToList();
				IClientContext context = ReferenceCollector.RC.GetContext<YasenOldEntities>();
				// New lists are made for each run, so nothing left from an earlier delete carries
				// over.
				this.listPoints = new List<RoutePoint>();
				this.listSegments = new List<RouteSegment>();
				this.listRoutes = new List<Route2Point>();
				this.listRoutesBiggerNumber = new List<Route2Point>();
				this.listCreateSegments = new List<RouteSegment>();
				this.listRoute = new List<Route>();
				foreach (RoutePoint item in lstSelectedPoints)
				{
					// Any route link to the point blocks its delete. The point is skipped with a
					// warning while the other selected points are still processed.
					IList<Route2Point> lstPointRoutes = context.GetList<Route2Point>(x => x.Include("Route").Include("Route.Route2Point").Include("Route.Route2Point.RoutePoint").Where(r => r.RoutePointId == item.Id));
					if (lstPointRoutes != null && lstPointRoutes.Count > 0)
					{
						this.ShowMessageBox(string.Format("ППМ '{0}' содержится в маршрутах. Удаление невозможно.", item.Name), "Удаление", MessageBoxButton.OK, MessageBoxImage.Warning);
						//если есть маршруты с этим ППМ, дальше уже можно не проверять.
						continue;
					}
					
					// Segments touching the point as either start or end are collected. The Id
					// check stops a segment between two selected points from being added twice.
					IList<RouteSegment> lstRouteSegments = context.GetList<RouteSegment>(x => x.Where(s => s.RoutePointBegin == item.Id || s.RoutePointEnd == item.Id));
					if (lstRouteSegments != null && lstRouteSegments.Count > 0)
					{
						foreach (RouteSegment segment in lstRouteSegments)
						{
							if (listSegments.FirstOrDefault(x => x.Id == segment.Id) == null)
							{
								this.listSegments.Add(segment);
							}
						}
					}

					// Only points that get here are deleted; a point in a route never reaches
					// listPoints.
					this.listPoints.Add(item);
				}

				// When every selected point was blocked, nothing is saved and the grid is not
				// reloaded.
				if (listPoints.Count > 0)
				{
					this.CreateSegment();
				}
			}
			catch (UIException exc)
			{
				// Each failure shows a message and reloads, so the grid drops any entities the
				// failed step marked.
				this.ShowMessageBox(exc.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
			catch (TorsalinException)
			{
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка соединения с сервером", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
			catch (Exception ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
		}

		/// <summary>
		/// Marks every collected segment deleted and starts the first save. The other lists travel
		/// in the async state as a three-item tuple that SavedSegments unpacks.
		/// </summary>
		private void StartDelete()
		{
			try
			{
				IClientContext context = ReferenceCollector.RC.GetContext<YasenOldEntities>();
				if (context == null)
				{
					throw new UIException("Ошибка получения контекста.");
				}

				//сначала удаляем сегменты:
				foreach (RouteSegment segment in this.listSegments)
				{
					segment.MarkAsDeleted();
				}

				// Starts the save even when listSegments is empty, so the chain always goes on to
				// SavedSegments.
				context.SaveObjectBegin(this.listSegments, this.SavedSegments, new Tuple<List<RoutePoint>, List<Route2Point>, List<Route2Point>>(this.listPoints, this.listRoutes, this.listRoutesBiggerNumber));
			}
			catch (UIException exc)
			{
				this.ShowMessageBox(exc.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
			catch (TorsalinException)
			{
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка соединения с сервером", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
			catch (Exception ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
		}

		/// <summary>
		/// Card callback. It hides the card whether or not it was saved and moves on to the next
		/// segment or to StartDelete.
		/// </summary>
		private void CreatedSegmets(bool isSaved)
		{
			this.CardContainerVisibility = Visibility.Collapsed;

			try
			{
				this.CreateSegment();
			}
			catch (UIException exc)
			{
				this.ShowMessageBox(exc.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
			catch (TorsalinException)
			{
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка соединения с сервером", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
			catch (Exception ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
		}

		/// <summary>
		/// Last step of the chain. It finishes the route length save, then reloads the grid and
		/// announces a RoutePoint change on the UI thread.
		/// </summary>
		private void SavedRoute(System.IAsyncResult ar)
		{
			try
			{
				// On a failed end, the method reports, reloads and returns without sending the
				// change notification.
				ReferenceCollector.RC.GetContext<YasenOldEntities>().SaveObjectEnd(ar);
			}
			catch (Exception ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
				return;
			}

			this.Dispatcher.BeginInvoke(new Action(() =>
			  {
				  this.UpdateData();

				  var entityMonitor = ReferenceCollector.RC.Get<IEntityMonitor>();
				  if (entityMonitor != null)
				  {
					  // A new empty RoutePoint is sent only as a type marker so listeners of that
					  // entity type refresh.
					  entityMonitor.Notify(EntityMonitorEvent.EntityChanged, new RoutePoint());
				  }
			  }));
		}

		/// <summary>
		/// Also called with null from earlier steps when they have nothing to pass on, so the route
		/// lengths are still recomputed.
		/// </summary>
		private void SavedPoints(System.IAsyncResult ar)
		{
			try
			{
				// ar is null when an earlier step had nothing to save.
				if (ar != null)
				{
					ReferenceCollector.RC.GetContext<YasenOldEntities>().SaveObjectEnd(ar);
				}

				// The rest runs on the UI thread through the dispatcher. An exception thrown
				// inside this lambda is raised there, not in the catch blocks below.
				this.Dispatcher.BeginInvoke(new Action(() =>
				{
					IClientContext context = ReferenceCollector.RC.GetContext<YasenOldEntities>();
					if (context == null)
					{
						throw new UIException("Ошибка получения контекста.");
					}

					BortJournalLogic logic = new BortJournalLogic();
					List<Route> lstSavedRoutes = new List<Route>();

					foreach (Route item in listRoute)
					{
						// Each route is reloaded with its links so the length is worked out from
						// the links left after the deletes.
						Route route = context.GetList<Route>(x => x.Include("Route2Point").Where(r => r.Id == item.Id)).FirstOrDefault();
						if (route != null)
						{
							// Links are ordered by Number, so the distance follows the route
							// order.
							List<Route2Point> lstRoute2Point = route.Route2Point.OrderBy(x => x.Number).ToList();

							route.LengthFlight = (decimal)logic.CalculateRouteDistance(lstRoute2Point);
							route.MarkAsModified();
							lstSavedRoutes.Add(route);
						}
					}

					// No async state is passed; SavedRoute only needs the result.
					context.SaveObjectBegin(lstSavedRoutes, this.SavedRoute, null);
				}));
			}
			catch (UIException exc)
			{
				this.ShowMessageBox(exc.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
			catch (TorsalinException)
			{
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка соединения с сервером", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
			catch (Exception ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
		}

		/// <summary>
		/// Fourth step. It finishes deleting route links, then deletes the points carried in the
		/// async state, or skips to SavedPoints when there are none.
		/// </summary>
		private void SavedRoutes(System.IAsyncResult ar)
		{
			try
			{
				ReferenceCollector.RC.GetContext<YasenOldEntities>().SaveObjectEnd(ar);

				List<RoutePoint> lstSavedPoints = ar.AsyncState as List<RoutePoint>;
				if (lstSavedPoints == null || lstSavedPoints.Count == 0)
				{
					this.SavedPoints(null);
					return;
				}

				foreach (RoutePoint point in lstSavedPoints)
				{
					point.MarkAsDeleted();
				}

				// Marks each point deleted and saves them as one batch; SavedPoints completes the
				// step.
				ReferenceCollector.RC.GetContext<YasenOldEntities>().SaveObjectBegin(lstSavedPoints, this.SavedPoints, null);
			}
			catch (UIException exc)
			{
				this.ShowMessageBox(exc.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
			catch (TorsalinException)
			{
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка соединения с сервером", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
			catch (Exception ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
		}

		/// <summary>
		/// Third step. After the renumbering save, it deletes the route links named in Item2 and
		/// passes the points on to SavedRoutes.
		/// </summary>
		private void SavedRoute2PointBiggerNumber(System.IAsyncResult ar)
		{
			try
			{
				ReferenceCollector.RC.GetContext<YasenOldEntities>().SaveObjectEnd(ar);

				// A missing or wrongly typed state skips straight to route length recompute.
				Tuple<List<RoutePoint>, List<Route2Point>> asyncState = ar.AsyncState as Tuple<List<RoutePoint>, List<Route2Point>>;
				if (asyncState == null)
				{
					this.SavedPoints(null);
					return;
				}

				var routePointsList = asyncState.Item1;
				var route2PointsList = asyncState.Item2;

				List<Route2Point> lstRoutesBiggerNumber = new List<Route2Point>();
				foreach (Route2Point point in route2PointsList)
				{
					// A fresh stub with only Id, RouteId and RoutePointId is marked deleted,
					// instead of the original tracked entity.
					Route2Point newPoint = new Route2Point();
					newPoint.Id = point.Id;
					newPoint.RouteId = point.RouteId;
					newPoint.RoutePointId = point.RoutePointId;

					newPoint.MarkAsDeleted();

					lstRoutesBiggerNumber.Add(newPoint);
				}

				ReferenceCollector.RC.GetContext<YasenOldEntities>().SaveObjectBegin(lstRoutesBiggerNumber, this.SavedRoutes, routePointsList);

				// Listeners are told routes changed right after the delete starts, before it
				// completes.
				var entityMonitor = ReferenceCollector.RC.Get<IEntityMonitor>();
				if (entityMonitor != null)
				{
					entityMonitor.Notify(EntityMonitorEvent.EntityChanged, new Route());
				}
			}
			catch (UIException exc)
			{
				this.ShowMessageBox(exc.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
			catch (TorsalinException)
			{
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка соединения с сервером", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
			catch (Exception ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
		}

		/// <summary>
		/// Second step. After the segments are saved, it lowers each link in Item3 by one Number
		/// and saves them, carrying points and links to delete in a two-item state.
		/// </summary>
		private void SavedSegments(System.IAsyncResult ar)
		{
			try
			{
				ReferenceCollector.RC.GetContext<YasenOldEntities>().SaveObjectEnd(ar);

				Tuple<List<RoutePoint>, List<Route2Point>, List<Route2Point>> asyncState = ar.AsyncState as Tuple<List<RoutePoint>, List<Route2Point>, List<Route2Point>>;
				if (asyncState == null)
				{
					this.SavedPoints(null);
					return;
				}

				var routePointsList = asyncState.Item1;
				var route2PointsList = asyncState.Item2;
				var route2PointBiggerNumber = asyncState.Item3;

				List<Route2Point> lstRoutesBiggerNumber = new List<Route2Point>();
				// Links are merged by Id, so a link listed more than once is saved once and
				// lowered once per listing.
				foreach (Route2Point point in route2PointBiggerNumber)
				{
					Route2Point updatePoint = lstRoutesBiggerNumber.Where(x => x.Id == point.Id).FirstOrDefault();
					if (updatePoint == null)
					{
						updatePoint = new Route2Point();
						updatePoint.Id = point.Id;
						// The prefix decrement also lowers the source entity. Example: Number 5
						// makes the copy 4 and the source 4; a second listing of the same Id makes
						// the copy 3.
						updatePoint.Number = --point.Number;
						updatePoint.RouteId = point.RouteId;
						updatePoint.RoutePointId = point.RoutePointId;

						updatePoint.MarkAsModified();
						lstRoutesBiggerNumber.Add(updatePoint);
					}
					else
					{
						updatePoint.Number--;
					}
					
				}

				ReferenceCollector.RC.GetContext<YasenOldEntities>().SaveObjectBegin(lstRoutesBiggerNumber, this.SavedRoute2PointBiggerNumber, new Tuple<List<RoutePoint>, List<Route2Point>>(routePointsList, route2PointsList));
			}
			catch (UIException exc)
			{
				this.ShowMessageBox(exc.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
			catch (TorsalinException)
			{
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка соединения с сервером", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
			catch (Exception ex)
			{
				ReferenceCollector.RC.Get<ILog>().Error(ex, true);
				this.ShowMessageBox("При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				this.UpdateData();
			}
		}

		/// <summary>
		/// Shows a message box owned by the main window and returns the button pressed. The save
		/// callbacks use it as well as the UI commands.
		/// </summary>
		private MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
		{
			MessageBoxResult res = MessageBoxResult.None;
			// Dispatcher.Invoke waits until the box is closed and runs it on the UI thread, so res
			// is set before it is returned.
			System.Windows.Application.Current.Dispatcher.Invoke(
				new Action(() =>
				{
					res = MessageBox.Show(System.Windows.Application.Current.MainWindow, messageBoxText, caption, button, icon);
				}));

			return res;
		}
	}
}
