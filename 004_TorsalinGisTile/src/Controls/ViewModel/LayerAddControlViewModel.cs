/*
 * View model behind a popup that adds, edits or deletes a user map layer backed by a shapefile or
 * an MBTiles file. Initialize fills the form either with default styles (add mode) or from an
 * existing layer's source config and styles (edit mode); SelectFile and InitByFile then read the
 * chosen file's columns, geometry type and coordinate system. Ok either writes the edited values
 * back into the existing source config, map layer and label layer, or builds a new
 * TileSourceConfig2 and hands the created layers to the parent map view model. The layerItemUi
 * field, set only by Initialize, decides which path Ok takes and whether Delete can run. The view
 * opens and closes the popup through the ClosePopup, OpenPopup and IsOpenPopup delegates.
 */
namespace Torsalin.Gis.Tile.Controls.ViewModel
{
    using Data.Gis.Model.GeoObject.Converters.WellKnownText;
    using Torsalin.UI.MVVM;
    using Gis.Tile;
    using Gis.Tile.BruTile;
    using Gis.Tile.Controls.Model;
    using Gis.Tile.Helpers;
    using Gis.Tile.Helpers.Shape;
    using Gis.Tile.Model;
    using Gis.Tile.Model.Adjustment;
    using Mapsui.Layers;
    using Mapsui.Styles;
    using Microsoft.Win32;
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Media;
    using Brush = Mapsui.Styles.Brush;
    using Color = System.Windows.Media.Color;
    using Pen = Mapsui.Styles.Pen;

    public class LayerAddControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Display name of the sentinel "no label" entry, which Initialize always puts first in
        /// DbaseFields; comparing a selected column name with it is how Ok and GetTileSourceConfig2
        /// decide to drop labels.
        /// </summary>
        private const string EpmtyFieldName = "Нет";

        /// <summary>
        /// Parent view model that supplies the map control, the source config list and the user
        /// layer list that this popup reads and changes.
        /// </summary>
        private readonly WpfTileMapViewModel wpfTileMapViewModel;

        private RelayCommand selectFileCommand;

        private RelayCommand okCommand;

        private RelayCommand cancelCommand;

        private RelayCommand deleteCommand;

        private string fileName;

        private bool selectEnabled;

        private string layerGeomType;

        private string caption;

        private int minScale;

        private int maxScale;

        private DbaseField selectedDbaseField;

        private ObservableCollection<DbaseField> dbaseFields;

        private Color labelColor;

        private Color lineColor;

        private Color outlineColor;

        private Color fillColor;

        private ObservableCollection<int> scaleList;

        /// <summary>
        /// Null in add mode and the layer being edited in edit mode; Ok, Delete and
        /// DeleteCanExcecute all branch on it.
        /// </summary>
        private LayerItemUi layerItemUi;

        /// <summary>
        /// Holds either "EPSG:&lt;code&gt;" or a human-readable message; OkCanExecute accepts it
        /// only when it contains "EPSG".
        /// </summary>
        private string srcPrj;

        private double lineWidth;

        private double labelSize;

        private double fillWidth;

        /// <summary>
        /// Doubles as the zoom-range validity flag: "black" means MinScale &lt;= MaxScale, "red"
        /// means the range is inverted, and OkCanExecute requires "black".
        /// </summary>
        private string errorLevelColor = "black";

        private System.Windows.Visibility fullVisibility;

        public LayerAddControlViewModel(WpfTileMapViewModel wpfTileMapViewModel)
        {
            this.wpfTileMapViewModel = wpfTileMapViewModel;
            this.ScaleList = new ObservableCollection<int>();
            this.DbaseFields = new ObservableCollection<DbaseField>();
            // Initialize dereferences the parent view model, so the constructor needs a non-null
            // argument; passing null starts the form in add mode.
            this.Initialize(null);
        }

        /// <summary>
        /// Resets all form state; pass null for a new layer or an existing layer item to edit it.
        /// </summary>
        public void Initialize(LayerItemUi lItemUi)
        {
            this.FullVisibility = System.Windows.Visibility.Collapsed;
            this.SrcPrj = null;
            this.layerItemUi = lItemUi;
            // The sentinel is re-added after clearing, so index 0 is always the "no label" choice
            // and can serve as the fallback selection.
            this.DbaseFields.Clear();
            this.DbaseFields.Add(new DbaseField { ColumnName = EpmtyFieldName });
            this.ScaleList.Clear();

            if (this.wpfTileMapViewModel.MapControl != null &&
                this.wpfTileMapViewModel.MapControl.Map.Resolutions.Count > 0)
            {
                // Enumerable.Range(0, Count - 1) yields 0 through Count - 2; for example, 20 map
                // resolutions give the zoom choices 0 to 18.
                foreach (var f in Enumerable.Range(0, this.wpfTileMapViewModel.MapControl.Map.Resolutions.Count - 1))
                {
                    this.ScaleList.Add(f);
                }
            }

            // Add mode: copy colours and widths from the helper's default vector and label styles
            // so the form shows what a new layer would get.
            if (lItemUi == null)
            {
                var defStyle = TileSourcesHelper.GetDefaultVectorStyle();
                var defLabelStyle = TileSourcesHelper.GetDefaultLabelStyle();
                this.LayerGeomType = null;
                this.Caption = null;
                this.FileName = null;
                this.SelectedDbaseField = this.DbaseFields[0];
                // MaxScale is set before MinScale, and each setter re-runs
                // CheckZoomLevelAccordance; with a previous MinScale of 12, setting MaxScale to 10
                // briefly marks the range red until MinScale becomes 0.
                this.MaxScale = 10;
                this.MinScale = 0;
                this.FillColor = this.ColorFromArgb(defStyle.Fill.Color);
                this.LineColor = this.ColorFromArgb(defStyle.Line.Color);
                this.OutlineColor = this.ColorFromArgb(defStyle.Outline.Color);
                this.LabelColor = this.ColorFromArgb(defLabelStyle.ForeColor);
                this.LineWidth = defStyle.Line.Width;
                this.LabelSize = defLabelStyle.Font.Size;
                this.FillWidth = defStyle.Outline.Width;
                this.SelectEnabled = true;
            } 
            else
            {
                // Edit mode: the file cannot be changed, only styles, caption, zoom range and
                // label column.
                this.SelectEnabled = false;
                // Source configs are matched to map layers by comparing the config Id with the
                // layer Name.
                var srcTileConfig = this.wpfTileMapViewModel.GetConfig().Sources.FirstOrDefault(x => x.Id == lItemUi.Layer.Name);
                if (srcTileConfig == null)
                {
                    // Without a matching config the form falls back to add mode; the recursive
                    // call also sets layerItemUi to null, so Ok then creates a new layer instead
                    // of editing.
                    this.Initialize(null);
                    return;
                }

                this.FileName = srcTileConfig.Uri;
                this.Caption = srcTileConfig.Caption;

                // For MBTiles only file, caption and the fixed CRS are loaded; colours, widths and
                // zoom range keep whatever values they held before this call.
                if (srcTileConfig.SourceType == Gis.Tile.Model.SourceType.MbTiles)
                {
                    this.LayerGeomType = "mbtiles";
                    this.SrcPrj = "EPSG:3857";
                    this.FullVisibility = System.Windows.Visibility.Collapsed;
                } 
                else
                {
                    this.FullVisibility = System.Windows.Visibility.Visible;
                    // Re-reads the shapefile to rebuild the column list after the sentinel and to
                    // refresh geometry type and CRS.
                    this.ReadFieldsNameAndProj(srcTileConfig.Uri);
                    // The stored label column is matched by name; an empty or no longer present
                    // column falls back to the sentinel.
                    this.SelectedDbaseField = string.IsNullOrEmpty(srcTileConfig.LabelColumn) ? 
                        this.DbaseFields[0] :
                        (this.DbaseFields.FirstOrDefault(x => x.ColumnName == srcTileConfig.LabelColumn) ?? this.DbaseFields[0]);
                    // Styles are copied only when they are a VectorStyle or LabelStyle; otherwise
                    // those fields keep their previous values.
                    var vStyle = lItemUi.Layer.Style as VectorStyle;
                    var vLabelStyle = (lItemUi.Label != null ? lItemUi.Label.Style : null) as LabelStyle;
                    if (vStyle != null)
                    {
                        this.FillColor = this.ColorFromArgb(vStyle.Fill.Color);
                        this.LineColor = this.ColorFromArgb(vStyle.Line.Color);
                        this.OutlineColor = this.ColorFromArgb(vStyle.Outline.Color);
                        this.LineWidth = vStyle.Line.Width;
                        this.FillWidth = vStyle.Outline.Width;
                    }

                    if (vLabelStyle != null)
                    {
                        this.LabelColor = this.ColorFromArgb(vLabelStyle.ForeColor);
                        this.LabelSize = vLabelStyle.Font.Size;
                    }

                    this.MinScale = srcTileConfig.MinZoom;
                    this.MaxScale = srcTileConfig.MaxZoom;
                }
            }
        }

        /// <summary>
        /// Closing also clears the parent's SelectedLayUIToColor; the delegate is copied to a local
        /// before the null-check call.
        /// </summary>
        public void InvokeClosePopup()
        {
            Action closePopup = this.ClosePopup;
            closePopup?.Invoke();
            this.wpfTileMapViewModel.SelectedLayUIToColor = null;
        }

        public void InvokeOpenPopup()
        {
            Action openPopup = this.OpenPopup;
            openPopup?.Invoke();
        }

        /// <summary>
        /// Returns false when the view has not attached an IsOpenPopup delegate.
        /// </summary>
        public bool InvokeIsOpenPopup()
        {
            IsOpenPopupDelegate isOpenPopup = this.IsOpenPopup;
            if (isOpenPopup == null)
            {
                return false;
            }

            return isOpenPopup();
        }

        /// <summary>
        /// Expects FileName to be set already. MBTiles skips file reading and gets a fixed CRS; a
        /// shapefile is read for columns and projection.
        /// </summary>
        public void InitByFile()
        {
            if (this.IsMbTileFile(this.FileName))
            {
                this.LayerGeomType = "mbtiles";
                this.SrcPrj = "EPSG:3857";
                return;
            }

            this.ReadFieldsNameAndProj(this.FileName);
            if (string.IsNullOrEmpty(this.SrcPrj))
            {
                // When no EPSG code was recognised, SrcPrj gets a message instead; it contains no
                // "EPSG", so OkCanExecute keeps the Ok command disabled.
                this.SrcPrj = "Система координат слоя не поддерживается.";
            }

            // The style and label section is shown only for shapefiles; for MBTiles it stays
            // collapsed from the Initialize(null) call in SelectFile.
            this.FullVisibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Builds the config for a new layer with a fresh GUID as Id. MBTiles gets no vector style,
        /// and a label style is set only when a real column is selected.
        /// </summary>
        public TileSourceConfig2 GetTileSourceConfig2()
        {
            var isMbTile = this.IsMbTileFile(this.FileName);
            // Requires SelectedDbaseField to be non-null; Initialize always sets it to an entry of
            // DbaseFields.
            var noLabel = this.SelectedDbaseField.ColumnName == EpmtyFieldName;
            var config = new TileSourceConfig2
            {
                Id = Guid.NewGuid().ToString(),
                Caption = this.Caption,
                Uri = this.FileName,
                Crs = this.SrcPrj,
                MinZoom = this.MinScale,
                MaxZoom = this.MaxScale,
                CacheType = CacheType.None,
                SourceType = isMbTile ? Gis.Tile.Model.SourceType.MbTiles : Gis.Tile.Model.SourceType.Shape,
                LayerType = LayerType.User,
                Enabled = true,
                LabelColumn = noLabel ? null : this.SelectedDbaseField.ColumnName,
                LabelStyle = noLabel ? null : TileSourcesHelper.GetDefaultLabelStyle(),
                Style = isMbTile ? null : TileSourcesHelper.GetDefaultVectorStyle()
            };

            // Only shapefile configs carry styles, so the form's colours and widths are written
            // into the default style objects created above.
            if (config.SourceType == Gis.Tile.Model.SourceType.Shape)
            {
                var vStyle = config.Style as VectorStyle;
                var vLabelStyle = config.LabelStyle;
                if (vStyle != null)
                {
                    // The form's FillWidth sets the outline pen width, and LineWidth sets the line
                    // pen width.
                    vStyle.Fill = new Brush(this.ColorFromArgb(this.FillColor));
                    vStyle.Outline = new Pen(this.ColorFromArgb(this.OutlineColor), this.FillWidth);
                    vStyle.Line = new Pen(this.ColorFromArgb(this.LineColor), this.LineWidth);
                }

                if (vLabelStyle != null)
                {
                    vLabelStyle.ForeColor = this.ColorFromArgb(this.LabelColor);
                    // Font.Size is changed in place on the label style object that
                    // GetDefaultLabelStyle returned for this config.
                    vLabelStyle.Font.Size = this.LabelSize;
                }
            }

            return config;
        }

        public double FillWidth
        {
            get => this.fillWidth;
            set
            {
                this.fillWidth = value;
                RaisePropertyChanged(nameof(FillWidth));
            }
        }

        public double LineWidth
        {
            get => this.lineWidth;
            set
            {
                this.lineWidth = value;
                RaisePropertyChanged(nameof(LineWidth));
            }
        }

        public double LabelSize
        {
            get => this.labelSize;
            set
            {
                this.labelSize = value;
                RaisePropertyChanged(nameof(LabelSize));
            }
        }

        /// <summary>
        /// Also raises LayerGeomTypeAndCrs, because that property is built from SrcPrj; the setter
        /// is private, so only this class decides the CRS.
        /// </summary>
        public string SrcPrj
        {
            get => this.srcPrj;
            private set
            {
                this.srcPrj = value;
                RaisePropertyChanged(nameof(SrcPrj));
                RaisePropertyChanged(nameof(LayerGeomTypeAndCrs));
            }
        }

        public string FileName
        {
            get => this.fileName;
            set
            {
                this.fileName = value;
                RaisePropertyChanged(nameof(FileName));
            }
        }

        public bool SelectEnabled
        {
            get => this.selectEnabled;
            set
            {
                this.selectEnabled = value;
                RaisePropertyChanged(nameof(SelectEnabled));
            }
        }

        /// <summary>
        /// Also raises LayerGeomTypeAndCrs for the same reason as SrcPrj.
        /// </summary>
        public string LayerGeomType
        {
            get => this.layerGeomType;
            set
            {
                this.layerGeomType = value;
                RaisePropertyChanged(nameof(LayerGeomType));
                RaisePropertyChanged(nameof(LayerGeomTypeAndCrs));
            }
        }

        public string Caption
        {
            get => this.caption;
            set
            {
                this.caption = value;
                RaisePropertyChanged(nameof(Caption));
            }
        }

        public ObservableCollection<int> ScaleList
        {
            get => this.scaleList;
            private set
            {
                this.scaleList = value;
                RaisePropertyChanged(nameof(ScaleList));
            }
        }

        /// <summary>
        /// Each change re-checks that the zoom range is not inverted, which updates ErrorLevelColor
        /// and so the Ok command's enabled state.
        /// </summary>
        public int MinScale
        {
            get => this.minScale;
            set
            {
                this.minScale = value;
                RaisePropertyChanged(nameof(MinScale));
                this.CheckZoomLevelAccordance();
            }
        }

        public int MaxScale
        {
            get => this.maxScale;
            set
            {
                this.maxScale = value;
                RaisePropertyChanged(nameof(MaxScale));
                this.CheckZoomLevelAccordance();
            }
        }

        public ObservableCollection<DbaseField> DbaseFields
        {
            get => this.dbaseFields;
            private set
            {
                this.dbaseFields = value;
                RaisePropertyChanged(nameof(DbaseFields));
            }
        }

        public DbaseField SelectedDbaseField
        {
            get => this.selectedDbaseField;
            set
            {
                this.selectedDbaseField = value;
                RaisePropertyChanged(nameof(SelectedDbaseField));
            }
        }

        public Color LabelColor
        {
            get => this.labelColor;
            set
            {
                this.labelColor = value;
                RaisePropertyChanged(nameof(LabelColor));
            }
        }

        public Color LineColor
        {
            get => this.lineColor;
            set
            {
                this.lineColor = value;
                RaisePropertyChanged(nameof(LineColor));
            }
        }

        public Color OutlineColor
        {
            get => this.outlineColor;
            set
            {
                this.outlineColor = value;
                RaisePropertyChanged(nameof(OutlineColor));
            }
        }

        public Color FillColor
        {
            get => this.fillColor;
            set
            {
                this.fillColor = value;
                RaisePropertyChanged(nameof(FillColor));
            }
        }

        /// <summary>
        /// In this class it is written only by CheckZoomLevelAccordance, with the values "black" or
        /// "red".
        /// </summary>
        public string ErrorLevelColor
        {
            get => this.errorLevelColor;
            set
            {
                this.errorLevelColor = value;
                RaisePropertyChanged(nameof(ErrorLevelColor));
            }
        }

        /// <summary>
        /// Combines geometry type and CRS for display, for example "mbtiles EPSG:3857"; with both
        /// unset it is a single space.
        /// </summary>
        public string LayerGeomTypeAndCrs
        {
            get
            {
                return $"{this.LayerGeomType} {this.SrcPrj}";
            }
        }

        public System.Windows.Visibility FullVisibility
        {
            get => this.fullVisibility;
            set
            {
                this.fullVisibility = value;
                RaisePropertyChanged(nameof(FullVisibility));
            }
        }

        /// <summary>
        /// Takes a snapshot of the current form values for the parent's adjustment store; the layer
        /// Name and checked state come from the given item. Ok and Delete both use it, and the
        /// selected column name is read null-safely.
        /// </summary>
        public Gis.Tile.Model.Adjustment.UserLayerAdjustmentModel CreateUserLayerAdjustmentModel(LayerItemUi itemUi)
        {
            return new UserLayerAdjustmentModel
            {
                File = this.FileName,
                Caption = this.Caption,
                Checked = itemUi.IsChecked,
                Name = itemUi.Layer.Name,
                OutlineColor = this.OutlineColor,
                FillColor = this.FillColor,
                FillWidth = this.FillWidth,
                LabelColor = this.labelColor,
                LabelSize = this.LabelSize,
                LineColor = this.LineColor,
                LineWidth = this.LineWidth,
                MinScale = this.MinScale,
                MaxScale = this.MaxScale,
                SelectedColumnName = this.SelectedDbaseField?.ColumnName
            };
        }

        /// <summary>
        /// Commands are created lazily on first access and then reused.
        /// </summary>
        public RelayCommand SelectFileCommand =>
            this.selectFileCommand ?? (this.selectFileCommand = new RelayCommand(this.SelectFile));

        /// <summary>
        /// The Ok command is enabled only when OkCanExecute passes, that is, with a recognised EPSG
        /// code and a valid zoom range.
        /// </summary>
        public RelayCommand OkCommand =>
            this.okCommand ?? (this.okCommand = new RelayCommand(this.Ok, this.OkCanExecute));

        public RelayCommand CancelCommand =>
            this.cancelCommand ?? (this.cancelCommand = new RelayCommand(this.Cancel));

        public RelayCommand DeleteCommand =>
            this.deleteCommand ?? (this.deleteCommand = new RelayCommand(this.Delete, this.DeleteCanExcecute));

        /// <summary>
        /// Appends the shapefile's dBase columns to DbaseFields without clearing it, so callers
        /// rely on Initialize having reset the list first. It parses the .prj WKT and turns it into
        /// an EPSG string, accepting only 4326 or 3857.
        /// </summary>
        private void ReadFieldsNameAndProj(string uri)
        {
            using (var metaReader = new ShapeMetaReader(uri))
            {
                foreach (var f in metaReader.DbaseColumns)
                {
                    this.DbaseFields.Add(f);
                }

                this.LayerGeomType = metaReader.ShapeType.ToString();
                var foundCs = CoordinateSystemWktReader.Parse(metaReader.SrcPrj);
                var gcs =
                    foundCs as
                        Data.Gis.Model.GeoObject.CoordinateSystems.GeographicCoordinateSystem;
                var pcs =
                    foundCs as Data.Gis.Model.GeoObject.CoordinateSystems.ProjectedCoordinateSystem;
                var code = foundCs.AuthorityCode;
                // Other authority codes are mapped by heuristic: a geographic system on a datum
                // whose lowercased name contains "wgs" and "84" becomes 4326, and a projected one
                // that also has "mercator" in its name becomes 3857.
                if (code != 4326 && code != 3857)
                {
                    if (gcs != null)
                    {
                        var datumName = gcs.HorizontalDatum.Name.ToLower();
                        if (datumName.Contains("wgs") && datumName.Contains("84"))
                        {
                            code = 4326;
                        }
                    }
                    else if (pcs != null)
                    {
                        var datumName = pcs.HorizontalDatum.Name.ToLower();
                        if (datumName.Contains("wgs") && datumName.Contains("84") &&
                            foundCs.Name.ToLower().Contains("mercator"))
                        {
                            code = 3857;
                        }
                    }
                }

                // If no positive code results, SrcPrj is left unchanged, which after Initialize is
                // null; InitByFile then puts in the message text.
                if (code > 0)
                {
                    this.SrcPrj = $"EPSG:{code}";
                }
            }
        }

        /// <summary>
        /// Case-insensitive check on the extension, so ".MBTiles" counts as MBTiles and any other
        /// extension is treated as a shapefile.
        /// </summary>
        private bool IsMbTileFile(string filename)
        {
            return Path.GetExtension(filename).ToLower().Contains("mbtiles");
        }

        /// <summary>
        /// Raises ErrorLevelColor only on an actual change, to avoid redundant notifications.
        /// Example: MinScale 5 and MaxScale 3 gives "red"; equal values are allowed.
        /// </summary>
        private void CheckZoomLevelAccordance()
        {
            if (this.minScale > this.maxScale)
            {
                if (this.errorLevelColor != "red")
                {
                    this.ErrorLevelColor = "red";
                }
            }
            else
            {
                if (this.errorLevelColor != "black")
                {
                    this.ErrorLevelColor = "black";
                }
            }
        }

        /// <summary>
        /// Single-file dialog limited to .shp and .mbtiles. On confirm the form is reset to add
        /// mode before loading, so choosing a file always prepares a new layer.
        /// </summary>
        private void SelectFile()
        {
            var dlg = new OpenFileDialog
            {
                Filter = "Shape Files, MbTiles|*.shp;*.mbtiles",
                RestoreDirectory = true,
                Multiselect = false
            };
            var result = dlg.ShowDialog();
            if (result.Value)
            {
                this.Initialize(null);
                this.FileName = dlg.FileName;
                // The caption defaults to the file name without its extension, for example
                // "roads.shp" becomes "roads".
                this.Caption = Path.GetFileNameWithoutExtension(this.FileName);
                this.InitByFile();
            }
        }

        /// <summary>
        /// Edit path: updates the existing config, map layer and label layer in place. Add path:
        /// creates new layers from a fresh config and registers them with the parent. Both paths
        /// then close the popup and refresh the map.
        /// </summary>
        private void Ok()
        {
            if (this.layerItemUi != null)
            {
                var srcTileConfig = this.wpfTileMapViewModel.GetConfig().Sources.FirstOrDefault(x => x.Id == this.layerItemUi.Layer.Name);
                if (srcTileConfig != null)
                {
                    srcTileConfig.Caption = this.Caption;
                    // The caption is written to both the source config and the list item so they
                    // stay in sync.
                    layerItemUi.Caption = this.Caption;
                    this.wpfTileMapViewModel.ManageUserLayerAdjustment(
                        this.CreateUserLayerAdjustmentModel(this.layerItemUi),
                        false);
                    // For MBTiles only the caption and adjustment are saved; zoom limits, labels
                    // and styles are skipped.
                    if (srcTileConfig.SourceType == Gis.Tile.Model.SourceType.MbTiles)
                    {
                        this.InvokeClosePopup();
                        return;
                    }

                    srcTileConfig.MinZoom = this.MinScale;
                    srcTileConfig.MaxZoom = this.MaxScale;
                    // Spherical Mercator levels 0 to 19 provide the resolution (units per pixel)
                    // for each zoom level, used to turn the zoom range into visibility limits.
                    var schema = new global::BruTile.Predefined.GlobalSphericalMercator(0, 19, null);
                    var bLayer = this.layerItemUi.Layer as BaseLayer;
                    double maxRes = 0;
                    // A higher zoom means a smaller resolution, so MaxScale sets the lower
                    // resolution bound; 0 or a value above 16 leaves it at 0 (no limit).
                    // GetLevelZoomKoef moves the bound away from the exact level resolution.
                    if (this.MaxScale != 0)
                    {
                        maxRes = this.MaxScale > 16 ? 0 : schema.Resolutions[this.MaxScale].UnitsPerPixel - TileSourcesHelper.GetLevelZoomKoef(this.MaxScale);
                    }

                    double minRes = double.MaxValue;
                    // MinScale 0 leaves the upper bound at double.MaxValue, so the layer stays
                    // visible when fully zoomed out.
                    if (this.MinScale != 0)
                    {
                        minRes = schema.Resolutions[this.MinScale].UnitsPerPixel + TileSourcesHelper.GetLevelZoomKoef(this.MinScale);
                    }

                    // The names look swapped but are correct: for example, MinScale 3 and MaxScale
                    // 12 give MaxVisible = resolution at level 3 plus the factor, and MinVisible =
                    // resolution at level 12 minus the factor.
                    bLayer.MaxVisible = minRes;
                    bLayer.MinVisible = maxRes;
                    // Choosing the sentinel removes labelling from the config and takes any
                    // existing label layer off the map.
                    if (this.SelectedDbaseField.ColumnName == EpmtyFieldName)
                    {
                        srcTileConfig.LabelColumn = null;
                        srcTileConfig.LabelStyle = null;
                        if (this.layerItemUi.Label != null)
                        {
                            this.wpfTileMapViewModel.MapControl.Map.Layers.Remove(this.layerItemUi.Label);
                            this.layerItemUi.Label = null;
                        }
                    } 
                    else
                    {
                        srcTileConfig.LabelColumn = this.SelectedDbaseField.ColumnName;
                        // An existing label layer gets the new column and the same visibility
                        // limits as its base layer.
                        if (this.layerItemUi.Label != null)
                        {
                            this.layerItemUi.Label.LabelColumn = srcTileConfig.LabelColumn;
                            this.layerItemUi.Label.MaxVisible = minRes;
                            this.layerItemUi.Label.MinVisible = maxRes;
                        } 
                        else
                        {
                            // A new label layer is named after the config Id and reads features
                            // from the base layer's data source, whether it is a plain Layer or a
                            // RasterizingLayerByTile.
                            this.layerItemUi.Label = new LabelLayer(srcTileConfig.Id + " Labels")
                            {
                                DataSource = bLayer is Layer layer ? layer.DataSource :
                                    bLayer is RasterizingLayerByTile rlLayer ? rlLayer.DataSource : null,
                                Enabled = true,
                                LabelColumn = srcTileConfig.LabelColumn,
                                MaxVisible = minRes,
                                MinVisible = maxRes,
                                MultipartGeometryBehaviour = LabelLayer.MultipartGeometryBehaviourEnum.CommonCenter,
                                Style = TileSourcesHelper.GetDefaultLabelStyle()
                            };
                            // Finds the base layer by name so the label layer is inserted right
                            // after it in the layer list.
                            int pos = 0;
                            for (; pos < this.wpfTileMapViewModel.MapControl.Map.Layers.Count; pos++)
                            {
                                if (this.wpfTileMapViewModel.MapControl.Map.Layers[pos].Name == bLayer.Name)
                                {
                                    break;
                                }
                            }

                            this.wpfTileMapViewModel.MapControl.Map.Layers.Insert(pos + 1, this.layerItemUi.Label);
                        }
                    }

                    // Styles are changed in place on the live layer objects, so the map picks them
                    // up on the refresh at the end of Ok.
                    var vStyle = bLayer.Style as VectorStyle;
                    var vLabelStyle = (this.layerItemUi.Label != null ? this.layerItemUi.Label.Style : null) as LabelStyle;
                    if (vStyle != null)
                    {
                        vStyle.Fill = new Brush(this.ColorFromArgb(this.FillColor));
                        vStyle.Outline = new Pen(this.ColorFromArgb(this.OutlineColor), this.FillWidth);
                        vStyle.Line = new Pen(this.ColorFromArgb(this.LineColor), this.LineWidth);
                    }

                    if (vLabelStyle != null)
                    {
                        vLabelStyle.ForeColor = this.ColorFromArgb(this.LabelColor);
                        vLabelStyle.Font.Size = this.LabelSize;
                    }
                }

                this.layerItemUi.Update();
            } 
            else
            {
                // TileSourcesHelper.Create returns the data layer first and, when labels are
                // configured, a label layer second.
                var config = this.wpfTileMapViewModel.GetConfig();
                var tileSourceConfig = this.GetTileSourceConfig2();
                var sourceLayers = TileSourcesHelper.Create(tileSourceConfig, config.FileCachePath);
                var item = new LayerItemUi
                {
                    Layer = sourceLayers.First(),
                    Caption = tileSourceConfig.Caption,
                    LayerOpacity = 100,
                    LayerType = LayerType.User,
                    IsChecked = tileSourceConfig.Enabled,
                    TileSourceConfig = tileSourceConfig
                };
                if (sourceLayers.Count > 1)
                {
                    item.Label = sourceLayers[1] as LabelLayer;
                }

                // The new config, list item and adjustment are registered before Reload, so the
                // reload sees the new source.
                config.Sources.Add(tileSourceConfig);
                this.wpfTileMapViewModel.UserLayers.Add(item);
                this.wpfTileMapViewModel.ManageUserLayerAdjustment(
                    this.CreateUserLayerAdjustmentModel(item),
                    false);
                this.wpfTileMapViewModel.Reload(false, false);
            }

            this.InvokeClosePopup();
            this.wpfTileMapViewModel.Refresh(true);
        }

        /// <summary>
        /// Requires a CRS string containing "EPSG" and a non-inverted zoom range, shown by
        /// errorLevelColor being "black".
        /// </summary>
        private bool OkCanExecute()
        {
            return !string.IsNullOrEmpty(this.SrcPrj) && this.SrcPrj.Contains("EPSG") && this.errorLevelColor == "black";
        }

        private void Cancel()
        {
            this.InvokeClosePopup();
        }

        /// <summary>
        /// Edit mode only: removes the data and label layers from the map, the item from the user
        /// list and the adjustment entry (flag true), then the source config. If no config matches,
        /// it returns before closing the popup or refreshing.
        /// </summary>
        private void Delete()
        {
            if (this.layerItemUi == null)
            {
                return;
            }

            this.wpfTileMapViewModel.MapControl.Map.Layers.Remove(this.layerItemUi.Layer);
            if (this.layerItemUi.Label != null)
            {
                this.wpfTileMapViewModel.MapControl.Map.Layers.Remove(this.layerItemUi.Label);
            }

            this.wpfTileMapViewModel.UserLayers.Remove(this.layerItemUi);
            this.wpfTileMapViewModel.ManageUserLayerAdjustment(
                this.CreateUserLayerAdjustmentModel(this.layerItemUi),
                true);
            var mapConfig = this.wpfTileMapViewModel.GetConfig();
            var srcTileConfig = mapConfig.Sources.FirstOrDefault(x => x.Id == this.layerItemUi.Layer.Name);
            if (srcTileConfig == null)
            {
                return;
            }

            mapConfig.Sources.Remove(srcTileConfig);
            this.InvokeClosePopup();
            this.wpfTileMapViewModel.Refresh(true);
        }

        private bool DeleteCanExcecute()
        {
            return this.layerItemUi != null;
        }

        /// <summary>
        /// Mapsui colour channels are ints and are cast to bytes for WPF.
        /// </summary>
        private System.Windows.Media.Color ColorFromArgb(Mapsui.Styles.Color srcColor)
        {
            return System.Windows.Media.Color.FromArgb(
                (byte)srcColor.A,
                (byte)srcColor.R,
                (byte)srcColor.G,
                (byte)srcColor.B);
        }

        /// <summary>
        /// Inverse of the other overload: WPF byte channels are passed straight to Mapsui.
        /// </summary>
        private Mapsui.Styles.Color ColorFromArgb(System.Windows.Media.Color srcColor)
        {
            return Mapsui.Styles.Color.FromArgb(
                srcColor.A,
                srcColor.R,
                srcColor.G,
                srcColor.B);
        }

        /// <summary>
        /// Set by the view; the Invoke* methods call these delegates and do nothing when they are
        /// unset.
        /// </summary>
        public Action ClosePopup { get; set; }

        public Action OpenPopup { get; set; }

        public IsOpenPopupDelegate IsOpenPopup { get; set; }

        public delegate bool IsOpenPopupDelegate();
    }
}
