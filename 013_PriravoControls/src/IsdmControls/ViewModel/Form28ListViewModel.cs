/*
 * Supplies the Xceed grid with form 28 daily records (avia_21_day) for a date range. A refresh
 * queries active records from BeginDate to the end of EndDate's day. When the branch type is
 * Okrug, the query is limited to that okrug's territories. The refresh then rebuilds Form28List
 * with one Form28Decorator per record. Editing activates the page already open for the selected
 * decorator, or else opens a new Form28XCard. Every selection change is broadcast through the
 * event dispatcher. The constructor sets the range to today and refreshes at once unless
 * auto-filter saving is on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.UI.Adjustment.Controls;
using Torsalin.UI.WPF.ModalMessageBox;
using Priravo.Common;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;

using Data.Galretia.Model.Old;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Priravo.Controls.Model;

namespace Priravo.Controls.IsdmControls.ViewModel
{
    public class Form28ListViewModel : 
        XceedGridViewModelBase<YasenOldEntities>
    {
        /// <summary>
        /// Each refresh replaces this collection rather than clearing it, and the grid learns of
        /// the new instance through the explicit Form28List notification.
        /// </summary>
        ObservableCollection<Form28Decorator> form28List;

        DateTime beginDate;

        public DateTime BeginDate
        {
            get { return beginDate; }
            set
            {
                if(beginDate != value)
                {
                    beginDate = value;
                    RaisePropertyChanged("BeginDate");
                }
            }
        }

        DateTime endDate;

        public DateTime EndDate
        {
            get { return endDate; }
            set
            {
                if (endDate != value)
                {
                    endDate = value;
                    RaisePropertyChanged("EndDate");
                }
            }
        }

        Form28XCard cardContent;
        public Form28XCard CardContent
        {
            get { return cardContent; }
            set
            {
                if(cardContent != value)
                {
                    cardContent = value;
                    RaisePropertyChanged("CardContent");
                }
            }
        }

        public ObservableCollection<Form28Decorator> Form28List
        {
            get
            {
                return form28List;
            }

            private set
            {
                form28List = value;
            }
        }

        public Form28ListViewModel() : base()
        {
            // BeginDate is today's midnight, while EndDate keeps the current time; RefreshInternal
            // ignores EndDate's time part.
            BeginDate = DateTime.Now.Date;
            EndDate = DateTime.Now;

            XceedSettingsAdjustmentModel settings = new XceedSettingsAdjustmentModel();
            RC.Get<IAdjustmentSaver>().Fill(settings, null, null);
            // With auto-filter saving on, no refresh runs here, so Form28List stays null until
            // RefreshCommand is executed.
            if(!settings.IsSaveAutoFilters)
            {
                RefreshCommand.Execute(null);
            }
        }

        protected override void RefreshInternal()
        {
            try
            {
                IClientContext ctx = RC.GetContext<YasenOldEntities>();
                DateTime begin = BeginDate;
                // This stretches the range to the last second of EndDate's day. For example,
                // EndDate 5 May 14:20 gives 5 May 23:59:59, and the strict dDate < end test then
                // excludes a record stamped exactly 23:59:59.
                DateTime end = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59);
                form28List = new ObservableCollection<Form28Decorator>();

                List<avia_21_day> list = new List<avia_21_day>();

                // Non-okrug branches see all active records in the range; an okrug branch sees
                // only records of its own territories.
                if (RC.Get<IPriravoAssociation>().BranchType != Priravo.Common.Model.PriravoBranchType.Okrug)
                {
                    list = ctx.GetList<avia_21_day>(x => x.Include("Ter").Include("Prinad")
                    .Where(w => w.lAct == true && w.dDate >= begin.Date && w.dDate < end)
                    .OrderBy(o => o.dDate).OrderBy(o => o.Ter.name))
                    .ToList();
                }
                else
                {
                    string okrugCode = RC.Get<IPriravoAssociation>().OkrugCode;
                    // Territory codes come from Ter rows whose okrug code equals the association's
                    // code. Both codes are trimmed, so padding spaces on either side do not
                    // prevent a match.
                    List<string> terCodes =  ctx.GetList<Ter>(q => q.Include("Okrug")).Where(w => w.Okrug != null && w.Okrug.cod.Trim() == okrugCode.Trim()).Select(s => s.ter1).Distinct().ToList();

                    // A record matches only when its territory code is in terCodes, so an okrug
                    // with no territories yields an empty list.
                    list = ctx.GetList<avia_21_day>(x => x.Include("Ter").Include("Prinad")
                    .Where(w => terCodes.Any(t => t == w.Ter.cod) && w.lAct == true && w.dDate >= begin && w.dDate < end)
                    .OrderBy(o => o.dDate).OrderBy(o => o.Ter.name))
                    .ToList();
                }

                foreach (var record in list)
                {
                    Form28List.Add(new Form28Decorator(record));
                }

                // This notification is needed because form28List was assigned through the field,
                // which raises nothing by itself.
                RaisePropertyChanged("Form28List");
            }
            catch (ClientContextException cex)
            {
                // A ClientContextException carries its own user-facing message, while other
                // exceptions are logged and reported with a generic text. On either error the
                // Form28List notification is skipped.
                MessageBox.Show(cex.UIMessage, "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Ошибка получения данных формы 28.", ex, true);
                MessageBox.Show("Ошибка получения данных формы 28. Подробности в логе", "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        protected override void EditInternal()
        {
            // Only the first selected decorator is edited, and with nothing selected the method
            // returns without doing anything.
            var selected = SelectedItems.Cast<Form28Decorator>().FirstOrDefault();
            if (selected == null)
                return;

            // Looking up an open page by the decorator activates an existing card for the record
            // instead of opening a second one.
            IUIPage openedPage = RC.Get<IUIPageManager>().Find(null, selected);
            if (openedPage != null)
            {
                openedPage.Activate();
                return;
            }

            try
            {
                Form28XCard card = new Form28XCard();
                card.Initialize(SelectedItems.Cast<Form28Decorator>().FirstOrDefault());

                RC.Get<IUIPageManager>().Open(card, false);
            }
            catch (UIException uiex)
            {
                MessageBox.Show(uiex.UIMessage, "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(@"Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }

        protected override void DataGridSelectionChanged(object obj)
        {
            base.DataGridSelectionChanged(obj);

            IEventDispatcher dispatcher = RC.Get<IEventDispatcher>();
            if (dispatcher != null)
            {
                // The whole selection is sent as a list under the EntitiesSelectedInGrid event
                // name, and OfType drops any items that are not decorators.
                dispatcher.DispatchEvent("EntitiesSelectedInGrid", SelectedItems.OfType<Form28Decorator>().ToList());
            }
        }
    }
}
