using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Grid
{
    /// <summary>
    /// Logic for OK.xaml
    /// </summary>
    public class ButtonOK : ButtonToolBar
    {
        #region Constructor

        /// <summary>
        /// Constructor OK.
        /// </summary>
        public ButtonOK()
        {
        }

        #endregion   
    }
}
