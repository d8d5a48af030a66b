/*
 * Shows the rows of a configured query in a read-only DataGrid, with a wrapping toolbar of action
 * buttons above it. The definition-taking constructor builds the layout, and Initialize then runs
 * the query and binds the result. Notify moves entity-store events onto the UI thread, where
 * RefreshItems merges reloaded entities into the bound collection by primary key. Toolbar clicks
 * and double-clicks go through ExecuteAction, which runs refresh, delete, edit, add or an embedded
 * action. UpdateToolbar rebuilds the buttons whenever the selection or data changes. Layout must
 * exist before AddColumn, CreateActions or Initialize, since they use the grid directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Torsalin.Server.Management;
using Torsalin.Common;
using Torsalin.Common.Querying;
using Torsalin.Common.Querying.Filters;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.UI.WPF;
using System.Collections.ObjectModel;
using Torsalin.Common.Notification;
using System.Windows.Threading;
using Torsalin.MetaData;
using System.IO;
using System.Reflection;
using Xceed.Wpf.DataGrid.Converters;
using System.Collections;
using System.Windows.Media.Animation;
using System.Xml.Serialization;

namespace Torsalin.GenUI.Controls
{
    public class ItemList : UserControl, IEntityMonitorSubscriber
    {
        #region Private Fields
        /// <summary>
        /// Set only through the property, which also copies its name to the control. Read by
        /// Initialize, RefreshItems, ExecuteAction and the add and edit paths.
        /// </summary>
        private ItemListDefinition itemListDefinition;
        /// <summary>
        /// Keyed by property name, so a second filter panel for the same property is rejected by
        /// Dictionary.Add with an ArgumentException. Handed to FilterConditionExtractor on the
        /// query path of Initialize.
        /// </summary>
        private readonly Dictionary<string, FilterDescriptor> filterDescriptors;

        /// <summary>
        /// Created in CreateContent and null before it. UpdateToolbar checks it for null; the grid
        /// field below is used without a check.
        /// </summary>
        private WrapPanel toolBarTray;
        private DataGrid dataGrid;

        /// <summary>
        /// Rebuilt on each Stored notification and then bound as the grid's ItemsSource.
        /// </summary>
        private ObservableCollection<object> lastLoadedData;

        /// <summary>
        /// Buttons given to CreateActions. Their order sets the toolbar order within each group,
        /// and the first ActionDefinition-tagged one is what a double-click runs.
        /// </summary>
        private readonly List<Button> actions;
        /// <summary>
        /// Stopped by its own first tick, so each Start in Initialize gives one tick at most.
        /// </summary>
        private readonly DispatcherTimer timer;

        /// <summary>
        /// The last non-null value passed to Initialize. ExecuteRefresh reinitializes with it, and
        /// the edit and add paths use it as root data.
        /// </summary>
        private object dataReference;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemList"/> class
        /// </summary>
        public ItemList()
        {
            actions = new List<Button>();
            filterDescriptors = new Dictionary<string, FilterDescriptor>();
            // The timer is tied to this control's Dispatcher, so timer_Tick runs on the UI thread
            // at the 10 ms interval.
            timer = new DispatcherTimer(new TimeSpan(0, 0, 0, 0, 10), DispatcherPriority.Normal, timer_Tick, Dispatcher);
        }

        public ItemList(ItemListDefinition itemListDefinition)
            : this()
        {
            // The setter reads value.Name, so a null definition throws here.
            ItemListDefinition = itemListDefinition;

            // Only this constructor builds the grid and toolbar. An instance from the
            // parameterless constructor has a null dataGrid, and AddColumn, CreateActions or
            // Initialize would then fail.
            this.CreateContent();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the item list definition.
        /// </summary>
        public ItemListDefinition ItemListDefinition
        {
            get { return itemListDefinition; }
            protected set
            {
                itemListDefinition = value;
                // The control's Name follows the definition, so two lists built from one
                // definition share a Name.
                Name = value.Name;
            }
        }
        #endregion

        #region Public Methods
        public void AddColumn(DataGridColumn column)
        {
            // Columns come only from here, because CreateContent turns off AutoGenerateColumns. A
            // grid with no added columns shows no cells.
            this.dataGrid.Columns.Add(column);
        }

        public void CreateActions(IEnumerable<Button> actions)
        {
            // Removing before adding keeps exactly one Click handler per button, even when the
            // same button is passed again. Removing a handler that is not attached does nothing.
            foreach (Button action in actions)
            {
                action.Click -= this.ActionButton_Click;
                action.Click += this.ActionButton_Click;
            }
            // The double-click hook is attached here and not in CreateContent, so a double-click
            // does nothing until actions have been given.
            this.dataGrid.MouseDoubleClick -= this.dataGrid_MouseDoubleClick;
            this.dataGrid.MouseDoubleClick += this.dataGrid_MouseDoubleClick;

            // The new set replaces the old one. Dropped buttons keep their Click handler, but
            // UpdateToolbar's Clear takes them off the toolbar.
            this.actions.Clear();
            this.actions.AddRange(actions);

            UpdateToolbar();
        }

        public void AddFilterPanel(string propertyName, FilterCondition filterCondition, object[] values, StackPanel panel)
        {
            var descriptor = new FilterDescriptor(propertyName, filterCondition, values);
            // Only the first descriptor gets false. For example, three panels added in turn get
            // false, true and true.
            descriptor.ArePreviousItemsIncluded = filterDescriptors.Count > 0;
            // A duplicate propertyName throws here, before the panel is touched, so the panel is
            // left unchanged.
            filterDescriptors.Add(propertyName, descriptor);
            panel.Children.Add(descriptor.FilterPanel);
        }

        public void SetCellStyle(Style style)
        {
        }

        public void SetSorting(IEnumerable<System.ComponentModel.SortDescription> sorting)
        {
        }
        #endregion

        #region Public Methods - IEntityMonitorSubscriber
        /// <summary>
        /// Initializes this instance with the given data
        /// </summary>
        /// <param name="dataReference"></param>
        public void Initialize(object dataReference)
        {
            // Returning on null keeps the previous reference and the rows already shown.
            if (dataReference == null)
            {
                return;
            }

            this.dataReference = dataReference;
            // Selection settings change only for Single or Multiple. Any other value keeps
            // whatever mode the grid already has, which is Single right after CreateContent.
            ItemsCountEnum itemsCountEnum = ItemListDefinition.ItemsCount;
            if (itemsCountEnum == ItemsCountEnum.Single)
            {
                this.dataGrid.SelectionMode = DataGridSelectionMode.Single;
                this.dataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
            else if (itemsCountEnum == ItemsCountEnum.Multiple)
            {
                this.dataGrid.SelectionMode = DataGridSelectionMode.Extended;
                this.dataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }

            var queryDef = ItemListDefinition.DataQueryDefinition;

            ExecutorSource source = queryDef.Source;
            DataBuilder builder = new DataBuilder();
            var filterDescriptorExtractor = new FilterConditionExtractor(this.filterDescriptors);
            object result;

            // Every call gets a fresh context, so root data from an earlier run is not carried
            // over.
            ClientContext context = new ClientContext(queryDef.SourceReference, DataContextManager.DataContext);
            // The reference is non-null here, so the branch is chosen only by whether a
            // replacement expression is set.
            if (this.dataReference != null && !String.IsNullOrEmpty(queryDef.DataReferenceReplacement))
            {
                this.dataGrid.ItemsSource = null;
                context.RootData = this.dataReference;
                // The rules factory evaluates the replacement expression with the reference as
                // root data, and the outcome is passed as data to ExecuteData.
                var data = Singletons.RulesFactory.Apply(new Query(queryDef.DataReferenceReplacement), context);
                result = source.ExecuteData(builder, context, data);
            }
            else
            {
                // Query path. ExecuteData runs once with no data, ExecuteQuery with the filter
                // extractor sets root data, the rules query is applied to that root data and
                // replaces it, and ExecuteData builds the result. Each step reads the root data
                // left by the one before, so the order matters.
                source.ExecuteData(builder, context);
                context.RootData = source.ExecuteQuery(filterDescriptorExtractor, context);
                // The cast gives null when DataQuery is not a Query.
                context.RootData = Singletons.RulesFactory.Apply(queryDef.DataQuery as Query, context);
                result = source.ExecuteData(builder, context);
                timer.Start();
            }
            // A result that is not enumerable binds null and leaves the grid empty. RefreshItems
            // merges in place, and ExecuteDelete removes rows, only when this result is an
            // ObservableCollection<object>.
            this.dataGrid.ItemsSource = result as System.Collections.IEnumerable;
            this.dataGrid.Resources.Clear();
            // Rows and selection may have changed, so button availability is computed again.
            this.UpdateToolbar();
        }

        /// <summary>
        /// Notifies subscriber about a change
        /// </summary>
        /// <param name="monitorEvent">Event type</param>
        /// <param name="entities">Entities</param>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection entities)
        {
            // Notifications may arrive on any thread. BeginInvoke queues the work on the control's
            // dispatcher without waiting, so Notify returns before the grid changes.
            Dispatcher.BeginInvoke(new Action(() => { RefreshItems(monitorEvent, entities); }));
        }

        private void RefreshItems(EntityMonitorEvent monitorEvent, ICollection entities)
        {
            // Only Stored events change anything; every other event is ignored.
            if (monitorEvent == EntityMonitorEvent.Stored)
            {
                this.dataGrid.Resources.Clear();
                // Only int entries are taken as ids, and any other entry is skipped. Each id is
                // loaded through RulesFactoryProvider.LoadFactory, and null loads are dropped
                // below.
                object[] results = entities.OfType<int>().Select(p => RulesFactoryProvider.LoadFactory(p)).ToArray();

                // Extendable definitions are reset first, so the DataQueryDefinition read next is
                // the current one.
                if (ItemListDefinition is ExtendableListDefinition)
                {
                    ((ExtendableListDefinition)ItemListDefinition).ResetDataQueryDefinition();
                }

                DataQueryDefinition queryDef = ItemListDefinition.DataQueryDefinition;
                IClientContext context = new ClientContext(queryDef.SourceReference, DataContextManager.DataContext);
                // The builder runs on the source with a new context, and its return value is not
                // kept.
                queryDef.Source.ExecuteData(new DataBuilder(), context);

                ObservableCollection<object> col;
                // Only an ObservableCollection<object> source is merged; any other source is left
                // unchanged.
                if ((col = this.dataGrid.ItemsSource as ObservableCollection<object>) != null)
                {
                    // First throws when no property qualifies, so a type whose properties all
                    // carry non-key persistence options ends the refresh with an exception.
                    ObjectDefinition baseObjectType = queryDef.Source.DataSourceType;
                    // The key is the first property that has no persistence options or is marked
                    // as primary key. If the provider type is null, no key is found and the rows
                    // are left as they are.
                    ObjectDefinitionProperty primaryKeyProperty = baseObjectType.ObjectDataProvider.Type == null ? null : baseObjectType.Properties.First(p => p.PersistenceOptions == null || p.PersistenceOptions.IsPrimaryKey);
                    if (primaryKeyProperty == null)
                    {
                        return;
                    }
                    // The comparer matches rows by the value of this property.
                    PropertyInfo primaryKeyPropertyInfo = primaryKeyProperty.GetRegularPropertyInfo();

                    // Except keeps current rows whose key matches no loaded entity, and as a set
                    // operation it also drops repeated keys. For example, rows with keys 1, 2 and
                    // 3 and stored entities with keys 2 and 4 give 1 and 3, then 2 and 4 are
                    // appended, so updated rows move to the end.
                    lastLoadedData = new ObservableCollection<object>(col.Except(results, new KeyPropertyEqualityComparer(primaryKeyPropertyInfo)));
                    for (int i = 0; i < results.Length; i++)
                    {
                        var result = results[i];
                        if (result != null)
                        {
                            this.lastLoadedData.Add(result);
                        }
                    }
                    // The grid is detached and then bound to lastLoadedData, which becomes the
                    // collection that later removals act on.
                    this.dataGrid.ItemsSource = null;
                    this.dataGrid.ItemsSource = lastLoadedData;
                }
            }
        }

        #endregion

        #region Event Handlers
        public void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e)
        {
            // This public handler refreshes only when the definition has actions, unlike
            // dataGrid_SelectionChanged, which always refreshes.
            var facade = this.ItemListDefinition;
            if (facade.Actions.Count > 0)
            {
                this.UpdateToolbar();
            }
        }

        public void TextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
        }

        public void SelectedDateRangeChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        public void SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        public void CheckedChanged(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region Private Methods
        #region Create content
        /// <summary>
        /// Two rows: an Auto-height row for the toolbar and a star row for the grid that fills the
        /// rest. The WrapPanel moves buttons onto a new line when the width runs out.
        /// </summary>
        private void CreateContent()
        {
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());

            this.toolBarTray = new WrapPanel();
            this.toolBarTray.Orientation = Orientation.Horizontal;
            this.toolBarTray.HorizontalAlignment = HorizontalAlignment.Stretch;
            this.toolBarTray.VerticalAlignment = VerticalAlignment.Top;
            Grid.SetRow(this.toolBarTray, 0);
            grid.Children.Add(this.toolBarTray);

            this.dataGrid = new DataGrid();
            this.dataGrid.AutoGenerateColumns = false;
            // Cells cannot be edited in place; changes go through the actions.
            this.dataGrid.IsReadOnly = true;
            // Stays Single until Initialize applies the definition's ItemsCount.
            this.dataGrid.SelectionMode = DataGridSelectionMode.Single;
            // Rebuilding the toolbar on each selection change keeps button availability in step
            // with the selected rows.
            this.dataGrid.SelectionChanged += this.dataGrid_SelectionChanged;
            Grid.SetRow(this.dataGrid, 1);
            grid.Children.Add(this.dataGrid);

            this.Content = grid;
        }
        #endregion

        /// <summary>
        /// Rebuilds the toolbar from scratch. ActionDefinition- or RelationActionDefinition-tagged
        /// buttons come first, then all others in their given order. A tagged button is disabled as
        /// soon as one selected item fails its availability check. For example, with three rows
        /// selected and the second one rejected, checking stops at the second row. With nothing
        /// selected the loop is skipped and the button stays enabled.
        /// </summary>
        private void UpdateToolbar()
        {
            // Guards calls made before CreateContent.
            if (this.toolBarTray == null) return;

            DataContext dataContext = Torsalin.Common.DataContextManager.DataContext;

            this.toolBarTray.Children.Clear();

            // Where is lazy, so the filter runs again for Any and for the foreach.
            IEnumerable<Button> buttons = this.actions
                    .Where(p => p.Tag is ActionDefinition || p.Tag is RelationActionDefinition);
            if (buttons.Any())
            {
                IList selectedItems = this.dataGrid.SelectedItems as IList;

                foreach (Button button in buttons)
                {
                    // A button whose tag is a RelationActionDefinition but not an ActionDefinition
                    // gets null here, skips the check and stays enabled.
                    ActionDefinition actionDefinition = button.Tag as ActionDefinition;
                    // Every listed button is re-enabled first, so a disabled state left by an
                    // earlier selection does not stick.
                    button.IsEnabled = true;
                    if (actionDefinition != null && actionDefinition.Availability != null && selectedItems != null)
                    {
                        foreach (object selectedItem in selectedItems)
                        {
                            if (!actionDefinition.Availability.CanExecute(dataContext, new object[] { selectedItem }))
                            {
                                button.IsEnabled = false;
                                break;
                            }
                        }
                    }
                    this.toolBarTray.Children.Add(button);
                }
            }
            // Untagged buttons and buttons with other tags keep their IsEnabled as it is.
            foreach (Button action in this.actions.Where(p => !(p.Tag is ActionDefinition || p.Tag is RelationActionDefinition)))
            {
                this.toolBarTray.Children.Add(action);
            }
        }

        /// <summary>
        /// Executes the specified action definition.
        /// </summary>
        /// <param name="definition">The action definition.</param>
        private void ExecuteAction(ActionDefinition definition)
        {
            ItemListDefinition facade = this.ItemListDefinition;
            // The match on Id is exact and case-sensitive. Any other Id runs as an embedded
            // action.
            switch (definition.Id)
            {
                case "refresh":
                    {
                        ExecuteRefresh();
                    }
                    break;

                case "delete":
                    {
                        // Delete and edit act on the grid's current selection; add ignores it.
                        IList objects = this.dataGrid.SelectedItems;
                        ObjectDefinition objectDefinition = facade.DataQueryDefinition.Source.DataSourceType;
                        ExecuteDelete(objects, objectDefinition);
                    }
                    break;

                case "edit":
                    {
                        IList objects = this.dataGrid.SelectedItems;
                        ObjectDefinition objectDefinition = facade.DataQueryDefinition.Source.DataSourceType;
                        ExecuteEdit(objects, objectDefinition);
                    }
                    break;

                case "add":
                    {
                        ObjectDefinition objectDefinition = facade.DataQueryDefinition.Source.DataSourceType;
                        ExecuteAdd(objectDefinition);
                    }
                    break;

                default:
                    {
                        IList objects = this.dataGrid.SelectedItems;
                        ExecuteEmbeddedAction(definition, objects);
                    }
                    break;
            }
        }

        private void ExecuteEmbeddedAction(ActionDefinition definition, IList objects)
        {
            #region validate
            DataContext dataContext = DataContextManager.DataContext;

            // SelectedItem is the last entry of the list, or null when it is empty. For example,
            // with A, B and C selected it is C.
            var actionContext = new
            {
                SelectedItem = objects.Count > 0 ? objects[objects.Count - 1] : null
            };
            #endregion

            #region execute
            object result = definition.Execute(dataContext, actionContext);
            // A ValidationResult is dropped without a message. Any other non-null result is shown
            // as text.
            if (result != null && !(result is Torsalin.Common.Validation.ValidationResult))
            {
                MessageBox.Show(result.ToString());
            }
            #endregion
        }

        /// <summary>
        /// Executes the refresh.
        /// </summary>
        private void ExecuteRefresh()
        {
            ExtendableListDefinition facade = ItemListDefinition as ExtendableListDefinition;
            if (facade != null)
            {
                // Resetting first makes Initialize read a fresh query definition.
                facade.ResetDataQueryDefinition();
            }
            // If Initialize never received a non-null reference, this call returns at once and
            // nothing reloads.
            Initialize(dataReference);
        }

        /// <summary>
        /// Executes the delete.
        /// </summary>
        /// <param name="objects">The objects to delete.</param>
        private void ExecuteDelete(IList objects, ObjectDefinition objectDefinition)
        {
            // An empty selection does nothing and shows no prompt.
            if (objects.Count > 0)
            {
                ObjectDefinition baseObjectType = objectDefinition;
                // Same key rule as in RefreshItems: a null provider type gives no key, and First
                // throws if no property qualifies.
                ObjectDefinitionProperty primaryKeyProperty = baseObjectType.ObjectDataProvider.Type == null ? null : baseObjectType.Properties.First(p => p.PersistenceOptions == null || p.PersistenceOptions.IsPrimaryKey);

                // Without a key nothing is deleted and no prompt appears.
                if (primaryKeyProperty != null)
                {
                    // The parent relation is the key's relation as child. Failing that, it is the
                    // first relation property on the source type whose child type is this type.
                    // The matching CLR property on the parent side is found by the relation's
                    // ParentPropertyName and is used only on the retry path below.
                    ObjectDefinitionProperty parentRelation = primaryKeyProperty.SourceTypeRelationAsChild ?? (baseObjectType.SourceType == null ? null : baseObjectType.SourceType.Properties.FirstOrDefault(p => p.IsRelation && p.Relation.ChildType == baseObjectType));
                    PropertyInfo propertyInfo = parentRelation == null ? null : baseObjectType.SourceType.Type.GetProperties().FirstOrDefault(p => p.Name == parentRelation.Relation.ParentPropertyName);

                    PropertyInfo primaryKeyPropertyInfo = primaryKeyProperty.GetRegularPropertyInfo();
                    // Works on a copy, because deleted rows are removed from the bound collection
                    // during the loop, which can change the live selection.
                    var selectedObjects = objects.Cast<object>().ToArray();

                    if (selectedObjects != null && selectedObjects.Length > 0)
                    {
                        var dc = DataContextManager.DataContext;

                        // Asks for confirmation with the number of objects; only Yes goes on.
                        if (MessageBox.Show(string.Format("Удалить {0} объект(ов)?", selectedObjects.Length),
                                 "Удаление", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            // All deletes share one unit of work, which is disposed when the block
                            // ends, even when an exception leaves it.
                            using (var uowDef = DataContextManager.UnitOfWork)
                            {
                                var uow = uowDef.UnitOfWork;
                                foreach (var obj in selectedObjects)
                                {
                                    object value;

                                    // The key value is read from the object's own property of the
                                    // key's name, then from the definition's property info, and
                                    // otherwise the object itself is used.
                                    var propInfo = obj.GetType().GetProperty(primaryKeyProperty.Name);
                                    if (propInfo != null)
                                    {
                                        value = propInfo.GetValue(obj, null);
                                    }
                                    else if (primaryKeyPropertyInfo != null)
                                    {
                                        value = primaryKeyPropertyInfo.GetValue(obj, null);
                                    }
                                    else
                                    {
                                        value = obj;
                                    }

                                    EntityId id = value as EntityId;

                                    // Objects whose id equals the unsaved id are skipped: they are
                                    // neither deleted nor removed from the grid. A key value that
                                    // is not an EntityId always goes on.
                                    if (id == null || id != EntityId.Unsaved(dc))
                                    {
                                        // The key property is non-null here, so only the property
                                        // info decides whether anything is deleted.
                                        if ((primaryKeyProperty != null) && (primaryKeyPropertyInfo != null))
                                        {
                                            IEntity entity;
                                            object toDelete;
                                            try
                                            {
                                                // A key value that is itself an entity is deleted
                                                // directly. Otherwise the object is fetched by key
                                                // through the provider within this unit of work.
                                                entity = value as IEntity;
                                                if (entity == null)
                                                {
                                                    toDelete = baseObjectType.ObjectDataProvider.Get(primaryKeyPropertyInfo.GetValue(obj, null), uow, baseObjectType.StateController);
                                                }
                                                else
                                                {
                                                    toDelete = entity;
                                                }
                                                baseObjectType.ObjectDataProvider.Delete(toDelete, uow, baseObjectType.StateController);
                                                (this.dataGrid.ItemsSource as ObservableCollection<object>).Remove(obj);
                                            }
                                            catch (Exception)
                                            {
                                                // When the first delete fails and a parent-side
                                                // property is known, the object's parent link is set
                                                // to null, a warning is traced and the delete is
                                                // retried once.
                                                if (propertyInfo != null)
                                                {
                                                    // The old link is kept so it can be put back if the
                                                    // retry also fails.
                                                    object parentValue = propertyInfo.GetValue(obj, null);
                                                    propertyInfo.SetValue(obj, null, null);
                                                    string msg = string.Format("Child entity {0} ({1}) is being deleted. Parent object link will be automatically removed", obj.GetType().Name, primaryKeyPropertyInfo.GetValue(obj, null));
                                                    NSDebug.TraceEvent(System.Diagnostics.TraceEventType.Warning, msg, 0, new object[0]);
                                                    try
                                                    {
                                                        entity = value as IEntity;
                                                        if (entity == null)
                                                        {
                                                            toDelete = baseObjectType.ObjectDataProvider.Get(primaryKeyPropertyInfo.GetValue(obj, null), uow, baseObjectType.StateController);
                                                        }
                                                        else
                                                        {
                                                            toDelete = entity;
                                                        }
                                                        baseObjectType.ObjectDataProvider.Delete(toDelete, uow, baseObjectType.StateController);
                                                        (this.dataGrid.ItemsSource as ObservableCollection<object>).Remove(obj);
                                                        object[] args = new object[] { (obj as IEntity).GetId(uow) };
                                                        NSDebug.TraceEvent(System.Diagnostics.TraceEventType.Information, "Child object {0} is deleted.", 1, args);
                                                        // On success the loop moves on to the next object.
                                                        continue;
                                                    }
                                                    catch (Exception)
                                                    {
                                                        // The link is restored and the exception rethrown.
                                                        // The remaining objects are not processed and the
                                                        // refresh below is not reached.
                                                        propertyInfo.SetValue(obj, parentValue, null);
                                                        throw;
                                                    }
                                                }
                                                else
                                                {
                                                    // Without a parent-side property, the unit of work's
                                                    // changes are rejected and the exception rethrown.
                                                    uow.Reject(true);
                                                    throw;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Runs after the unit of work is disposed and reloads the list from
                            // its query.
                            ExecuteRefresh();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Executes the edit.
        /// </summary>
        private void ExecuteEdit(IList objects, ObjectDefinition objectDefinition)
        {
            var dataContext = Torsalin.Common.DataContextManager.DataContext;
            // Nothing selected means nothing to edit.
            if (objects.Count == 0)
            {
                return;
            }
            // Only the first selected item is edited. CreateEditorArgs, however, reports the last
            // one as SelectedObject: with A then B selected, the target is A and SelectedObject is
            // B.
            object target = objects[0];
            Type columnReferenceType = objectDefinition.Type;
            object originalColumnReferenceData = target;

            var actionContext = new
            {
                SelectedItem = target
            };

            ClientContext context = new ClientContext(ItemListDefinition.DataQueryDefinition.SourceReference, dataContext);
            // This root data reaches the editor only as the _RootData argument.
            context.RootData = this.dataReference;

            string editorName = objectDefinition.EditorInformation == null ? null : objectDefinition.EditorInformation.Name;

            // Runs inside the view context for this control. The returned object is disposed when
            // the block ends, even on an exception.
            using (ViewContextManager.ContextSwitcher(ControlManager.GetContext(this)))
            {
                Tuple<IEntity, UnitOfWorkDef> tuple = ControlManager.ResolveEntityAndUnitOfWork(target);
                var tag = new EntityEditorTag
                {
                    EditorName = editorName,
                    EditorArguments = CreateEditorArgs(context),
                    Entity = tuple.Item1,
                    Context = dataContext,
                    TargetType = columnReferenceType,
                    InitialTargetValue = originalColumnReferenceData,
                    UnitOfWork = tuple.Item2
                };

                // The cast throws InvalidCastException if EditPropertyView is not an
                // ActionDefinition.
                ActionDefinition actionDefinition = ((ActionDefinition)TorsalinViewManager.EditPropertyView);

                // With no availability rule the editor always opens. Otherwise the rule decides,
                // using the target as SelectedItem.
                if (actionDefinition.Availability == null || actionDefinition.Availability.CanExecute(dataContext, actionContext))
                {
                    EntityCellsFactory ecf = new EntityCellsFactory();

                    // The cell is built for a reference property named by the object type's short
                    // CLR name.
                    var res = ecf.CreateCell(new ReferenceProperty { ReferenceType = columnReferenceType.Name, QueryPropertyName = null }, dataContext);
                }
                else
                {
                    TorsalinViewManager.MessageBox.ShowError("Unable to open editor for selected object instance.");
                }
            }
        }

        /// <summary>
        /// Executes the add.
        /// </summary>
        private void ExecuteAdd(ObjectDefinition objectDefinition)
        {
            var dataContext = DataContextManager.DataContext;
            // A definition with no CLR type adds nothing.
            if (objectDefinition.Type != null)
            {
                // Needs a public parameterless constructor. GetConstructor returns null without
                // one, and Invoke on null then throws.
                object target = objectDefinition.Type.GetConstructor(new Type[0]).Invoke(new object[0]);

                var actionContext = new
                {
                    SelectedItem = target
                };

                Type columnReferenceType = objectDefinition.Type;
                object originalColumnReferenceData = target;

                ClientContext context = new ClientContext(ItemListDefinition.DataQueryDefinition.SourceReference, dataContext);
                context.RootData = this.dataReference;

                string editorName = objectDefinition.EditorInformation == null ? null : objectDefinition.EditorInformation.Name;

                using (ViewContextManager.ContextSwitcher(ControlManager.GetContext(this)))
                {
                    // The new, unsaved instance is resolved to an entity and unit of work the same
                    // way as an edited row.
                    Tuple<IEntity, UnitOfWorkDef> tuple = ControlManager.ResolveEntityAndUnitOfWork(target);

                    var tag = new EntityEditorTag
                    {
                        EditorName = editorName,
                        EditorArguments = CreateEditorArgs(context),
                        Entity = tuple.Item1,
                        Context = dataContext,
                        TargetType = columnReferenceType,
                        InitialTargetValue = originalColumnReferenceData,
                        UnitOfWork = tuple.Item2
                    };

                    ActionDefinition actionDefinition = ((ActionDefinition)TorsalinViewManager.EditPropertyView);
                    // Availability is checked with the new instance as SelectedItem.
                    if (actionDefinition.Availability == null || actionDefinition.Availability.CanExecute(dataContext, actionContext))
                    {
                        EntityCellsFactory ecf = new EntityCellsFactory();
                        ecf.CreateCell(new ReferenceProperty
                                           {
                                               ReferenceType = columnReferenceType.Name,
                                               QueryPropertyName = null,
                                               Editor = null,
                                               HelperTextPropertyPath = null
                                           },
                            DataContextManager.DataContext);
                    }
                    else
                    {
                        TorsalinViewManager.MessageBox.ShowError("Unable to open editor for selected object instance.");
                    }
                }
            }
        }

        /// <summary>
        /// Builds the editor arguments. SelectedItems holds all selected rows as an array.
        /// SelectedObject and SelectedRow, the last selected row and its index in the grid's Items,
        /// are added only when something is selected. _RootData is always added, and may be null.
        /// </summary>
        private Dictionary<string, object> CreateEditorArgs(IClientContext context)
        {
            var args = new Dictionary<string, object>();

            if (this.dataGrid.SelectedItems != null)
            {
                args.Add("SelectedItems", this.dataGrid.SelectedItems.OfType<object>().ToArray());

                if (this.dataGrid.SelectedItems.Count > 0)
                {
                    object lastSelected = this.dataGrid.SelectedItems[this.dataGrid.SelectedItems.Count - 1];
                    args.Add("SelectedObject", lastSelected);
                    // IndexOf gives -1 when the row is no longer among the grid's Items.
                    args.Add("SelectedRow", this.dataGrid.Items.IndexOf(lastSelected));
                }
            }
            args.Add("_RootData", context.RootData);

            return args;
        }

        /// <summary>
        /// Maps each column's data path to the column. Template columns tagged with TagEntityCell
        /// use the SimpleProperty binding expression or the ReferenceProperty query property name,
        /// and bound columns use their Binding's Path. Other columns are skipped, and a null grid
        /// gives an empty map. Dictionary.Add throws if two columns share a path.
        /// </summary>
        private Dictionary<string, DataGridColumn> GetColumnBindings(DataGrid inDataGrid)
        {
            var columnBindings = new Dictionary<string, DataGridColumn>();
            if (inDataGrid != null)
            {
                foreach (DataGridColumn column in inDataGrid.Columns)
                {
                    if ((column is DataGridTemplateColumn) && (column.GetValue(FrameworkElement.TagProperty) is TagEntityCell))
                    {
                        TagEntityCell tag = (TagEntityCell)column.GetValue(FrameworkElement.TagProperty);
                        // Any cell definition that is not a SimpleProperty is cast to
                        // ReferenceProperty, so another type throws InvalidCastException.
                        string bindingExpression = tag.CellDefinition is SimpleProperty ? ((SimpleProperty)tag.CellDefinition).BindingExpression : ((ReferenceProperty)tag.CellDefinition).QueryPropertyName;
                        columnBindings.Add(bindingExpression, column);
                    }
                    else if (column is DataGridBoundColumn)
                    {
                        Binding binding = (column as DataGridBoundColumn).Binding as Binding;
                        if (binding != null && binding.Path != null)
                        {
                            columnBindings.Add(binding.Path.Path, column);
                        }
                    }
                }
            }
            return columnBindings;
        }

        //Event handlers
        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopping on the first tick makes each Start yield a single tick.
            this.timer.Stop();
        }

        private void dataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Runs the first ActionDefinition-tagged button in the actions list. The button's
            // IsEnabled state and the spot that was double-clicked are not checked.
            Button defaultButton = this.actions.FirstOrDefault(p => p.Tag is ActionDefinition);
            if (defaultButton != null)
            {
                ExecuteAction((ActionDefinition)defaultButton.Tag);
            }
        }

        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.UpdateToolbar();
        }

        private void ActionButton_Click(object sender, RoutedEventArgs e)
        {
            // Buttons tagged with anything other than an ActionDefinition do nothing on click.
            ActionDefinition definition = ((Button)sender).Tag as ActionDefinition;
            if (definition != null)
            {
                ExecuteAction(definition);
            }
        }
        #endregion
    }
}
