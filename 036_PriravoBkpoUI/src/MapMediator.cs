/*
 * Creates the primary map control, either the MapX variant or a web variant, hosts it in the map
 * container, and keeps it in step with incoming GPS points and adjustment notifications. It
 * centres the map on each point, writes the point into the X and Y coordinate fields in degrees or
 * meters, and zooms to it. Scale input from the combo box is applied through ZoomTo, and
 * activating a report document swaps the toolbars and updates ActiveProject or ActiveEntities. The
 * notification, scale and unload handlers read PrimaryGis without a null check, so CreateMapX or
 * CreateWebMap must have run first.
 */
using System.Runtime.CompilerServices;

namespace Priravo.Bkpo.UI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Priravo.Bkpo.Common.UI.Model;
    using Priravo.Bkpo.UI.Views;
    using Priravo.Common.Interfaces.ToDataSource;
    using Priravo.Controls.GisControls;
    using Priravo.Report.Excel;
    using Priravo.Report.Word;
    using Priravo.Report.Word.InformationbulletinEvent;
    using Priravo.Report.Word.ReportUC;

    using Data.Gis.Model;
    using Data.Gis.Model.BaseObject;
    using Data.Galretia.Model.Old.MdbContext;
    using Data.Galretia.Model.Old.Models;
    using Data.Galretia.Model.Old.ModelsTablesDBMapping.Normatives;

    using Torsalin.Common.Notification;
    using Torsalin.Enums;
    using Torsalin.Gis.TileInteractionService;
    using Torsalin.GisLogic;
    using Torsalin.GenUI.Controls;
    using Torsalin.GenUI.Interfaces;
    using Torsalin.UI.VLC;
    using Torsalin.Utils.Extension;
    using Torsalin.VlcPlayer.UC;
    using Torsalin.Common.ServiceLocators;
    using Torsalin.GisLogic.Services;
    using Torsalin.UI.Adjustment;

    /// <summary>
    /// Subscribed to two entity monitors; each Notify overload below handles one of them, and both
    /// act only on EntityMonitorEvent.Property.
    /// </summary>
    public class MapMediator : MapResolver, IEntityMonitorSubscriber<GPSPoint>,
                               IEntityMonitorSubscriber<AdjustmentNotification>
    {
        /// <summary>
        /// Карта MapX
        /// </summary>
        public GisMapXControl PrimaryGis { get; private set; }

        /// <summary>
        /// Контол карты MapX
        /// </summary>
        public IUIPage PrimaryGisUIPage
        {
            get
            {
                // Null when there is no container; otherwise the first container document whose
                // meta-object name equals the name of mapContainerPage, or null if none matches.
                return
                    this.mapContainer == null
                    ? null
                    : (IUIPage)this.mapContainer.DocumentSource.FirstOrDefault(
                        d => d.MetaObject.Name == this.mapContainerPage.Name);
            }
        }

        /// <summary>
        /// Chooses how both Notify overloads fill the coordinate fields: Degrees writes longitude
        /// and latitude as they arrive, Meters converts them with ConvertGEOtoGPS first, and any
        /// other value leaves the fields unchanged.
        /// </summary>
        public CoordinatesFormatEnum CoordinatesFormat { get; set; }

        public override void CreateMapX()
        {
            var tileServiceConnectionManager = SettingsConnectionService.Connection.NavigationMap;

            AdrServiceConnection adrConnection = null;

            // The address service connection is optional; without its settings entry the control
            // is built with a null connection.
            if (SettingsConnectionService.Connection.AdrServiceConnectionSm != null)
            {
                adrConnection = SettingsConnectionService.Connection.AdrServiceConnectionSm.Connection;
            }

            // Each call replaces PrimaryGis; the handlers below read this.PrimaryGis when they
            // fire, so they pass whichever control is current at that moment rather than the one
            // that raised the event.
            this.PrimaryGis = new GisMapXControl(tileServiceConnectionManager, adrConnection) { Name = "mapControl" };
            this.PrimaryGis.OnMapChange += (e) => this.OnMapChange(this.PrimaryGis, e);
            this.PrimaryGis.MapClick += (e) => this.OnMapClick(this.PrimaryGis, e);
            this.PrimaryGis.MouseClickEvent += (e) => this.OnMouseClickEvent(this.PrimaryGis, e);
            this.PrimaryGis.PointMousePositionChanged += this.OnPointMousePositionChanged;
            this.mapContainer.Content = new GisControlContainer(this.PrimaryGis) { Name = "MapX" };
        }

        /// <summary>
        /// Создает название карты.
        /// </summary>
        /// <returns>
        /// Возвращает название карты.
        /// </returns>
        private string GetNextMapName()
        {
            // Stays 1 if all 99 names are already in use, so the name Карта_1 is then returned
            // again.
            int index = 1;

            // Picks the lowest i in 1..99 with no map container document tagged Карта_i; with
            // Карта_1 and Карта_2 open the result is Карта_3. Documents whose Tag is not a string
            // never match.
            for (int i = 1; i < 100; ++i)
            {
                if (
                    this.mapContainer.DocumentSource.Count(
                        d => d.CurrentObject.GetType().Name == "GisControlContainer" && d.Tag as string == "Карта_" + i) == 0)
                {
                    index = i;
                    break;
                }
            }

            return "Карта_" + index;
        }

        /// <summary>
        /// При выгрузке контрола карты.
        /// </summary>
        private void gg_OnMapControlUnloaded(UIPageContent obj)
        {
            // The MapX instance of the primary map is disposed before the control holding it; a
            // control with no primary map is still disposed.
            if (this.PrimaryGis.PrimaryMap != null)
            {
                this.PrimaryGis.PrimaryMap.MapX.Dispose();
            }

            this.PrimaryGis.Dispose();
        }

        /// <summary>
        /// Выбор панели.
        /// </summary>
        private void ListDocumentPaneSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The event arguments are ignored; whatever document the container now reports as
            // active is passed on, and ActivateDocument does nothing for null.
            this.ActivateDocument(this.mapContainer.ActiveDocument);
        }

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<GPSPoint> entities)
        {
            if (monitorEvent == EntityMonitorEvent.Property)
            {
                // Collects the points the map was centred on; it grows across the loop, so each
                // zoom below covers every point handled so far, and it stays empty when no map can
                // be loaded or PrimaryMap is null.
                var objs = new List<object>();
                foreach (GPSPoint entity in entities)
                {
                    if (this.PrimaryGis.CanLoadMap)
                    {
                        if (this.PrimaryGis.PrimaryMap != null)
                        {
                            this.PrimaryGis.PrimaryMap.MapX.CenterMap(entity.Longitude, entity.Latitude);
                            objs.Add(entity);
                        }
                    }

                    // Coordinate fields are written even when no map is loaded, and after the loop
                    // they show the last point. Any exception is swallowed for that point only and
                    // the loop moves on.
                    try
                    {
                        if (this.CoordinatesFormat == CoordinatesFormatEnum.Degrees)
                        {
                            this.PrimaryGis.CordField.CordFieldX.BeginInit();
                            this.PrimaryGis.CordField.CordFieldY.BeginInit();

                            this.PrimaryGis.CordField.CordFieldX.Text = entity.Longitude.ToLongString();
                            this.PrimaryGis.CordField.CordFieldY.Text = entity.Latitude.ToLongString();
                            this.PrimaryGis.CordField.CordFieldX.EndInit();
                            this.PrimaryGis.CordField.CordFieldY.EndInit();
                        }

                        if (this.CoordinatesFormat == CoordinatesFormatEnum.Meters)
                        {
                            // Meters mode converts the geographic point with ConvertGEOtoGPS and
                            // formats the converted values with ToMeters instead of ToLongString.
                            Torsalin.Common.Entities.Model.GPSPoint point = Torsalin.Utils.ConvertCoords.ConvertGEOtoGPS(entity.Longitude, entity.Latitude);
                            this.PrimaryGis.CordField.CordFieldX.BeginInit();
                            this.PrimaryGis.CordField.CordFieldY.BeginInit();

                            this.PrimaryGis.CordField.CordFieldX.Text = point.Longitude.ToMeters();
                            this.PrimaryGis.CordField.CordFieldY.Text = point.Latitude.ToMeters();
                            this.PrimaryGis.CordField.CordFieldX.EndInit();
                            this.PrimaryGis.CordField.CordFieldY.EndInit();
                        }

                        // Receives the accumulated list, possibly empty; with points A then B, the
                        // first call gets [A] and the second gets [A, B].
                        this.PrimaryGis.PointMap.ZoomMapFullEntranceData(objs);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private void cmbScale_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter applies the typed scale; text that double.TryParse rejects under the
            // current culture is ignored and the zoom stays as it was.
            if (e.Key == Key.Enter)
            {
                double scale;
                if (!double.TryParse(this.PrimaryGis.CmbScale.Text, out scale))
                {
                    return;
                }

                // ZoomTo runs between BeginInit and EndInit on the map control, as in the combo
                // box handler.
                this.PrimaryGis.BeginInit();
                this.ZoomTo(scale, "Primary");
                this.PrimaryGis.EndInit();
            }
        }

        /// <summary>
        /// Изменение масштаба.
        /// </summary>
        private void CmbScaleSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox)
            {
                this.PrimaryGis.BeginInit();
                this.ZoomTo(Convert.ToDouble((sender as ComboBox).SelectedValue), "Primary");
                this.PrimaryGis.EndInit();
            }
        }

        /// <summary>
        /// Масштабирование карты.
        /// </summary>
        /// <param name="val">Значение масштаба масштаб.</param>
        private void ZoomTo(double val, string typeMap)
        {
            // Only the Primary key acts; any other value leaves the map unchanged, and nothing
            // happens when no primary map is loaded.
            switch (typeMap)
            {
                case "Primary":

                    if (this.PrimaryGis.PrimaryMap != null)
                    {
                        this.PrimaryGis.PrimaryMap.MapX.Map.Zoom = val;
                        // After zooming, the map is re-centred on the stored CoordPoint when one
                        // exists, keeping that point in the middle at the new scale.
                        if (this.PrimaryGis.CoordPoint != null)
                        {
                            var point = (Torsalin.Gis.TileInteractionService.CoordPoint)this.PrimaryGis.CoordPoint;

                            this.PrimaryGis.PrimaryMap.MapX.CenterMap(point.X, point.Y);
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Создать веб карту.
        /// </summary>
        public override void CreateWebMap()
        {
            var tileServiceConnectionManager = SettingsConnectionService.Connection.NavigationMap;
            AdrServiceConnection adrConnection = null;

            if (SettingsConnectionService.Connection.AdrServiceConnectionSm != null)
            {
                adrConnection = SettingsConnectionService.Connection.AdrServiceConnectionSm.Connection;
            }

            this.PrimaryGis = new GisMapXControl(tileServiceConnectionManager, adrConnection)
            {
                Name = "mapControl",
                IsWebMap = true
            };
            // Only mouse position and mouse click are wired here; map change and map click events
            // are not forwarded as they are in CreateMapX.
            this.PrimaryGis.PointMousePositionChanged += this.OnPointMousePositionChanged;
            this.PrimaryGis.MouseClickEvent += (e) => this.OnMouseClickEvent(this.PrimaryGis, e);
            // The container gets an empty name, whereas CreateMapX names it MapX.
            this.mapContainer.Content = new GisControlContainer(this.PrimaryGis) { Name = "" };
        }

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            if (monitorEvent == EntityMonitorEvent.Property)
            {
                foreach (var entity in entities)
                {
                    // Select, Property and Command statuses are skipped; only GPS moves the map,
                    // and any other status falls through to the next entity.
                    switch (entity.Status)
                    {
                        case ChangeStatus.Select:
                        case ChangeStatus.Property:
                        case ChangeStatus.Command:
                            {
                                continue;
                                }
                        case ChangeStatus.GPS:
                            {
                                // Without a loadable map the user is told once per GPS entity and
                                // that entity is skipped, so neither the fields nor the map
                                // change.
                                if (!this.PrimaryGis.CanLoadMap)
                                {
                                    this.ShowMessageInformationToUser("Нет карты для отображения", "Карта не отображается на экране, так как папка не содержит файл отображения карты", MessageBoxButton.OK, MessageBoxImage.Information);
                                    continue;
                                }

                                // Exceptions are not caught in this handler, unlike the GPS point
                                // handler, so one failing entity stops the rest of the loop.
                                if (this.PrimaryGis.PrimaryMap != null)
                                {
                                    this.PrimaryGis.PrimaryMap.MapX.CenterMap(entity.GpsPoint.Longitude, entity.GpsPoint.Latitude);
                                }


                                if (this.CoordinatesFormat == CoordinatesFormatEnum.Degrees)
                                {
                                    this.PrimaryGis.CordField.CordFieldX.BeginInit();
                                    this.PrimaryGis.CordField.CordFieldY.BeginInit();

                                    this.PrimaryGis.CordField.CordFieldX.Text = entity.GpsPoint.Longitude.ToLongString();
                                    this.PrimaryGis.CordField.CordFieldY.Text = entity.GpsPoint.Latitude.ToLongString();
                                    this.PrimaryGis.CordField.CordFieldX.EndInit();
                                    this.PrimaryGis.CordField.CordFieldY.EndInit();
                                }

                                if (this.CoordinatesFormat == CoordinatesFormatEnum.Meters)
                                {
                                    Torsalin.Common.Entities.Model.GPSPoint point = Torsalin.Utils.ConvertCoords.ConvertGEOtoGPS(entity.GpsPoint.Longitude, entity.GpsPoint.Latitude);
                                    this.PrimaryGis.CordField.CordFieldX.BeginInit();
                                    this.PrimaryGis.CordField.CordFieldY.BeginInit();

                                    this.PrimaryGis.CordField.CordFieldX.Text = point.Longitude.ToMeters();
                                    this.PrimaryGis.CordField.CordFieldY.Text = point.Latitude.ToMeters();
                                    this.PrimaryGis.CordField.CordFieldX.EndInit();
                                    this.PrimaryGis.CordField.CordFieldY.EndInit();
                                }

                                // Zooms to this entity alone rather than to an accumulated list.
                                if (this.PrimaryGis.PrimaryMap != null)
                                {
                                    this.PrimaryGis.PointMap.ZoomMapFullEntranceData(new List<object>() { entity.GpsPoint });
                                }

                                continue;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Applies per-document UI state when a document becomes active. An Excel report with pages
        /// is handled fully in the first block and returns; an Excel report without pages and every
        /// other non-null document go on to the general checks, and null does nothing.
        /// </summary>
        private void ActivateDocument(IUIPage x)
        {
            // Документ { отчет ворд, эксель,...}
            var pageWord = x as ReportWordControl;
            var pageExcel = x as ReportExcelControl;

            if (pageExcel != null)
            {
                if (pageExcel.RootUIGroup.Pages.Any())
                {
                    this.ToolBars.ClearToolBars();
                    // ActiveProject comes from the report object only when it is an
                    // ObjectForReportService of ObjectWorkGasField; any other editable object sets
                    // ActiveProject to null.
                    ObjectForReportService<ObjectWorkGasField, object> obj = pageExcel.RootUIGroup.FirstPage.ObjectUIService.EditableObject as ObjectForReportService<ObjectWorkGasField, object>;
                    this.ToolBars.PrimaryToolBars.Add(pageExcel.RootUIGroup.FirstPage.ObjectUIService.GetReportToolBar(pageExcel.RootUIGroup.FirstPage.Group as UIReporter, true));
                    if (obj != null)
                    {
                        var project = obj.PrimaryObject;
                        // If the report's primary object is null, the active project is cleared.
                        this.ActiveProject = project;
                        return;
                    }

                    this.ActiveProject = null;
                    return;
                }
            }

            if (x != null)
            {
                // Отчеты
                if (x.ObjectUIService.EditableObject is ClassReportBkpoGvkTu)
                {
                    // For this report type ActiveEntities is rebuilt through ToFillingData from
                    // the first page's editable object of a Word report, or from the document's
                    // own editable object otherwise.
                    this.ActiveEntities = null;
                    this.ActiveEntities = this.ToFillingData((pageWord != null ? pageWord.RootUIGroup.FirstPage.ObjectUIService : x.ObjectUIService).EditableObject);
                }

                // The toolbar changes below apply only to Word reports; other documents keep their
                // current toolbars.
                if (pageWord == null)
                {
                    return;
                }

                // Each check below clears the toolbars; ClassNVArchive, ClassMapReportHM,
                // ClassIzmerenijFond and ClassIzmerenijFonda then add the report toolbar from the
                // first page, while ClassNormStates is left with none. Any other type leaves the
                // toolbars as they were.
                if (((ReportPageWord)pageWord.RootUIGroup.FirstPage).ObjectUIService.EditableObject is GalaxyProj.Model.ClassNVArchive)
                {
                    this.ToolBars.ClearToolBars();
                    this.ToolBars.PrimaryToolBars.Add(((ReportPageWord)pageWord.RootUIGroup.FirstPage).ObjectUIService.GetReportToolBar(pageWord.RootUIGroup.FirstPage.Group as UIReporter, true));
                }

                if (((ReportPageWord)pageWord.RootUIGroup.FirstPage).ObjectUIService.EditableObject is GalaxyProj.Model.ClassNormStates)
                {
                    this.ToolBars.ClearToolBars();
                }

                if (((ReportPageWord)pageWord.RootUIGroup.FirstPage).ObjectUIService.EditableObject is ClassMapReportHM
                    || ((ReportPageWord)pageWord.RootUIGroup.FirstPage).ObjectUIService.EditableObject is GalaxyProj.Model.ClassIzmerenijFond ||
                    ((ReportPageWord)pageWord.RootUIGroup.FirstPage).ObjectUIService.EditableObject is GalaxyProj.Model.ClassIzmerenijFonda)
                {
                    this.ToolBars.ClearToolBars();
                    this.ToolBars.PrimaryToolBars.Add(((ReportPageWord)pageWord.RootUIGroup.FirstPage).ObjectUIService.GetReportToolBar(pageWord.RootUIGroup.FirstPage.Group as UIReporter, true));
                }
            }
        }
    }
}
