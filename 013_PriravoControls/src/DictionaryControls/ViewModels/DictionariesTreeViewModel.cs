/*
 * Builds and drives the dictionaries screen: a two-level tree of grouped dictionary entries, and a
 * content area that shows the view of the selected dictionary. Each second-level item holds in
 * Data either an assembly-qualified type name or an editor configuration key. DictionaryChanged
 * turns that value into a view once, caches the view by Uid and reuses it on later selections.
 * Entity monitor notifications mark matching tree items with the entity's dirty flag and push an
 * overall dirty state through the callback given to the constructor, while Save asks every dirty
 * cached view to save. Which groups appear depends on the association settings and the nalet
 * adjustment, both read once in the constructor; two commands start table synchronization with the
 * central subscriber and open the year-to-year copy dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Priravo.Common.Interfaces;
using Priravo.Controls.DictionaryControls.Views.Copier;
using Priravo.Controls.DictionaryControls.Views.Dictionary;
using Torsalin.Common.DataBase;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.MetaData.Configuration.Editor;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.MetaData.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;
using Data.Galretia.Model.Old;
using Priravo.Common.Model.Adjustments;
using Priravo.Common.Model;
using Torsalin.GenUI.Enums;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    internal partial class DictionariesTreeViewModel : ViewModelBase, IEntityMonitorSubscriber<IPersistable>, IPersistable
    {
        RelayCommand syncronizeCommand;
        RelayCommand copyCommand;
        /// <summary>
        /// Icon file names for group nodes and dictionary nodes; AddFirstLevelItem and
        /// AddSecondLevelItem apply them.
        /// </summary>
        string firstLevelImage = "dictionary.ico";
        string secondLevelImage = "Book-Open.ico";
        /// <summary>
        /// Type value that sends a tree item through the GenUI editor branch of DictionaryChanged;
        /// AddSecondLevelItem uses it as the default.
        /// </summary>
        const string EDITOR = "Editor";
        ICommand dictionaryChangedCommand;
        /// <summary>
        /// Views already created, each with its Uid set to the item's Data. They are reused when
        /// the item is selected again and scanned by GetChangedControls, so a view keeps its state
        /// while the user switches between dictionaries.
        /// </summary>
        List<UIElement> shownElementList = new List<UIElement>();
        /// <summary>
        /// Association settings read in GetFirstData; the constructor uses LhCode and IsMobile to
        /// decide which groups to add.
        /// </summary>
        IPriravoAssociation priravoAssoc;
        /// <summary>
        /// Owner's callback that receives true when any cached view has unsaved changes; it may be
        /// null, and ChangeIsDirty checks for that.
        /// </summary>
        Action<bool> changeIsDirty;
        /// <summary>
        /// Always false: this model holds no data of its own and reports dirtiness only through
        /// changeIsDirty.
        /// </summary>
        public bool IsDirty { get { return false; } }

        /// <summary>
        /// Saves every dirty cached view and keeps going past failures, so each view gets its
        /// attempt, then shows a single error box if any view returned false. With no dirty views
        /// it returns true without saving anything.
        /// </summary>
        public bool Save()
        {
            var saveAll = true;
            GetChangedControls().ForEach(x =>
            {
                if (!x.Save())
                    saveAll = false;
            });
            if (!saveAll)
                MessageBox.Show("Не все справочники удалось сохранить. Проверьте справочники помеченные красной точкой.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            return saveAll;
        }
        public void Cancel() { }

        /// <summary>
        /// Only the first entity is examined. The overall dirty state is pushed first, whether or
        /// not a tree item matches. The entity's type is then written as 'FullName, AssemblyName',
        /// the same form as a second-level item's Data, and the first matching item gets ExtraData
        /// set to "True" or "False" from IsDirty. A null or empty collection does nothing.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, System.Collections.Generic.ICollection<IPersistable> entities)
        {
            if(entities != null && entities.Count > 0)
            {
                ChangeIsDirty();
                var item = entities.First();
                var data = item.GetType().FullName + ", " + item.GetType().Assembly.GetName().Name;
                // Flattens the groups into their children, so only second-level items are matched;
                // group nodes have no Data.
                var di = DictionaryTree.Items.SelectMany(items => items.Items, (items, it) => new { items, it }).Where(a => a.it.Data == data).Select(a => a.it).FirstOrDefault();
                if (di != null)
                {
                    di.ExtraData = item.IsDirty.ToString();
                    // Change notification is raised for the whole DictionaryTree property, not for
                    // the single item.
                    RaisePropertyChanged("DictionaryTree");
                }
            }
        }

        #region Свойства

        /// <summary>
        /// Each command is created on first read and the same instance is returned afterwards.
        /// </summary>
        public ICommand DictionaryChangedCommand
        {
            get
            {
                if (dictionaryChangedCommand == null)
                    dictionaryChangedCommand = new RelayCommand<object>(DictionaryChanged);
                return dictionaryChangedCommand;
            }
        }

        public ICommand SyncronizeCommand
        {
            get
            {
                if (syncronizeCommand == null)
                    syncronizeCommand = new RelayCommand(Syncronize);
                return syncronizeCommand;
            }
        }

        public ICommand CopyCommand
        {
            get
            {
                if (copyCommand == null)
                    copyCommand = new RelayCommand(Copy);
                return copyCommand;
            }
        }
        
        /// <summary>
        /// Сообщение об ошибке.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Список справочников.
        /// </summary>
        public DictionaryItem DictionaryTree { get; private set; }
        
        /// <summary>
        /// Отображаемый справочник.
        /// </summary>
        public UIElement CurrentDictionary { get; private set; }

        /// <summary>
        /// Признак центрального абонента для видимости кнопки синхронизации
        /// </summary>
        public bool IsCenterAb { get; private set; }

        #endregion

        #region Конструкторы

        /// <summary>
        /// Order matters: the association is read first, then the groups are added in display
        /// order, then the monitor subscription is made, so Notify has a tree to search. In design
        /// mode nothing is built, and DictionaryTree and CurrentDictionary stay null.
        /// </summary>
        public DictionariesTreeViewModel(Action<bool> changeIsDirty)
        {
            if (IsInDesignMode)
                return;
            // This must run before any use of priravoAssoc. If resolving the association fails,
            // the field stays null and the later LhCode and IsMobile reads will throw.
            GetFirstData();
            DictionaryTree = new DictionaryItem();
            AddFirstLevelItem("Нормативно-справочная информация", CreateNSIDictionaties());
            AddFirstLevelItem("Справочники региональные", CreateRegionalDictionaries());
            var n = new NaletAdjustmentModel();
            RC.Get<IAdjustmentSaver>().Fill(n);
            // The nalet group appears only when nalet management is on and the association has no
            // LhCode; the onboard group appears only on a mobile installation.
            if (n.IsNaletManagement && string.IsNullOrEmpty(priravoAssoc.LhCode))
                AddFirstLevelItem("Справочники налета воздушных судов", CreateNaletDictionaries());
            AddFirstLevelItem("Справочники метеоинформации", CreateMeteoDictionaries());
            if (priravoAssoc.IsMobile)
                AddFirstLevelItem("Справочники бортового комплекса", CreateBKPODictionaries());
            Subscribe(changeIsDirty);
            // IsCenterAb is set once here, and no change notification is raised for it.
            if (RC.Get<IPriravoAssociation>().IsCenter)
                IsCenterAb = true;
            // Starts with the empty placeholder, so the content area has something to show before
            // the first selection.
            var empty = new DictionaryEmpty();
            CurrentDictionary = empty;
            RaisePropertyChanged("CurrentDictionary");
        }

        /// <summary>
        /// The callback is stored before subscribing, so it is kept even if the subscription
        /// throws. Errors are written to ErrorMessage directly, without raising a change for it.
        /// </summary>
        void Subscribe(Action<bool> changeIsDirty)
        {
            try
            {
                this.changeIsDirty = changeIsDirty;
                RC.Get<IEntityMonitor>().Subscribe(this);
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = string.Format("Неопознанная ошибка {0}.", ex.Message);
            }
        }

        /// <summary>
        /// Exceptions become ErrorMessage text: a UIException contributes its UIMessage, and any
        /// other exception is logged and wrapped as an unidentified error.
        /// </summary>
        void GetFirstData()
        {
            try
            {
                priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = string.Format("Неопознанная ошибка {0}.", ex.Message);
            }
        }
        #endregion

        #region Методы

        /// <summary>
        /// Selection handler for the tree. Any earlier error text is cleared first. An argument
        /// that is not a DictionaryItem is ignored, and a node without Data, such as a group, shows
        /// the empty placeholder. Otherwise the cached view whose Uid equals Data is shown, or a
        /// new view is built and cached.
        /// </summary>
        void DictionaryChanged(object dictionary)
        {
            UIElement newDictionary = null;
            ShowErrorMessage(String.Empty);
            DictionaryItem treeViewItem = dictionary as DictionaryItem;
            if (treeViewItem == null)
                return;
            if (String.IsNullOrEmpty(treeViewItem.Data))
            {
                newDictionary = new DictionaryEmpty();
                CurrentDictionary = newDictionary;
                RaisePropertyChanged("CurrentDictionary");
                return;
            }
            try
            {
                newDictionary = shownElementList.FirstOrDefault(x => x.Uid == treeViewItem.Data);
                if (newDictionary == null)
                {
                    IUIPageContent view = null;
                    // Editor items treat Data as an editor configuration name and build a GenUI
                    // view in preview mode. Items with any other Type, including the empty string
                    // that every list here passes, are created by reflection.
                    if (treeViewItem.Type.Equals(EDITOR))
                    {
                        var definition = (EditorDefinition)RC.GetUnsafe<IGenUIConfigurationManager>().GetConfiguration(Torsalin.MetaData.Configuration.ConfigurationConsumerType.Editor, string.Empty, treeViewItem.Data);
                        view = RC.GetUnsafe<IEditorBuilder>().Build(definition);
                        view.Initialize(null, CardEditMode.Preview, null);
                    }
                    else
                    {
                        // Data must be an assembly-qualified name such as
                        // 'Priravo.Controls.DictionaryControls.ZonaDictionaryList,
                        // Priravo.Controls'; an unresolvable name returns null and leads to a
                        // UIException that names the caption.
                        Type type = System.Type.GetType(treeViewItem.Data);
                        if (type == null)
                            throw new UIException(String.Format("Неверно указан тип справочника \"{0}\". Обратитесь к разработчику.", treeViewItem.Caption));
                        // The type needs a parameterless constructor; a type that is not
                        // IUIPageContent gives null and a UIException.
                        view = Activator.CreateInstance(type) as IUIPageContent;
                        if (view == null)
                            throw new UIException(String.Format("При создании справочника {0} возникла ошибка. Обратитесь к разработчику.", treeViewItem.Caption));
                        view.PageContentLoaded();
                    }
                    newDictionary = view as UIElement;
                    // Uid doubles as the cache key matched by the lookup at the top of the try
                    // block.
                    newDictionary.Uid = treeViewItem.Data;
                    shownElementList.Add(newDictionary);
                }
            }
            catch (UIException ex)
            {
                ShowErrorMessage("При отображении справочника возникла ошибка. " + ex.UIMessage);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ShowErrorMessage("Неопознанная ошибка. Информация для программиста в логе.");
            }
            finally
            {
                // Runs on every path after the lookup. On success the view is shown; on any
                // failure newDictionary is still null, so the content area is cleared while the
                // error text is displayed.
                CurrentDictionary = newDictionary;
                RaisePropertyChanged("CurrentDictionary");
            }
        }

        /// <summary>
        /// Only cached views count, and only those that implement IPersistable and report IsDirty;
        /// dictionaries that were never opened are not considered.
        /// </summary>
        List<IPersistable> GetChangedControls()
        {
            return shownElementList.Select(control => new { control, pers = control as IPersistable }).Where(a => a.pers != null && a.pers.IsDirty).Select(a => a.pers).ToList();
        }
        /// <summary>
        /// Sends true when at least one cached view is dirty and false otherwise; it does nothing
        /// when there is no callback.
        /// </summary>
        void ChangeIsDirty()
        {
            if (changeIsDirty != null)
                changeIsDirty(GetChangedControls().Count > 0 ? true : false);
        }
        /// <summary>
        /// Sets the text and raises the change so the bound view updates; passing String.Empty
        /// clears the message.
        /// </summary>
        void ShowErrorMessage(string message)
        {
            ErrorMessage = message;
            RaisePropertyChanged("ErrorMessage");
        }

        /// <summary>
        /// Orders items by caption using a case-insensitive, current-culture comparison, so the
        /// order of AddSecondLevelItem calls in the Create methods does not affect display order.
        /// </summary>
        void Sort(List<DictionaryItem> items)
        {
            items.Sort(delegate(DictionaryItem p1, DictionaryItem p2)
            {
                return string.Compare(p1.Caption, p2.Caption, true);
            });
        }

        /// <summary>
        /// Creates a group node with the first-level icon and no Data; a null list gives an empty
        /// group.
        /// </summary>
        void AddFirstLevelItem(string caption, List<DictionaryItem> items)
        {
            var item = new DictionaryItem { Caption = caption, Image = firstLevelImage };
            if (items != null)
                item.Items.AddRange(items);
            DictionaryTree.Items.Add(item);
        }

        /// <summary>
        /// Adds a selectable dictionary node. Data holds the view type name or editor key that
        /// DictionaryChanged resolves, and Type chooses between the two, defaulting to EDITOR.
        /// </summary>
        void AddSecondLevelItem(List<DictionaryItem> list, string caption, string data, string type = EDITOR)
        {
            list.Add(new DictionaryItem { Caption = caption, Image = secondLevelImage, Data = data, Type = type });
        }

        List<DictionaryItem> CreateNSIDictionaties()
        {
            List<DictionaryItem> dictionaries = new List<DictionaryItem>();
            AddSecondLevelItem(dictionaries, "Виды использования лесов", "Priravo.Controls.DictionaryControls.LeaseTypeDictionaryXList, Priravo.Controls", string.Empty);            
            AddSecondLevelItem(dictionaries, "Виды пожаров", "Priravo.Controls.DictionaryControls.FireTypeDictionaryXList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Виды работ", "Priravo.Controls.DictionaryControls.WorkTypeDictionaryXList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Должности", "Priravo.Controls.DictionaryControls.PostTypeDictionaryXList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Зоны мониторинга и районы применения сил и средств", "Priravo.Controls.DictionaryControls.ZonaDictionaryList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Категории земель", "Priravo.Controls.DictionaryControls.LandCategoryDictionaryXList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Категории лесов", "Priravo.Controls.DictionaryControls.ForestCategoryDictionaryXList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Преобладающие породы", "Priravo.Controls.DictionaryControls.DominantBreedDictionaryXList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Принадлежности лесов", "Priravo.Controls.DictionaryControls.ForestFundHolderDictionaryXList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Причины невысадки", "Priravo.Controls.DictionaryControls.NotLandingReasonDictionaryXList, Priravo.Controls", string.Empty); 
            
            AddSecondLevelItem(dictionaries, "Причины неосмотра пожаров", "Priravo.Controls.DictionaryControls.FailureReasonDictionaryXList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Причины пожаров", "Priravo.Controls.DictionaryControls.FireReasonDictionaryXList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Состояния пожаров", "Priravo.Controls.DictionaryControls.FireStateDictionaryXList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Способы обнаружения", "Priravo.Controls.DictionaryControls.DetectionMethodDictionaryXList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Тип напочвенного покрова в месте возникновения пожара", "Priravo.Controls.DictionaryControls.GroundCoverDictionaryXList, Priravo.Controls", string.Empty);
            
            // 'Типы команд' and 'Типы средств тушения' also appear in the regional group with
            // different view types, so a lookup by caption finds this group's entries first.
            AddSecondLevelItem(dictionaries, "Типы команд", "Priravo.Controls.DictionaryControls.CommandTypeDictionaryXList, Priravo.Controls", string.Empty);
            AddSecondLevelItem(dictionaries, "Типы средств тушения", "Priravo.Controls.DictionaryControls.FireFightingInstrumentDictionaryXList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Характер леса", "Priravo.Controls.DictionaryControls.ForestCharacterDictionaryXList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Лесопожарные формирования", "Priravo.Controls.DictionaryControls.FireFightingFormationDictionaryXList, Priravo.Controls", string.Empty);

            Sort(dictionaries);
            return dictionaries;
        }

        List<DictionaryItem> CreateRegionalDictionaries()
        {
            List<DictionaryItem> dictionaries = new List<DictionaryItem>();
            // The subjects entry is added first but still ends up in caption order after Sort.
            AddSubjectsDictionary(dictionaries);
            
            AddSecondLevelItem(dictionaries, "Авиаотделения", "Priravo.Controls.DictionaryControls.ALODictionaryXList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Лесничества", "Priravo.Controls.DictionaryControls.LeshozDictionaryList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Населенные пункты", "Priravo.Controls.DictionaryControls.OkatokDictionaryList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Районы", "Priravo.Controls.DictionaryControls.RNKDictionaryList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Арендаторы", "Priravo.Controls.DictionaryControls.LeaseholderDictionaryList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Типы команд", "Priravo.Controls.DictionaryControls.PeopleTypeDictionaryList, Priravo.Controls", string.Empty);
            AddSecondLevelItem(dictionaries, "Типы средств тушения", "Priravo.Controls.DictionaryControls.TechnicTypeDictionaryList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Урочища", "Priravo.Controls.DictionaryControls.LeshozPartDictionaryList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Характеристики субъекта РФ", "Priravo.Controls.DictionaryControls.TerritoryCharacteristicDictionaryList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Аналитические показатели пожарной опасности", "Priravo.Controls.DictionaryControls.AnalyticRateDictionaryList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Типы входящих сообщений о нарушениях в лесах", "Priravo.Controls.DictionaryControls.IncomingMessageTypeDictionaryList, Priravo.Controls", string.Empty);
            
            AddSecondLevelItem(dictionaries, "Лесопожарные формирования для типов команд", "Priravo.Controls.DictionaryControls.FireFightingFormationToPeopleTypeList, Priravo.Controls", string.Empty); 
            Sort(dictionaries);
            return dictionaries;
        }

        List<DictionaryItem> CreateBKPODictionaries()
        {
            List<DictionaryItem> dictionaries = new List<DictionaryItem>();
            
            AddSecondLevelItem(dictionaries, "Списки меток", "Priravo.Controls.DictionaryControls.MarkEventTypeDictionaryList, Priravo.Controls", string.Empty);            
            
            Sort(dictionaries);

            return dictionaries;
        }

        /// <summary>
        /// Adds 'Субъекты' only when the association is a center branch. If the association cannot
        /// be read, the error goes to ErrorMessage and the rest of the regional group is still
        /// built.
        /// </summary>
        void AddSubjectsDictionary(List<DictionaryItem> dictionaries)
        {
            try
            {
                    if (RC.GetUnsafe<IPriravoAssociation>().BranchType == Common.Model.PriravoBranchType.CenterBranch)
                        AddSecondLevelItem(dictionaries, "Субъекты", "Priravo.Controls.DictionaryControls.TerDictionaryList, Priravo.Controls", string.Empty);
            }
            catch (UIException ex)
            {
                ErrorMessage = "При отображении справочника \"Субъекты\" возникла ошибка. " + ex.UIMessage;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "Неопознанная ошибка при отображении справочника \"Субъекты\" . Информация для программиста в логе.";
            }
        }

        List<DictionaryItem> CreateNaletDictionaries()
        {
            List<DictionaryItem> dictionaries = new List<DictionaryItem>();
            AddSecondLevelItem(dictionaries, "Подрядчики", "Priravo.Controls.DictionaryControls.PodrDictionaryList, Priravo.Controls", string.Empty);

            AddSecondLevelItem(dictionaries, "Договора", "Priravo.Controls.DictionaryControls.ContractDictionaryList, Priravo.Controls", string.Empty);

            AddSecondLevelItem(dictionaries, "Типы воздушных судов", "Priravo.Controls.DictionaryControls.MarkaDictionaryList, Priravo.Controls", string.Empty);

            AddSecondLevelItem(dictionaries, "Личный состав", "Priravo.Controls.DictionaryControls.LSDictionaryList, Priravo.Controls", string.Empty);

            Sort(dictionaries);

            return dictionaries;
        }

        List<DictionaryItem> CreateMeteoDictionaries()
        {
            List<DictionaryItem> dictionaries = new List<DictionaryItem>();

            AddSecondLevelItem(dictionaries, "Метеостанции", "Priravo.Controls.DictionaryControls.MeteostationDictionaryList, Priravo.Controls", string.Empty);
            AddSecondLevelItem(dictionaries, "Значения метеошкал", "Priravo.Controls.DictionaryControls.MeteoscaleDictionaryList, Priravo.Controls", string.Empty);

            Sort(dictionaries);

            return dictionaries;
        }

        /// <summary>
        /// Depth-first search for an exact, case-sensitive caption match. The first match is marked
        /// selected, and each ancestor on the path back is expanded as the recursion unwinds. For
        /// example, 'Метеостанции' selects that item and expands the meteo group. Returns null when
        /// nothing matches.
        /// </summary>
        DictionaryItem SelectTreeViewItem(List<DictionaryItem> Collection, string Value)
        {
            if (Collection == null)
                return null;
            foreach (DictionaryItem item in Collection)
            {
                if (item.Caption.Equals(Value))
                {
                    item.IsSelected = true;
                    return item;
                }
                if (item.Items != null)
                {
                    DictionaryItem QueryRes = SelectTreeViewItem(item.Items, Value);
                    if (QueryRes != null)
                    {
                        item.IsExpanded = true;
                        return QueryRes;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Команда на запуск процедуры синхронизации справочников на слабых абонентах
        /// </summary>
        void Syncronize()
        {
            // Without the central subscriber's IP address in the link settings, the method stops
            // with a hint to the user. Otherwise it sends a SyncTablesRequest through the entity
            // context to the AppManager endpoint, carrying the association's subject code and the
            // system current year from the coordinate format settings.
            try
            {
                var linkM = new LinkAdjustmentModel();
                RC.Get<IAdjustmentSaver>().Fill(linkM);
                if (string.IsNullOrEmpty(linkM.IpAddressText))
                {
                    MessageBox.Show("Не указан IP-адрес центрального абонента. Указать можно в меню 'Настройки->Связь.'");
                    return;
                }

                var assoc = RC.Get<IPriravoAssociation>();

                var coordSettings = new CoordinateFormatAdjustmentModel();
                RC.Get<IAdjustmentSaver>().Fill(coordSettings);

                var context = RC.GetContext<YasenOldEntities>();

                const string center = "MessageDrivenProcessingCenter.Yasen";
                const string endpoint = "AppManager";

                context.SendMessage(center, endpoint, "SyncTablesRequest", new SyncTablesRequest { SubjectCode = assoc.SubjectCode, Year = coordSettings.SystemCurrentYear });
            }
            catch (Exception ex)
            {
                // Any failure, whether reading settings or sending, is logged and reported in a
                // message box; nothing is retried.
                RC.Get<ILog>().Error("Ошибка запуска синхронизации справочников", ex, true);
                MessageBox.Show("Ошибка запуска синхронизации справочников. Подробности в логе");
            }
        }

        void Copy()
        {
            // Opens the copy dialog modally, with the previous calendar year as the source and the
            // current year as the destination.
            new CopierWindow() { DestYear = DateTime.Now.Year, SourceYear = DateTime.Now.Year - 1 }.ShowDialog();
        }

        public void ShowDictionary(string caption)
        {
            // Searches only second-level items and takes the first exact caption match in tree
            // order. It shows the view through DictionaryChanged, then selects the item and
            // expands its group; an unknown caption changes nothing.
            var tree = DictionaryTree.Items.SelectMany(items => items.Items, (items, it) => new { items, it }).Where(a => a.it.Caption == caption).Select(a => a.it).FirstOrDefault();
            if (tree != null)
            {
                DictionaryChanged(tree);
                SelectTreeViewItem(DictionaryTree.Items, caption);
            }
        }
        #endregion
    }
}
