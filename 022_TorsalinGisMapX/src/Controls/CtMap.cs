/*
 * Hosts a MapX map control inside a WinForms user control and wraps its layer, dataset and feature
 * calls for a parent MapController. After construction, InitMap loads a geoset and registers
 * custom tools. Through CreateDataSetsForGeoSet and CreateDataset it then builds one dataset per
 * non-raster layer from the field list in that layer's file, and adds every layer name to the
 * controller's LayerCollection. RemoveLayer, ClearMap and SetOrderToLayer later change that layer
 * set. The Create* and GetPolygonSquare methods build features through the map's FeatureFactory
 * and return features or areas. Disposal releases the ActiveX map and forces garbage collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MapXLib;
using System.IO;

using Data.Gis.Model.MapController;
using Data.Gis.Model.BaseObject;
using Torsalin.ReferenceCollector;
using Data.Gis.Model;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Torsalin.Gis.MapX.Controls
{
    public class ctMap : UserControl
    {
        #region Элементы управления

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The MapX ActiveX host, created in InitializeComponent; every map call in this class goes
        /// through it.
        /// </summary>
        public AxMapXLib.AxMap axMap;
        private System.Windows.Forms.StatusStrip statusStrip1;
        public System.Windows.Forms.ToolStripStatusLabel tlblCoordView;
        public System.Windows.Forms.ToolStripStatusLabel tlblScaleView;
        public System.Windows.Forms.SplitContainer splitContainer1;
        public ctUserLayer ctUserLayer1;
        /// <summary>
        /// Fills the same area as axMap in the right-hand split panel and starts hidden.
        /// </summary>
        internal System.Windows.Forms.Panel BigPanel;

        #endregion

        #region Свойства

        /// <summary>
        /// Ссылка на родительский MapController
        /// </summary>
        private MapController ParentMapController { get; set; }
        /// <summary>
        /// Признак отрисовки базового слоя
        /// </summary>
        public bool DrawBaseInfo { get; set; }

        #endregion
        
        /// <summary>
        /// Creating the ActiveX map in InitializeComponent is what can throw COMException when the
        /// MapX component is not available; that exception is wrapped in a UIException that keeps
        /// the original as its inner exception.
        /// </summary>
        public ctMap(MapController parentMapController)
        {
            try
            {
                InitializeComponent();
                this.DoubleBuffered = true;

                ParentMapController = parentMapController;


                // Hooks the Disposed event so the ActiveX map is released when this control is
                // disposed.
                Disposed += ctMap_Disposed;
            }
            catch (COMException e)
            {
                throw new UIException("Невозможно загрузить геоинформационную подсистему.\nУбедитесь, что установлен компонент MapInfo MapX 5.0.25.", e);
            }
        }

        /// <summary>
        /// Runs from base.Dispose, after Dispose has already cleared ParentMapController. The
        /// second GC.Collect reclaims objects whose finalizers ran during WaitForPendingFinalizers.
        /// </summary>
        void ctMap_Disposed(object sender, EventArgs e)
        {
            axMap.Dispose();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// Метод инициализации карты
        /// </summary>
        /// <param name="GeosetName"></param>
        public void InitMap(string GeosetName)
        {
            try
            {
                // Assigning the geoset loads its layers, which CreateDataSetsForGeoSet below then
                // walks; the settings that follow apply to the loaded map.
                axMap.GeoSet = GeosetName;

                // Areas are reported in square meters and map distances in meters, and
                // GetPolygonSquare results inherit these units.
                axMap.AreaUnit = AreaUnitConstants.miUnitSquareMeter;
                axMap.EditableLabels = false;
                axMap.MapUnit = MapUnitConstants.miUnitMeter;
                axMap.MousewheelSupport = MousewheelSupportConstants.miFullMousewheelSupport;
                axMap.PaperUnit = PaperUnitConstants.miPaperUnitMillimeter;
                axMap.TitleText = "";
                axMap.Title.Visible = false;
                axMap.SnapTolerance = 10;
                axMap.FeatureEditMode = 0x0002;

                CreateCustomTools();

                CreateDataSetsForGeoSet();

                // Set only when every step above succeeded; on failure it keeps its previous
                // value.
                DrawBaseInfo = true;
            }
            catch (Exception e)
            {
                // The full exception goes to the log, and the caller receives a
                // MapControllerException with a generic message instead of the original error.
                RC.Get<ILog>().Error(e, true);
                throw new MapControllerException("Ошибка загрузки карты. Подробная информация в лог-файле.");
            }
        }

        /// <summary>
        /// Метод создания специальных курсоров для карты
        /// </summary>
        private void CreateCustomTools()
        {
            // Registers four custom tools by numeric id: one point tool with a cross cursor and
            // three line tools; a tool is later chosen by these same ids.
            axMap.CreateCustomTool(99, ToolTypeConstants.miToolTypePoint, CursorConstants.miCrossCursor);
            axMap.CreateCustomTool(100, ToolTypeConstants.miToolTypeLine, CursorConstants.miCrossCursor);
            axMap.CreateCustomTool(101, ToolTypeConstants.miToolTypeLine, CursorConstants.miSelectCursor);
            axMap.CreateCustomTool(102, ToolTypeConstants.miToolTypeLine, CursorConstants.miSelectCursor);
        }
        
        /// <summary>
        /// Метод перезагрузки всех датасетов в геосете
        /// </summary>
        public void CreateDataSetsForGeoSet()
        {
            // Any existing datasets are removed first, so each call starts from an empty dataset
            // list.
            if (axMap.DataSets != null)
                if (axMap.DataSets.Count > 0)
                {
                    axMap.DataSets.RemoveAll();
                }
            // MapX collections are indexed from 1, so the loop runs from 1 to Count inclusive.
            for (int i = 1; i <= axMap.Layers.Count; i++)
            {
                // Raster layers get no dataset, but every layer, raster included, is registered in
                // LayerCollection as LayerType.Static.
                if (axMap.Layers[i].Type != LayerTypeConstants.miLayerTypeRaster)
                {
                    CreateDataset(axMap.Layers[i]);
                }
                ParentMapController.LayerCollection.Add(axMap.Layers[i].Name, LayerType.Static);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
        /// <summary>
        /// Метод создания датасетов
        /// </summary>
        /// <param name="Layer"></param>
        public void CreateDataset(Layer Layer)
        {
            // bindFields binds each column to its own name with individual aggregation and is what
            // DataSets.Add receives at the end.
            Fields fields = new Fields();
            Fields bindFields = new Fields();

            // Layers that get a dataset are made non-selectable.
            Layer.Selectable = false;

            // The layer's file is read as text in the system's default code page.
            using (StreamReader Reader = new StreamReader(Layer.FileSpec, Encoding.Default))
            {
                string CurStringOfFile;
                int FieldsCounter = 0, ReadFieldsCounter = 0;
                bool CreateMode = false;
                // The scan has two phases. Lines are skipped until one contains "fields", then the
                // following non-blank lines are parsed as field definitions until the declared
                // count is reached.
                while ((CurStringOfFile = Reader.ReadLine()) != null)
                {
                    // проверяем состояние опроса
                    if (!CreateMode)
                    {
                        if (CurStringOfFile.ToLower().Contains("fields"))
                        {
                            // The number after the keyword is the field count: "Fields 3"
                            // lower-cases to "fields 3", and stripping "fields" and ":" leaves
                            // "3". A non-numeric remainder makes int.Parse throw, which InitMap
                            // turns into a MapControllerException.
                            FieldsCounter = int.Parse(CurStringOfFile.ToLower().Replace("fields", "").Replace(":", "").Trim());
                            CreateMode = true;
                        }
                        continue;
                    }
                    // Reached on the first line after the last expected field, which ends the
                    // scan; later lines are never read.
                    if (FieldsCounter == ReadFieldsCounter)
                        break;
                    else
                    {
                        if (!string.IsNullOrEmpty(CurStringOfFile.Trim()))
                        {
                            // A definition such as "Name Char (30) ;" becomes "Name Char (30)" and
                            // splits on single spaces into name, type and size, so "(30)" gives a
                            // string width of 30.
                            CurStringOfFile = CurStringOfFile.Replace(";", "").Trim();
                            string[] FieldProps = CurStringOfFile.Split(' ');
                            // Stays the date type when the type word matches no case; such a line
                            // adds nothing to fields but is still counted and bound.
                            FieldTypeConstants curType = FieldTypeConstants.miTypeDate;
                            switch (FieldProps[1])
                            {
                                case "Char":
                                    fields.AddStringField(FieldProps[0], int.Parse(FieldProps[2].Replace(")", "").Replace("(", "")), false);
                                    curType = FieldTypeConstants.miTypeString;
                                    break;
                                case "Integer":
                                    fields.AddIntegerField(FieldProps[0], false);
                                    curType = FieldTypeConstants.miTypeInteger;
                                    break;
                                case "Smallint":
                                    fields.AddSmallIntField(FieldProps[0], false);
                                    curType = FieldTypeConstants.miTypeSmallInt;
                                    break;
                                case "Float":
                                    fields.AddFloatField(FieldProps[0], false);
                                    curType = FieldTypeConstants.miTypeFloat;
                                    break;
                                case "Decimal":
                                    int decimalSize = 0;
                                    int decimalPrecision = 0;
                                    // Two size layouts are accepted. "(10, 2)" splits into "(10,"
                                    // and "2)", giving size 10 and precision 2 here. "(10,2)"
                                    // arrives as one token, so the first parse of "102)" fails and
                                    // the catch splits it on the comma into 10 and 2.
                                    try
                                    {
                                        decimalSize = int.Parse(FieldProps[2].Replace(",", "").Replace("(", ""));
                                        decimalPrecision = int.Parse(FieldProps[3].Replace(")", ""));
                                    }
                                    catch
                                    {
                                        var decArray = FieldProps[2].Split(',');
                                        decimalSize = int.Parse(decArray[0].Replace("(", ""));
                                        decimalPrecision = int.Parse(decArray[1].Replace(")", ""));
                                    }
                                    fields.AddNumericField(FieldProps[0], decimalSize, decimalPrecision, false);
                                    curType = FieldTypeConstants.miTypeNumeric;
                                    break;
                                case "Date":
                                    fields.AddDateField(FieldProps[0], false);
                                    curType = FieldTypeConstants.miTypeDate;
                                    break;
                                case "Logical":
                                    fields.AddLogicalField(FieldProps[0], false);
                                    curType = FieldTypeConstants.miTypeLogical;
                                    break;
                            }
                            // Counted only for non-blank lines, so blank lines between definitions
                            // do not use up the declared count.
                            ReadFieldsCounter++;
                            bindFields.Add(FieldProps[0], FieldProps[0], AggregationFunctionConstants.miAggregationIndividual, curType);
                        }
                    }
                }
            }
            // Adds one layer dataset named after the layer and bound through bindFields.
            axMap.DataSets.Add(DatasetTypeConstants.miDataSetLayer, Layer, Layer.Name, null, null, null, bindFields, null);
        }

        /// <summary>
        /// Удалить слой
        /// </summary>
        /// <param name="LayerName"></param>
        public void RemoveLayer(string LayerName)
        {
            // The dataset is removed before its layer. A failure while removing the layer is
            // ignored, so the name is still dropped from LayerCollection.
            if (axMap.DataSets.Contains(LayerName))
            {
                axMap.DataSets.Remove(LayerName);
            }
            try
            {
                axMap.Layers.Remove(LayerName);
            }
            catch
            {
            }
            ParentMapController.LayerCollection.Remove(LayerName);
        }

        /// <summary>
        /// Очистить карту
        /// </summary>
        public void ClearMap()
        {
            // Layers are removed only when at least one dataset exists; GeoSet is cleared in every
            // case.
            if (axMap.DataSets.Count != 0)
            {
                axMap.DataSets.RemoveAll();
                axMap.Layers.RemoveAll();
            }
            axMap.GeoSet = "";
        }

        /// <summary>
        /// Метод изменения отображения слоев
        /// </summary>
        /// <param name="LayerName"></param>
        /// <param name="NewOrder"></param>
        public void SetOrderToLayer(string LayerName, short NewOrder)
        {
            // Matches on _Name and moves only the first matching layer from its 1-based position
            // to NewOrder; an unknown name leaves the order unchanged.
            for (int i = 1; i <= axMap.Layers.Count; i++)
            {
                if (axMap.Layers[i]._Name == LayerName)
                {
                    axMap.Layers.Move((short)i, NewOrder);
                    break;
                }
            }
        }

        /// <summary>
        /// Метод проверки наличия на карте растрового слоя
        /// </summary>
        /// <returns></returns>
        public bool HasRasterLayer()
        {
            // Inspects the layers of ParentMapController.Map rather than axMap, and returns on the
            // first raster layer found.
            for (int i = 1; i <= ParentMapController.Map.Layers.Count; i++)
            {
                if (ParentMapController.Map.Layers[i].Type == LayerTypeConstants.miLayerTypeRaster)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Метод создания объекта
        /// </summary>
        /// <param name="pnt"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        public Feature CreatePoint(MapXLib.Point pnt, Style style)
        {
            // Returns null instead of calling the factory once the ActiveX map has been disposed.
            if (!axMap.IsDisposed)
                return axMap.FeatureFactory.CreateSymbol(pnt, style);
            else
                return null;
        }

        /// <summary>
        /// Метод создания линии
        /// </summary>
        /// <param name="pts"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        public Feature CreateLine(Points pts, Style style)
        {
            // A null point list is handled like a disposed map and yields null.
            if (pts != null && !axMap.IsDisposed)
                return axMap.FeatureFactory.CreateLine(pts, style);
            else
                return null;
        }

        /// <summary>
        /// Метод создания полигона
        /// </summary>
        /// <param name="pts"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        public Feature CreateRegion(Points pts, Style style)
        {
            if (pts != null && !axMap.IsDisposed)
                return axMap.FeatureFactory.CreateRegion(pts, style);
            else
                return null;
        }

        /// <summary>
        /// Метод для подсчета площдаи по пиксельным координатам
        /// </summary>
        /// <param name="pnts"></param>
        /// <returns></returns>
        public double GetPolygonSquare(List<PointF> pnts)
        {
            // Each PointF becomes a map point through AddXY with X and Y used as given; the
            // region's Area is in the AreaUnit set by InitMap.
            Points pnts_MapX = new Points();
            foreach (var pnt in pnts)
            {
                pnts_MapX.AddXY(pnt.X, pnt.Y, pnts.Count + 1);
            }

            return CreateRegion(pnts_MapX, new Style()).Area;
        }

        /// <summary>
        /// Метод для подсчета площдаи по координатам
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public double GetPolygonSquare(List<GPSPoint> points)
        {
            // Fewer than three points cannot enclose an area, so 0.0 is returned without building
            // a region.
            if (points.Count < 3)
                return 0.0;

            var pnts_MapX = new PointsClass();
            MapXLib.Feature polyg;
            foreach (var point in points)
            {
                // Longitude is passed as X and latitude as Y.
                pnts_MapX.AddXY(point.Longitude, point.Latitude, points.Count + 1);
            }
            polyg = CreateRegion(pnts_MapX, new StyleClass());
            return RoundArea(polyg.Area);
        }

        /// <summary>
        /// Округление с учетом дробной части, т кмеры больше 1 кв м нет смысла печатать дробную часть
        /// </summary>
        /// <param name="realarea"></param>
        /// <returns></returns>
        public double RoundArea(double realarea)
        {
            // Precision grows as the area shrinks: 0.0456 gives 0.05 with two decimals, 0.37 gives
            // 0.4 with one, and 12.5 gives 13 with none, because midpoints round away from zero.
            // Exactly 0.1 takes the one-decimal branch.
            if (realarea < 0.1)
                return Math.Round(realarea, 2, MidpointRounding.AwayFromZero);
            else
                return Math.Round(realarea, realarea < 1 ? 1 : 0, MidpointRounding.AwayFromZero);
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Clears the controller reference before base.Dispose, which raises Disposed and so
            // runs ctMap_Disposed.
            this.ParentMapController = null;
            base.Dispose(disposing);
        }
        #endregion

        #region Инициализация компонентов

        /// <summary>
        /// Builds the layout: a fill-docked split container sits above a status strip with
        /// coordinate and scale labels. Panel1 holds the layer visibility list, starts collapsed
        /// and keeps its width on resize. Panel2 holds axMap and the hidden BigPanel, both docked
        /// to fill.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctMap));
            this.axMap = new AxMapXLib.AxMap();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tlblCoordView = new System.Windows.Forms.ToolStripStatusLabel();
            this.tlblScaleView = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.BigPanel = new System.Windows.Forms.Panel();
            this.ctUserLayer1 = new ctUserLayer();
            ((System.ComponentModel.ISupportInitialize)(this.axMap)).BeginInit();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // axMap
            // 
            this.axMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axMap.Enabled = true;
            this.axMap.Location = new System.Drawing.Point(0, 0);
            this.axMap.Name = "axMap";
            this.axMap.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axMap.OcxState")));
            this.axMap.Size = new System.Drawing.Size(669, 493);
            this.axMap.TabIndex = 0;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlblCoordView,
            this.tlblScaleView});
            this.statusStrip1.Location = new System.Drawing.Point(0, 493);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(669, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tlblCoordView
            // 
            this.tlblCoordView.Name = "tlblCoordView";
            this.tlblCoordView.Size = new System.Drawing.Size(0, 17);
            this.tlblCoordView.ToolTipText = "Широта, долгота";
            // 
            // tlblScaleView
            // 
            this.tlblScaleView.Name = "tlblScaleView";
            this.tlblScaleView.Size = new System.Drawing.Size(0, 17);
            this.tlblScaleView.ToolTipText = "Ммасштаб карты";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.ctUserLayer1);
            this.splitContainer1.Panel1Collapsed = true;
            this.splitContainer1.Panel2.Controls.Add(this.BigPanel);
            this.splitContainer1.Panel2.Controls.Add(this.axMap);
            this.splitContainer1.Size = new System.Drawing.Size(669, 493);
            this.splitContainer1.SplitterDistance = 166;
            this.splitContainer1.TabIndex = 2;
            // 
            // BigPanel
            // 
            this.BigPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BigPanel.Location = new System.Drawing.Point(0, 0);
            this.BigPanel.Name = "BigPanel";
            this.BigPanel.Size = new System.Drawing.Size(669, 493);
            this.BigPanel.TabIndex = 1;
            this.BigPanel.Visible = false;
            // 
            // ctUserLayer1
            // 
            this.ctUserLayer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctUserLayer1.HeadText = "Видимость слоев";
            this.ctUserLayer1.Location = new System.Drawing.Point(0, 0);
            this.ctUserLayer1.MapParentContoller = null;
            this.ctUserLayer1.Name = "ctUserLayer1";
            this.ctUserLayer1.Size = new System.Drawing.Size(166, 100);
            this.ctUserLayer1.TabIndex = 1;
            // 
            // ctMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.DoubleBuffered = true;
            this.Name = "ctMap";
            this.Size = new System.Drawing.Size(669, 515);
            ((System.ComponentModel.ISupportInitialize)(this.axMap)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
