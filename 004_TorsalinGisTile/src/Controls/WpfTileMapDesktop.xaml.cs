/*
 * Desktop host for the tile map. It keeps the WpfTileMapViewModel from ctrRootGrid in a field,
 * gives it the WinForms Mapsui map and a MapController, and exposes the map, zoom level and some
 * view model flags. Clicks only focus the map, while the wheel zooms at the cursor. Layer menu
 * items send their LayerItemUi through LayerCheckedCommand, either keeping one item checked or
 * allowing any number, and closing the layers menu refreshes the view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Torsalin.Gis.Tile.Controls.Model;
using Torsalin.Gis.Tile.Controls.ViewModel;
using Torsalin.Gis.Tile.Model;
using Torsalin.UI.WPF.Helpers;

namespace Torsalin.Gis.Tile.Controls {
    /// <summary>
    /// Interaction logic for WpfTileMapDesktop.xaml
    /// </summary>
    public partial class WpfTileMapDesktop : UserControl {
        private WpfTileMapViewModel viewModel;
        private Mapsui.UI.WinForms.MapControl winFormMap;

        public WpfTileMapDesktop() {
            InitializeComponent();

            // Construction fails with TileMapException if the XAML sets no view model here, so the
            // handlers below can use viewModel without checks.
            viewModel = ctrRootGrid.DataContext as WpfTileMapViewModel;
            if ( viewModel != null ) {
                winFormMap = new Mapsui.UI.WinForms.MapControl();

                winFormMap.MouseEnter += MapMouseEnter;
                winFormMap.MouseWheel += MapMouseWheel;
                winFormMap.MouseClick += MapMouseClick;
                MapCtr.Child = winFormMap;
                viewModel.MapControl = winFormMap;
                MapController = new MapController( viewModel );
            } else {
                throw new TileMapException( "Ошибка создания контрола карты." );
            }

            this.Loaded += WpfTileMapLoaded;
        }

        public MapController MapController { get; private set; }

        public Mapsui.UI.WinForms.MapControl MapControl {
            get { return winFormMap; }
        }

        public int Level {
            get {
                if ( viewModel == null )
                    return -1;

                return viewModel.Level;
            }
        }

        /// <summary>
        /// Reads false and ignores writes when there is no view model.
        /// </summary>
        public bool ToolsVisible {
            get {
                return viewModel != null && viewModel.ToolsVisible;
            }
            set {
                if ( viewModel == null )
                    return;

                viewModel.ToolsVisible = value;
            }
        }

        /// <summary>
        /// Unlike ToolsVisible, this reads true when there is no view model; writes are ignored
        /// then.
        /// </summary>
        public bool IsShowInnerErrorBox {
            get {
                return viewModel == null || viewModel.IsShowInnerErrorBox;
            }
            set {
                if ( viewModel != null ) {
                    viewModel.IsShowInnerErrorBox = value;
                }
            }
        }

        /// <summary>
        /// Gives LayerAddVm delegates that position, close and query AddLayerPopup, so the view
        /// model can drive the popup without holding a reference to it.
        /// </summary>
        void WpfTileMapLoaded( object sender, RoutedEventArgs e ) {
            viewModel.LayerAddVm.ClosePopup = ClosePopup;
            viewModel.LayerAddVm.OpenPopup = OpenPopup;
            viewModel.LayerAddVm.IsOpenPopup = IsOpenPopup;
        }

        /// <summary>
        /// Focusing the map on click lets the WinForms control receive the wheel events handled
        /// below.
        /// </summary>
        private void MapMouseClick( object sender, System.Windows.Forms.MouseEventArgs e ) {
            winFormMap.Focus();
        }

        private void MapMouseEnter( object sender, EventArgs e ) {

        }

        private void MapMouseWheel( object sender, System.Windows.Forms.MouseEventArgs e ) {
            if ( e.Delta > 0 ) {
                winFormMap.ZoomIn( e.Location );
            } else if ( e.Delta < 0 ) {
                winFormMap.ZoomOut( e.Location );
            }
        }

        public void Unload() {
            this.Loaded -= WpfTileMapLoaded;
            if ( winFormMap != null ) {
                winFormMap.MouseEnter -= MapMouseEnter;
                winFormMap.MouseWheel -= MapMouseWheel;
                winFormMap.MouseClick -= MapMouseClick;
            }
        }

        /// <summary>
        /// Places the popup 300 left of and 10 below the pointer; for example, a pointer at (500,
        /// 200) gives offsets (200, 210).
        /// </summary>
        private void OpenPopup() {
            var mousePosition = Mouse.GetPosition( this );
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

        /// <summary>
        /// Makes the menu items act like radio buttons, each item's DataContext being its
        /// LayerItemUi. For example, with A checked, clicking B leaves B checked, unchecks A and
        /// runs LayerCheckedCommand for B.
        /// </summary>
        private void concurentMenuItems( object sender, RoutedEventArgs e ) {
            var item = sender as MenuItem;
            if ( item == null )
                return;

            var parentContextMenu = TreeHelper.TryFindParent<ContextMenu>( item );
            if ( parentContextMenu == null )
                return;

            var items = parentContextMenu.Items.Cast<LayerItemUi>().ToList();
            // If the click unchecked the only checked item, the first item is checked again and no
            // command runs, so one layer stays selected.
            if ( items.All( a => a.IsChecked == false ) ) {
                items.FirstOrDefault().IsChecked = true;
                return;
            }

            // An item that was just unchecked while others remain checked needs no further work
            // and runs no command.
            if ( !item.IsChecked )
                return;

            foreach ( LayerItemUi i in items ) {
                if ( i.IsChecked ) {
                    // Items are compared with the menu item's DataContext, not with the menu item
                    // itself.
                    if ( i != item.DataContext ) {
                        i.IsChecked = false;
                    }
                }
            }

            if ( viewModel.LayerCheckedCommand.CanExecute( item.DataContext ) ) {
                viewModel.LayerCheckedCommand.Execute( item.DataContext );
            }
        }

        /// <summary>
        /// Independent toggles: each click passes the item's LayerItemUi to LayerCheckedCommand
        /// without touching the other items.
        /// </summary>
        private void nonConcurentMenuItems( object sender, RoutedEventArgs e ) {
            var item = sender as MenuItem;
            if ( item == null )
                return;

            if ( viewModel.LayerCheckedCommand.CanExecute( item.DataContext ) ) {
                viewModel.LayerCheckedCommand.Execute( item.DataContext );
            }
        }

        /// <summary>
        /// Opens the button's context menu on a normal click, placed to the right of the button.
        /// </summary>
        private void buttonWithDropMenu_Click( object sender, RoutedEventArgs e ) {
            var item = sender as Button;
            if ( item == null || item.ContextMenu == null )
                return;

            item.ContextMenu.PlacementTarget = item;
            item.ContextMenu.Placement = PlacementMode.Right;
            item.ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// The view model is refreshed with true once the layers menu closes, rather than after
        /// each item click.
        /// </summary>
        private void layersContextMenu_Closed( object sender, RoutedEventArgs e ) {
            if ( viewModel != null ) {
                viewModel.Refresh( true );
            }
        }
    }
}
