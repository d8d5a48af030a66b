/*
 * Hosts a WinForms map inside WPF. InitMap places the controller's map control, its restyled tool
 * selector and its layer panel into three WindowsFormsHost elements, then loads the named map.
 * ReStyleToolSelector resizes and reskins the toolstrip buttons, optionally swaps the zoom buttons
 * for repeat buttons wired to the zoom handlers here, and hides some buttons. It also adds find
 * and layer-list items under the action button, and the layer item toggles the layer host.
 * MapController is assigned only inside InitMap, and the zoom, button-state and focus members use
 * it.
 */
namespace Torsalin.Gis.MapX.Controls.Wpf
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms.Integration;
    using System.Windows.Media;

    using Torsalin.Exceptions;
    using Torsalin.Interfaces.Logging;
    using Torsalin.ReferenceCollector;
    using Data.Gis.Model.MapController;
    using Properties;

    using Size = System.Drawing.Size;
    using Color = System.Drawing.Color;
    using ToolStripItemImageScaling = System.Windows.Forms.ToolStripItemImageScaling;

    /// <summary>
    /// Логика взаимодействия для WpfMapX.xaml
    /// </summary>
    public partial class WpfMapX : UserControl
    {
        public MapController MapController { get; private set; }

        public WpfMapX()
        {
            InitializeComponent();
            Loaded += WpfMapX_Loaded;
        }

        private void WpfMapX_Loaded(object sender, RoutedEventArgs e)
        {}

        /// <summary>
        /// mapController must be a MapController instance, because its map, tool selector and layer
        /// panel are reached through that cast.
        /// </summary>
        public void InitMap(IMapController mapController, string mapName, bool zoomBtnIsRepeat)
        {
            try
            {
                // Exceptions thrown in this try, including these two checks, are logged by the
                // catch below and not passed to the caller. Only FileNotFoundException escapes.
                if (mapController == null)
                    throw new TorsalinException("mapController == null");

                // A second InitMap call after a successful assignment is refused here, so the
                // first controller stays in place.
                if (MapController != null)
                    throw new TorsalinException("mapController уже выбран.");

                wfHost.Child = (mapController as MapController).Map;

                // The tool selector is restyled before GetToolSelector's control is placed in the
                // tool host.
                ReStyleToolSelector((mapController as MapController).ToolSelector, zoomBtnIsRepeat);

                wfToolHost.Child = mapController.GetToolSelector();
                // MapController is assigned only after the map and tool hosts are filled. A
                // failure before this line leaves it null, so another InitMap call is allowed. A
                // failure in LoadMap or the layer-panel steps leaves it set.
                MapController = mapController as MapController;
                MapController.LoadMap(mapName);

                // инициализация панели управления слоями
                wfLayerHost.Visibility = System.Windows.Visibility.Collapsed;
                var layerPanel = (mapController as MapController).GetUserLayerPanel();
                // The panel is detached from any previous WinForms parent before being hosted. Its
                // Tag keeps a reference to the WPF host that layerMenu_Click shows and hides.
                layerPanel.Parent = null;
                layerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                wfLayerHost.Child = layerPanel;
                layerPanel.Tag = wfLayerHost;
            }
            catch (FileNotFoundException) { throw; }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error("Ошибка загрузки карты", ex, true);
            }
        }

        /// <summary>
        /// Public because the repeat zoom buttons in ReStyleToolSelector use it as their Click
        /// handler. Each click multiplies Zoom by 0.7, e.g. 10 becomes 7, around the current
        /// centre, and only while the control bounds are wider than 0.001.
        /// </summary>
        public void tbtnZoomIn_Click(object sender, EventArgs e)
        {
            if (MapController.Map.CtlBounds.Width > 0.001)
            {
                MapController.Map.ZoomTo(MapController.Map.Zoom * 0.7, MapController.Map.CenterX, MapController.Map.CenterY);
            }
        }

        /// <summary>
        /// Each click multiplies Zoom by 1.3, e.g. 10 becomes 13, around the current centre, and
        /// only while the control bounds are narrower than 180.
        /// </summary>
        public void tbtnZoomOut_Click(object sender, EventArgs e)
        {
            if (MapController.Map.CtlBounds.Width < 180)
            {
                MapController.Map.ZoomTo(MapController.Map.Zoom * 1.3, MapController.Map.CenterX, MapController.Map.CenterY);
            }
        }
        private void ReStyleToolSelector(Torsalin.Gis.MapX.Controls.ctToolSelector toolSelector, bool zoomBtnIsRepeat)
        {
            int buttonHeight = 0;
            // Buttons are 48 high when the primary monitor is taller than 600 pixels and 41
            // otherwise. The width is 48 in both cases.
            if (System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height > 600)
            {
                buttonHeight = 48;
            }
            else { buttonHeight = 41; }

            toolSelector.toolStrip.BackColor = Color.FromArgb(255, 233, 236, 250);
            toolSelector.toolStrip.Dock = System.Windows.Forms.DockStyle.Left;
            toolSelector.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            toolSelector.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            // With AutoSize off, the strip keeps its set size in the left-docked vertical layout.
            toolSelector.toolStrip.AutoSize = false;

            // In repeat mode, two new repeat buttons are inserted at the top of the strip at
            // indexes 0 and 1, and the selector's own zoom buttons are hidden.
            if (zoomBtnIsRepeat)
            {
                var tbtnZoomIn = new ToolStripRepeatButton();
                tbtnZoomIn.ImageScaling = ToolStripItemImageScaling.None;
                tbtnZoomIn.Image = Properties.Resources.zoom_in32;
                tbtnZoomIn.Click += new EventHandler(tbtnZoomIn_Click);
                tbtnZoomIn.AutoSize = false;
                tbtnZoomIn.Size = new Size(48, buttonHeight);
                toolSelector.toolStrip.Items.Insert(0, tbtnZoomIn);

                var tbtnZoomOut = new ToolStripRepeatButton();
                tbtnZoomOut.ImageScaling = ToolStripItemImageScaling.None;
                tbtnZoomOut.Image = Properties.Resources.zoom_out32;
                tbtnZoomOut.Click += new EventHandler(tbtnZoomOut_Click);
                tbtnZoomOut.AutoSize = false;
                tbtnZoomOut.Size = new Size(48, buttonHeight);
                toolSelector.toolStrip.Items.Insert(1, tbtnZoomOut);

                toolSelector.tbtnZoomIn.Visible = false;
                toolSelector.tbtnZoomOut.Visible = false;
            }
            else
            {
                // Without repeat mode, the existing zoom buttons are only reskinned and the import
                // menu item is hidden. In repeat mode that item stays visible.
                toolSelector.tbtnZoomIn.ImageScaling = ToolStripItemImageScaling.None;
                toolSelector.tbtnZoomIn.Image = Properties.Resources.zoom_in32;
                toolSelector.tbtnZoomIn.AutoSize = false;
                toolSelector.tbtnZoomIn.Size = new Size(48, buttonHeight);
                toolSelector.tbtnZoomOut.ImageScaling = ToolStripItemImageScaling.None;
                toolSelector.tbtnZoomOut.Image = Properties.Resources.zoom_out32;
                toolSelector.tbtnZoomOut.AutoSize = false;
                toolSelector.tbtnZoomOut.Size = new Size(48, buttonHeight);
                toolSelector.импортToolStripMenuItem.Visible = false;
            }

            toolSelector.tbtnSelect.ImageScaling = ToolStripItemImageScaling.None;
            toolSelector.tbtnSelect.Image = Properties.Resources.aero_arrow_l_32;
            toolSelector.tbtnSelect.AutoSize = false;
            toolSelector.tbtnSelect.Size = new Size(48, buttonHeight);

            toolSelector.tbtnPan.ImageScaling = ToolStripItemImageScaling.None;
            toolSelector.tbtnPan.Image = Properties.Resources.Hand_32;
            toolSelector.tbtnPan.AutoSize = false;
            toolSelector.tbtnPan.Size = new Size(48, buttonHeight);

            toolSelector.tbtnRulerArea.ImageScaling = ToolStripItemImageScaling.None;
            toolSelector.tbtnRulerArea.Image = Properties.Resources.Ruler_2_32;
            toolSelector.tbtnRulerArea.AutoSize = false;
            toolSelector.tbtnRulerArea.Size = new Size(48, buttonHeight);

            toolSelector.tbtnInfo.ImageScaling = ToolStripItemImageScaling.None;
            toolSelector.tbtnInfo.Image = Properties.Resources.info32;
            toolSelector.tbtnInfo.AutoSize = false;
            toolSelector.tbtnInfo.Size = new Size(48, buttonHeight);

            toolSelector.tbtnAction.ImageScaling = ToolStripItemImageScaling.None;
            toolSelector.tbtnAction.Image = Properties.Resources.preferences32;
            toolSelector.tbtnAction.AutoSize = false;
            toolSelector.tbtnAction.Size = new Size(48, buttonHeight);

            toolSelector.btnSelectMap.ImageScaling = ToolStripItemImageScaling.None;
            toolSelector.btnSelectMap.Image = Properties.Resources.Folder32x32;
            toolSelector.btnSelectMap.AutoSize = false;
            toolSelector.btnSelectMap.Size = new Size(48, buttonHeight);

            // remove
            toolSelector.tbtnShowLayerPanel.Visible = false;
            toolSelector.tbtnSignature.Visible = false;
            toolSelector.tbtnFindObject.Visible = false;

            toolSelector.автоцентрированиеtoolStripCheckBox.Text = "А";
            toolSelector.автоцентрированиеtoolStripCheckBox.ToolTipText = "Автоцентрирование";
            toolSelector.автоцентрированиеtoolStripCheckBox.Font = new System.Drawing.Font("Segoe UI", 11.0F);
            toolSelector.автоцентрированиеtoolStripCheckBox.BackColor = Color.FromArgb(255, 233, 236, 250);
            // Chained assignment: false is assigned to toolStripSeparator10.Visible, and that same
            // value is then assigned to toolStripSeparator1.Visible.
            toolSelector.toolStripSeparator1.Visible = toolSelector.toolStripSeparator10.Visible = false;
            toolSelector.настройкиКартыToolStripMenuItem.Image = Properties.Resources.preferences_1;
            // The new item takes its text from the hidden find button's tooltip and calls that
            // button's click handler.
            var findToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(toolSelector.tbtnFindObject.ToolTipText, Properties.Resources.find, toolSelector.tbtnFindObject_Click);
            findToolStripMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            // Inserting at index 5, and then at 6, needs the action drop-down to already hold at
            // least five items; ToolStripItemCollection.Insert throws otherwise.
            toolSelector.tbtnAction.DropDownItems.Insert(5, findToolStripMenuItem);
            var layerMenu = new System.Windows.Forms.ToolStripMenuItem("Список слоев", Properties.Resources.text_tree, toolSelector.tbtnShowLayerPanel_Click);
            layerMenu.ImageScaling = ToolStripItemImageScaling.None;
            // The item has two Click handlers: the selector's tbtnShowLayerPanel_Click passed to
            // the constructor, and layerMenu_Click, which toggles the WPF layer host.
            layerMenu.Click += new EventHandler(layerMenu_Click);
            toolSelector.tbtnAction.DropDownItems.Insert(6, layerMenu);
        }

        void layerMenu_Click(object sender, EventArgs e)
        {
            // Only Collapsed turns into Visible. Visible, or Hidden if it were ever set, turns
            // into Collapsed.
            if (wfLayerHost.Visibility == System.Windows.Visibility.Collapsed)
                wfLayerHost.Visibility = System.Windows.Visibility.Visible;
            else wfLayerHost.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// Управление состоянием кнопок на панели инструментов.
        /// Имена кнопок определены в ctToolSelector.
        /// </summary>
        /// <param name="btnName"></param>
        /// <param name="enabled"></param>
        /// <param name="visible"></param>
        /// <param name="check"></param>
        public void SetButtonState(string btnName, bool? enabled, bool? visible, bool? check)
        {
            if (MapController != null)
            {
                // Find with searchAllChildren true also searches drop-down items. Only the first
                // match is used, and only if it is a ToolStripButton, so names of menu items or
                // other item kinds are ignored.
                System.Windows.Forms.ToolStripButton btn = MapController.ToolSelector.toolStrip.Items.Find(btnName, true).FirstOrDefault() as System.Windows.Forms.ToolStripButton;
                if (btn != null)
                {
                    // A null argument leaves that property unchanged, so callers can change one
                    // state without touching the others.
                    if (enabled.HasValue) btn.Enabled = enabled.Value;
                    if (visible.HasValue) btn.Visible = visible.Value;
                    if (check.HasValue) btn.Checked = check.Value;
                }
            }
        }

        /// <summary>
        /// Requires a successful InitMap first, because MapController is dereferenced without a
        /// null check.
        /// </summary>
        public void SetFocusOnMap()
        {
            MapController.Map.BringToFront();
            MapController.Map.Focus();
        }
    }
}
