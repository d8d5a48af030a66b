/*
 * List page for Leshoz dictionary entries that works with the view model declared as the XAML
 * resource "viewModel". It forwards cell double-clicks to that view model's command and
 * unsubscribes the view model when the page content unloads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.GenUI.Controls;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для LeshozDictionaryList.xaml
    /// </summary>
    public partial class LeshozDictionaryList : UIPageContent
    {
        public LeshozDictionaryList()
        {
            InitializeComponent();
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var vm = (LeshozDictionaryListViewModel)FindResource("viewModel");
            // The casts assume the command is a RelayCommand, and Execute is reached only when
            // CanExecute returns true.
            if (((Torsalin.UI.MVVM.RelayCommand)vm.DataGridDoubleClickCommand).CanExecute(null))
            ((Torsalin.UI.MVVM.RelayCommand)vm.DataGridDoubleClickCommand).Execute(null);
        }

        protected override void OnPageContentUnloading()
        {
            var vm = (LeshozDictionaryListViewModel)FindResource("viewModel");
            // The same resource instance used for double-clicks is unsubscribed here, on page
            // unload.
            vm.UnSubscribe();
        }
    }
}
