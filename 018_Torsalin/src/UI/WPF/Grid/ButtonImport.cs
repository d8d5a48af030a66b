using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Grid
{
    /// <summary>
    /// Logic for Import.xaml
    /// </summary>
    public class ButtonImport : ButtonToolBar
    {
        #region Constructor

        /// <summary>
        /// Constructor Import.
        /// </summary>
        public ButtonImport()
        {
        }

        #endregion
    }
}
