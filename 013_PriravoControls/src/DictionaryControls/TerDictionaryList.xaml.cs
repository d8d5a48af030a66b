/*
 * Code-behind for the Ter list page: double-clicking a grid cell runs the double-click command of
 * the view model declared in XAML as the resource "viewModel".
 */
using System.Windows;
using System.Windows.Input;
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.GenUI.Controls;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Interaction logic for TerDictionaryList.xaml
    /// </summary>
    public partial class TerDictionaryList : UIPageContent
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public TerDictionaryList()
        {
            InitializeComponent();
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var command = ((TerDictionaryListViewModel)FindResource("viewModel")).DataGridDoubleClickCommand;
            // The command gets a null parameter and runs only if it allows execution with that.
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
	}
}
