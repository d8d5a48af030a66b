/*
 * Toolbar control that drives one MapController passed to the constructor, and all map state lives
 * in that controller. Tool buttons set the map's current tool and cursor, check themselves,
 * uncheck the other tool buttons and record LastTool, which the ruler and clear-map actions later
 * restore. The action drop-down holds auto-centering and rotation toggles, scale choices, map
 * clearing and a recent-maps list that is rebuilt on every opening. It also holds layer and map
 * settings, GPX import, and export to image, clipboard or shape files. Most handlers change
 * controller state and then call SaveDefaultSet to persist it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Imaging;
using System.Data;



using Data.Gis.Model.BaseObject;
using Data.Gis.Model.MapController;
using Data.Gis.Model.GeoObject.Geometries;

using Data.Gis.Model.Models;
using MapXLib;
using AxMapXLib;
using System.Drawing.Drawing2D;

using Torsalin.Gis.MapX.Controls;
using Torsalin.Gis.MapX.Controls.Wpf;
using Torsalin.Gis.MapX.Forms;
using Torsalin.ReferenceCollector;
using Data.Gis.Services.Controllers;
using Data.Gis.Services.Interfaces;
using System.IO;

namespace Torsalin.Gis.MapX.Controls
{
    public class ctToolSelector : UserControl
    {
        /// <summary>
        /// Tool ids are built by casting integers, not taken from named ToolConstants members. The
        /// ruler handlers assign RulerTool and tbtnInfo_Click assigns InfoTool, so code reacting to
        /// the map's current tool must compare against these same values.
        /// </summary>
        private const ToolConstants RulerTool = (ToolConstants)99;
        private const ToolConstants InfoTool = (ToolConstants)100;

        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.ToolStrip toolStrip;
        public System.Windows.Forms.ToolStripButton tbtnZoomIn;
        public System.Windows.Forms.ToolStripButton tbtnZoomOut;
        public System.Windows.Forms.ToolStripButton tbtnSelect;
        public System.Windows.Forms.ToolStripMenuItem tbntRuler;
        public System.Windows.Forms.ToolStripButton tbtnPan;
        public System.Windows.Forms.ToolStripButton tbtnInfo;
        public System.Windows.Forms.ToolStripButton tbtnShowLayerPanel;
        public System.Windows.Forms.ToolStripButton tbtnFindObject;
        public System.Windows.Forms.ToolStripMenuItem tbtnSettings;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        public System.Windows.Forms.ToolStripMenuItem импортToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem трекToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem облетToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem вКартинкуToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem вShapeToolStripMenuItem;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        public System.Windows.Forms.ToolStripMenuItem очиститьКартуToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem поворачиватьКартуToolStripMenuItem;
        /// <summary>
        /// Drop-down holding the ruler and area items; its Checked state is the ruler on/off flag
        /// that tbntRuler_Click toggles.
        /// </summary>
        public MyToolStripDropDownButton tbtnRulerArea;
        public System.Windows.Forms.ToolStripMenuItem tbtnArea;
        public System.Windows.Forms.ToolStripDropDownButton tbtnAction;
        public System.Windows.Forms.ToolStripMenuItem автоцентрированиеToolStripMenuItem;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        public System.Windows.Forms.ToolStripMenuItem выбратьПроизвольныйМасштабToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem вернутьсяКМасштабуПоУмолчаниюToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem настройкиКартыToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem последниеИспользуемыеToolStripMenuItem;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        public System.Windows.Forms.ToolStripButton tbtnSignature;
        public ToolStripCheckBox автоцентрированиеtoolStripCheckBox;
        private System.Windows.Forms.ToolStripMenuItem экспортКартыВБуферОбменаToolStripMenuItem;
        public System.Windows.Forms.ToolStripButton btnSelectMap;

        /// <summary>
        /// Holds the last of ZoomIn, ZoomOut, Selection, Pan or Info chosen; the ruler never sets
        /// it. It is handed to SetCurrentTool when the ruler is switched off or the map is cleared.
        /// </summary>
        public MapTools LastTool { get; set; }
        private MapController ParentMapController { get; set; }
        /// <summary>
        /// Copies tbtnRulerArea.Checked after each tbntRuler_Click. IsAreaRuler is true only when
        /// that click came from the area item and turned the ruler on.
        /// </summary>
        public bool IsRuler { get; set; }
        public bool IsAreaRuler { get; set; }

        #region Конструкторы контролов
        public ctToolSelector(MapController ParentMapController)
        {
            // InitializeComponent must run first, because every following line uses items it
            // creates.
            InitializeComponent();
            автоцентрированиеtoolStripCheckBox.CheckBoxControl.CheckAlign = ContentAlignment.MiddleRight;
            this.ParentMapController = ParentMapController;
            if (ParentMapController.IsAutoCentering)
                автоцентрированиеToolStripMenuItem.Image = Torsalin.Gis.MapX.Properties.Resources.check2__2_;

            // Checked is assigned before the CheckedChanged subscription below, so this initial
            // value does not fire the toggle handler and flip IsAutoCentering.
            автоцентрированиеtoolStripCheckBox.Checked = ParentMapController.IsAutoCentering;

            автоцентрированиеtoolStripCheckBox.CheckedChanged += new EventHandler(автоцентрированиеToolStripMenuItem_Click);

            if (ParentMapController.IsMapRotate)
                поворачиватьКартуToolStripMenuItem.Image = Torsalin.Gis.MapX.Properties.Resources.check2__2_;
        }

        #endregion



        /// <summary>
        /// Rebuilds the recent-maps submenu on each opening from the QuickMap entries, newest Time
        /// first, at most ten. The submenu is disabled when there are no entries. Entries whose
        /// file no longer exists are skipped.
        /// </summary>
        private void tbtnAction_DropDownOpening(object sender, EventArgs e)
        {
            последниеИспользуемыеToolStripMenuItem.DropDownItems.Clear();
            // res is a deferred query, so Count() and the foreach below each evaluate it over
            // QMaps.
            var res = RC.Get<IQuickMapSaver>().QMaps.Values.OrderByDescending(q => q.Time).Take(10);
            if (res.Count() == 0)
            {
                последниеИспользуемыеToolStripMenuItem.Enabled = false;
                return;
            }
            else
                последниеИспользуемыеToolStripMenuItem.Enabled = true;
            foreach (QuickMap s in res)
            {
                if (!File.Exists(s.Path))
                    continue;
                // The item text shows the quoted name, or a placeholder when Name is null or
                // empty, followed by the path.
                ToolStripMenuItem menu = new ToolStripMenuItem(String.Format("Название: {0}. Путь: {1}", string.IsNullOrEmpty(s.Name)?"не задано" : "'" + s.Name + "'", s.Path));
                // Name carries the file path, which menu_Click reads back to know what to load.
                menu.Name = s.Path;
                menu.Click += new EventHandler(menu_Click);
                последниеИспользуемыеToolStripMenuItem.DropDownItems.Add(menu);
            }
        }
        
        /// <summary>
        /// Loads the map whose path is stored in the clicked item's Name; choosing the map already
        /// set as GeoSet does nothing. Any exception from loading or the follow-up steps is logged
        /// and shown as one warning.
        /// </summary>
        private void menu_Click(object sender, EventArgs e)
        {
            try
            {
                if (ParentMapController.Map.GeoSet != (sender as ToolStripMenuItem).Name)
                {
                    ParentMapController.LoadMap((sender as ToolStripMenuItem).Name);
                    // Rotation is turned off when the loaded map has raster layers, the same rule
                    // the rotation toggle enforces. SaveDefaultSet then persists that choice
                    // before mapping parameters are applied.
                    if (ParentMapController.MapControl.HasRasterLayer())
                        ParentMapController.IsMapRotate = false;
                    ParentMapController.SaveDefaultSet();
                    ParentMapController.SetMappingParameters();
                    ParentMapController.Map.Invalidate();
                }
                
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
                MessageBox.Show("При загрузке карты произошли ошибки. Подробности в логе", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }



        /// <summary>
        /// Export requires at least one selected GPSFlyArea. A null selection, an empty selection
        /// and a selection with no fly areas all get the same warning and stop here.
        /// </summary>
        public void вShapeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ParentMapController.SelectObjects == null || ParentMapController.SelectObjects.Count == 0)
            {
                MessageBox.Show("Выделите на карте хотя бы один облет для экспорта", "ГИС", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!ParentMapController.SelectObjects.Where(fArea => fArea is Data.Gis.Model.BaseObject.GPSFlyArea).Any())
            {
                MessageBox.Show("Выделите на карте хотя бы один облет для экспорта", "ГИС", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Shape ESRI (*.shp)|*.shp|MapInfo TAB (*.tab)|*.tab";
            dialog.Title = 
                "Экспорт облетов";
            // Show the dialog and process the result.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Splitting on every dot keeps only the last piece as the extension. For example,
                // "C:\my.dir\areas.shp" gives ["C:\my", "dir\areas", "shp"], so extension is
                // "shp". Blanking that last piece and rejoining gives "C:\my.dir\areas." with a
                // trailing dot, and that string is passed as the name.
                string[] name = dialog.FileName.Split('.');
                string extension = name[name.Length - 1];
                name[name.Length - 1] = "";
                string nameFile = string.Join(".", name);
                ParentMapController.CreateLayerToExport(nameFile, extension);
            }
        }

        private void вКартинкуToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The export form receives the current zoom and paper width so it can start from the
            // on-screen scale.
            ExportFrm frm = new ExportFrm(ParentMapController, ParentMapController.Map.Zoom, ParentMapController.Map.MapPaperWidth);
            frm.ShowDialog();
        }


        public void tbtnExportToClipboard_Click(object sender, EventArgs e)
        {
            try
            {
                // k is Zoom divided by a hundredfold paper width. For example, Zoom 50 and
                // MapPaperWidth 0.25 give 50 / 25 = 2.
                double k = ParentMapController.Map.Zoom / (ParentMapController.Map.MapPaperWidth * 100d);
                // The exported image takes the map control's current pixel size.
                Size sizeMap = ParentMapController.MapControl.Size;
                ParentMapController.ExportMap(null, k, ImageFormat.Png, "clipboard.png", sizeMap.Width, sizeMap.Height);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
                MessageBox.Show("Ошибка копирования рисунка в буфер обмена.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// The wait form gets OpenFindFrm as a callback and is owned by the WPF main window.
        /// UIException shows its own UIMessage without logging, while any other exception is logged
        /// and shown as a generic error.
        /// </summary>
        public void tbtnFindObject_Click(object sender, EventArgs e)
        {
            try
            {
                IndexMapWaitForm frm = new IndexMapWaitForm(ParentMapController, this.OpenFindFrm);
                frm.Owner = System.Windows.Application.Current.MainWindow;
                frm.ShowDialog();
            }
            catch (Exceptions.UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
                MessageBox.Show("Ошибка создания формы поиска объектов.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens FindFrm as soon as any MappingParameters row has a non-empty FieldName, so one
        /// mapped parameter is enough. For rows A (empty) and B ("X"), the form opens at B. The
        /// warning is shown only when no row is mapped.
        /// </summary>
        private void OpenFindFrm()
        {
            string notFilledString = "В настройках не указаны сопоставления следующим параметрам: ";
            foreach (DataRow dr in ParentMapController.MappingParameters.Rows)
            {
                // Each name is appended before its row is checked. The final message therefore
                // lists every row only when none is mapped, and on an early return the text is
                // dropped.
                notFilledString += "\n-'" + dr["ParamName"].ToString() + "'";
                if (dr["FieldName"].ToString() != string.Empty)
                {
                    FindFrm frm = new FindFrm(ParentMapController);
                    frm.Show();
                    return;
                }

            }
            MessageBox.Show(notFilledString, "Уведомление", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Runs only when the layers dialog returns true. It first recreates User layers the dialog
        /// removed, then saves the geoset, then syncs LayerCollection with the map's layer list.
        /// Finally it refreshes the layer tree and persists settings.
        /// </summary>
        private void tbtnSettings_Click(object sender, EventArgs e)
        {
            if (ParentMapController.Map.Layers.LayersDlg(null, null))
            {
                List<string> unvisLayers = new List<string>();
                foreach (var val in ParentMapController.LayerCollection)
                    if (val.Value == LayerType.User)
                        unvisLayers.Add(val.Key);

                foreach (var name in unvisLayers)
                {
                    try
                    {
                        // Presence probe only: the result is unused, and an exception means the
                        // layer is gone from the map.
                        ParentMapController.Map.Layers._Item(name);
                    }
                    catch
                    {
                        var ss = ParentMapController.UserLayers.Values.Where(val => val.TableName == name);
                        // The missing layer is rebuilt from the first UserLayers table with the
                        // same TableName, using its Selectable, LabelVisible and Order extended
                        // properties. Each cast requires that property to exist with that type.
                        // ElementAt(0) throws when no table matches.
                        ParentMapController.CreateCustomLayer(LayerSaveType.Bullet, ss.ElementAt(0), (bool)ss.ElementAt(0).ExtendedProperties["Selectable"], (bool)ss.ElementAt(0).ExtendedProperties["LabelVisible"], (int)ss.ElementAt(0).ExtendedProperties["Order"]);
                        
                    }
                }
                try
                {
                    // A failed geoset save is ignored, and the collection sync below still runs.
                    ParentMapController.Map.SaveMapAsGeoset("map", ParentMapController.Map.GeoSet);
                }
                catch { }
           
                // deletedKeys starts as a copy of every key, and each key matched by a map layer
                // is removed from it. The copy is needed because LayerCollection is modified after
                // the loop. For example, keys {A, B} with map layers {A, C} add C and remove B.
                List<string> deletedKeys = new List<string>();
                foreach (string key in ParentMapController.LayerCollection.Keys)
                    deletedKeys.Add(key);

                // The map's Layers collection is indexed from 1 to Count, so the loop is 1-based.
                for (int i = 1; i <= ParentMapController.Map.Layers.Count; i++)
                {
                    if (!ParentMapController.LayerCollection.ContainsKey(ParentMapController.Map.Layers[i].Name))
                    {
                        // Raster layers are registered without a dataset; every other new layer
                        // gets one before being added.
                        if (ParentMapController.Map.Layers[i].Type != LayerTypeConstants.miLayerTypeRaster)
                            ParentMapController.MapControl.CreateDataset(ParentMapController.Map.Layers[i]);
                        // Layers added through the dialog are recorded as LayerType.UserLayer.
                        ParentMapController.LayerCollection.Add(ParentMapController.Map.Layers[i].Name, LayerType.UserLayer);
                    }
                    deletedKeys.Remove(ParentMapController.Map.Layers[i].Name);
                }
                foreach (string key in deletedKeys)
                    ParentMapController.LayerCollection.Remove(key);
                ParentMapController.MapControl.ctUserLayer1.UpdateTree();

                ParentMapController.SaveDefaultSet();
            }
        }



        public void tbtnZoomIn_Click(object sender, EventArgs e)
        {
            // Each tool handler repeats the same steps: set tool, set cursor, check its own
            // button, uncheck the others and record LastTool. The button is checked first, and
            // UncheckButtonsExcpectOne skips it by name, so it stays checked.
            ParentMapController.Map.CurrentTool = ToolConstants.miZoomInTool;
            ParentMapController.Map.MousePointer = CursorConstants.miZoomInCursor;
            tbtnZoomIn.Checked = true;
            UncheckButtonsExcpectOne(tbtnZoomIn.Name);
            this.LastTool = MapTools.ZoomIn;
        }

        public void tbtnZoomOut_Click(object sender, EventArgs e)
        {
            ParentMapController.Map.CurrentTool = ToolConstants.miZoomOutTool;
            ParentMapController.Map.MousePointer = CursorConstants.miZoomOutCursor;
            tbtnZoomOut.Checked = true;
            UncheckButtonsExcpectOne(tbtnZoomOut.Name);
            this.LastTool = MapTools.ZoomOut;
        }

        public void tbtnSelect_Click(object sender, EventArgs e)
        {
            ParentMapController.Map.CurrentTool = ToolConstants.miSelectTool;
            ParentMapController.Map.MousePointer = CursorConstants.miArrowCursor;
            tbtnSelect.Checked = true;
            UncheckButtonsExcpectOne(tbtnSelect.Name);
            this.LastTool = MapTools.Selection;
        }

        public void tbtnPan_Click(object sender, EventArgs e)
        {
            ParentMapController.Map.CurrentTool = ToolConstants.miPanTool;
            ParentMapController.Map.MousePointer = CursorConstants.miPanCursor;
            tbtnPan.Checked = true;
            UncheckButtonsExcpectOne(tbtnPan.Name);
            this.LastTool = MapTools.Pan;
        }
        public void tbtnInfo_Click(object sender, EventArgs e)
        {
            ParentMapController.Map.CurrentTool = InfoTool;
            ParentMapController.Map.MousePointer = CursorConstants.miCrossCursor;
            tbtnInfo.Checked = true;
            UncheckButtonsExcpectOne(tbtnInfo.Name);
            LastTool = MapTools.Info;
        }


        /// <summary>
        /// Shared by the ruler and area items, since both are wired to it. Each click toggles
        /// tbtnRulerArea. For example, clicking the area item while the ruler is off gives Checked,
        /// IsRuler and IsAreaRuler all true, and a second click makes all three false.
        /// </summary>
        public void tbntRuler_Click(object sender, EventArgs e)
        {
            ParentMapController.Map.CurrentTool = RulerTool;
            ParentMapController.Map.MousePointer = CursorConstants.miCrossCursor;
            tbtnRulerArea.Checked = !tbtnRulerArea.Checked;
            this.IsRuler = tbtnRulerArea.Checked;
            UncheckButtonsExcpectOne(tbtnRulerArea.Name);

            // A null sender is accepted and treated as the plain ruler, which sets IsAreaRuler to
            // false.
            if (sender != null && (sender as ToolStripItem).Name == tbtnArea.Name)
            {
                this.IsAreaRuler = this.IsRuler;
            }
            else
            {
                this.IsAreaRuler = false;
            }

            // Switching off clears collected ruler points and redraws. SetCurrentTool(LastTool)
            // then replaces the RulerTool assigned above.
            if (!IsRuler)
            {
                ParentMapController.RulerPoints.Clear();
                ParentMapController.Refresh();
                ParentMapController.SetCurrentTool(LastTool);
            }
        }

        /// <summary>
        /// Clicking the drop-down's own button does not toggle the ruler. It only re-applies the
        /// ruler tool and cursor when the ruler is already checked.
        /// </summary>
        private void tbtnRulerArea_Click(object sender, EventArgs e)
        {
            if (tbtnRulerArea.Checked)
            {
                ParentMapController.Map.CurrentTool = RulerTool;
                ParentMapController.Map.MousePointer = CursorConstants.miCrossCursor;
                UncheckButtonsExcpectOne(tbtnRulerArea.Name);
            }
        }

        /// <summary>
        /// Only ToolStripButton items tagged "tool" are unchecked. Untagged buttons such as the
        /// layer panel and signature buttons keep their state, and so do non-button items.
        /// </summary>
        public void UncheckButtonsExcpectOne(string btnName)
        {
            foreach (ToolStripItem elem in toolStrip.Items)
            {
                if (elem is ToolStripButton && elem.Name != btnName && elem.Tag == "tool")
                    (elem as ToolStripButton).Checked = false;
            }
        }


        private void вернутьсяКМасштабуПоУмолчаниюToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both a non-zero DefaultWidth and a DefaultCenter are required. Otherwise the user is
            // warned and the zoom is left unchanged.
            if (ParentMapController.DefaultWidth == 0 || ParentMapController.DefaultCenter == null)
            {
                MessageBox.Show("Масштаб по умолчанию не установлен.", "Уведомление", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ParentMapController.Map.ZoomTo(ParentMapController.DefaultWidth, ParentMapController.DefaultCenter.X, ParentMapController.DefaultCenter.Y);

        }

        private void выбратьПроизвольныйМасштабToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // CenterY is passed before CenterX. Zoom goes through Convert.ToInt32, which rounds
            // halves to even: 1234.5 becomes 1234 and 1235.5 becomes 1236.
            Torsalin.Gis.MapX.Forms.FreeScaleFrm frm = new Torsalin.Gis.MapX.Forms.FreeScaleFrm(ParentMapController.Map.CenterY,
                ParentMapController.Map.CenterX, Convert.ToInt32(ParentMapController.Map.Zoom), ParentMapController.Map.MapPaperWidth, ParentMapController);
            frm.ShowDialog();
        }

        /// <summary>
        /// Serves both the menu item and the toolbar check box's CheckedChanged, and each call
        /// flips IsAutoCentering once and persists it.
        /// </summary>
        public void автоцентрированиеToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ParentMapController.IsAutoCentering = !ParentMapController.IsAutoCentering;
            // Detaching the handler before setting Checked stops the assignment from re-entering
            // and flipping the flag back. When the check box itself triggered the call, Checked
            // already equals the new value.
            автоцентрированиеtoolStripCheckBox.CheckedChanged -= new EventHandler(автоцентрированиеToolStripMenuItem_Click);
            автоцентрированиеtoolStripCheckBox.Checked = ParentMapController.IsAutoCentering;
            автоцентрированиеtoolStripCheckBox.CheckedChanged += new EventHandler(автоцентрированиеToolStripMenuItem_Click);

            ParentMapController.SaveDefaultSet();
        }

        private void поворачиватьКартуToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Rotation cannot be toggled while raster layers are present, and the flag stays as it
            // was.
            if (ParentMapController.MapControl.HasRasterLayer())
            {
                MessageBox.Show("Карта не может быть повернута, т.к. содержит растровые слои", "Уведомление", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ParentMapController.IsMapRotate = !ParentMapController.IsMapRotate;
            ParentMapController.SaveDefaultSet();
            // Turning rotation off resets Rotation to 0, while turning it on leaves the current
            // angle to other code.
            if (!ParentMapController.IsMapRotate)
                ParentMapController.Map.Rotation = 0;
        }

        private void настройкиКартыToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Errors from the settings form are logged only, and no message is shown.
                Torsalin.Gis.MapX.Forms.SettingsFrm frm = new Torsalin.Gis.MapX.Forms.SettingsFrm(ParentMapController);
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
            }
        }

        public void tbtnShowLayerPanel_Click(object sender, EventArgs e)
        {
            tbtnShowLayerPanel.Checked = !tbtnShowLayerPanel.Checked;
            // The layer panel is collapsed exactly when the button is unchecked.
            ParentMapController.MapControl.splitContainer1.Panel1Collapsed = !tbtnShowLayerPanel.Checked;
        }

        private void облетToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "Gpx|*gpx";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Each GPX track becomes a GPSFlyArea whose id is the first 10 characters of a
                    // 32-character "N"-format Guid.
                    List<GPSTrack> tracks = Data.Gis.Services.Converters.GPX.GpxToTracks(dialog.FileName);
                    BoundingBox box = BoundingBox.Empty;
                    foreach (GPSTrack t in tracks)
                    {
                        GPSFlyArea fa = new GPSFlyArea(Guid.NewGuid().ToString("N").Remove(10), t);
                        // Only areas with more than two track points are drawn, but every area
                        // still widens the bounding box used for centering.
                        if (fa.TrackFlyArea.TrackPoints.Count > 2)
                            ParentMapController.DrawFlyArea(fa, true);
                        // The box starts Empty; the first area copies its Min and Max, and later
                        // ones are joined. The map then centers once on the union. With no tracks,
                        // the box stays Empty when passed to CenteringToObject.
                        if (box.IsEmpty)
                            box = new BoundingBox(fa.GetBoundingBox().Min, fa.GetBoundingBox().Max); 
                        else
                            box = box.Join(fa.GetBoundingBox());
                    }
                    ParentMapController.CenteringToObject(box);
                }
            }
            catch (System.InvalidOperationException ex)
            {
                MessageBox.Show(ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
                MessageBox.Show("Ошибка при отрисовки контура.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same import flow as the fly-area handler, but every track is drawn whatever its point
        /// count.
        /// </summary>
        private void трекToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "Gpx|*gpx";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    List<GPSTrack> tracks = Data.Gis.Services.Converters.GPX.GpxToTracks(dialog.FileName);
                    BoundingBox box = BoundingBox.Empty;
                    foreach(GPSTrack t in tracks)
                    {
                        // Imported tracks are drawn at once, without their points, and do not center
                        // one by one. A single CenteringToObject call follows the loop.
                        ParentMapController.DrawGPSTrack(t, false, false);
                        if (box.IsEmpty)
                            box = new BoundingBox(t.GetBoundingBox().Min, t.GetBoundingBox().Max); 
                        else
                            box = box.Join(t.GetBoundingBox());
                    }

                    ParentMapController.CenteringToObject(box);
                }
            }
            catch (System.InvalidOperationException ex)
            {
                MessageBox.Show(ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
                MessageBox.Show("Ошибка при отрисовки контура.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// User layers, ruler state and tool are reset first. The controller's in-memory object
        /// collections are then emptied and the layer tree is rebuilt. RaiseClearMap comes last, so
        /// listeners see the emptied state.
        /// </summary>
        private void очиститьКартуToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ParentMapController.ClearUserLayers();
            ParentMapController.RulerPoints.Clear();
            tbtnRulerArea.Checked = false;
            ParentMapController.Refresh();
            ParentMapController.SetCurrentTool(LastTool);
            ParentMapController.GpsEvents.Clear();
            ParentMapController.GpsTracks.Clear();
            ParentMapController.GpsFlyAreas.Clear();
            ParentMapController.Lines.Clear();
            ParentMapController.MobileObjects.Clear();
            ParentMapController.Bitmaps.Clear();
            ParentMapController.Polygones.Clear();
            ParentMapController.MapControl.ctUserLayer1.UpdateTree();
            ParentMapController.RaiseClearMap();
        }

        /// <summary>
        /// CheckOnClick flips Checked before Click is raised, so both the Fire and ISDM layers'
        /// AutoLabel take the new button state.
        /// </summary>
        private void tbtnSignature_Click(object sender, EventArgs e)
        {
            (ParentMapController.Map.Layers[StaticTablesDict.Fire] as Layer).AutoLabel = (ParentMapController.Map.Layers[StaticTablesDict.ISDM] as Layer).AutoLabel = tbtnSignature.Checked;
        }

        private void btnSelectMap_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Выберите файл карты...";
            dialog.Filter = "GeoSet|*gst";
            // The dialog opens in the folder of the currently loaded GeoSet when one is set.
            if (ParentMapController.Map.GeoSet != "")
                dialog.InitialDirectory = System.IO.Path.GetDirectoryName(ParentMapController.Map.GeoSet);
            dialog.Multiselect = false;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (ParentMapController.Map.GeoSet != dialog.FileName)
                    {
                        // A load failure is passed on to the outer handler, so the mapping and
                        // saving steps below do not run.
                        ParentMapController.LoadMap(dialog.FileName);
                        if (ParentMapController.MapControl.HasRasterLayer())
                            ParentMapController.IsMapRotate = false;
                    }
                    // Mapping parameters are read from the chosen file and saved under the current
                    // GeoSet, which is the chosen file once loading has succeeded.
                    var setingsDt = MappingParameter.ReadMappingParameters(dialog.FileName);
                    // The quick-map entry is named after the file without its extension: for
                    // example, "D:\maps\region.gst" gives "region", which is also used as the
                    // table name.
                    RC.Get<IQuickMapSaver>().AddPathToTable(ParentMapController.Map.GeoSet, System.IO.Path.GetFileNameWithoutExtension(dialog.FileName));
                    setingsDt.TableName = System.IO.Path.GetFileNameWithoutExtension(dialog.FileName);
                    // Settings are saved, then the mapping parameters are written under the
                    // current GeoSet, and only after that applied to the controller.
                    ParentMapController.SaveDefaultSet();
                    MappingParameter.SaveMappingParameters(setingsDt, ParentMapController.Map.GeoSet);
                    ParentMapController.SetMappingParameters();
                    ParentMapController.Map.Invalidate();
                }

                catch (Exception ex)
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
                    MessageBox.Show("При загрузке карты произошли ошибки. Подробности в логе", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }        

        /// <summary>
        /// Disposes designer components only when called from Dispose(), not from a finalizer, then
        /// lets the base class release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar. The Tag "tool" marks the zoom, select, pan, ruler-area and info
        /// buttons that UncheckButtonsExcpectOne manages. Both ruler and area items share
        /// tbntRuler_Click, and tbtnSignature starts checked with CheckOnClick. The auto-centering
        /// check box gets no handler here; the constructor attaches it after setting its initial
        /// value.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctToolSelector));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tbtnZoomIn = new System.Windows.Forms.ToolStripButton();
            this.tbtnZoomOut = new System.Windows.Forms.ToolStripButton();
            this.tbtnSelect = new System.Windows.Forms.ToolStripButton();
            this.tbtnPan = new System.Windows.Forms.ToolStripButton();
            this.tbtnRulerArea = new MyToolStripDropDownButton();
            this.tbntRuler = new System.Windows.Forms.ToolStripMenuItem();
            this.tbtnArea = new System.Windows.Forms.ToolStripMenuItem();
            this.tbtnInfo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnShowLayerPanel = new System.Windows.Forms.ToolStripButton();
            this.btnSelectMap = new System.Windows.Forms.ToolStripButton();
            this.tbtnAction = new System.Windows.Forms.ToolStripDropDownButton();
            this.автоцентрированиеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.поворачиватьКартуToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.выбратьПроизвольныйМасштабToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.вернутьсяКМасштабуПоУмолчаниюToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.очиститьКартуToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.последниеИспользуемыеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.настройкиКартыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tbtnSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.импортToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.трекToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.облетToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.вКартинкуToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.экспортКартыВБуферОбменаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.вShapeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnFindObject = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnSignature = new System.Windows.Forms.ToolStripButton();
            this.автоцентрированиеtoolStripCheckBox = new ToolStripCheckBox();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtnZoomIn,
            this.tbtnZoomOut,
            this.tbtnSelect,
            this.tbtnPan,
            this.tbtnRulerArea,
            this.tbtnInfo,
            this.toolStripSeparator4,
            this.tbtnShowLayerPanel,
            this.btnSelectMap,
            this.tbtnAction,
            this.toolStripSeparator10,
            this.tbtnFindObject,
            this.toolStripSeparator1,
            this.tbtnSignature,
            this.автоцентрированиеtoolStripCheckBox});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(955, 31);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // tbtnZoomIn
            // 
            this.tbtnZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnZoomIn.Image = Torsalin.Gis.MapX.Properties.Resources.zoom_in;
            this.tbtnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnZoomIn.Name = "tbtnZoomIn";
            this.tbtnZoomIn.Size = new System.Drawing.Size(28, 28);
            this.tbtnZoomIn.Tag = "tool";
            this.tbtnZoomIn.Text = "toolStripButton1";
            this.tbtnZoomIn.ToolTipText = "Увеличить карту";
            this.tbtnZoomIn.Click += new System.EventHandler(this.tbtnZoomIn_Click);
            // 
            // tbtnZoomOut
            // 
            this.tbtnZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnZoomOut.Image = Torsalin.Gis.MapX.Properties.Resources.zoom_out;
            this.tbtnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnZoomOut.Name = "tbtnZoomOut";
            this.tbtnZoomOut.Size = new System.Drawing.Size(28, 28);
            this.tbtnZoomOut.Tag = "tool";
            this.tbtnZoomOut.Text = "toolStripButton1";
            this.tbtnZoomOut.ToolTipText = "Уменьшить карту";
            this.tbtnZoomOut.Click += new System.EventHandler(this.tbtnZoomOut_Click);
            // 
            // tbtnSelect
            // 
            this.tbtnSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnSelect.Image = Torsalin.Gis.MapX.Properties.Resources.stock_draw_selection;
            this.tbtnSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnSelect.Name = "tbtnSelect";
            this.tbtnSelect.Size = new System.Drawing.Size(28, 28);
            this.tbtnSelect.Tag = "tool";
            this.tbtnSelect.Text = "toolStripButton1";
            this.tbtnSelect.ToolTipText = "Выбор объектов на карте";
            this.tbtnSelect.Click += new System.EventHandler(this.tbtnSelect_Click);
            // 
            // tbtnPan
            // 
            this.tbtnPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnPan.Image = Torsalin.Gis.MapX.Properties.Resources.stock_zoom_shift;
            this.tbtnPan.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnPan.Name = "tbtnPan";
            this.tbtnPan.Size = new System.Drawing.Size(28, 28);
            this.tbtnPan.Tag = "tool";
            this.tbtnPan.Text = "toolStripButton1";
            this.tbtnPan.ToolTipText = "Переместить карту";
            this.tbtnPan.Click += new System.EventHandler(this.tbtnPan_Click);
            // 
            // tbtnRulerArea
            // 
            this.tbtnRulerArea.Checked = false;
            this.tbtnRulerArea.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnRulerArea.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbntRuler,
            this.tbtnArea});
            this.tbtnRulerArea.Image = Torsalin.Gis.MapX.Properties.Resources.RulerHS;
            this.tbtnRulerArea.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnRulerArea.Name = "tbtnRulerArea";
            this.tbtnRulerArea.Size = new System.Drawing.Size(37, 28);
            this.tbtnRulerArea.Tag = "tool";
            this.tbtnRulerArea.Click += new System.EventHandler(this.tbtnRulerArea_Click);
            // 
            // tbntRuler
            // 
            this.tbntRuler.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbntRuler.Name = "tbntRuler";
            this.tbntRuler.Size = new System.Drawing.Size(126, 22);
            this.tbntRuler.Text = "Линейка";
            this.tbntRuler.Click += new System.EventHandler(this.tbntRuler_Click);
            // 
            // tbtnArea
            // 
            this.tbtnArea.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbtnArea.Name = "tbtnArea";
            this.tbtnArea.Size = new System.Drawing.Size(126, 22);
            this.tbtnArea.Text = "Площадь";
            this.tbtnArea.ToolTipText = "Площадь";
            this.tbtnArea.Click += new System.EventHandler(this.tbntRuler_Click);
            // 
            // tbtnInfo
            // 
            this.tbtnInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnInfo.Image = Torsalin.Gis.MapX.Properties.Resources.information_1;
            this.tbtnInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnInfo.Name = "tbtnInfo";
            this.tbtnInfo.Size = new System.Drawing.Size(28, 28);
            this.tbtnInfo.Tag = "tool";
            this.tbtnInfo.Text = "toolStripButton1";
            this.tbtnInfo.ToolTipText = "Информация по карте";
            this.tbtnInfo.Click += new System.EventHandler(this.tbtnInfo_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 31);
            // 
            // tbtnShowLayerPanel
            // 
            this.tbtnShowLayerPanel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnShowLayerPanel.Image = Torsalin.Gis.MapX.Properties.Resources.text_tree;
            this.tbtnShowLayerPanel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnShowLayerPanel.Name = "tbtnShowLayerPanel";
            this.tbtnShowLayerPanel.Size = new System.Drawing.Size(28, 28);
            this.tbtnShowLayerPanel.Text = "toolStripButton1";
            this.tbtnShowLayerPanel.ToolTipText = "Панель видимости слоев";
            this.tbtnShowLayerPanel.Click += new System.EventHandler(this.tbtnShowLayerPanel_Click);
            // 
            // btnSelectMap
            // 
            this.btnSelectMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSelectMap.Image = Torsalin.Gis.MapX.Properties.Resources.Folder32x32;
            this.btnSelectMap.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectMap.Name = "btnSelectMap";
            this.btnSelectMap.Size = new System.Drawing.Size(28, 28);
            this.btnSelectMap.Text = "toolStripButton1";
            this.btnSelectMap.ToolTipText = "Выбрать карту";
            this.btnSelectMap.Click += new System.EventHandler(this.btnSelectMap_Click);
            // 
            // tbtnAction
            // 
            this.tbtnAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnAction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.автоцентрированиеToolStripMenuItem,
            this.поворачиватьКартуToolStripMenuItem,
            this.toolStripSeparator2,
            this.выбратьПроизвольныйМасштабToolStripMenuItem,
            this.вернутьсяКМасштабуПоУмолчаниюToolStripMenuItem,
            this.очиститьКартуToolStripMenuItem,
            this.toolStripSeparator3,
            this.последниеИспользуемыеToolStripMenuItem,
            this.настройкиКартыToolStripMenuItem,
            this.tbtnSettings,
            this.toolStripSeparator5,
            this.импортToolStripMenuItem,
            this.вКартинкуToolStripMenuItem,
            this.экспортКартыВБуферОбменаToolStripMenuItem,
            this.вShapeToolStripMenuItem});
            this.tbtnAction.Image = Torsalin.Gis.MapX.Properties.Resources.preferences;
            this.tbtnAction.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnAction.Name = "tbtnAction";
            this.tbtnAction.Size = new System.Drawing.Size(37, 28);
            this.tbtnAction.Text = "Настройки и действия";
            this.tbtnAction.DropDownOpening += new System.EventHandler(this.tbtnAction_DropDownOpening);
            // 
            // автоцентрированиеToolStripMenuItem
            // 
            this.автоцентрированиеToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.автоцентрированиеToolStripMenuItem.Name = "автоцентрированиеToolStripMenuItem";
            this.автоцентрированиеToolStripMenuItem.Size = new System.Drawing.Size(306, 30);
            this.автоцентрированиеToolStripMenuItem.Text = "Автоцентрирование";
            this.автоцентрированиеToolStripMenuItem.Click += new System.EventHandler(this.автоцентрированиеToolStripMenuItem_Click);
            // 
            // поворачиватьКартуToolStripMenuItem
            // 
            this.поворачиватьКартуToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.поворачиватьКартуToolStripMenuItem.Name = "поворачиватьКартуToolStripMenuItem";
            this.поворачиватьКартуToolStripMenuItem.Size = new System.Drawing.Size(306, 30);
            this.поворачиватьКартуToolStripMenuItem.Text = "Поворачивать карту";
            this.поворачиватьКартуToolStripMenuItem.Click += new System.EventHandler(this.поворачиватьКартуToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(303, 6);
            // 
            // выбратьПроизвольныйМасштабToolStripMenuItem
            // 
            this.выбратьПроизвольныйМасштабToolStripMenuItem.Name = "выбратьПроизвольныйМасштабToolStripMenuItem";
            this.выбратьПроизвольныйМасштабToolStripMenuItem.Size = new System.Drawing.Size(306, 30);
            this.выбратьПроизвольныйМасштабToolStripMenuItem.Text = "Установить масштаб";
            this.выбратьПроизвольныйМасштабToolStripMenuItem.Click += new System.EventHandler(this.выбратьПроизвольныйМасштабToolStripMenuItem_Click);
            // 
            // вернутьсяКМасштабуПоУмолчаниюToolStripMenuItem
            // 
            this.вернутьсяКМасштабуПоУмолчаниюToolStripMenuItem.Name = "вернутьсяКМасштабуПоУмолчаниюToolStripMenuItem";
            this.вернутьсяКМасштабуПоУмолчаниюToolStripMenuItem.Size = new System.Drawing.Size(306, 30);
            this.вернутьсяКМасштабуПоУмолчаниюToolStripMenuItem.Text = "Вернуться к масштабу по умолчанию";
            this.вернутьсяКМасштабуПоУмолчаниюToolStripMenuItem.Click += new System.EventHandler(this.вернутьсяКМасштабуПоУмолчаниюToolStripMenuItem_Click);
            // 
            // очиститьКартуToolStripMenuItem
            // 
            this.очиститьКартуToolStripMenuItem.Name = "очиститьКартуToolStripMenuItem";
            this.очиститьКартуToolStripMenuItem.Size = new System.Drawing.Size(306, 30);
            this.очиститьКартуToolStripMenuItem.Text = "Очистить карту";
            this.очиститьКартуToolStripMenuItem.Click += new System.EventHandler(this.очиститьКартуToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(303, 6);
            // 
            // последниеИспользуемыеToolStripMenuItem
            // 
            this.последниеИспользуемыеToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.последниеИспользуемыеToolStripMenuItem.Name = "последниеИспользуемыеToolStripMenuItem";
            this.последниеИспользуемыеToolStripMenuItem.Size = new System.Drawing.Size(306, 30);
            this.последниеИспользуемыеToolStripMenuItem.Text = "Последние используемые карты";
            // 
            // настройкиКартыToolStripMenuItem
            // 
            this.настройкиКартыToolStripMenuItem.Image = Torsalin.Gis.MapX.Properties.Resources.preferences_2;
            this.настройкиКартыToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.настройкиКартыToolStripMenuItem.Name = "настройкиКартыToolStripMenuItem";
            this.настройкиКартыToolStripMenuItem.Size = new System.Drawing.Size(306, 30);
            this.настройкиКартыToolStripMenuItem.Text = "Настройки карты и стилей отображения";
            this.настройкиКартыToolStripMenuItem.Click += new System.EventHandler(this.настройкиКартыToolStripMenuItem_Click);
            // 
            // tbtnSettings
            // 
            this.tbtnSettings.Name = "tbtnSettings";
            this.tbtnSettings.Size = new System.Drawing.Size(306, 30);
            this.tbtnSettings.Text = "Настройки слоев";
            this.tbtnSettings.ToolTipText = "Настройки слоев";
            this.tbtnSettings.Click += new System.EventHandler(this.tbtnSettings_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(303, 6);
            // 
            // импортToolStripMenuItem
            // 
            this.импортToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.трекToolStripMenuItem,
            this.облетToolStripMenuItem});
            this.импортToolStripMenuItem.Name = "импортToolStripMenuItem";
            this.импортToolStripMenuItem.Size = new System.Drawing.Size(306, 30);
            this.импортToolStripMenuItem.Text = "Импорт";
            // 
            // трекToolStripMenuItem
            // 
            this.трекToolStripMenuItem.Name = "трекToolStripMenuItem";
            this.трекToolStripMenuItem.Size = new System.Drawing.Size(108, 22);
            this.трекToolStripMenuItem.Text = "Трек";
            this.трекToolStripMenuItem.Click += new System.EventHandler(this.трекToolStripMenuItem_Click);
            // 
            // облетToolStripMenuItem
            // 
            this.облетToolStripMenuItem.Name = "облетToolStripMenuItem";
            this.облетToolStripMenuItem.Size = new System.Drawing.Size(108, 22);
            this.облетToolStripMenuItem.Text = "Облет";
            this.облетToolStripMenuItem.Click += new System.EventHandler(this.облетToolStripMenuItem_Click);
            // 
            // вКартинкуToolStripMenuItem
            // 
            this.вКартинкуToolStripMenuItem.Image = Torsalin.Gis.MapX.Properties.Resources.camera2;
            this.вКартинкуToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.вКартинкуToolStripMenuItem.Name = "вКартинкуToolStripMenuItem";
            this.вКартинкуToolStripMenuItem.Size = new System.Drawing.Size(306, 30);
            this.вКартинкуToolStripMenuItem.Text = "Экспорт карты в рисунок";
            this.вКартинкуToolStripMenuItem.Click += new System.EventHandler(this.вКартинкуToolStripMenuItem_Click);
            // 
            // экспортКартыВБуферОбменаToolStripMenuItem
            // 
            this.экспортКартыВБуферОбменаToolStripMenuItem.Image = Torsalin.Gis.MapX.Properties.Resources.camera2;
            this.экспортКартыВБуферОбменаToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.экспортКартыВБуферОбменаToolStripMenuItem.Name = "экспортКартыВБуферОбменаToolStripMenuItem";
            this.экспортКартыВБуферОбменаToolStripMenuItem.Size = new System.Drawing.Size(306, 30);
            this.экспортКартыВБуферОбменаToolStripMenuItem.Text = "Экспорт карты в буфер обмена";
            this.экспортКартыВБуферОбменаToolStripMenuItem.Click += new System.EventHandler(this.tbtnExportToClipboard_Click);
            // 
            // вShapeToolStripMenuItem
            // 
            this.вShapeToolStripMenuItem.Name = "вShapeToolStripMenuItem";
            this.вShapeToolStripMenuItem.Size = new System.Drawing.Size(306, 30);
            this.вShapeToolStripMenuItem.Text = "Экспорт в SHP файл";
            this.вShapeToolStripMenuItem.Click += new System.EventHandler(this.вShapeToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(6, 31);
            // 
            // tbtnFindObject
            // 
            this.tbtnFindObject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnFindObject.Image = Torsalin.Gis.MapX.Properties.Resources.find;
            this.tbtnFindObject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnFindObject.Name = "tbtnFindObject";
            this.tbtnFindObject.Size = new System.Drawing.Size(28, 28);
            this.tbtnFindObject.Text = "tbtnFindObject";
            this.tbtnFindObject.ToolTipText = "Поиск объектов на карте";
            this.tbtnFindObject.Click += new System.EventHandler(this.tbtnFindObject_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // tbtnSignature
            // 
            this.tbtnSignature.Checked = true;
            this.tbtnSignature.CheckOnClick = true;
            this.tbtnSignature.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tbtnSignature.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnSignature.Image = ((System.Drawing.Image)(resources.GetObject("tbtnSignature.Image")));
            this.tbtnSignature.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnSignature.Name = "tbtnSignature";
            this.tbtnSignature.Size = new System.Drawing.Size(28, 28);
            this.tbtnSignature.Text = "Показать/скрыть подписи пожаров";
            this.tbtnSignature.Click += new System.EventHandler(this.tbtnSignature_Click);
            // 
            // автоцентрированиеtoolStripCheckBox
            // 
            this.автоцентрированиеtoolStripCheckBox.BackColor = System.Drawing.SystemColors.Control;
            this.автоцентрированиеtoolStripCheckBox.Checked = false;
            this.автоцентрированиеtoolStripCheckBox.Margin = new System.Windows.Forms.Padding(1);
            this.автоцентрированиеtoolStripCheckBox.Name = "автоцентрированиеtoolStripCheckBox";
            this.автоцентрированиеtoolStripCheckBox.Size = new System.Drawing.Size(137, 29);
            this.автоцентрированиеtoolStripCheckBox.Text = "Автоцентрирование";
            // 
            // ctToolSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip);
            this.Name = "ctToolSelector";
            this.Size = new System.Drawing.Size(955, 56);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }

}
