/*
 * Loads GPS events and visible mark points created between BeginDate and EndDate, wraps them in
 * EventDecorator objects and shows copies of them in a grid. From the grid a user can delete rows,
 * open event cards to edit them, and locate marks on the map. Edits flow from the card's
 * SavedAction into SaveItem, which may create a new profile, saves the mark through the mark point
 * service and can roll the changes back after a confirmation dialog. Entity monitor notifications
 * refill the cached lists under CashLock and then rerun RefreshInternal, so set the date window
 * before any refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Priravo.Bkpo.UI.Controls.UserControls;
using Priravo.Bkpo.Report;
using Priravo.Bkpo.UI.Controls.Remarks.UserControls;
using Priravo.Bkpo.UI.Dialog;
using Priravo.Bkpo.UI.EventCard;
using Priravo.Bkpo.UI.EventCard.UserControls;
using Priravo.Bkpo.UI.Remark;
using Priravo.Bkpo.UI.Report;
using Priravo.Common;
using Priravo.Controls.UC;
using Priravo.Proxy;
using Priravo.ViewModels.EventCard;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.MapController;
using Data.Galretia.Model.Old;
using TorsalinII.Core.MVVM.BaseVM;
using Torsalin.Common.Notification;
using Torsalin.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.UI.Adjustment;
using Torsalin.UI.MVVM;
using Priravo.Controls.Model;
using System.Collections;
using System.Windows.Shapes;
using Data.Gis.Model.GeoObject.Map;
using Data.Common.Interfaces;
using Torsalin.Common.Helpers;

using Rectangle = System.Windows.Shapes.Rectangle;

namespace Priravo.Bkpo.UI.Controls.Mark
{
    public sealed class MarkListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber<AdjustmentNotification>,
        IEntityMonitorSubscriber<EventDecorator>, IEventSubscriber
    {
        #region Properties

        private DateTime beginDate;

        /// <summary>
        /// Inclusive lower bound of the CreateDate window used by every query here. Setting it
        /// raises no change notification and does not reload the list by itself.
        /// </summary>
        public DateTime BeginDate
        {
            get { return beginDate; }
            set { beginDate = value; }
        }

        private DateTime endDate;

        /// <summary>
        /// Inclusive upper bound of the CreateDate window. Like BeginDate, it takes effect only at
        /// the next refresh or notification.
        /// </summary>
        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }

        /// <summary>
        /// Holds the original decorators that own the shared context menu. The grid is bound to
        /// clones of these decorators, not to this collection.
        /// </summary>
        private ObservableCollection<EventDecorator> eventDecorList;

        /// <summary>
        /// Обертка вокруг источника данных для отметок
        /// </summary>
        public ObservableCollection<EventDecorator> EventDecorList
        {
            get { return eventDecorList; }
            private set { eventDecorList = value; }
        }

        /// <summary>
        /// A single collection that RefreshInternal assigns to every decorator's ContextMenuItems,
        /// so all rows share the same items. It is cleared at the start of each refresh.
        /// </summary>
        public ObservableCollection<MenuItem> ShowMenuItems { get; }

        /// <summary>
        /// Хранит текущий формат отображения координат
        /// </summary>

        private Torsalin.Enums.CoordinatesFormatEnum coordinatesFormat = Torsalin.Enums.CoordinatesFormatEnum.DegreeMinuteSeconds;

        /// <summary>
        /// Replaced by both entity Notify handlers, each time under CashLock.
        /// </summary>
        private IList<gpsEvent> gpsEvList;
        /// <summary>
        /// Assigned by RefreshInternal and by the Notify handlers. SaveItem removes a discarded new
        /// mark from it.
        /// </summary>
        private IList<MarkPoint> markPointList;

        private UIElement _cardContainerContent;
        /// <summary>
        /// Holds the open event card frame, and setting it to null closes the card. It raises a
        /// change notification because the view binds to it.
        /// </summary>
        public UIElement CardContainerContent
        {
            get { return _cardContainerContent; }
            set
            {
                _cardContainerContent = value;
                NotifyPropertyChanged(() => CardContainerContent);
            }
        }

        #endregion

        #region Constructor

        public MarkListViewModel()
        {
            ShowMenuItems = new ObservableCollection<MenuItem>();
            HideBottons(CanRefresh, CanEdit, AccessLevel.Read);
            DenyViewStatistic = AccessLevel.Hide;
            // Both settings default to the last value in their allowed lists.
            Settings[ComboLoadRowCountSettingItem].CurrentValue = ComboLoadRowCountSettingItem.AllowValues.Last();
            Settings[ComboRefreshInetrvalSettingItem].CurrentValue = ComboRefreshInetrvalSettingItem.AllowValues.Last();
        }
        #endregion

        #region Override methods

        #region RefreshInternal

        protected override void RefreshInternal()
        {
            ShowMenuItems.Clear();
            // The dates are copied to locals before Lock so that the queries run with the window
            // that was current when the refresh started.
            var begin = BeginDate;
            var end = EndDate;

            Lock(() =>
            {
                // Only marks whose RemarkVisibility equals Visible are loaded. The related type,
                // channel value and object rows are eager-loaded so the decorators can read them
                // without further queries.
                var markPointList = _entities.MarkPoint.Where(x => (x.RemarkVisibility == (int)TargetVisibility.Visible) && (x.CreateDate >= begin && x.CreateDate <= end)).Include("RvrTypeMark").Include("ChannelValue").Include("objects").ToList();
                this.markPointList = markPointList;
                // An event is kept only when the first gpsLastEvent row marks it as the last state
                // and not deleted. That row must also either flag the object as existing or have
                // an empty object id.
                var gpsEventList = _entities.gpsEvent.Where(x => (x.CreateDate >= begin && x.CreateDate <= end) &&
                                                               x.gpsLastEvent.Select(y => y.isLastState).FirstOrDefault() == true &&
                                                               x.gpsLastEvent.Select(y => y.isDeleted).FirstOrDefault() == false &&
                                                               //Или объект существует или идентификатор объекта не определен
                                                               (x.gpsLastEvent.Select(y => y.object_isExist).FirstOrDefault() ||
                                                               x.gpsLastEvent.Select(y => y.object_id).FirstOrDefault() == Guid.Empty))                                                               
                                                              .Include("gps_device").Include("gpsLastEvent").Include("gpsDGPS").ToList();
                // EventDecorator.CreateWrappedCollection pairs the loaded events and marks into
                // decorators.
                EventDecorList = new ObservableCollection<EventDecorator>(EventDecorator.CreateWrappedCollection(gpsEventList, markPointList));

                foreach (var dec in EventDecorList)
                {
                    FillContextMenuModel(dec);
                }

                foreach (var menuItem in ShowMenuItems)
                {
                    // Each menu command passes its command parameter to MarkAsShowed, which casts
                    // it to EventDecorator.
                    menuItem.Command = new ActionCommand(obj =>
                    {
                        MarkAsShowed(obj);
                    });
                }

              
                foreach (var carItem in EventDecorList.OrderByDescending(x => x.CreateDate)) 
                {
                    carItem.ContextMenuItems = ShowMenuItems;
                }                             

                // The grid receives clones, newest CreateDate first. Edits made through the grid
                // therefore act on copies rather than on the entries in EventDecorList.
                ItemsSource = EventDecorList.Select(x => x.CloneDecorator()).OrderByDescending(x => x.CreateDate);
            });
        }

        #endregion

        #region DeleteInternal

        protected override void DeleteInternal()
        {
            // Cast is deferred, so each Count call below enumerates SelectedItems again.
            var selectedRows = SelectedItems.Cast<EventDecorator>();

            if (selectedRows.Count() > 0)
            {
                var dialogResult = ConfirmationDialog.ShowDialog(Resources.DeleteDialogMessage,
                    Resources.DeleteRecordsDialogCaption, MessageBoxLocalization);

                // Only an explicit confirmation deletes anything; a null result from the dialog
                // counts as a refusal. The in-memory decorators and mark points are removed before
                // the database rows.
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    RemoveEventDecorator(selectedRows);
                    RemoveMarkPoint(selectedRows);
                    DeleteItemFromDatabase(selectedRows);
                }
            }
        }

        #endregion

        #region EditInternal

        protected override void EditInternal()
        {

            var selectedRows = SelectedItems.Cast<EventDecorator>();

            if (selectedRows.Count() > 0)
            {
                // When more rows are selected than CountRowForCloseDialog allows, the method shows
                // a warning and opens no card.
                if (selectedRows.Count() > CountRowForCloseDialog)
                {
                    MessageBox.Show(this.Resources.DialogCountRowForViewOrEdit, Resources.ApplicationTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                foreach (var eveDecor in selectedRows)
                {
                    // Every card gets its own view model built from the decorator's event and mark
                    // point.
                    var viewModel = new EventCardListViewModel(eveDecor.gpsEvent, eveDecor.markPoint);

                    viewModel.ClosedAction += CloseCardContaitener;
                    viewModel.CancelledAction += () => (this as IMapUIService).IsHighlited = false;
                    // The save runs only when the card reports a change. After that, any attached
                    // mark is selected on the map again, whether or not it was saved. In an open
                    // selection window, the entry with the same mark id is swapped for the newly
                    // selected event and the map is repainted.
                    viewModel.SavedAction += (dec, flag) =>
                    {
                        if (viewModel.IsModified)
                        {
                            SaveItem(dec, flag);
                        }

                        if(dec.markPoint != null)
                        {
                            var markPoints = new List<MarkPoint>();

                            markPoints.Add(dec.markPoint);

                            var newEvent = _mapController.SetMarkPointSelection(markPoints, true).FirstOrDefault();

                            if (_selectionWindow != null)
                            {
                                var resultEvents = _selectionWindow.EventList.Where(y => y.markPoint.id != dec.markPoint.id).ToList();

                                resultEvents.Add(newEvent);

                                _selectionWindow.EventList = resultEvents;

                                _selectionWindow.MapControl.RepaintAll();
                            }
                        }
                    };

                    // Each pass of the loop replaces the container content, so the card of the
                    // last selected row is the one left open.
                    CardContainerContent = new CommandFrame(viewModel, new CardListView());
                }

                ((IMapUIService)this).IsHighlited = true;
            }
        }

        #endregion

        /// <summary>
        /// Called by a card's ClosedAction. It empties the container and turns map highlighting
        /// off.
        /// </summary>
        private void CloseCardContaitener()
        {
            CardContainerContent = null;
            ((IMapUIService)this).IsHighlited = false;
        }

        /// <summary>
        /// Save eventDecorator item
        /// </summary>
        private void SaveItem(EventDecorator decor, bool newMark)
        {
            MarkPoint markPointCopy = null;
            bool isUpdated = false;
            // RefreshMarkPoint runs here and again just before SaveToBase inside the lock.
            RefreshMarkPoint(decor);
            if (_formEventInfo != null)
            {
                decor.gpsEvent.FillEvent(res_scene.kind_type_URI);
            }

            // An invalid GPS event stops the save before anything is written.
            if (!decor.gpsEvent.IsValid())
            {
                return;
            }

            // For an invalid mark, a new mark is hidden, saved as read, and then removed from the
            // context, the local lists and the decorator, and the save ends there. An existing
            // invalid mark is copied and saved, and the auto-filled fields are then confirmed.
            if (!decor.markPoint.IsValid())
            {
                markPointCopy = (MarkPoint)decor.markPoint.Clone();

                //Удаляем вновь созданную отметку

                if (newMark)
                {
                    var entity = decor.markPoint;

                    entity.RemarkVisibility = (int)TargetVisibility.Hidden;

                    RepairRemark.RemarkSaveToDB(entity, (int)TargetState.Readed);

                    _entities.MarkPoint.Remove(decor.markPoint);

                    markPointList.Remove(decor.markPoint);

                    EventDecorList.Remove(decor);

                    decor.markPoint = null;
                    
                    _entities.SaveChanges();

                    return;
                }
            }

            // isUpdated is computed only for existing marks. A new mark therefore never gets a new
            // profile here.
            if (!newMark)

            {
                isUpdated = decor.markPoint.IsUpdated();
            }

            // This log entry and the one after EditProfile bracket the profile query, giving its
            // timing.
            CLogger.AccessInfo(this.GetType().Name, "Insert new profile when mark was changed: start query execute at {0}", DateTime.Now);

            // Ends up holding the id of a profile created by this call, and stays Empty when no
            // profile was created.
            var oldProfileID = TorsalinGuid.Empty;

            Lock(() =>
            {
                // A new profile is requested only for an updated mark, and only when there is no
                // event form or the form says the current coordinates changed.
                if (
                    (_formEventInfo == null || ((_formEventInfo != null) && _formEventInfo.IsChangeCurrentCoord)) &&
                    isUpdated)
                {
                    // A mark with a CreateDate is positioned from the server at that time.
                    // Otherwise its lat/lon is converted to a geo point with height.
                    var geoWithDate = (decor.markPoint.CreateDate.HasValue) ? _mapController.GetPositionFromServer(decor.Coord, decor.markPoint.CreateDate.Value) : _mapController.ConvertLatLonToGeoWithHeight(decor.Coord);
                    
                    //Пытаемся добавить новый профиль и сохранить его в в базе
                    var profileId = _mapController.EditProfile(geoWithDate);

                    CLogger.AccessInfo(this.GetType().Name, "Insert new profile when try save a mark was done: stop query execute at {0}", DateTime.Now);
                    //если получилось, то связываем с ним отметку
                    if (profileId != TorsalinGuid.Empty)
                    {
                        // An Empty id from EditProfile means no profile was created, and the mark
                        // then keeps its current profile ids.
                        decor.markPoint.startProfile_id = decor.markPoint.finishProfile_id = profileId;
                        //Запоминаем профиль, чтобы откатить его, если что чо
                        oldProfileID = profileId;
                    }
                }

                //Добавляем отметку в систему

                ((IAservice<MarkPoint>)_markPointServices).AddObjectEx(decor.markPoint);

                //Сохраняем отметку в базе данных
                RefreshMarkPoint(decor);

                // The mark is written through the service and saved while still inside the same
                // Lock as the profile update.
                decor.markPoint.SaveToBase();

                if (_mapControl != null) {
                    _mapControl.RepaintAll();
                }
            });

            // markPointCopy is set only for an existing mark that failed IsValid, because the
            // new-mark branch has already returned.
            if (markPointCopy != null)
            {
                MarkAsShowed(decor);

                var dialogResult =
                    ConfirmationDialog.ShowDialog(Resources.Dialog_ConfirmSaveAutoFilledFields, Resources.YasenTitle,
                        MessageBoxLocalization);

                // Only an explicit "No" rolls back. A null result keeps the auto-filled values,
                // and the mark is then reloaded by id.
                var needRollback = dialogResult.HasValue && !dialogResult.Value;

                if (needRollback)
                {
                    //Возвращаем отметке предыдущие состояние, что в дальнейшей вызовет ее обновление

                    decor.markPoint.Export(markPointCopy);

                    //И возвращаем и сохраняем в БД предыдущий профиль отметки, если это требуется

                    if (oldProfileID != TorsalinGuid.Empty)
                    {
                        decor.markPoint.startProfile_id = decor.markPoint.finishProfile_id = decor.markPoint.startProfile_id;

                        decor.markPoint.SaveToBase();
                    }
                }
                else
                {
                    decor.markPoint = MarkPoint.GetObjectById<MarkPoint>(decor.markPoint.id, false, false);
                }
            }
        }

        #region ShowOnMapInternal

        /// <summary>
        /// Rows without a mark point are skipped, and the map is called only when at least one mark
        /// remains.
        /// </summary>
        protected override void ShowOnMapInternal(object obj)
        {
            var selectedRows = SelectedItems.Where(x => ((EventDecorator)x).markPoint != null)
                .Select(x => ((EventDecorator)x).markPoint).ToList();

            if (selectedRows.Count > 0)
                _mapController.SelectMarkPoint(selectedRows);
        }

        #endregion

        #region Notify

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            // CashLock keeps the two entity handlers from replacing the cached lists at the same
            // time.
            lock (CashLock)
            {
                // Every notification contributes its event, but only notifications that carry a
                // mark contribute to markPointList.
                gpsEvList = entities.Select(x => x.gpsEvent).ToList();
                markPointList = entities.Where(y => y.markPoint != null).Select(x => x.markPoint).ToList();

                this.ProcessNotification(
                    (sender, args) =>
                    {
                        RefreshInternal();
                    });
            }
        }

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<EventDecorator> entities)
        {
            lock (CashLock)
            {
                // selIds is a deferred query over the notified decorators. Contains turns into a
                // filter on globalId inside the database queries below.
                var selIds = entities.Select(x => x.IdenticalId);

                gpsEvList = _entities.gpsEvent
                   .Where(x => x.CreateDate >= BeginDate && x.CreateDate <= EndDate && selIds.Contains(x.globalId)).ToList();

                // This applies the same visibility and date filter as RefreshInternal, further
                // limited to the notified ids. It reads the properties directly instead of copying
                // them to locals first.
                markPointList = _entities.MarkPoint.Where(x => (x.RemarkVisibility == (int)TargetVisibility.Visible) && x.CreateDate >= BeginDate && x.CreateDate <= EndDate && selIds.Contains(x.globalId)).ToList();

                this.ProcessNotification(
                   (sender, args) =>
                   {
                       RefreshInternal();
                   });
            }
        }

        public void Notify(string eventType, object args)
        {
        }
        #endregion

        #endregion

        /// <summary>
        /// Fills the event form from the decorator's GPS event and zooms the map to that event's
        /// coordinate, using the ZoomPad from ViewSetting. A parameter that is not an
        /// EventDecorator throws on the cast.
        /// </summary>
        private void MarkAsShowed(object obj)
        {
            var dec = (EventDecorator)obj;

            FillEventForm(dec.gpsEvent);

            _mapController.ZoomToExtends(
                    ((MapObject)dec.gpsEvent).Coord,
                        false,
                        false,
                        Settings.Get<ViewSetting>().ZoomPad
            );
        }
    }
}
