/*
 * Code-behind for a locality grid with a search box that hands user actions to a DataForFire view
 * model. A double-click on a cell runs DataGridDoubleClickCommand from the resource named
 * viewModel and then empties the search text box. The clear button instead resets the SearchWtb
 * property on the DataContext.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Threading;
using Priravo.Controls.FireControls.Model;
using Torsalin.UI.MVVM;
using Microsoft.Windows.Controls;

namespace Priravo.Controls.FireControls.SecondControls
{
    /// <summary>
    /// Interaction logic for PopulatedLocalityControl.xaml
    /// </summary>
    public partial class PopulatedLocalityControl
    {
        private DataForFire viewModel;
        #region Конструктор, инициализация

        /// <summary>
		/// Конструктор класса PopulatedLocalityControl
		/// </summary>
	    public PopulatedLocalityControl()
	    {
	        this.InitializeComponent();
	        
	    }

	    #endregion

        /// <summary>
        /// The command runs only when CanExecute(null) allows it, but the search box is emptied
        /// either way.
        /// </summary>
        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var viewModel = (DataForFire)this.FindResource("viewModel");
            RelayCommand currentCoord = viewModel.DataGridDoubleClickCommand;

            if (currentCoord.CanExecute(null))
            {
                currentCoord.Execute(null);
            }
            this.SearchWtb.Text = string.Empty;
        }

        /// <summary>
        /// Does nothing when DataContext is not a DataForFire.
        /// </summary>
        private void ButtonSearchClear_OnClick(object sender, RoutedEventArgs e)
        {
            var dataForFire = this.DataContext as DataForFire;
            if (dataForFire != null)
            {
                dataForFire.SearchWtb = string.Empty;
            }
        }
    }
}
