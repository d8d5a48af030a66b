using System.Windows.Controls;

using Priravo.Controls.FireControls.ViewModels;
using System.Windows;
namespace Priravo.Controls.FireControls.Views.SecondControls
{
	/// <summary>
	/// Interaction logic for Fires4CulpritFireControl.xaml
	/// </summary>
	public partial class Fires4CulpritFireControl : UserControl
	{
		public Fires4CulpritFireControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Works only when the control's DataContext is a CulpritFireControlViewModel; otherwise
		/// the date change is ignored.
		/// </summary>
		private void DateRangeExtendedControl_OnFinished(object sender, RoutedEventArgs e)
		{
			// При выборе из ButtonSet тоже обновляем навигацию
			var vm = DataContext as CulpritFireControlViewModel;
			if (vm != null)
				vm.RefreshCommand.Execute(null);
		}
	}
}
