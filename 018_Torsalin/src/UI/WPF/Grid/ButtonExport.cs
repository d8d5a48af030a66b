using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Grid
{
    /// <summary>
    /// Logic for Export.xaml
    /// </summary>
    public class ButtonExport : ButtonToolBar
    {
        #region Constructor

        /// <summary>
        /// Constructor Export.
        /// </summary>
        public ButtonExport()
        {
        }
    }
    #endregion
}
