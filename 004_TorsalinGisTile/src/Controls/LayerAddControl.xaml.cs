using System.Windows.Controls;

namespace Torsalin.Gis.Tile.Controls {
    /// <summary>
    /// Interaction logic for LayerAddControl.xaml
    /// </summary>
    public partial class LayerAddControl : UserControl {
        /// <summary>
        /// Builds the layer-adding popup content.
        /// </summary>
        public LayerAddControl() {
            InitializeComponent();
        }
    }
}
