using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Grid
{
    /// <summary>
    /// Logic for Save.xaml
    /// </summary>
    public class ButtonSave : ButtonToolBar
    {
        #region Constructor

        /// <summary>
        /// Constructor Save.
        /// </summary>
        public ButtonSave()
        {
        }

        #endregion   
    }
}
