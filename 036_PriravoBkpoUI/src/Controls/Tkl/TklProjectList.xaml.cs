using Torsalin.GenUI.Controls;
using System.Windows;
using Xceed.Wpf.DataGrid;

namespace Priravo.Bkpo.UI.Controls.Tkl
{
    /// <summary>
    /// Interaction logic for TklProjectList.xaml
    /// </summary>
    public partial class TklProjectList : UIPageContent
    {
        /// <summary>
        /// Page with one Xceed data grid, dgwGrid, whose selection changes are wired in the markup.
        /// </summary>
        public TklProjectList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Обработчик события изменения выбранного объекта
        /// </summary>        
        void DataGridControlSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
        }
    }
}
