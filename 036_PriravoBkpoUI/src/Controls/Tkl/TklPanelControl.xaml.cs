/*
 * Page content that stores the data passed to Initialize and also makes it the DataContext, so the
 * XAML bindings read from it.
 */
using System.Windows;
using System.Windows.Controls;
using Torsalin.GenUI.Controls;
using Torsalin.Common;

namespace Priravo.Bkpo.UI.Controls.Tkl
{
    public partial class TklPanelControl : UIPageContent
    {
        public TklPanelControl()
        {
            InitializeComponent();
        }

        public override void Initialize(object data)
        {
            Data = data;
            DataContext = data;
        }
    }
}
