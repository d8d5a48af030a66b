/*
 * Lists command types, which are Tip records with nonzero act wrapped in CommandTypeViewModel, and
 * edits the selected one in a CommandTypeDictionaryCard. A refresh loads the tips with their
 * FireFightingResource included and passes RefreshInternal to each wrapper as a callback. Edit
 * availability is recomputed from the loaded tips each time EditCanExecute is queried, while
 * EditInternal opens the card for SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using Priravo.Client.ViewModel;
using Priravo.Controls.DictionaryControls.Views;
using Torsalin.ReferenceCollector;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.Interfaces.Logging;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using Xceed.Wpf.DataGrid;
using Data.Galretia.Model.Old;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class CommandTypeListViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        private List<CommandTypeViewModel> commandTypeList;
        /// <summary>
        /// Raw query result kept between calls so that EditCanExecute can rebuild wrappers from it
        /// without querying again.
        /// </summary>
        private List<Tip> TipList;

        public CommandTypeListViewModel()
        {
            // Set before the design-mode check, so the first row is preselected in both modes.
            SelectedIndex = 0;

            if (IsInDesignMode)
                return;
            RefreshCommand.Execute(null);
        }

        private CommandTypeDictionaryCard cardContent;
        public CommandTypeDictionaryCard CardContent
        {
            get
            {
                return cardContent;
            }
            set
            {
                if (cardContent != value)
                {
                    cardContent = value;
                    RaisePropertyChanged("CardContent");
                }
            }
        }

        public List<CommandTypeViewModel> CommandTypeList
        {
            get { return commandTypeList; }
            set
            {
                commandTypeList = value;
                RaisePropertyChanged("CommandTypeList");
            }
        }

        private int selectedIndex;
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // A value of -1, which grid controls use for no selection, is ignored, so the
                // index keeps its last valid value.
                if (value == -1)
                    return;
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    RaisePropertyChanged("SelectedIndex");
                }
            }
        }

        private CommandTypeViewModel selectedItem;
        public CommandTypeViewModel SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        protected override void EditInternal() {
            
            var card = new CommandTypeDictionaryCard();
            var commandType = SelectedItem;
            if (commandType == null) return;
            // The card gets the command type plus the resources with Code below 8, sorted by code.
            // The filter runs in the query and the sort runs on the client. For example, codes 9,
            // 3, 1, 7 become 1, 3, 7.
            card.Initialize(new Tuple<CommandTypeViewModel, List<FireFightingResource>>(commandType,
                RC.GetContext<YasenOldEntities>().GetList<FireFightingResource>(t => t.Where(o => o.Code < 8)).OrderBy(o => o.Code).ToList()));
            
            CardContent = card;
            CardContainerVisibility = System.Windows.Visibility.Visible;
        }

        protected override void RefreshInternal()
        {
            #region try
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");

                // Tips with act equal to 0 are excluded, and each wrapper gets RefreshInternal so
                // that it can trigger a reload.
                TipList = context.GetList<Tip>(t => t.Include("FireFightingResource").Where(b => b.act != 0)).ToList();
                CommandTypeList = TipList.Select(x => new CommandTypeViewModel(x, RefreshInternal)).ToList();
                // Repeats the notification that the CommandTypeList setter already raised.
                RaisePropertyChanged("CommandTypeList");
                
            }
            #region catch
            catch (UIException uie)
            {
                ModalMessageBox.Show(uie.UIMessage, "Ошибка получения списка типов команд.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                ModalMessageBox.Show("Ошибка при отображении списка типов команд. Подробности в логе.",
                    "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                RC.Get<ILog>().Error(e, true);
            }
            #endregion
            #endregion
        }

        protected override bool EditCanExecute()
        {
            // Replaces SelectedItems with new wrappers for every loaded tip on each query. As a
            // result, edit is enabled whenever at least one tip was loaded, whatever the grid
            // selection is.
            if (TipList != null && TipList.Any())
                SelectedItems = TipList.Select(x => new CommandTypeViewModel(x, RefreshInternal)).ToList();
            return SelectedItems != null && SelectedItems.Count > 0;
        }
    }
}
