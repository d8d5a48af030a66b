/*
 * View model for a date-filtered grid of FlightLog records that registers add, refresh, delete,
 * clip and edit commands and reacts to entity monitor notifications. RefreshInternal sets the date
 * range and starts the monitor, and later changes to BeginDate or EndDate ask the monitor to rerun
 * SetItemSource. Add and edit navigate to FlightLogDetailViewModel through the messenger, while
 * delete runs through DoInMonitor after the user confirms. Notify reloads the whole source when
 * records are added or changed, removes deleted records one by one, and then passes every event to
 * UpdateGridView.
 */
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Torsalin.Common;
using Torsalin.Common.Notification;
using Torsalin.Common.Security.Authentication;
using Torsalin.UI.Messages;
using Torsalin.UI.MVVM;
using ControlCommands = Priravo.Controls.Commands.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.Converters;
using YasenCommands = Priravo.Bkpo.UI.Commands.YasenCommands;
using System.Windows;

namespace Priravo.Bkpo.UI.Controls.FlightLogControls
{
    internal sealed class FlightLogListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber<FlightLog>
    {
        private DateTime beginDate;
        private DateTime endDate;

        public DateTime BeginDate
        {
            get { return this.beginDate; }
            set
            {
                this.beginDate = value;
                // Before a monitor exists the date is only stored; once EntityMonitor is set, each
                // assignment queues a reload through it.
                if (this.EntityMonitor != null)
                    this.EntityMonitor.Update((x) => SetItemSource());
            }
        }

        public DateTime EndDate
        {
            get { return this.endDate; }
            set
            {
                this.endDate = value;
                if (this.EntityMonitor != null)
                    this.EntityMonitor.Update((x) => SetItemSource());
            }
        }

        public ObservableCollection<FlightLog> FullFlightLogList { get; private set; }

        public FlightLogListViewModel()
            : base()
        {
            FullFlightLogList = new ObservableCollection<FlightLog>();
            this.ItemCommands.Add(new ViewModelCommand(ControlCommands.Add, this.AddInternal));
            this.ItemCommands.Add(new ViewModelCommand(ControlCommands.Refresh, this.RefreshInternal));
            this.ItemCommands.Add(new ViewModelCommand(ControlCommands.Delete, this.DeleteInternal));
            this.ItemCommands.Add(new ViewModelCommand(YasenCommands.GetClips, this.GetClipInternal));
            this.ItemCommands.Add(new ViewModelCommand(ControlCommands.Edit, this.EditInternal));
        }

        protected override void AddInternal()
        {
            MessengerInstance.Send(new NavigateToPageMessage(typeof(FlightLogDetailViewModel)));
        }

        /// <summary>
        /// When false, RefreshInternal keeps the current BeginDate and EndDate instead of taking
        /// ClientHelper's filter dates; it defaults to true.
        /// </summary>
        public bool IsRefreshDates { get; set; } = true;

        protected override void RefreshInternal()
        {
            Bussy = true;
            ResetView();
            if (IsRefreshDates)
            {
                // Each setter queues its own reload if a monitor already exists, so assigning both
                // dates can trigger SetItemSource twice before StartMonitor runs.
                BeginDate = ClientHelper.FilterBeginDate;
                EndDate = ClientHelper.FilterEndDate;
            }
            StartMonitor();
            Bussy = false;
        }

        protected override void DeleteInternal()
        {
            if (SelectedItem != null)
            {
                // Only OK deletes; Cancel or closing the box leaves the record untouched.
                if (MessageBox.Show("Вы действительно хотите удалить запись видеолетописи", " ", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                {
                    // The delete and SaveChanges run in the monitor's context for the selected
                    // item, and the view is reset only after that call returns.
                    DoInMonitor(SelectedItem, (context, pr) =>
                    {
                        context.Delete(pr);
                        context.SaveChanges();
                    });
                    ResetView();
                }
            }
        }

        protected override void EditInternal()
        {
            if (SelectedItem != null)
                MessengerInstance.Send(new NavigateToPageMessage(typeof(FlightLogDetailViewModel), SelectedItem));
        }

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<FlightLog> entities)
        {
            // Ids of the notified entities, used by each case below.
            List<System.Guid>prIds=new List<Guid>();
            entities.ToList().ForEach(x => prIds.Add(x.Id));
            switch (monitorEvent)
            {
                case EntityMonitorEvent.Added:
                    // Runs SetItemSource once when any added entity is not yet among the listed
                    // items.
                    if (prIds.Any(id => !ItemSource.Any(x => x.Id == id)))
                        SetItemSource();
                    break;
                case EntityMonitorEvent.Edited:
                    // A listed item counts as edited only when its ToString text differs from the
                    // notified copy with the same id. First always finds that copy, because the
                    // item's id came from entities.
                    var editedIds = ItemSource.Where(x => (prIds.Contains(x.Id)) && x.ToString() != entities.First(y => y.Id == x.Id).ToString());
                    if (editedIds.Count() != 0)
                        SetItemSource();
                    break;
                case EntityMonitorEvent.Deleted:
                    // Each listed item whose id was notified is removed on the application
                    // dispatcher, with one DoInMonitor call per item.
                    ItemSource.Where(x => prIds.Contains(x.Id)).ToList().ForEach(pr => DoInMonitor(pr, (context, p) => ApplicationService.Current.Dispatcher.Invoke(() => ItemSource.Remove(p))));
                    break;
            }
            // Runs for every event, including kinds the switch does not handle.
            UpdateGridView(monitorEvent, entities);
        }
    }
}
