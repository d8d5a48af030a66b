using System.Windows;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Services;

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
        }
        #endregion
    }
}
