/*
 * Attaches one behaviour instance to an Xceed DataGridControl through the attached UniqueName
 * property and keeps it on the grid in a private attached property so it can be detached later. On
 * the grid's Loaded event it takes settings from the page's adjustment model as JSON, or otherwise
 * deletes the grid's matching view configurations and keeps its XML settings. It then rebuilds the
 * header and filter-row definitions in a SettingsRepository and assigns that to the grid.
 * Per-column auto-filter values can be captured with SaveAutoFilters and put back with
 * LoadTempAutoFilters, and both walk the visual tree of the first row. Loaded and Unloaded
 * handlers, the page-unloading handler and the adjustment model are released together when the
 * grid or its page unloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Xaml;
using Torsalin.Common.Querying;
using Torsalin.GenUI;
using Torsalin.GenUI.Controls;
using Torsalin.UI.Adjustment.Controls;
using Torsalin.UI.Interfaces;
using Newtonsoft.Json;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.WPF.Behaviors
{
    public sealed partial class XceedSettingsAdjustmentBehavior
    {
        /// <summary>
        /// Идентификатор грида
        /// Идентификатор гридв используеться для получения настроек из json файла
        /// Устанавливаеться однозначно для каждого экземпляра XceedSettingsAdjustmentBehavior
        /// </summary>
        public static readonly DependencyProperty UniqueNameProperty = DependencyProperty.RegisterAttached(
            "UniqueName",
            typeof(string),
            typeof(XceedSettingsAdjustmentBehavior),
            new UIPropertyMetadata(string.Empty,
                OnUniqueNameChanged));

        /// <summary>
        /// Attached string whose change handler only detaches a behaviour already stored on the
        /// grid; it does not create a new one.
        /// </summary>
        public static readonly DependencyProperty PriorySortDescriptionStrProperty = DependencyProperty.RegisterAttached(
            "PriorySortDescriptionStr",
            typeof(string),
            typeof(XceedSettingsAdjustmentBehavior),
            new UIPropertyMetadata(string.Empty,
                OnPriorySortDescriptionChanged));


        /// <summary>
        /// Private attached slot holding the behaviour instance for a grid, so a later UniqueName
        /// change can find the old instance and detach its handlers first.
        /// </summary>
        private static readonly DependencyProperty XceedSettingsAdjustmentBehaviorProperty =
            DependencyProperty.RegisterAttached("XceedSettingsAdjustmentBehavior", typeof(XceedSettingsAdjustmentBehavior), typeof(XceedSettingsAdjustmentBehavior),
                new UIPropertyMetadata(null));
        private readonly DataGridControl grid;
        private readonly Torsalin.Common.Querying.IClientContext context;
        private readonly IXceedSettingsAdjustmentCache xceedSettingsAdjustmentCache;
        private bool isLoaded;
        private static bool? isInDesignMode;
        /// <summary>
        /// Reads the default metadata value of DesignerProperties.IsInDesignModeProperty on each
        /// access, so Loaded and Unloaded logic is skipped when the grid is hosted by a designer.
        /// </summary>
        private static bool IsInDesignModeStatic
        {
            get
            {
                return (bool)(DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue);
            }
        }
        /// <summary>
        /// Adjustment model created in Loaded from the grid and the current loadedSettings; it is
        /// detached by both unload paths.
        /// </summary>
        private XceedSettingsAdjustmentModel xsam;
        private UIPageContent pageContent;



        /// <summary>
        /// Settings object rebuilt by LoadAndUpdateFilters and finally assigned to grid.Settings.
        /// </summary>
        private SettingsRepository loadedSettings;
        private string loadedSettingsXml;
        private string loadedSettingsXmlAf;
        private readonly bool _isSaveAutoFilters;

        private readonly Guid userId;

        public static string GetUniqueName(DataGridControl obj)
        {
            return (string)obj.GetValue(UniqueNameProperty);
        }

        public static void SetUniqueName(DataGridControl obj, string value)
        {
            obj.SetValue(UniqueNameProperty, value);
        }

        public static string GetPriorySortDescriptionStr(DataGridControl obj)
        {
            return (string)obj.GetValue(PriorySortDescriptionStrProperty);
        }
        public static void SetPriorySortDescriptionStr(DataGridControl obj, string value)
        {
            obj.SetValue(PriorySortDescriptionStrProperty, value);
        }

        public static XceedSettingsAdjustmentBehavior GetXceedSettingsAdjustmentBehavior(DependencyObject obj)
        {
            return (XceedSettingsAdjustmentBehavior)obj.GetValue(XceedSettingsAdjustmentBehaviorProperty);
        }

        private static void SetXceedSettingsAdjustmentBehavior(DependencyObject obj, XceedSettingsAdjustmentBehavior value)
        {
            obj.SetValue(XceedSettingsAdjustmentBehaviorProperty, value);
        }


        // Загружаем фильтры, если они были сохранены по умолчанию
        // Пример - пользователь каждый раз после входа в грид, ставит один фильтр, а в следующий раз хочет, чтобы фильтры были на месте
        private IDictionary<string, IList> tempAutoFilters { get; set; }
        private IDictionary<string, IList> bii;
        /// <summary>
        /// Private, so instances come only from this class; context, settings cache and current
        /// user id are resolved from ApplicationContext once, at construction.
        /// </summary>
        private XceedSettingsAdjustmentBehavior(DataGridControl grid)
        {
            this.grid = grid;
            this.context = ApplicationContext.Component.Model.Context;
            this.xceedSettingsAdjustmentCache =
                ApplicationContext.Component.Model.UIFactory.Instance.Get<IXceedSettingsAdjustmentCache>();
            this.userId = ApplicationContext.Component.Model.UIFactory.Instance.Instance<IUserSuppliers>().Security.CurrentUserId;
        }

        /// <summary>
        /// Attach and Detach must stay symmetric; after Detach a later Loaded event on the same
        /// grid is no longer handled.
        /// </summary>
        private void Attach()
        {
            this.grid.Loaded += this.grid_Loaded;
            this.grid.Unloaded += this.grid_Unloaded;

        }
        private void Detach()
        {
            this.grid.Loaded -= this.grid_Loaded;
            this.grid.Unloaded -= this.grid_Unloaded;
        }

        /// <summary>
        /// Captures the AutoFilterValueList of each column, keyed by field name, from the cell
        /// presenters under child 1 of the first row's container. Any missing item, container or
        /// child ends the method early and leaves tempAutoFilters as it was; a second cell with the
        /// same field name makes Dictionary.Add throw.
        /// </summary>
        public void SaveAutoFilters()
        {
            if (grid.ItemsInfo == null || grid.ItemsInfo.Count == 0) return;
            var rwi = grid.ItemsInfo[0] as RowItemInfo;
            if (rwi == null) return;
            var row = grid.ItemContainerGenerator.ContainerFromItem(rwi.Item) as DependencyObject;
            if (row == null) return;
            var filterField = VisualTreeHelper.GetChild(row, 1);
            if (filterField == null) return;
            var filterFieldCount = VisualTreeHelper.GetChildrenCount(filterField);
            if (filterFieldCount == 0) return;
            // A fresh dictionary replaces any earlier snapshot, so only the latest capture is
            // restored.
            tempAutoFilters = new Dictionary<string, IList>();
            // loop through each cell 
            for (var i = 0; i < filterFieldCount; i++)
            {
                var cell = VisualTreeHelper.GetChild(filterField, i) as CellPresenter;
                if (cell == null || cell.ParentColumn == null) continue;
                var text = cell.ParentColumn.AutoFilterValueList as IList;
                if (text == null) continue;
                tempAutoFilters.Add(cell.ParentColumn.FieldName, text);
            }
        }

        private void grid_ItemsSourceChangeCompleted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Replaces loadedSettings with GetSettings' result before anything else, so a value set
        /// just before this call is overwritten; a null result or a grid without a header row stops
        /// here.
        /// </summary>
        private void LoadAndUpdateFilters()
        {
            loadedSettings = GetSettings();
            if (loadedSettings == null)
                return;
            // The header row is the first RowDefinitionBase in grid.Items whose Source equals
            // DataGridContext.HeaderSourceName.
            var headerRow =
                grid.Items.OfType<RowDefinitionBase>()
                    .Where(x => x != null)
                    .FirstOrDefault(w => w.Source == DataGridContext.HeaderSourceName);
            if (headerRow == null)
                return;
            if (loadedSettings != null)
            {
                // Header definitions are rebuilt from scratch: one per header-row part, bound to
                // the element's own Header property and reusing the converter and parameter of
                // that part's column binding.
                loadedSettings.SelectedView.Definition.HeaderDefinitions.Clear();
                foreach (var hd in headerRow.Parts)
                {
                    loadedSettings.SelectedView.Definition.HeaderDefinitions.Add(new HeaderFooterDefinition()
                    {
                        UniqueName = hd.Key,
                        Content = new BindingDefinition(DataGridControl.HeaderProperty)
                        {
                            RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                            Converter = headerRow.GetRowPartBinding(hd.ParentColumn).Converter,
                            ConverterParameter = headerRow.GetRowPartBinding(hd.ParentColumn).ConverterParameter
                        }
                    });
                    loadedSettings.SelectedView.Definition.VisibleHeaders.Add(hd.Key);
                }
                SettingsFilterRow();
                // Assigned last, so the grid receives settings whose headers and filter row are
                // already complete.
                grid.Settings = loadedSettings;
            }

        }

        /// <summary>
        /// Runs only on the first assignment from null or empty to a non-blank string on a
        /// DataGridControl; the previous behaviour is detached before SetBehavior builds the new
        /// one, so two instances never handle the same grid's events.
        /// </summary>
        private static void OnUniqueNameChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            // The handler goes on only when the old value is null or empty and the new value is a non-blank
            // string. Any other change is ignored.
            if (!string.IsNullOrEmpty(e.OldValue as string) || e.NewValue == null)
                // Нам нужно значение только один раз
                return;
            var uniqueName = e.NewValue.ToString();
            if (string.IsNullOrWhiteSpace(uniqueName))
                return;

            var obj = d as DataGridControl;
            if (obj == null)
                return;

            var grid = obj;
            var oldAdjustment = GetXceedSettingsAdjustmentBehavior(grid);
            if (oldAdjustment != null)
                oldAdjustment.Detach();

            var newAdjustment = SetBehavior(grid, e);
        }

        /// <summary>
        /// Ignores a change whose old value is non-null or whose new value is null, blank, or not
        /// set on a DataGridControl.
        /// </summary>
        private static void OnPriorySortDescriptionChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null || e.NewValue == null)
                // Нам нужно значение только один раз
                return;
            var priorySortDescriptionStr = e.NewValue.ToString();
            if (string.IsNullOrWhiteSpace(priorySortDescriptionStr))
                return;

            var obj = d as DataGridControl;
            if (obj == null)
                return;

            var grid = obj;
            var oldAdjustment = GetXceedSettingsAdjustmentBehavior(grid);
            if (oldAdjustment != null)
                oldAdjustment.Detach();
        }


        /// <summary>
        /// The page-unloading subscription is made once per instance, guarded by the pageContent
        /// null check.
        /// </summary>
        private void grid_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsInDesignModeStatic)
                return;
            if (this.pageContent == null)
            {
                this.pageContent = UIPageContent.Get(grid);
                this.pageContent.PageContentUnloading += this.pageContent_PageContentUnloading;
            }

            var adjustment = this.pageContent.GetXceedSettingsAdjustmentModel();
            // A stored adjustment is JSON-deserialized with the custom converter settings; without
            // one, every view configuration named AdjustmentInfo.Key is deleted and the grid's
            // current XML settings are kept in loadedSettingsXml.
            if (adjustment != null && adjustment.Adjustment != null)
            {
                this.loadedSettings = JsonConvert.DeserializeObject<SettingsRepository>(adjustment.Adjustment.Value, BiisCustomXceedConvertJsonConverter.Settings);
                this.LoadAndUpdateFilters();
                if (_isSaveAutoFilters == true)
                    this.LoadTempAutoFilters();
            }
            else
            {
                var vcs = grid.GetViewConfigurations().Where(r => r.ConfigurationName == AdjustmentInfo.Key)
                    .ToArray();
                foreach (var vc in vcs)
                {
                    grid.DeleteViewConfiguration(vc.SettingGuid);
                }
                loadedSettingsXml = grid.GetXmlSettings();
                this.LoadAndUpdateFilters();

                if (_isSaveAutoFilters == true)
                    this.LoadTempAutoFilters();
            }
        }

        /// <summary>
        /// Page unloading releases the same resources as grid unloading, in case the page goes away
        /// first.
        /// </summary>
        private void pageContent_PageContentUnloading(object sender, EventArgs e)
        {
            Detach();
            if (xsam != null)
                xsam.Detach();
        }

        private void grid_Unloaded(object sender, RoutedEventArgs e)
        {
            if (IsInDesignModeStatic)
                return;
            // Unsubscribes from the page before detaching, since the handler was added in
            // grid_Loaded.
            this.pageContent.PageContentUnloading -= this.pageContent_PageContentUnloading;
            Detach();
            if (xsam != null)
                xsam.Detach();
        }

        /// <summary>
        /// For each entry in bii with a non-null list, finds the first description in
        /// grid.SortDescriptions whose PropertyName equals the key and gives it a new
        /// List&lt;object&gt; copy of the values; keys without a matching description are skipped.
        /// </summary>
        private void LoadAutoFilters()
        {
            DataGridContext gridContext = grid.DataContext as DataGridContext;
            var filterDescriptions = grid.SortDescriptions.ToList();
            foreach (var tempAutoFilter in bii)
            {
                var tmpAutoFilter = tempAutoFilter.Value;
                if (tmpAutoFilter == null) continue;
                var descrCol = filterDescriptions.FirstOrDefault(w => w.PropertyName == tempAutoFilter.Key);
                if (descrCol == null) continue;
                descrCol.ColumnAutoFilterValueList = new List<object>(tmpAutoFilter.Cast<object>());
            }
        }

        /// <summary>
        /// Mirror of SaveAutoFilters: walks the same first-row cells and puts each column's saved
        /// list back by field name. Nothing happens when no snapshot exists or the grid has no
        /// items; columns absent from the snapshot keep their current filters.
        /// </summary>
        private void LoadTempAutoFilters()
        {
            if (tempAutoFilters == null || tempAutoFilters.Count == 0 || grid.ItemsInfo == null || grid.ItemsInfo.Count == 0) return;

            Action nextAction = () =>
            {
                var rwi = grid.ItemsInfo[0] as RowItemInfo;
                if (rwi == null) return;
                var row = grid.ItemContainerGenerator.ContainerFromItem(rwi.Item) as DependencyObject;
                if (row == null) return;
                var filterField = VisualTreeHelper.GetChild(row, 1);
                if (filterField == null) return;
                var filterFieldCount = VisualTreeHelper.GetChildrenCount(filterField);
                if (filterFieldCount == 0) return;
                // loop through each cell 
                for (var i = 0; i < filterFieldCount; i++)
                {
                    var cell = VisualTreeHelper.GetChild(filterField, i) as CellPresenter;
                    if (cell == null || cell.ParentColumn == null) continue;
                    IList newCustomValues;
                    if (!tempAutoFilters.TryGetValue(cell.ParentColumn.FieldName, out newCustomValues)) continue;
                    cell.ParentColumn.AutoFilterValueList = newCustomValues;
                }
            };
            // The action runs at once on the current thread, not deferred.
            nextAction();
        }

        /// <summary>
        /// Places the filter row last and, when any FieldsViewDefinitionBase field supplies a
        /// filter-row part binding, gives every field that first binding as its generated binding
        /// and clears its own filter content binding. Example: fields A, B, C where only B has a
        /// binding means all three end up with B's binding.
        /// </summary>
        private void SettingsFilterRow()
        {
            loadedSettings.SelectedView.Definition.FilterRowPosition = FilterRowPosition.Last;
            var fieldFilterRow =
                loadedSettings.SelectedView.Fields.OfType<FieldsViewDefinitionBase>()
                    .Select(x => x != null ? x.GetFilterRowPartBinding() : null)
                    .FirstOrDefault(b => b != null);
            if (fieldFilterRow != null)
                foreach (var fields in loadedSettings.SelectedView.Fields)
                {
                    fields.FilterContentBindingDefinition = null;
                    fields.GeneratedBindingDefinition = fieldFilterRow;
                }
        }

        /// <summary>
        /// Attaches handlers and creates the adjustment model before loadedSettings may be filled
        /// by GetSettings, so the model gets whatever loadedSettings held at that moment, possibly
        /// null.
        /// </summary>
        private void Loaded()
        {
            if (IsInDesignModeStatic)
                return;
            this.Attach();
            xsam = new XceedSettingsAdjustmentModel(this.grid, this.loadedSettings, Defaults.Service);
            xsam.Attach();

            if (this.loadedSettings == null)
                this.loadedSettings = GetSettings();

            this.LoadAndUpdateFilters();
            // Restores the auto-filter snapshot here without checking _isSaveAutoFilters, unlike
            // grid_Loaded.
            this.LoadTempAutoFilters();
        }

        private void UnLoaded()
        {
            if (IsInDesignModeStatic)
                return;
        }

        /// <summary>
        /// Returns a new UserSettings created through the client context on each call.
        /// </summary>
        private UserSettings GetUserSettings()
        {
            var userSettings = this.context.Create<UserSettings>();

            return userSettings;
        }
    }
}
