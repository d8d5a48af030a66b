/*
 * Edits incoming message types as a persistable page: the view model from the XAML resources
 * reports edits through ChangeIsDirty, which sets the dirty flag and notifies the entity monitor,
 * and Save commits the view model before the base page.
 */
using System.Windows;
using System.Windows.Input;
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.Common.Notification;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для IncomingMessageTypeDictionaryList.xaml
    /// </summary>
    public partial class IncomingMessageTypeDictionaryList : PersistablePageContent
    {
        private IncomingMessageTypeDictionaryListViewModel viewModel;

        public IncomingMessageTypeDictionaryList()
        {
            // Must run before FindResource, because the "viewModel" resource comes from the loaded
            // XAML.
            InitializeComponent();
            viewModel = FindResource("viewModel") as IncomingMessageTypeDictionaryListViewModel;
            // Gives the view model a callback so its edits can mark this page dirty.
            viewModel.ChangeIsDirty = ChangeIsDirty;
        }


        #region Реализация Карточки типа входящего сообщения

        public override bool Save()
        {
            // The && short-circuits: base.Save runs only after the view model saved, and a false
            // from either part is returned.
            return ((IPersistable)viewModel).Save() && base.Save();
        }


        private void ChangeIsDirty(bool value)
        {
            try
            {
                IsDirty = value;

                IEntityMonitor iem = RC.Get<IEntityMonitor>();
                // When RC.Get returns no monitor, only the flag changes.
                if (iem != null)
                {
                    iem.Notify<IPersistable>(EntityMonitorEvent.ChangeEntity, this);
                }
            }
            catch
            {
                // If the monitor lookup or notification throws, the error is swallowed here and
                // the flag is set again, so it does not reach the view model.
                IsDirty = value;
            }
        }
        #endregion

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Same forwarding as the other lists: the resource's command runs only when
            // CanExecute(null) allows it.
            RelayCommand command = ((IncomingMessageTypeDictionaryListViewModel)FindResource("viewModel")).DataGridDoubleClickCommand;
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
