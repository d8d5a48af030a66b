/*
 * A WPF user control that shows a grid definition's rows in a DataGrid, loads them through the
 * client context and runs configured commands against the selected rows. Loading is deferred:
 * Renovate starts a one-shot dispatcher timer that queries the context with the current UI
 * filters, and the rows arrive later through Notify on a query-complete event. Selection changes
 * and double-clicks run each command's first valid action, and the action reports back through
 * CallBackFromClientMethod, which can replace matching rows with fresh entity instances and
 * optionally reload. Unloading caches the rows so the next Loaded can show them again without a
 * query.
 */
using Stimulsoft.Report;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration.Grid;
using Torsalin.MetaData.Interfaces;
using Torsalin.Common.Querying;
using Torsalin.Common.Querying.Filters;
using System.Windows.Threading;
using Torsalin.MetaData.Configuration;
using Torsalin.UI;
using Torsalin.UI.Permission;
using System.Reflection;
using System.Windows.Input;

namespace Torsalin.GenUI.Controls
{
    public partial class GenUIGrid : UserControl, IGenUIGrid, IEventSubscriber
    {
        private GridDefinition _gridDefinition;
        private IClientContext _context;
        private Dictionary<string, IClientMethod> _actions;
        private Dictionary<string, CommandBinding> _commandBindings;
        /// <summary>
        /// Keyed by the field to filter on; Renovate uses each key as FilterBy and takes only
        /// FilterParam from the value.
        /// </summary>
        private Dictionary<string, FilterDescriptor> filtersToApply;
        private List<GridCommand> _commands;
        /// <summary>
        /// Holds the rows between Unloaded and the next Loaded; it stays null when the items were
        /// not an ObservableCollection&lt;object&gt;, so Loaded then queries again.
        /// </summary>
        private ObservableCollection<object> lastLoadedData;

        public GenUIGrid(GridDefinition gridDefinition)
        {
            GridConfig = gridDefinition;
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The first load, or a reload after non-observable items, queries the context;
            // otherwise the cached rows are shown again.
            if (this.lastLoadedData == null)
                this.Renovate();
            else
                this.grid.ItemsSource = this.lastLoadedData;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            lastLoadedData = this.grid.ItemsSource as ObservableCollection<object>;
            // Detaching the source releases the grid's hold on the rows while the control is off
            // screen.
            this.grid.ItemsSource = null;
        }

        public DataGrid Grid
        {
            get { return grid; }
        }

        public ToolBarPanel ToolBar
        {
            get { return toolBar; }
        }

        public GridDefinition GridConfig
        {
            get { return _gridDefinition; }
            private set { _gridDefinition = value; }
        }

        public IClientContext CurContext
        {
            get { return _context; }
            private set { _context = value; }
        }

        public Dictionary<string, IClientMethod> Actions
        {
            get { return _actions; }
            private set { _actions = value; }
        }

        public Dictionary<string, CommandBinding> MyCommandBindings
        {
            get { return _commandBindings; }
            private set { _commandBindings = value; }
        }

        public Dictionary<string, FilterDescriptor> UIFilterDescriptors
        {
            get { return filtersToApply; }
            private set { filtersToApply = value; }
        }

        public List<GridCommand> Commands
        {
            get { return _commands; }
            private set { _commands = value; }
        }

        public ResourceDictionary FrameworkElementResources
        {
            get { return Resources; }
        }

        public void Renovate(double delay = 0)
        {
            // Even with the default delay of zero, the query runs on a later dispatcher tick
            // rather than inside this call.
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(delay) };
            timer.Tick += (o, args) =>
            {
                // Stopping first makes the timer fire once; each Renovate call creates its own
                // timer.
                timer.Stop();

                Dictionary<BooleanOperatorTypes, List<FilterDescriptor>> uiFilters =
                    new Dictionary<BooleanOperatorTypes, List<FilterDescriptor>>();
                // All UI filters are joined with And; with no filters the dictionary is passed
                // empty.
                if (filtersToApply != null)
                {
                    uiFilters[BooleanOperatorTypes.And] =
                        filtersToApply.Select(f =>
                            new FilterDescriptor { FilterBy = f.Key, FilterParam = f.Value.FilterParam }).ToList();
                }

                // Without an object type nothing is queried and the grid keeps its current rows.
                if (CurContext.ObjectType != null)
                {
                    CurContext.Query(filters: uiFilters,
                     callback: GridUIMetaModel.DataLoadedCallBack, globalRenovate: false);
                }
            };

            timer.Start();
        }

        public void ExecuteCommand(GridCommand command)
        {
            foreach (var onCommand in command.OnCommands)
            {
                if (!onCommand.IsValid(this))
                    continue;

                IList objects = grid.SelectedItems;
                // Only the first valid OnCommand of each command runs, on the current selection.
                // The callback is set before ExecuteAction, so it applies to this call too.
                Actions[onCommand.Action].CallBack = CallBackFromClientMethod;
                Actions[onCommand.Action].ExecuteAction(objects, args: onCommand.Argument);
                break;
            }
        }

        public void CallBackFromClientMethod(IList objects, bool globalRenovate)
        {
            if (objects != null)
            {
                // A non-generic list is wrapped by Cast so the join below can treat both kinds of
                // input alike.
                var source = objects is IList<object> ? (IList<object>)objects : objects.Cast<object>();
                IEnumerable<object> originalItems = null;
                Func<object, object, bool> isEqual = null;
                Func<object, IEnumerable<object>> equalityMethod = obj =>
                        originalItems.Where(o => isEqual(o, obj));

                // A card grid holds exactly one item, so every returned object matches it; Single
                // throws if the source holds zero or several.
                if (GridConfig.Type.Equals(TypeEnum.Card))
                {
                    originalItems = new[] { grid.ItemsSource.Cast<object>().Single() };
                    isEqual = (a, b) => true;
                }
                else
                {
                    originalItems = grid.ItemsSource.Cast<object>();
                    // Rows match when the property named by GetIdentifier has equal values on both
                    // objects, read by reflection.
                    isEqual = (a, b) => a.GetType().GetProperty(GridConfig.GetIdentifier).GetValue(a).Equals
                        (b.GetType().GetProperty(GridConfig.GetIdentifier).GetValue(b));
                }


                // One old row is yielded per matching pair, so an old row matched by two new
                // objects is handled twice; the ToList snapshot lets the source change inside the
                // loop.
                foreach (object oldObj in (from newObj in source
                                           from oldObj in originalItems
                                           where isEqual(newObj, oldObj)
                                           select oldObj).ToList())
                {
                    // The count ends up as the ItemsCount of the last client method; for example
                    // Multiple then Single gives Single, and an empty list keeps Whole.
                    ItemsCountEnum cnt = ItemsCountEnum.Whole;
                    foreach (
                        var client in
                            GridConfig.ClientMethods)
                    {
                            switch (client.ItemsCount)
                            {
                                case ItemsCountEnum.Single:
                                    cnt = ItemsCountEnum.Single;
                                    break;
                                case ItemsCountEnum.Multiple:
                                    cnt = ItemsCountEnum.Multiple;
                                    break;
                                case ItemsCountEnum.Whole:
                                    cnt = ItemsCountEnum.Whole;
                                    break;
                            }
                    }
                    // Only the Single case replaces rows; Multiple and Whole change nothing here.
                    if (cnt == ItemsCountEnum.Single)
                    {
                        var t = grid.ItemsSource.GetType();
                        // The element type comes from the source's first generic argument, or from
                        // the element type for an array, and is null for any other source.
                        var type = t.GenericTypeArguments.Length > 0 ? t.GenericTypeArguments[0] : grid.ItemsSource.GetType().GetElementType();
                        object newObj = null;
                        if (type != null)
                        {
                            // A new entity of that element type is created by calling the static
                            // GetEntitySet of the closed EntitySetFactory with the client context.
                            var setMethod = typeof (EntitySetFactory<>).MakeGenericType(type)
                                .GetMethod("GetEntitySet");
                            newObj = setMethod.Invoke(null, new object[] {_context});
                        }
                        // Properties are copied by name from the old row; those missing on the new
                        // object or read-only are skipped.
                        foreach (PropertyInfo property in oldObj.GetType().GetProperties())
                        {
                            PropertyInfo field = newObj.GetType().GetProperty(property.Name);
                            if (field == null) continue;
                            Type fieldType = field.PropertyType;
                            object value = property.GetValue(oldObj, null);
                            // Each non-null value is converted to the target property's type (its
                            // underlying type when nullable), and Convert.ChangeType throws when no
                            // conversion exists. A null value is written as null.
                            if (!field.CanWrite) continue;
                            // For example, an int 5 copied into a long? property is converted to
                            // 5L before being set.
                            if (value != null)
                                value = Convert.ChangeType(value, Nullable.GetUnderlyingType(fieldType) ?? fieldType);
                            field.SetValue(newObj, value, null);
                        }
                        // In each branch the first original row equal to the new object is removed
                        // and the new object is appended, so the replaced row moves to the end.
                        if (grid.ItemsSource is IList<object>)
                        {
                            IList<object> src = grid.ItemsSource as IList<object>;
                            src.Remove(equalityMethod(newObj).First());
                            src.Add(newObj);                            
                        }
                        else if (grid.ItemsSource is IEnumerable<object>)
                        {
                            // A source that is only enumerable is copied into a list and assigned
                            // back, as it cannot be changed in place.
                            IList<object> src = grid.ItemsSource.Cast<object>().ToList();
                            src.Remove(equalityMethod(newObj).First());
                            src.Add(newObj);
                            // A card grid takes back the single element itself, cast to
                            // IEnumerable<object>.
                            if (GridConfig.Type.Equals(TypeEnum.Card))
                                grid.ItemsSource = src.Single() as IEnumerable<object>;
                            else
                                grid.ItemsSource = src;
                        }
                        else
                        {
                            ((ObservableCollection<object>)grid.ItemsSource).Remove(equalityMethod(newObj).First());
                            ((ObservableCollection<object>)grid.ItemsSource).Add(newObj);
                        }
                    }
                }
            }
            // A reload is requested even when objects is null.
            if (globalRenovate)
                Renovate();
        }

        public void Notify(string eventType, object args)
        {
            if (eventType == EventTypes.QueryComplete)
            {
                // A result that is not an IEnumerable<object> becomes null and clears the grid.
                grid.ItemsSource = args as IEnumerable<object>;
            }
        }

        private void grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Every command runs on each selection change, in list order, and each runs at most
            // one of its actions.
            foreach (GridCommand command in Commands)
            {
                ExecuteCommand(command);
            }
        }

        private void grid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            foreach (GridCommand command in Commands)
            {
                ExecuteCommand(command);
            }

            // After the commands, a page-open event is raised for the selected bottom tab when the
            // main window is a MainWindow; a tab that is not a PageHost is passed as null.
            MainWindow w = Application.Current.MainWindow as MainWindow;
            if (w != null)
            {
                w.OnPageOpen(w, new MainWindow.OpenPageEventArgs { Page = w.BottomTabControl.SelectedItem as PageHost });
            }
        }
    }
}
