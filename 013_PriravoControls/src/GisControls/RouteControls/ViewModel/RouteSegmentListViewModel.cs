/*
 * Shows route segments in an editable grid. Each segment is loaded from the YasenOldEntities
 * context together with both of its route points. The constructor subscribes to the entity monitor
 * for RoutePoint changes and loads the data once. After that, any monitor notification reloads the
 * whole list. Editing opens a RouteSegmentCard for the first selected segment inside a card
 * container. The card calls back when it closes, which hides the container and refreshes the list
 * only after a save. Failures in refresh and edit are logged and shown to the user in a modal box,
 * so they do not reach the caller.
 */
namespace Priravo.Controls.GisControls.RouteControls.ViewModel {

    using System;
    using Torsalin.GenUI.Enums;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Data.Galretia.Model.Old;

    using Torsalin.Common.Notification;
    using Torsalin.Exceptions;
    using Torsalin.Interfaces.Logging;
    using Torsalin.ReferenceCollector;
    using Torsalin.UI.MVVM;
    using Torsalin.UI.WPF;
    using System.Windows;
    using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;

    public class RouteSegmentListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber<RoutePoint> {

        #region Поля и свойства

        #region RouteSegmentList
        private ObservableCollection<RouteSegment> routeSegmentList;
        /// <summary>
        /// Each refresh replaces the whole collection rather than editing it in place, so the
        /// setter raises change notification to make the grid rebind.
        /// </summary>
        public ObservableCollection<RouteSegment> RouteSegmentList {
            get { return routeSegmentList; }
            private set {
                routeSegmentList = value;
                RaisePropertyChanged("RouteSegmentList");
            }
        }
        #endregion

        #region Свойства для работы с таблицей-списком
        #region CardContainerContent

        private UIElement cardContainerContent;
        /// <summary>
        /// Holds the card currently placed in the card container; EditInternal sets it before
        /// making the container visible.
        /// </summary>
        public UIElement CardContainerContent {
            get { return cardContainerContent; }
            set {
                cardContainerContent = value;
                RaisePropertyChanged("CardContainerContent");
            }
        }
        #endregion
        #endregion Свойства для работы с таблицей-списком
        #endregion Поля и свойства



        #region Конструкторы

        public RouteSegmentListViewModel() {
            // In the designer, the monitor subscription and the data load are both skipped.
            if (IsInDesignMode) {
                return;
            }

            // The subscription comes before the first refresh, so RoutePoint changes are caught
            // from construction on.
            RC.Get<IEntityMonitor>().Subscribe(this);
            RefreshCommand.Execute(null);
        }

        #endregion Конструкторы

        #region Обработчики записей из монитора
        /// <summary>
        /// Both the event kind and the changed entities are ignored: any RoutePoint change reloads
        /// every segment, because segments carry their route points.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<RoutePoint> entities) {
            RefreshCommand.Execute(null);
        }

        #endregion Обработчики записей из монитора

        #region Выполнение операций отображения данных

        protected override void RefreshInternal() {
            try {
                var context = RC.GetContext<YasenOldEntities>();
                // Both RoutePoint and RoutePoint1 are included, so each segment arrives with both
                // of its points loaded.
                RouteSegmentList = context.GetObservable<RouteSegment>(x => x.Include("RoutePoint").Include("RoutePoint1"));
            } catch (UIException uiEx) {
                // A UIException carries a message meant for the user and is shown as is; any other
                // exception gets a generic text pointing to the log.
                RC.Get<ILog>().Error(uiEx, true);
                ModalMessageBox.MessageBox.Show(uiEx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            } catch (Exception ex) {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }


        protected override void EditInternal() {
            try {
                // With no selection there is nothing to edit, so the method returns without any
                // message.
                if (SelectedItems == null || SelectedItems.Count == 0) {
                    return;
                }

                // Only the first selected item is edited. If the selection holds no RouteSegment,
                // First throws and the generic handler reports it.
                var selectedItem = SelectedItems.OfType<RouteSegment>().First();
                var segmentCard = new RouteSegmentCard();
                
                // The card receives the segment, the close callback, Update mode and a true flag,
                // all packed in one tuple.
                segmentCard.Initialize(new Tuple<RouteSegment, Action<bool>, CardEditMode, bool>(selectedItem, CloseCardContaitener, CardEditMode.Update, true));
                CardContainerContent = segmentCard;
                CardContainerVisibility = Visibility.Visible;

            } catch (UIException uiEx) {
                RC.Get<ILog>().Error(uiEx, true);
                ModalMessageBox.MessageBox.Show(uiEx.UIMessage);
            } catch (Exception ex) {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.");
            }
        }


        /// <summary>
        /// Called by the card when it closes; if isSaved is false, the list is left as it was.
        /// </summary>
        private void CloseCardContaitener(bool isSaved) {
            CardContainerVisibility = Visibility.Collapsed;
            if (isSaved) {
                RefreshCommand.Execute(null);
            }
        }
        #endregion Выполнение операций отображения данных
    }

}
