/*
 * Code-behind for a grid list with a date range control; when the range is finished, it runs the
 * view model's refresh command.
 */
namespace Priravo.Controls.IsdmControls
{
    using System.Windows;
    using System.Windows.Controls;
    using Priravo.Controls.IsdmControls.ViewModel;
    using Torsalin.GenUI.Controls;
    using Torsalin.ReferenceCollector;
    using Torsalin.UI.Controls;


    using Xceed.Wpf.DataGrid.Settings;

    /// <summary>
    /// Логика взаимодействия для Form28XList.xaml
    /// </summary>
    public partial class Form28XList 
    {
        #region Constructors and Destructors

        public Form28XList()
        {
            this.InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Runs RefreshCommand with no argument each time the range control reports that it is
        /// finished, so the grid reloads for the new dates.
        /// </summary>
        private void DateRangeExtendedControl_OnFinished(object sender, RoutedEventArgs e)
        {
            (this.dgwGrid.DataContext as Form28ListViewModel).RefreshCommand.Execute(null);
        }
    }
}
