/*
 * Lists not-landing reason records and forwards a cell double-click to the view model held in this
 * control's resources.
 */
using System.Windows;
using System.Windows.Input;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;
using Priravo.Controls.DictionaryControls.ViewModels;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для NotLandingReasonDictionaryXList.xaml
    /// </summary>
    public partial class NotLandingReasonDictionaryXList : UIPageContent
    {

        public NotLandingReasonDictionaryXList()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Resolves the "viewModel" resource and executes its DataGridDoubleClickCommand with a
        /// null parameter, only when CanExecute(null) is true.
        /// </summary>
        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            RelayCommand command = (FindResource("viewModel") as NotLandingReasonListViewModel).DataGridDoubleClickCommand;
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
