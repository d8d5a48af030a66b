/*
 * Code-behind for the post type list. It forwards a cell double-click to the
 * DataGridDoubleClickCommand of the PostTypeDictionaryListViewModel stored under the "viewModel"
 * resource key.
 */
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;
using System.Windows;
using System.Windows.Input;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для PostTypeDictionaryXList.xaml
    /// </summary>
    public partial class PostTypeDictionaryXList : UIPageContent
    {
        public PostTypeDictionaryXList()
        {
            InitializeComponent();
        }

        private void Cell_MouseDoubleClick(
            object sender,
            MouseButtonEventArgs e)
        {
            var command = (FindResource("viewModel")
                as PostTypeDictionaryListViewModel)?.DataGridDoubleClickCommand;
            // Checks CanExecute first and then executes with a null parameter, so the command gets
            // no reference to the clicked cell.
            if (command.CanExecute(null))
                command.Execute(null);
        }
    }
}
