/*
 * Shows fires held in temporary storage as serialized `TempData` rows, lets the user inspect,
 * edit, delete or accept them, and keeps the list current through entity-monitor notifications.
 * `LoadFires` runs on a background task under `loadLocker`. It turns each row's XML into a `Fires`
 * object, fills its missing navigation properties by reflection against the entity model metadata,
 * and wraps it in a `FireViewModel` whose `Tag` holds the row id. Every edit, delete and accept
 * looks its row up by that `Tag`. Accepting may renumber the fire under the adjustment settings,
 * records when it became large, and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Metadata.Edm;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Common.Querying.Filters;
using Torsalin.Common.Serialization;
using Torsalin.Exceptions;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.Helpers;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using Priravo.Common.ViewModel;
using Priravo.Client.Linking;
using Priravo.Common.Interfaces;
using Priravo.Common.Model.Adjustments;
using Data.Galretia.Model.Old;

namespace Priravo.Controls.TempFireControls
{
    /// <summary>
    /// Subscribes to monitor events for both `TempData` and `Fires`, so it gets both `Notify`
    /// overloads at the end of the class.
    /// </summary>
    public sealed class TempFiresListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber<TempData>, IEntityMonitorSubscriber<Fires>
    {
        private FireViewModel selectedItem;
        /// <summary>
        /// Caches one differences control per view model, so selecting the same item again reuses
        /// the control built for it.
        /// </summary>
        private Dictionary<FireViewModel, TempDifferencesControl> controls = new Dictionary<FireViewModel, TempDifferencesControl>();
        /// <summary>
        /// Lets only one `LoadFires` run at a time when several refreshes overlap.
        /// </summary>
        private object loadLocker = new object();
        /// <summary>
        /// Entity model metadata used by `checkLoadProperty` to find the foreign-key column for a
        /// navigation property.
        /// </summary>
        private MetadataWorkspace metaData;

        #region View properties

        public ObservableCollection<FireViewModel> FiresList { get; private set; }

        public FireViewModel SelectedItem
        {
            get { return selectedItem; }
            // Setting the selection also rebuilds or reuses the details control and raises its
            // change notification.
            set
            {
                selectedItem = value;
                makeDiffControl(value);
            }
        }

        public object ChangeDetailsControl { get; private set; }

        public ICommand AcceptData { get; private set; }
        #endregion

        #region Contructor
        public TempFiresListViewModel()
        {
            // Loads the conceptual model from the embedded resources of the assembly that defines
            // `Fires`.
            metaData = new MetadataWorkspace(new List<string> { "res://*/" }, new List<System.Reflection.Assembly> { typeof(Fires).Assembly });
            RefreshCommand.Execute(null);
            // The command is enabled only when a single row is selected and it is also the current
            // item.
            AcceptData = new RelayCommand(acceptDataInternal, () => SelectedItem != null && SelectedItems.Count == 1);
            RC.Get<IEntityMonitor>().Subscribe<TempData>(this);
            RC.Get<IEntityMonitor>().Subscribe<Fires>(this);
            // The wait indicator is shown and hidden by `LoadFires` itself.
            this.AutoHideWaitContainer = false;
        }

        /// <summary>
        /// For each selected temporary fire this computes the numbers auto-numbering would give,
        /// may ask the user to confirm, then accepts the row, logs the large-fire state, reloads
        /// the list, announces the fire as new and closes any page open for it. A failure on one
        /// item is reported and the loop goes on with the next.
        /// </summary>
        private void acceptDataInternal()
        {
            var oldFireNumberInt = 1; //если не получилось вычислить нужный номер
            //нужно именно копировать, изменение логгируется рефакшериной и сразу обрабатыватся извне -> выбывается вложенная коллекция и падает перечислитель
            var itemToAdd = new FireViewModel[SelectedItems.Count];
            SelectedItems.CopyTo(itemToAdd, 0);
            foreach (var item in itemToAdd)
            {
                if (item == null)
                    continue;
                try
                {
                    var clientContext = RC.GetContext<YasenOldEntities>();
                    var fSetting = new FireAdjustmentModel();
                    // The loaded settings supply the `AutoSetFireNumberOnAo` and
                    // `AutoSetFireNumberOnForester` flags that decide the renumbering below.
                    RC.Get<IAdjustmentSaver>().Fill(fSetting, null, null);
                    var newNumber = item.Fire.nNumber;
                    var fire = item.Fire;
                    // Matches the stored fire either by id or by the forest-district key
                    // (`LeshozId`, `nNumberLes`, `nYear`, `pri_kpri`). When a match exists, its
                    // numbers are reused rather than new ones being computed.
                    var oldFire = RC.GetContext<YasenOldEntities>().PreQuery<Fires>().GetListExt<Fires>(q => q.Where(x => x.id == item.Fire.id || (x.LeshozId == item.Fire.LeshozId && x.nNumberLes == item.Fire.nNumberLes && x.nYear == item.Fire.nYear && x.pri_kpri == item.Fire.pri_kpri))).FirstOrDefault();

                    IList<Fires> fires;

                    if (fSetting.AutoSetFireNumberOnAo)
                    {
                        if (oldFire != null)
                            newNumber = oldFire.nNumber;
                        else
                        {
                            var preQuery = clientContext.PreQuery<Fires>();
                            // Takes the next number within the same `AloId` and year. For example,
                            // stored numbers 3 and 7 give 8, and a null maximum counts as 0,
                            // giving 1.
                            fires = preQuery.GetListExt<Fires>(q => q.Where(x => x.AloId == fire.AloId && x.nYear == fire.nYear));
                            if (fires.Any())
                                newNumber = (fires.Max(x => x.nNumber) ?? 0) + 1;
                            else
                                newNumber = oldFireNumberInt;
                        }
                    }

                    var nNumberLes = item.Fire.nNumberLes;
                    if (fSetting.AutoSetFireNumberOnForester)
                    {
                        if (oldFire != null)
                            nNumberLes = oldFire.nNumberLes;
                        else
                        {
                            var preQuery = clientContext.PreQuery<Fires>();
                            // Takes the next forest-district number within the same `LeshozId`,
                            // `pri_kpri` and year, so a maximum of 4 gives 5. If nothing matches,
                            // the fire keeps its own `nNumberLes`.
                            fires = preQuery.GetListExt<Fires>(q => q.Where(x => x.LeshozId == fire.LeshozId && x.pri_kpri == fire.pri_kpri && x.nYear == fire.nYear));
                            if (fires.Any())
                                nNumberLes = fires.Max(x => x.nNumberLes) + 1;
                        }
                    }

                    var needUpdateNumbers = fire.nNumber != newNumber;
                    // A message is built only when the number actually changes to a non-null
                    // value, so an equal number never triggers a prompt.
                    if (fSetting.AutoSetFireNumberOnAo && ((fire.nNumber == newNumber && newNumber != null) ||
                       needUpdateNumbers))
                    {
                        string message = null;
                        if (fire.nNumber != newNumber && newNumber != null)
                            message = "Номер пожара по авиаотделению будет №" + newNumber + ". \n";
                        
                        if (!string.IsNullOrEmpty(message) && ModalMessageBox.Show("После принятия пожара из временных данных номер пожара будет изменен в соответствии с правилами автоматической нумерации. \n"
                            + message + "При нажатии на \"Нет\" пожар останется во временном хранилище. Продолжить?",
                            "Предпупреждение!", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                            break;
                    }

                    // `Tag` holds the `TempDataId` Guid of the row, and it is passed here in
                    // string form.
                    RC.Get<ILinkingClient>().AcceptTempData(item.Tag.ToString());

                    SaveBigFireToLog(item.Fire);

                    RefreshInternal();
                    RC.Get<IEntityMonitor>()?.Notify(EntityMonitorEvent.New, item.Fire);
                    var page = RC.Get<IUIPageManager>().Find(null, item.Fire);
                    page?.Close(false);
                }
                catch (Exception ex)
                {
                    ExceptionHelper.HandleDefaultUI(ex, "Принятие временных данных");
                }
            }
        }

        /// <summary>
        /// Records in `FiresLog` when the fire first grew past its zone's large-fire area. Errors
        /// are logged and not rethrown, so acceptance carries on.
        /// </summary>
        private void SaveBigFireToLog(Fires fire)
        {
            try
            {
                var ctx = RC.GetContext<YasenOldEntities>();
                if (ctx == null)
                    return;
                var zona = fire.Zona;
                if (zona == null)
                    return;
                var krupSquare = (decimal?)zona.nKrupSquare;
                // Finds the earliest dynamics record whose forest plus non-forest area, with nulls
                // read as 0, is above `nKrupSquare`. With a limit of 25 and records of 10+5 and
                // then 20+10, the second one (30) is chosen.
                var dinamika = fire.Dinamika.OrderBy(x => x.tDateTime).FirstOrDefault(x =>
                (x.nPles.HasValue ? x.nPles.Value : 0) + (x.nPneles.HasValue ? x.nPneles.Value : 0) > krupSquare);

                var existsInLog =
                    ctx.GetList<FiresLog>(x => x.Where(q => q.id_fires == fire.id)).FirstOrDefault();

                // With no existing log entry and no threshold crossing, there is nothing to
                // record.
                if (existsInLog == null && dinamika == null)
                    return;

                // Reaching here with no log entry means `dinamika` is non-null, so its date is
                // safe to read.
                if (existsInLog == null)
                {
                    existsInLog = new FiresLog
                    {
                        id_fires = fire.id,
                        dDateBecomeBig = dinamika.tDateTime
                    };
                }

                var wlAssoc = RC.Get<IPriravoAssociation>();
                // Without the association service, nothing is written, including a newly built
                // entry.
                if (wlAssoc == null) return;

                // A later threshold crossing refreshes the date on an existing entry.
                if (dinamika != null)
                   existsInLog.dDateBecomeBig = dinamika.tDateTime;

                if (existsInLog != null)
                {
                    existsInLog.dDateBecomeSmall = null;
                    existsInLog.ter = wlAssoc.SubjectCode;
                    existsInLog.nNumber = fire.nNumberKrup == null ? 0 : (decimal)fire.nNumberKrup;
                    // Stores the category offset by 100 as text, so a `pri_kpri` of 3 is saved as
                    // "103".
                    existsInLog.pri_kpri = (100 + fire.pri_kpri).ToString();
                    existsInLog.nNumberKrup = fire.nNumberKrup == null ? 0 : (decimal)fire.nNumberKrup;
                    existsInLog.lCreate5 = false;
                    if(fire.FirstDinamic() != null) 
                        existsInLog.dDate = fire.FirstDinamic().tDateTime;
                    ctx.SaveObject(existsInLog);
                }
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex.Message, true);
            }

        }
        #endregion


        #region Helpers
        /// <summary>
        /// Prefers the differences already on the view model and computes them only when they are
        /// absent. A null selection clears the details control.
        /// </summary>
        private void makeDiffControl(FireViewModel obj)
        {
            ChangeDetailsControl = obj == null ? null : controls.ContainsKey(obj) ? controls[obj] : controls[obj] = TempDifferencesControl.GetDifferencesControl(obj.Difference ?? obj.GetDifferences());
            RaisePropertyChanged("ChangeDetailsControl");
        }
        #endregion

        #region XceedGridiewmodelBase overrides

        protected override bool EditCanExecute()
        {
            return SelectedItem != null;
        }

        protected override bool DeleteCanExecute()
        {
            return SelectedItem != null;
        }

        /// <summary>
        /// Opens the fire card for the selected fire with its navigation properties filled. The
        /// data provider is given the matching `TempData` row and every fire in the list. If no row
        /// has the `Tag` id, `First` throws and the general handler reports it.
        /// </summary>
        protected override void EditInternal()
        {
            try
            {
                var gid = (Guid)SelectedItem.Tag;
                var uiManager = RC.GetUnsafe<IEditorManager>();
                uiManager.OpenEditor("editor.FireCard", CheckAndLoadNeededProperties(SelectedItem.Fire), new TempObjectDataProvider(
                    RC.GetContext<YasenOldEntities>().GetList<TempData>(q => q.Where(x => x.TempDataId == gid))
                    .First(), FiresList.Select(x => x.Fire).ToList()));
            }

            catch (UIException ex)
            {
                ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (TorsalinException ex)
            {
                ModalMessageBox.Show(ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.Show("Ошибка при открытии карточки пожара. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Deletes the `TempData` row behind each selected fire, skipping any that no longer exist,
        /// then reloads the list.
        /// </summary>
        protected override void DeleteInternal()
        {
            try
            {
                if (SelectedItems == null || SelectedItems.Count == 0)
                    return;
                foreach (var obj in SelectedItems)
                {
                    var item = obj as FireViewModel;
                    if (item == null) continue;
                    var gid = (Guid)item.Tag;
                    var tData = RC.GetContext<YasenOldEntities>().GetList<TempData>(q => q.Where(x => x.TempDataId == gid)).FirstOrDefault();
                    if (tData != null)
                        RC.GetContext<YasenOldEntities>().DeleteObject(tData);
                }
                RefreshInternal();
            }
            catch (UIException ex)
            {
                ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (TorsalinException ex)
            {
                ModalMessageBox.Show(ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.Show("Ошибка при удалении пожара. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Fills navigation properties on the fire and on each of its `Dinamika` and `CulpritFire`
        /// children. It does this for every display-definition property with a non-empty
        /// `SourceFor`, which names the navigation property, while `Name` names the key property
        /// that holds the lookup value.
        /// </summary>
        private Fires CheckAndLoadNeededProperties(Fires f)
        {
            //Fires
            var fireDod = RC.Get<IGenUIConfigurationManager>().GetDOD(f.GetType().Name);
            fireDod.Properties.Where(x => !string.IsNullOrEmpty(x.SourceFor)).ToList().ForEach(x => checkLoadProperty(f, x.SourceFor, x.Name));
            //Dinamika
            var dinamikaDod = RC.Get<IGenUIConfigurationManager>().GetDOD("Dinamika");
            f.Dinamika.ToList().ForEach((Dinamika d) => dinamikaDod.Properties.Where(x => !string.IsNullOrEmpty(x.SourceFor)).ToList().ForEach(x => checkLoadProperty(d, x.SourceFor, x.Name)));

            var сulpritFireDod = RC.Get<IGenUIConfigurationManager>().GetDOD("CulpritFire");
            f.CulpritFire.ToList().ForEach((CulpritFire d) => сulpritFireDod.Properties.Where(x => !string.IsNullOrEmpty(x.SourceFor)).ToList().ForEach(x => checkLoadProperty(d, x.SourceFor, x.Name)));
            return f;
        }

        /// <summary>
        /// Leaves the property alone if it is already set or its key value is null. Otherwise it
        /// queries the referenced entity type and assigns the first match, leaving the property
        /// null when nothing matches.
        /// </summary>
        private void checkLoadProperty(object o, string objectProperty, string sourceProperty)
        {
            //determine association name
            var objProp = o.GetType().GetProperties().First(x => x.Name.ToLower() == objectProperty.ToLower());
            if (objProp.GetValue(o, null) != null)
                return;

            var source_value = o.GetType().GetProperty(sourceProperty).GetValue(o, null);
            if (source_value == null)
                return;

            // Looks for an association in the conceptual model whose ends are named after both the
            // owning type and the referenced type.
            var associationType = metaData.GetItemCollection(DataSpace.CSpace)
                                          .OfType<AssociationType>()
                                          .FirstOrDefault(x => x.AssociationEndMembers.Any(a => a.Name == o.GetType().Name) && x.AssociationEndMembers.Any(a => a.Name == objProp.PropertyType.Name));

            var yasen = RC.GetContext<YasenOldEntities>();
            // Filters on the first from-property of the association's first referential
            // constraint. When no association matched, it filters on the key property's own name.
            var objects = yasen.GetList(objProp.PropertyType, (FilterGroup)new List<FilterDescriptor> { new FilterDescriptor(associationType != null ? ((ReferentialConstraint)associationType.ReferentialConstraints[0]).FromProperties[0].Name : sourceProperty, FilterCondition.Equal, source_value) });
            if (objects.Count > 0)
                objProp.SetValue(o, objects[0], null);
        }

        protected override void RefreshInternal()
        {
            try
            {
                // Loading runs on a background task, so this returns before the list is rebuilt.
                Task.Factory.StartNew(LoadFires);
            }
            catch (ClientContextException ex)
            {
                ModalMessageBox.Show(ex.UIMessage, "Ошибка получения списка пожаров (временные данные)");
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error("Ошибка получения списка пожаров (временные данные)", ex, true);
                throw new UIException("Ошибка получения списка пожаров (временные данные). Подробности в логе");
            }
        }

        /// <summary>
        /// Applies a single changed `TempData` row without a full reload. It swaps out the entry
        /// with the same forest-district key for the newly deserialized fire, which is added at the
        /// end of the list.
        /// </summary>
        private void InsertOrUpdateFire(TempData tempFire)
        {
            if (tempFire == null)
                return;
            var knownTypes = typeof(Fires).Assembly.GetTypes();
            // Every type in the `Fires` assembly is passed as a known type, so derived types in
            // the XML can be read.
            var fire = (Fires)XmlSerializationHelper.XmlStr2ObjDataContractSerializer(typeof(Fires), tempFire.Data, knownTypes);
            var oldFire =
                FiresList.FirstOrDefault(
                    x =>
                        x.Fire.LeshozId == fire.LeshozId && x.Fire.nNumberLes == fire.nNumberLes &&
                        x.Fire.nYear == fire.nYear && x.Fire.pri_kpri == fire.pri_kpri);
            if (oldFire != null)
                FiresList.Remove(oldFire);
            fire = CheckAndLoadNeededProperties(fire);
            FiresList.Add(new FireViewModel(fire, true) { Tag = tempFire.TempDataId });
        }

        private void LoadFires()
        {
            lock (loadLocker)
            {
                try
                {
                    WaitContainerVisibility = Visibility.Visible;
                    var ctx = RC.GetContext<YasenOldEntities>();
                    // Reads only rows whose `ObjectType` is "Fires".
                    var temp = ctx.GetList<TempData>(q => q.Where(x => x.ObjectType == "Fires"));
                    var knownTypes = typeof(Fires).Assembly.GetTypes();
                    var fires =
                        temp.Select(x => new { Fire = (Fires)XmlSerializationHelper.XmlStr2ObjDataContractSerializer(typeof(Fires), x.Data, knownTypes), Id = x.TempDataId })
                        .Select(x => new { Fire = CheckAndLoadNeededProperties(x.Fire), x.Id }).Select(x => new FireViewModel(x.Fire, true) { Tag = x.Id });

                    // Replaces the collection instead of changing it, so the view picks up the new
                    // list only through the notification raised in `finally`.
                    FiresList = new ObservableCollection<FireViewModel>(fires);
                }
                catch (UIException ex)
                {
                    ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                catch (TorsalinException ex)
                {
                    ModalMessageBox.Show(ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                catch (Exception ex)
                {
                    RC.Get<ILog>().Error(ex, true);
                    ModalMessageBox.Show("Ошибка при отображении списка пожаров. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                finally
                {
                    WaitContainerVisibility = Visibility.Hidden;
                    // Raised even after an error, so the view always rebinds to whatever
                    // `FiresList` currently holds.
                    RaisePropertyChanged("FiresList");
                }
            }
        }
        #endregion

        #region IMonitorSubscriber
        /// <summary>
        /// Changed temporary rows are merged one by one into the current list.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<TempData> entities)
        {
            foreach (var entity in entities)
            {
                InsertOrUpdateFire(entity);
            }
        }

        /// <summary>
        /// Any change to stored fires reloads the whole list, since it can affect which temporary
        /// rows exist.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<Fires> entities)
        {
            RefreshInternal();
        }
        #endregion
    }
}
