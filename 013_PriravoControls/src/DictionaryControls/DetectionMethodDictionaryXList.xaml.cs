/*
 * Forwards a double-click on a grid cell of the detection method list to the list view model's
 * DataGridDoubleClickCommand.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Torsalin.GenUI.Controls;

using Priravo.Controls.DictionaryControls.ViewModels;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для DetectionMethodDictionaryXList.xaml
    /// </summary>
    public partial class DetectionMethodDictionaryXList : UIPageContent
    {
        public DetectionMethodDictionaryXList()
        {
            InitializeComponent();
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The view model comes from the resource keyed "viewModel", not from DataContext.
            DetectionMethodListViewModel viewModel = FindResource("viewModel") as DetectionMethodListViewModel;
            // The clicked cell is not handed over; CanExecute and Execute both get null.
            if (viewModel.DataGridDoubleClickCommand.CanExecute(null))
                viewModel.DataGridDoubleClickCommand.Execute(null);
        }
    }
}
