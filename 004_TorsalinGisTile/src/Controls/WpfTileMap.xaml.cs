/*
 * Hosts a WinForms Mapsui map inside WPF and ties it to the WpfTileMapViewModel that the XAML sets
 * on ctrGrid. The constructor hands the map to the view model and builds a MapController from that
 * view model. Loaded gives LayerAddVm the popup delegates, clicks and wheel turns zoom at the
 * cursor, and Unload detaches the handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Torsalin.Gis.Tile.Controls.Model;
using Torsalin.Gis.Tile.Controls.ViewModel;
using Torsalin.Gis.Tile.Model;

namespace Torsalin.Gis.Tile.Controls {
    /// <summary>
    /// Interaction logic for WpfTileMap.xaml
    /// </summary>
    public partial class WpfTileMap : UserControl {
        private Mapsui.UI.WinForms.MapControl winFormMap;

        public WpfTileMap() {
            InitializeComponent();
            this.Loaded += WpfTileMapLoaded;

            // The view model must already exist once InitializeComponent returns; without it the
            // control cannot be built and a TileMapException is thrown.
            var dataContext = ctrGrid.DataContext as WpfTileMapViewModel;
            if ( dataContext != null ) {
                winFormMap = new Mapsui.UI.WinForms.MapControl();

                winFormMap.MouseEnter += MapMouseEnter;
                winFormMap.MouseWheel += MapMouseWheel;
                winFormMap.MouseClick += MapMouseClick;
                MapCtr.Child = winFormMap;
                // The view model receives the map before MapController is created from that view
                // model.
                dataContext.MapControl = winFormMap;
                MapController = new MapController( dataContext );
            } else {
                throw new TileMapException( "Ошибка создания контрола карты." );
            }
        }

        /// <summary>
        /// Reads the view model from AddLayerPopup rather than ctrGrid, and returns quietly if none
        /// is set, which leaves LayerAddVm without popup delegates.
        /// </summary>
        void WpfTileMapLoaded( object sender, RoutedEventArgs e ) {
            var vm = AddLayerPopup.DataContext as WpfTileMapViewModel;
            if ( vm == null ) {
                return;
            }

            vm.LayerAddVm.ClosePopup = ClosePopup;
            vm.LayerAddVm.OpenPopup = OpenPopup;
            vm.LayerAddVm.IsOpenPopup = IsOpenPopup;
        }

        private void MapMouseClick( object sender, System.Windows.Forms.MouseEventArgs e ) {
            winFormMap.Focus();

            var vm = ctrGrid.DataContext as WpfTileMapViewModel;
            if ( vm == null )
                return;

            // A click zooms only when ZoomButtonIsRepeat is false, and then only if zoom-in or
            // zoom-out mode is checked, with zoom-in taking priority.
            if ( !vm.ZoomButtonIsRepeat ) {
                if ( vm.ZoomInChecked ) {
                    winFormMap.ZoomIn( e.Location );
                } else if ( vm.ZoomOutChecked ) {
                    winFormMap.ZoomOut( e.Location );
                }
            }
        }

        private void MapMouseEnter( object sender, EventArgs e ) {

        }

        /// <summary>
        /// A positive delta (a forward notch, usually 120) zooms in at the cursor, a negative one
        /// zooms out, and zero does nothing.
        /// </summary>
        private void MapMouseWheel( object sender, System.Windows.Forms.MouseEventArgs e ) {
            if ( e.Delta > 0 ) {
                winFormMap.ZoomIn( e.Location );
            } else if ( e.Delta < 0 ) {
                winFormMap.ZoomOut( e.Location );
            }
        }

        /// <summary>
        /// Detaches the Loaded handler and every map handler the constructor attached; call it when
        /// the control is discarded.
        /// </summary>
        public void Unload() {
            this.Loaded -= WpfTileMapLoaded;
            if ( winFormMap != null ) {
                winFormMap.MouseEnter -= MapMouseEnter;
                winFormMap.MouseWheel -= MapMouseWheel;
                winFormMap.MouseClick -= MapMouseClick;
            }
        }

        public MapController MapController { get; set; }

        /// <summary>
        /// Returns -1 when no view model is set.
        /// </summary>
        public int Level {
            get {
                var vm = ctrGrid.DataContext as WpfTileMapViewModel;
                if ( vm == null )
                    return -1;

                return vm.Level;
            }
        }

        private void OpenPopup() {
            var mousePosition = Mouse.GetPosition( this );
            // The popup sits 300 left of and 10 below the pointer; for example, a pointer at (500,
            // 200) gives offsets (200, 210).
            AddLayerPopup.HorizontalOffset = mousePosition.X - 300;
            AddLayerPopup.VerticalOffset = mousePosition.Y + 10;
            AddLayerPopup.IsOpen = true;
        }

        private void ClosePopup() {
            AddLayerPopup.IsOpen = false;
        }

        private bool IsOpenPopup() {
            return AddLayerPopup.IsOpen;
        }
    }
}
