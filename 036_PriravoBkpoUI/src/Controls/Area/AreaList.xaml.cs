/*
 * Code-behind for the area list page, which only loads its XAML.
 */
using Torsalin.GenUI.Controls;

namespace Priravo.Bkpo.UI.Controls.Area
{
    /// <summary>
    /// AreaList.xaml
    /// </summary>
    public partial class AreaList : UIPageContent
    {
        public AreaList()
        {
            this.InitializeComponent();
        }
    }
}
