/*
 * A WPF page that lists the access-list rows of the selected user groups for one object and lets
 * the user switch the read, add, update and delete flags on them. Initialize reads the object type
 * and primary key from the data dictionary and the client context from args, builds a view model
 * as DataContext and hooks grid events. On the grid, the first TargetUpdated hides column 0 and
 * marks the columns ready, and the next LayoutUpdated runs the view model's load command once.
 * LoadAccessDataExecute starts a BackgroundWorker that refills the list by querying the client
 * context, and its completion hides the progress indicator or shows the error. The check and deny
 * handlers change flags on rows whose ObjectPk equals the stored key and on matching records
 * fetched again from the client context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Torsalin.Common.Querying;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.Server.Management;
using Torsalin.UI.Permission.Model;
using Xceed.Wpf.DataGrid;
using System.Windows.Controls;
using Torsalin.Common.Extensions;
using Torsalin.UI.WPF;
using System.Runtime.CompilerServices;
using Data.Common.Model;
using Torsalin.UI.WPF.Grid;

namespace Torsalin.UI.Permission
{
    /// <summary>
    /// Логика взаимодействия для AccessListByObjectControl.xaml
    /// </summary>
    public partial class AccessListByObject : PersistablePageContent, IDisposable
    {
        /// <summary>
        /// Connection used by every query below; it is only assigned in Initialize, and only when
        /// args carries ArgKey.ClientContext.
        /// </summary>
        IClientContext clientContext
        {
            get;
            set;
        }

        /// <summary>
        /// Wired once in the constructor to loadAccessDataToDataGrid and its completion handler;
        /// BackgroundWorker throws InvalidOperationException if RunWorkerAsync is called again
        /// while it is still busy.
        /// </summary>
        readonly BackgroundWorker worker;
        /// <summary>
        /// Stays null until Initialize receives non-null data, which is why the command and check
        /// handlers test it first.
        /// </summary>
        AccessListByObjectViewModel viewModel;
        /// <summary>
        /// Set by the first TargetUpdated of the grid; CtrDodDataGrid_OnLayoutUpdated waits for it
        /// before loading.
        /// </summary>
        private bool isColumnsUpdated = false;
        /// <summary>
        /// Ensures the load command is executed from LayoutUpdated only once, since layout passes
        /// repeat many times.
        /// </summary>
        private bool isDataUpdated = false;
        /// <summary>
        /// Cached object lists keyed by DOD name, searched by getValueByForeignkey; a name resolves
        /// only when both this and innerCacheDod hold an entry for it.
        /// </summary>
        private readonly Dictionary<string, IList> innerCache = new Dictionary<string, IList>();
        /// <summary>
        /// View definitions keyed by the same DOD names as innerCache; getValueByForeignkey uses
        /// them to pick the display property and the primary-key property.
        /// </summary>
        private readonly Dictionary<string, ViewDefinition> innerCacheDod = new Dictionary<string, ViewDefinition>();
        /// <summary>
        /// The worker handlers are attached before anything can start it; the closing Initialize
        /// call passes null data, so it sets nothing up, and real setup comes from a later
        /// Initialize with data.
        /// </summary>
        public AccessListByObject()
            :base()
        {
            worker = new BackgroundWorker();
            worker.DoWork += loadAccessDataToDataGrid;
            worker.RunWorkerCompleted += loadAccessDataToDataGridCompleted;
            InitializeComponent();
            Initialize(null,CardEditMode.ReadOnly,null);
        }

        /// <summary>
        /// Метод инициализации контрола.
        /// </summary>
        /// <param name="data">Обрабатываемые данные. В данном контроле это Хэш таблица, которая содержит следующие данные:<br />
        /// 1. Тип данных таблицы, для которой нужно назначить права доступа.<br />
        /// 2. Первичный ключ той записи, для которой нужно назначить права доступа.<br />
        /// 3. Проиндентифицкационное поле объекта для которого нужно назначить права доступа.
        /// </param>
        /// <param name="editMode">Код типа задачи открывающей данную карточку на выполнение (Какие операции должны быть доступны в задаче : только просмотр, просмотр и редактирование или редактирование и обновление записи)</param>
        /// <param name="args">Хэш таблица, в которой находится ссылка на клонтекст подключения, параметры переданные в контрол из задачи, и другие параметры.</param>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            // With null data nothing is set up and viewModel keeps its previous value, null on the
            // first call.
            if (data != null)
            {
                viewModel = new AccessListByObjectViewModel();
                // Each Initialize call creates a fresh view model with a new random Id.
                viewModel.Id = Guid.NewGuid();
                Type typeName = viewModel.GetType();
                // The view model type must carry ObjectDefinitionAttribute; GetCustomAttribute
                // returns null without it and GetMetaTitle would then throw.
                this.Title = typeName.GetCustomAttribute<Torsalin.MetaData.ObjectDefinitionAttribute>().GetMetaTitle();
                this.ActionMode = ActionModeType.Design;
                viewModel.ResolveEditMode = ActionModeType.Design;
                this.DataContext = viewModel;
                // When the key is absent the previous context is kept, so after the constructor's
                // call it is still null.
                if (args != null && args.ContainsKey(ArgKey.ClientContext))
                    clientContext = args[ArgKey.ClientContext] as IClientContext;

                // Expects keys "AccessedObject" holding a Type and "AccessedObjectPrimaryKey"; a
                // missing key throws KeyNotFoundException, and a value of another type yields a
                // null SelectedObjectType through the as cast.
                Dictionary<string, object> dataDictionary = data as Dictionary<string, object>;
                if (dataDictionary != null)
                {
                    viewModel.SelectedObjectType = dataDictionary["AccessedObject"] as Type;
                    viewModel.SelectedObject = dataDictionary["AccessedObjectPrimaryKey"];
                }
                else
                {
                    // Without a dictionary nothing is selected, so LoadAccessDataExecute never
                    // starts the worker.
                    viewModel.SelectedObjectType = null;
                    viewModel.SelectedObject = null;
                }
                // Only a boxed Guid passes the Guid? cast; for a key of any other type, or null,
                // the stored key becomes Guid.Empty, and the check and deny handlers then only
                // touch rows whose ObjectPk is Guid.Empty.
                currentObjPrimaryKey = viewModel.SelectedObject as Guid? ?? Guid.Empty;
                

                // Subscribes ColGridSrc_OnEdit to change notifications of the
                // AccessListForSelectedType property through the Utils helper.
                Utils.AddPropertyChangedEventHandler(viewModel, nameof(AccessListByObjectViewModel.AccessListForSelectedType), ColGridSrc_OnEdit);
                initialzTypeLists();
                //Событие, для отслеживания момента закрузки объектов в гриддату. Первый проход - это инициализация столбцов в грид, повтороная закачка это закачка данных в заранее инициализированный грид.
                ctrDodDataGrid.LayoutUpdated += CtrDodDataGrid_OnLayoutUpdated;
                // TargetUpdated marks the columns ready and LayoutUpdated then triggers the single
                // data load; see the two handlers for the order.
                ctrDodDataGrid.TargetUpdated += CtrDodDataGrid_OnTargetUpdated;

                ctrAllowToAllButtonList.HideDropDown += CtrAllowToAllButtonList_OnOpened;
                ctrDenyToAllButtonList.HideDropDown += CtrDenyToAllButtonList_OnOpened;
            }
        }

        /// <summary>
        /// Reports success without doing any work here.
        /// </summary>
        public override bool Save()
        {
            return true;
        }

        /// <summary>
        /// Runs on a worker thread; it clears the list first so repeated loads do not stack rows,
        /// then adds each selected group's rows. For example, two selected groups owning 3 and 0
        /// rows for the type leave 3 rows in the list. An exception thrown here reaches the
        /// completion handler as e.Error.
        /// </summary>
        private void loadAccessDataToDataGrid(object sender, DoWorkEventArgs e)
        {
            if (viewModel != null && viewModel.AccessListForSelectedType != null)
            {
                viewModel.AccessListForSelectedType.Clear();
            }
            // Only groups whose IsSelected is true are queried, in the order of
            // viewModel.UserGroup, which also sets the order of the rows.
            foreach (UserGroup g in viewModel.UserGroup.Where(g => g.IsSelected == true).Select(g=>g))
            {
                // The query combines two equality conditions with &, user group id and
                // ObjectDodName equal to SelectedObjectType.Name, so it returns rows for every
                // object of that type, not only the selected one.
                if (viewModel.AccessListForSelectedType != null && viewModel.SelectedObject != null)
                {
                    IDbQuery<AccessList> q1 = this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.UserGroupId), g.UserGroupId) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectDodName), viewModel.SelectedObjectType.Name);
                    IList<AccessList> options = this.clientContext.FindAll(q1);
                    foreach (AccessList accessElement in options)
                    {
                        viewModel.AccessListForSelectedType.Add(accessElement);
                    }
                }
            }
        }

        /// <summary>
        /// Runs after DoWork ends, on the thread that started the worker; the indicator is hidden
        /// on both the success and the error path.
        /// </summary>
        void loadAccessDataToDataGridCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ctrProgressIndicator.Visibility = Visibility.Collapsed;
            if (e.Error != null)
            {
                this.errorBox.SetError(e.Error);
                return;
            }
        }

        /// <summary>
        /// Leaves CanExecute at its default false while no view model exists; otherwise the view
        /// model's CanLoadData decides.
        /// </summary>
        private void LoadAccessDataCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (viewModel != null)
                e.CanExecute = viewModel.CanLoadData;
        }

        /// <summary>
        /// The worker starts only when a type, an object and a group list are all present; the
        /// indicator is shown first so that the completion handler can hide it.
        /// </summary>
        private void LoadAccessDataExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (viewModel != null)
            {
                if (viewModel.SelectedObjectType != null && viewModel.SelectedObject != null)
                {
                    if (viewModel.UserGroup != null)
                    {
                        ctrProgressIndicator.Visibility = Visibility.Visible;
                        worker.RunWorkerAsync();
                    }
                }
            }
        }

        private void SaveAccessDataCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (viewModel != null)
                e.CanExecute = viewModel.CanSaveData;
        }

        /// <summary>
        /// Only renames the view model, with the fixed prefix followed by RowId from the base page;
        /// no data is written here.
        /// </summary>
        private void SaveAccessDataExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (viewModel != null)
            {
                viewModel.Name = "Права на объект: " + RowId;
            }
        }

        /// <summary>
        /// Granting is enabled exactly when the view model's CanGrantRights is true.
        /// </summary>
        private void SetAccessCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (viewModel != null)
                e.CanExecute = viewModel.CanGrantRights;
        }

        /// <summary>
        /// Revoking is enabled exactly when the view model's CanRevokeRights is true.
        /// </summary>
        private void RemoveAccessCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (viewModel != null)
                e.CanExecute = viewModel.CanRevokeRights;
        }

        /// <summary>
        /// After TargetUpdated has set isColumnsUpdated, the next layout pass runs the load command
        /// and sets isDataUpdated, so every later layout pass falls through.
        /// </summary>
        private void CtrDodDataGrid_OnLayoutUpdated(object sender, EventArgs e)
        {
            if (isColumnsUpdated == true){
                if (isDataUpdated == false) { 
                    viewModel.LoadAccessDataCommand.Execute(null);
                    isDataUpdated = true;
                }
            }
        }

        /// <summary>
        /// On the first target update, column 0 is hidden if any columns exist; the flag is set
        /// even when there are none, so the hide is not tried again.
        /// </summary>
        private void CtrDodDataGrid_OnTargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            if (!isColumnsUpdated)
            {
                if (ctrDodDataGrid.Columns.Count > 0) { 
                    ctrDodDataGrid.Columns[0].Visible = false;
                }
                isColumnsUpdated = true;
            }
        }

        private void ColGridSrc_OnEdit(object sender, DataGridItemEventArgs e)
        {
        }

        private void CtrAllowToAllButtonList_OnOpened(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void CtrDenyToAllButtonList_OnOpened(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Set in Initialize; the check and deny handlers only change rows whose ObjectPk equals
        /// it.
        /// </summary>
        Guid currentObjPrimaryKey = new Guid();
        
        /// <summary>
        /// Clears all four rights on every loaded row of the current object and on each stored
        /// record matching that row's group, DOD name and key; only the objects' properties change,
        /// and this method makes no save call.
        /// </summary>
        private void UncheckAll(object sender, RoutedEventArgs e)
        {
            if (viewModel != null)
            {
                // The load query matches only group and type name, so the list can hold rows of
                // other objects of the same type; this filter keeps the rows of the current object
                // only.
                foreach (AccessList p in viewModel.AccessListForSelectedType.Where(p => p.ObjectPk == currentObjPrimaryKey))
                {
                    p.RightToRead = false;
                    p.RightToAddNew = false;
                    p.RightToUpdate = false;
                    p.RightToDelete = false;

                    // The three conditions come from the row itself, not from the view model, so
                    // each row fetches its own stored counterparts.
                    IDbQuery<AccessList> q1 = this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.UserGroupId), p.UserGroupId) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectDodName), p.ObjectDodName) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectPk), p.ObjectPk);
                    IList<AccessList> uVal = this.clientContext.FindAll(q1);
                    foreach (AccessList item in uVal)
                    {
                        item.RightToRead = false;
                        item.RightToAddNew = false;
                        item.RightToUpdate = false;
                        item.RightToDelete = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as UncheckAll, but sets all four rights to true on the filtered rows and on
        /// their stored matches.
        /// </summary>
        private void CheckAll(object sender, RoutedEventArgs e)
        {
            if (viewModel != null)
            {
                foreach (AccessList p in viewModel.AccessListForSelectedType.Where(p => p.ObjectPk == currentObjPrimaryKey))
                {
                    p.RightToRead = true;
                    p.RightToAddNew = true;
                    p.RightToUpdate = true;
                    p.RightToDelete = true;

                    IDbQuery<AccessList> q1 = this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.UserGroupId), p.UserGroupId) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectDodName), p.ObjectDodName) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectPk), p.ObjectPk);
                    IList<AccessList> uVal = this.clientContext.FindAll(q1);
                    foreach (AccessList item in uVal)
                    {
                        item.RightToRead = true;
                        item.RightToAddNew = true;
                        item.RightToUpdate = true;
                        item.RightToDelete = true;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as UncheckAll, limited to RightToRead, which is set to false.
        /// </summary>
        private void DenyR(object sender, RoutedEventArgs e)
        {
            if (viewModel != null)
            {
                foreach (AccessList p in viewModel.AccessListForSelectedType.Where(p => p.ObjectPk == currentObjPrimaryKey))
                {
                    p.RightToRead = false;
                    IDbQuery<AccessList> q1 = this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.UserGroupId), p.UserGroupId) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectDodName), p.ObjectDodName) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectPk), p.ObjectPk);
                    IList<AccessList> uVal = this.clientContext.FindAll(q1);
                    foreach (AccessList item in uVal)
                    {
                        item.RightToRead = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as CheckAll, limited to RightToRead, which is set to true.
        /// </summary>
        private void AllowR(object sender, RoutedEventArgs e)
        {
            if (viewModel != null)
            {
                foreach (AccessList p in viewModel.AccessListForSelectedType.Where(p => p.ObjectPk == currentObjPrimaryKey))
                {
                    p.RightToRead = true;
                    IDbQuery<AccessList> q1 = this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.UserGroupId), p.UserGroupId) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectDodName), p.ObjectDodName) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectPk), p.ObjectPk);
                    IList<AccessList> uVal = this.clientContext.FindAll(q1);
                    foreach (AccessList item in uVal)
                    {
                        item.RightToRead = true;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as UncheckAll, limited to RightToUpdate, which is set to false.
        /// </summary>
        private void DenyU(object sender, RoutedEventArgs e)
        {
            if (viewModel != null)
            {
                foreach (AccessList p in viewModel.AccessListForSelectedType.Where(p => p.ObjectPk == currentObjPrimaryKey))
                {
                    p.RightToUpdate = false;

                    IDbQuery<AccessList> q1 = this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.UserGroupId), p.UserGroupId) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectDodName), p.ObjectDodName) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectPk), p.ObjectPk);
                    IList<AccessList> uVal = this.clientContext.FindAll(q1);
                    foreach (AccessList item in uVal)
                    {
                        item.RightToUpdate = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as CheckAll, limited to RightToUpdate, which is set to true.
        /// </summary>
        private void AllowU(object sender, RoutedEventArgs e)
        {
            if (viewModel != null)
            {
                foreach (AccessList p in viewModel.AccessListForSelectedType.Where(p => p.ObjectPk == currentObjPrimaryKey))
                {
                    p.RightToUpdate = true;
                    IDbQuery<AccessList> q1 = this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.UserGroupId), p.UserGroupId) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectDodName), p.ObjectDodName) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectPk), p.ObjectPk);
                    IList<AccessList> uVal = this.clientContext.FindAll(q1);
                    foreach (AccessList item in uVal)
                    {
                        item.RightToUpdate = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Same pattern as UncheckAll, limited to RightToDelete, which is set to false.
        /// </summary>
        private void DenyD(object sender, RoutedEventArgs e)
        {
            if (viewModel != null)
            {
                foreach (AccessList p in viewModel.AccessListForSelectedType.Where(p => p.ObjectPk == currentObjPrimaryKey))
                {
                    p.RightToDelete = false;

                    IDbQuery<AccessList> q1 = this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.UserGroupId), p.UserGroupId) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectDodName), p.ObjectDodName) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectPk), p.ObjectPk);
                    IList<AccessList> uVal = this.clientContext.FindAll(q1);
                    foreach (AccessList item in uVal)
                    {
                        item.RightToDelete = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as CheckAll, limited to RightToDelete, which is set to true.
        /// </summary>
        private void AllowD(object sender, RoutedEventArgs e)
        {
            if (viewModel != null)
            {
                foreach (AccessList p in viewModel.AccessListForSelectedType.Where(p=>p.ObjectPk==currentObjPrimaryKey))
                {
                    p.RightToDelete = true;

                    IDbQuery<AccessList> q1 = this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.UserGroupId), p.UserGroupId) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectDodName), p.ObjectDodName) &
                                              this.clientContext.CreateDbQuery<AccessList>().Equals(nameof(AccessList.ObjectPk), p.ObjectPk);
                    IList<AccessList> uVal = this.clientContext.FindAll(q1);
                    foreach (AccessList item in uVal)
                    {
                        item.RightToDelete = true;
                    }
                }
            }
        }

        /// <summary>
        /// Turns a key into a display text through the two caches. It needs a view definition, a
        /// visible name-like property, a cached list, an ObjectDefinition target and a property
        /// marked PrimaryKeyAttribute; if any step fails, the DOD name itself is returned. For
        /// example, with "Department" cached and key K whose name property is "Sales", it returns
        /// "Sales", and an unknown key returns "Department".
        /// </summary>
        private string getValueByForeignkey(string sourceDodName, Guid foreignKey)
        {
            if (innerCacheDod.ContainsKey(sourceDodName)){
                ViewDefinition view = innerCacheDod[sourceDodName];
                // Takes the first visible property whose lowercased name contains "название" or
                // "name", so names such as "UserName" also match.
                ViewDefinitionProperty dodViewProperty = view.VisibleProperties.FirstOrDefault(p => p.Name.ToLower().Contains("название") || p.Name.ToLower().Contains("name"));
                
                if (dodViewProperty != null)
                {
                    
                        if (innerCache.ContainsKey(sourceDodName))
                        {
                            IList cache = innerCache[sourceDodName];
                            if (cache != null)
                            {
                                ObjectDefinition dod = view.TargetDefinition as ObjectDefinition;
                                if (dod != null)
                                {
                                    PropertyInfo foreignKeyProperty = dod.TypeInfo.PropertyList.FirstOrDefault(p => p.GetCustomAttribute<Torsalin.MetaData.PrimaryKeyAttribute>() != null);
                                    if (foreignKeyProperty != null)
                                    {
                                        // Scans the cached objects and returns on the first whose
                                        // key equals foreignKey; the (Guid) cast throws when a key
                                        // value is null or not a Guid.
                                        foreach (object foreignObj in cache.OfType<object>()
                                            .Select(obj => new
                                            {
                                                propertyValue = dodViewProperty.PropertyInfo.GetValue(obj),
                                                key = foreignKeyProperty.GetValue(obj)
                                            }).Where(a => ((Guid)a.key) == foreignKey)
                                            .Select(a => a.propertyValue))
                                        {
                                        // A matching object whose display value is null gives
                                        // null, not the DOD name.
                                        return foreignObj == null ? null : foreignObj.ToString();
                                        }
                                    }
                                }
                            }
                        }
                }
            }
            // Reached when a cache entry, the property or a matching object is missing.
            return sourceDodName;
        }

        /// <summary>
        /// Shows a message instead of copying anything.
        /// </summary>
        private void CellCopyContextmenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Копированите идентификатора дублируется \"Копией содержимого ячейки таблицы\"");
        }

        private string cellContentForContextMenu;
        private void CellContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
        }

        /// <summary>
        /// Builds an access row for the grid's current user group, with all four rights false.
        /// ObjectDodName is the base type's name of the selected type, while the load query filters
        /// on the type's own name. A CurrentItem that is not a UserGroup throws on the cast, and a
        /// null one throws when its id is read.
        /// </summary>
        private AccessList getNewAccessList(AccessActionType action, Guid pk)
        {
            var list = new AccessList();

            list.ObjectDodName = viewModel.SelectedObjectType.BaseType.Name;
            list.Value = action;
            list.ObjectPk = pk;
            list.UserGroup = (UserGroup)ctrDodDataGrid.CurrentItem;
            list.UserGroupId = list.UserGroup.UserGroupId;
            list.IsDisposable = false;
            list.IsDynamic = false;
            list.RightToRead = false;
            list.RightToAddNew = false;
            list.RightToUpdate = false;
            list.RightToDelete = false;


            return list;
        }

        #region IDisposable Members
        /// <summary>
        /// Set on the first Dispose(true), so later calls do nothing further.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// new hides the base member's Dispose rather than overriding it; it runs the disposing
        /// path and suppresses finalization.
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path marks the object disposed; a call with false leaves the flag
        /// unchanged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
                if (disposing)
                {
                    this.disposed = true;
                }
        }
        #endregion
    }
}
