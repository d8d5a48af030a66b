using System.Windows;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Services;

using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.FireForecastControls
{
    /// <summary>
    /// Список лесных пожаров
    /// </summary>
    public partial class FireForecastList : UIPageContent
    {
        #region Constructors
        /// <summary>
        /// Список лесных пожаров.
        /// </summary>
        public FireForecastList()
        {
            InitializeComponent();
            // Clearing the gestures of the shared BeginEdit command stops the grid's default keys
            // from starting an edit, so cells can't be edited from the keyboard.
            DataGridCommands.BeginEdit.InputGestures.Clear();
        }
        #endregion
    }
}
