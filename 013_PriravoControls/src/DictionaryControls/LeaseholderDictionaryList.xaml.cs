using System.Windows;
using System.Windows.Input;
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.GenUI.Controls;

namespace Priravo.Controls.DictionaryControls
{
	/// <summary>
	/// Логика взаимодействия для LeaseholderDictionaryList.xaml
	/// </summary>
	public partial class LeaseholderDictionaryList : UIPageContent
	{
		#region Constructors
		
		public LeaseholderDictionaryList()
		{
			InitializeComponent();
		}

		#endregion

		/// <summary>
		/// The grid's selection goes to the view model, whose edit and delete act on it.
		/// </summary>
		private void ctrDataGrid_SelectionChanged(object sender, RoutedEventArgs e)
		{
			(this.FindResource("viewModel") as LeaseholderDictionaryListViewModel).DataGridSelectionChangedCommand.Execute(ctrDataGrid.SelectedItems);
		}

		#region Event Handling
        
		private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// The view model is looked up on every double-click from the "viewModel" resource
			// declared by the page.
			LeaseholderDictionaryListViewModel model = (this.FindResource("viewModel") as LeaseholderDictionaryListViewModel);
			var command = model.DataGridDoubleClickCommand;
			// The command runs with a null parameter, so it acts on the selection the grid passed
			// to the view model rather than on the clicked row.
			if (command.CanExecute(null)) command.Execute(null);
		}

		#endregion
	}
}
