/*
 * Handles the forest character list by forwarding a double click on a grid cell to the view
 * model's DataGridDoubleClickCommand, but only when that command can execute.
 */
using System.Windows;
using System.Windows.Input;
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.DictionaryControls
{
	/// <summary>
	/// Interaction logic for ForestCharacterDictionaryXList.xaml
	/// </summary>
	public partial class ForestCharacterDictionaryXList : UIPageContent
	{
		public ForestCharacterDictionaryXList()
		{
			InitializeComponent();
		}

		private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// The view model is looked up in the XAML resources on every double click.
			var viewModel = (ForestCharacterListViewModel)this.FindResource("viewModel");

			var command = viewModel.DataGridDoubleClickCommand;

			if (command.CanExecute(null))
			{
				command.Execute(null);
			}
		}
	}
}
