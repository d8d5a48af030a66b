using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Grid
{
    /// <summary>
    /// Logic for Cancel.xaml
    /// </summary>
    public class ButtonCancel : ButtonToolBar
    {
        #region Constructor

        /// <summary>
        /// Constructor Cancel.
        /// </summary>
        public ButtonCancel()
        {
        }

        #endregion
    }
}
