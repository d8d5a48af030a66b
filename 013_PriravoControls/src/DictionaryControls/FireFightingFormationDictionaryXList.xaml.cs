/*
 * Code-behind for the fire-fighting formation dictionary list. Its only logic hands a double click
 * on a grid cell to the DataGridDoubleClickCommand of the FireFightingFormationListViewModel
 * declared as the resource "viewModel".
 */
using Priravo.Client.ViewModel;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.Common.Querying;
using Torsalin.Enums;
using Torsalin.Exceptions;

using Torsalin.GenUI.Controls;
using Torsalin.ReferenceCollector;
using Data.Galretia.Model.Old;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using UIControls = Torsalin.GenUI.Controls;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Справочник противопожарных формирований.
    /// </summary>
    public partial class FireFightingFormationDictionaryXList : UIPageContent
    {
        #region Constructors

        public FireFightingFormationDictionaryXList()
        {
            InitializeComponent();
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Обработчик двойного щелчка на ячейке.
        /// </summary>
        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // FindResource looks the key up through this control's resources and its ancestors'.
            // The instance used is that resource, not necessarily the DataContext.
            FireFightingFormationListViewModel vm = (FindResource("viewModel") as FireFightingFormationListViewModel);
            var command = vm.DataGridDoubleClickCommand;
            // CanExecute is asked with a null parameter first, so the double click is ignored
            // whenever the command reports it cannot run.
            if (command.CanExecute(null))
                command.Execute(null);
        }

        #endregion
    }
}
