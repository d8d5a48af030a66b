/*
 * Provides the editing card for a fire record and its ordered list of dynamics (Dinamika entries),
 * loading the record according to what Initialize receives: a new record for null, an id string,
 * an id with a dynamic to select, or a Fires object. Several dirty flags (static data, edited
 * dynamics, air-operation data, culprit data) are held as dependency properties, and their change
 * handlers recompute IsDirty. Canceling a dynamic reloads its stored copy from the data context
 * and swaps it into the list. The card receives entity-monitor notifications for adjustments, fire
 * view models and culprit records, and unsubscribes from all three when the page unloads. Commands
 * are created lazily on first access, and the add, delete and save commands share one can-execute
 * predicate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.FireControls
{
    using System.Data;
    using System.Data.Objects;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Priravo.Common.Logic;
    using Priravo.Common.Model.Adjustments;
    using Priravo.Common.ViewModel;
    using Priravo.Controls.AbonentControls.ViewModel;


    using Priravo.Controls.FireControls.Model;



    using Data.Galretia.Model.Old;

    using Torsalin.Common;
    using Torsalin.Common.Extensions;
    using Torsalin.Common.Logging;
    using Torsalin.Common.Notification;
    using Torsalin.Common.Querying;
    using Torsalin.Enums;

    using Torsalin.Exceptions;
    using Torsalin.GenUI.Controls;
    using Torsalin.GenUI.Enums;
    using Torsalin.Interfaces.Logging;
    using Torsalin.ReferenceCollector;
    using Torsalin.UI.Adjustment;
    using Torsalin.UI.WPF;
    using Torsalin.UI.WPF.Controls;


    using Priravo.Common.Interfaces;
    using System.Runtime.CompilerServices;

    ///<summary>
    /// Карточка ЧС
    ///</summary>
    public partial class FireCard : PersistablePageContent, IEntityMonitorSubscriber<AdjustmentNotification>, IEntityMonitorSubscriber<FireViewModel>, IEntityMonitorSubscriber<CulpritFire>
    {
        /// <summary>
        /// Adjustment model taken from the latest adjustment notification and handed to SetTools on
        /// the UI thread.
        /// </summary>
        private FireAdjustmentModel currentTools = null;
        /// <summary>
        /// Backing field of IsAddDynamicEnabled; it starts enabled and changes only through the
        /// private setter.
        /// </summary>
        private bool isAddDynamicEnabled = true;

        /// <summary>
        /// Карточка только создается
        /// </summary>
        private bool isNewFire = false;

        /// <summary>
        /// Формат координат
        /// </summary>
        private CoordinatesFormatEnum coordinatesFormat = CoordinatesFormatEnum.DecimalDegree;

        /// <summary>
        /// Backing fields for the command properties below. Each is created on the first read of
        /// its property and reused afterwards, so every binding sees the same command instance.
        /// </summary>
        private ICommand changeFontSizeCommand;

        private ICommand addDynamicCommand;

        private ICommand deleteDynamicCommand;

        private ICommand saveAllCommand;

        private ICommand addNaletVSCommand;

        private ICommand editNaletVSCommand;

        private ICommand deleteNaletVSCommand;

        private ICommand cancelEditCulpritFireCommand;

        /// <summary>
        /// Тек.год в бд
        /// </summary>
        private Int16 currentYear;
        private string codTer;

        private IPriravoAssociation priravoAssoc;

        /// <summary>
        /// Источник
        /// </summary>
        private Fires srcFire;
        /// <summary>
        /// Holder whose DataFires is the fire being edited. ReorderDynamics and the culprit
        /// notification handler read the fire's id and dynamics through it.
        /// </summary>
        private Model.DataForFire FiresData = null;

        #region Флаги автонумерации

        /// <summary>
        /// All automatic numbering flags start switched on.
        /// </summary>
        private bool autoFireNumber = true;
        private bool autoBigFireNumber = true;
        private bool autoAloNumber = true;
        private bool autoCalculateKPO = true;
        private bool autoAbFireNumber = true;

        #endregion Флаги автонумерации


        /// <summary>
        /// ЧС создается (старая версия карточки) не с карты (с таблицы временных ЧС / с пустой карточки)
        /// </summary>
        private bool isFromMap;

        /// <summary>
        /// ЧС создается (старая версия карточки) с таблицы временных ЧС
        /// </summary>
        private bool isFromTempFires;

        private decimal numberKrupOld;
        private decimal numberAloOld;
        /// <summary>
        /// Был запрос на сохранение журнала (после предупреждения о перерасчетов крупных и малых лесных пожаров и отдельных степных пожаров)
        /// </summary>
        private bool needSaveFiresLog;

        private FiresLog flog;

        /// <summary>
        /// Backing fields for NaletModDelButtonEnable and NaletModAddVSCommand, whose setters raise
        /// change notification only when the value actually changes.
        /// </summary>
        private bool naletModDelButtonEnable;
        private bool naletModAddVSCommand;

        /// <summary>
        /// Backing field of ErrorMessage. The cancel-dynamic handler and the culprit notification
        /// handler write their user-facing messages here.
        /// </summary>
        private string errorMessage;
        private Visibility waitContainerVisibility;

        /// <summary>
        /// ShowNaletPage combines this flag with the new-fire state. ShowCulpritFire returns
        /// culpritFireAllowed directly.
        /// </summary>
        private bool naletShowAllowed;
        private bool culpritFireAllowed;

        #region Контроль нарушения целостности данных
        /// <summary>
        /// Активная динамика, пользователь редактировал это динамику
        /// </summary>
        private Dinamika currentEditingDinamika;
        
        private  NewDynamicsControl currentDinamikaEditor;

        #endregion Контроль нарушения целостности данных

        /// <summary>
        /// Set to the edit text when Initialize loads an existing fire by id.
        /// </summary>
        private string saveButtonToolTip;
        /// <summary>
        /// Backing field of AdoptionDate; its setter also refreshes the two text and visibility
        /// properties derived from it.
        /// </summary>
        private DateTime? adoptionDate = null;

        /// <summary>
        /// The host's page title is whatever the PageTitle dependency property currently holds.
        /// </summary>
        public override string GetPageTitle()
        {
            return PageTitle;
        }

        /// <summary>
        /// Decides whether another open request points to the same fire by comparing ids; the key
        /// argument is ignored. A FireViewModel is unwrapped to its Fire. A string such as "abc"
        /// matches when srcFire.id is "abc". Null data or no loaded fire always gives false.
        /// </summary>
        public override bool IsSameData(string key, object data)
        {
            if (data == null) return false;
            if (srcFire == null) return false;
            Fires testData;
            FireViewModel fireView = data as FireViewModel;
            if (fireView != null) testData = fireView.Fire;
            else testData = data as Fires;
            // Anything that is neither a view model nor a Fires object is compared through its
            // ToString text, so a plain id string matches. A FireViewModel whose Fire is null also
            // lands here and is compared by its own ToString.
            if (testData == null)
            {
                var stringData = data.ToString();
                if (!String.IsNullOrEmpty(stringData) && srcFire.id == stringData) return true;
                return false;
            }

            if (srcFire.id == testData.id) return true;
            return false;
        }

        /// <summary>
        /// Sorts the loaded fire's dynamics by their tDateTime value. It throws a framework
        /// exception rather than skipping when the holder, its fire or the dynamics collection is
        /// missing.
        /// </summary>
        private void ReorderDynamics()
        {
            if (FiresData == null || FiresData.DataFires == null || FiresData.DataFires.Dinamika == null)
            {
                throw new TorsalinException("Ошибка пересортировки динамик, не проинициализированы все поля");
            }
            FiresData.DataFires.Dinamika.ReorderBy(x => x.tDateTime);
        }

        /// <summary>
        /// The host's save request goes through the same SaveAll path as the save command, and its
        /// boolean result is returned unchanged.
        /// </summary>
        public override bool Save()
        {
            return SaveAll();
        }

        /// <summary>
        /// Edit mode and the extra arguments are not used; only the data object selects what gets
        /// loaded.
        /// </summary>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            Initialize(data);
        }

        /// <summary>
        /// Chooses the load path from the runtime type of data. Null creates a new fire. A Tuple of
        /// two non-blank strings edits by id and then selects a dynamic. A string edits by id. A
        /// Fires object is copied in through fromObject. A tuple with a blank item, or any other
        /// type, loads nothing.
        /// </summary>
        public override void Initialize(object data)
        {
            // The list is first reset to the first item; for a Fires object it is then moved to
            // the last dynamic. With three dynamics that is index 2; with none it is -1, which
            // means no selection.
            if (ctrListCommon != null)
            {
                ctrListCommon.SelectedIndex = 0;
            }
            var pFires = data as Fires;
            if (pFires != null)
            {
                if (ctrListCommon != null)
                {
                    ctrListCommon.SelectedIndex = pFires.Dinamika.Count - 1;
                }
            }
            // Null is neither a tuple nor a string, so after NewFires the final else branch runs
            // with pFires null and does nothing more.
            if (data == null)
            {
                NewFires();
            }
            // Item1 is the fire id used for loading and for the adoption date. Item2 goes to
            // SelectAppropriateDinamika, after the fire has been loaded so that there is a list to
            // select from.
            var tuple = data as Tuple<string, string>;
            if (tuple != null && !string.IsNullOrWhiteSpace(tuple.Item1) && !string.IsNullOrWhiteSpace(tuple.Item2))
            {
                EditFires(tuple.Item1);
                SaveButtonToolTip = "Сохранить изменения";
                SetAdoptionDateByFiresId(tuple.Item1);
                SelectAppropriateDinamika(tuple.Item2);
            }
            // A bare id string loads the fire and its adoption date but leaves the dynamic
            // selection as set above.
            var stringData = data as string;
            if (stringData != null)
            {
                EditFires(stringData);
                SaveButtonToolTip = "Сохранить изменения";
                SetAdoptionDateByFiresId(stringData);
            }
            else
            {
                // Only reached when data is not a string, which covers the Fires case. Tuples and
                // null pass through here with pFires null.
                if (pFires != null)
                {
                    fromObject(pFires);
                    SetAdoptionDateByFiresId(pFires.id);
                }
            }
        }

        // позиционировать на активной динамике
        public void PositionedOnActiveDinamic()
        {
            // Selects the last dynamic of the loaded fire. Nothing happens when no fire is loaded
            // or it has no dynamics.
            if (srcFire != null)
            {
                if (srcFire.Dinamika.Count > 0)
                {
                    ListDynamics.SelectedIndex = srcFire.Dinamika.Count - 1;
                }
            }
        }

        /// <summary>
        /// IsNewFire is set before loading so that ShowNaletPage is already correct while the page
        /// fills. When isFromMap is set and a Fires object was given, a code is calculated from its
        /// latitude and longitude, and missing coordinates count as 0.
        /// </summary>
        public void Initialize(object data, bool pIsNewFire)
        {
            IsNewFire = pIsNewFire;
            Initialize(data);
            var fires = data as Fires;
            if (fires != null && isFromMap)
            {
                FireStaticInfoControl2.CalculationCodeOkatok(fires.nShirota.GetValueOrDefault(), fires.nDolgota.GetValueOrDefault(), FiresData, fireCard);
            }
        }

        /// <summary>
        /// Removes the card from the entity monitor for each of the three notification types it
        /// implements, then lets the base class finish unloading.
        /// </summary>
        public override void PageContentUnloaded()
        {
            var monitor = RC.Get<IEntityMonitor>();
            monitor.Unsubscribe<AdjustmentNotification>(this);
            monitor.Unsubscribe<FireViewModel>(this);
            monitor.Unsubscribe<CulpritFire>(this);
            base.PageContentUnloaded();
        }

        /// <summary>
        /// Only the first notification in the batch is inspected. When it carries an entry under
        /// the adjustment-model key, that entry is cast, which yields null if it has another type,
        /// and applied through SetTools. Dispatcher.Invoke runs the call on the application's UI
        /// thread and waits for it.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            if (entities != null && entities.Count > 0)
            {
                if (entities.First().Adjustments.ContainsKey("FireAdjustmentModel"))
                {
                    currentTools = entities.First().Adjustments["FireAdjustmentModel"] as FireAdjustmentModel;
                    Application.Current.Dispatcher.Invoke(new Action(() => { SetTools(currentTools); }));
                }
            }
        }

        /// <summary>
        /// Creation events are ignored. For other events, any culprit record whose FireId equals
        /// the loaded fire's id sets a warning in ErrorMessage. Several matching records simply
        /// write the same message again.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<CulpritFire> entities)
        {
            if (entities != null && entities.Count > 0)
            {
                if (monitorEvent != EntityMonitorEvent.Created)
                {
                    foreach (var culpritFire in entities)
                    {
                        if (FiresData.DataFires.id == culpritFire.FireId)
                        {
                            ErrorMessage = @"Внимание! Изменились данные для ""Виновника пожара""! ";
                        }
                    }
                }
            }
        }

        #region Команды

        /// <summary>
        /// Команда DeleteDynamicCommand
        /// </summary>
        public ICommand DeleteDynamicCommand
        {
            get
            {
                // Delete, add and save all use CanSavePredicate, so they are enabled and disabled
                // together.
                if (deleteDynamicCommand == null)
                    deleteDynamicCommand = new RelayCommand<object>(DeleteDynamic, x => CanSavePredicate(x));
                return deleteDynamicCommand;
            }
        }

        /// <summary>
        /// Команда AddDynamicCommand
        /// </summary>
        public ICommand AddDynamicCommand
        {
            get
            {
                return addDynamicCommand ?? (addDynamicCommand = new RelayCommand<object>(AddDynamic, x => CanSavePredicate(x)));
            }
        }

        /// <summary>
        /// Команда SaveAllCommand
        /// </summary>
        public ICommand SaveAllCommand
        {
            get
            {
                if (saveAllCommand == null)
                    saveAllCommand = new RelayCommand<object>(SaveAll, x => CanSavePredicate(x));
                return saveAllCommand;
            }
        }

        /// <summary>
        /// Команда ChangeFontSizeCommand
        /// </summary>
        public ICommand ChangeFontSizeCommand
        {
            get
            {
                // Built without a can-execute predicate, unlike the save-gated commands.
                return changeFontSizeCommand ?? (changeFontSizeCommand = new RelayCommand<object>(ChangeFontSize));
            }
        }

        /// <summary>
        /// Команда AddNaletVSCommand
        /// </summary>
        public ICommand AddNaletVSCommand
        {
            get
            {
                // Adding an air-operation record has no predicate. Editing and deleting one share
                // EditNaletVSCanExecuted.
                if (addNaletVSCommand == null)
                    addNaletVSCommand = new RelayCommand<object>(AddNaletVS);
                return addNaletVSCommand;
            }
        }

        /// <summary>
        /// Команда EditNaletVSCommand
        /// </summary>
        public ICommand EditNaletVSCommand
        {
            get
            {
                if (editNaletVSCommand == null)
                    editNaletVSCommand = new RelayCommand<object>(EditNaletVS,
                        x => EditNaletVSCanExecuted(x));
                return editNaletVSCommand;
            }
        }

        /// <summary>
        /// Команда DeleteNaletVSCommand
        /// </summary>
        public ICommand DeleteNaletVSCommand
        {
            get
            {
                if (deleteNaletVSCommand == null)
                    deleteNaletVSCommand = new RelayCommand<object>(DeleteNaletVS,
                        x => EditNaletVSCanExecuted(x));
                return deleteNaletVSCommand;
            }
        }

        /// <summary>
        /// Команда очистки виновника пожара
        /// </summary>
        public ICommand CancelEditCulpritFireCommand
        {
            get
            {
                // Created without a can-execute predicate; the cancel button's visibility is
                // driven separately by IsDirtyCulpritFire.
                if (cancelEditCulpritFireCommand == null)
                    cancelEditCulpritFireCommand = new RelayCommand<object>(CancelEditCulpritFire);
                return cancelEditCulpritFireCommand;
            }
        }

        #endregion Команды

        /// <summary>
        /// Отменить редактирование текущей динамики
        /// </summary>
        public bool IsCanceledDynamic
        {
            // Setting this property is what starts the cancel of the selected dynamic. The static
            // handler below has the property-changed callback shape and forwards to the instance
            // method.
            get { return (bool)GetValue(IsCanceledDynamicProperty); }
            set { SetValue(IsCanceledDynamicProperty, value); }
        }

        /// <summary>
        /// Ignores any object that is not a FireCard.
        /// </summary>
        private static void OnIsCanceledDynamicChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var card = obj as FireCard;
            if (card != null) card.OnIsCanceledDynamicChanged(args);
        }

        /// <summary>
        /// Restores the selected dynamic from its stored copy. The copy is loaded by id, the edited
        /// instance is swapped out at the same list position, its id is dropped from
        /// EditedDynamics, IsDirty is recomputed, its errors are cleared, the cancel option is
        /// turned off and the selection is re-applied. With no selected dynamic it returns at once.
        /// </summary>
        private void OnIsCanceledDynamicChanged(DependencyPropertyChangedEventArgs args)
        {
            try
            {
                // A message left by an earlier action is cleared first, so only an error from this
                // cancel is shown.
                ErrorMessage = string.Empty;
                var selectedIndex = ListDynamics.SelectedIndex;
                var currentDinamic = ListDynamics.SelectedItem as Dinamika;
                if (currentDinamic == null) { return; }
                // The Include paths load the people, technics with their types, kvartal rows and
                // state together with the dynamic, so the restored copy carries its related
                // collections. FirstOrDefault yields null when no stored row has that id, and that
                // case becomes the UIException below.
                var dinamicCopy = GetContext().GetList<Dinamika>(q => q.Include("PeopleWork")
                                                            .Include("TechnicWork")
                                                            .Include("TechnicWork.TechnicType")
                                                            .Include("TechnicWork.PeopleType")
                                                            .Include("DinamikaKvartal")
                                                            .Include("Pstate")
                                                            .Where(x => x.id == currentDinamic.id)).FirstOrDefault();
                if (dinamicCopy == null)
                {
                    throw new UIException("Ранее сохраненная копия текущей динамики не обнаружена. Отмена не возможна.");
                }
                // Заменяем
                srcFire.Dinamika.Remove(currentDinamic);
                // The restored copy goes back into the removed entry's old position, clamped to
                // zero, and the old selected index is re-applied afterwards, so the copy stays
                // selected.
                srcFire.Dinamika.Insert(selectedIndex >= 0 ? selectedIndex : 0, dinamicCopy);
                // Удаляем редактированную запись и диагностику ошибок для нее
                EditedDynamics.Remove(dinamicCopy.id);
                // Recomputed here because removing the id may drop EditedDynamics to zero. For
                // example, static data clean, one edited dynamic now removed and air-operation
                // data clean gives false.
                IsDirty = IsDirtyStatic || EditedDynamics.Count > 0 || IsDirtyVS;
                // Errors are cleared for the edited instance that was removed, not for the
                // restored copy.
                ClearErrorsForCancelEditDynamics(currentDinamic);
                // Кнопка "Отменить НП" отключается
                CanCancelDynamic = false;
                // Removing the selected item changes the list's selection, so the saved index is
                // applied again and the restored copy ends up selected.
                ListDynamics.SelectedIndex = selectedIndex;
            }
            catch (UIException e)
            {
                // Expected failures show their own UI text. Anything else shows a generic message,
                // and the full exception text is written to the log.
                ErrorMessage = e.UIMessage;
                return;
            }
            catch (Exception e)
            {
                ErrorMessage = "Непредвиденная ошибка при отмене. Обратитесь к разработчику.";
                RC.Get<ILog>().Error(string.Format("Непредвиденная ошибка при отмене {0}", e), true);
            }
        }

        /// <summary>
        /// Поменялись ли статические данные
        /// </summary>
        public bool IsDirtyStatic
        {
            // Set when the fire's static fields change; its change handler feeds the combined
            // IsDirty.
            get { return (bool)GetValue(IsDirtyStaticProperty); }
            set { SetValue(IsDirtyStaticProperty, value); }
        }

        private static void OnIsDirtyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var card = obj as FireCard;
            if (card != null) card.OnIsDirtyChanged(args);
        }

        /// <summary>
        /// The card counts as modified when any source is dirty. For example, clean static data and
        /// clean air-operation data with one id in EditedDynamics still make IsDirty true.
        /// </summary>
        private void OnIsDirtyChanged(DependencyPropertyChangedEventArgs args)
        {
            IsDirty = IsDirtyStatic || EditedDynamics.Count > 0 || IsDirtyVS;
        }


        /// <summary>
        /// Поменялись ли данные Налета ВС (добавление/редактирование/удаление)
        /// </summary>
        public bool IsDirtyVS
        {
            // Tracks additions, edits and deletions of air-operation records, and counts toward
            // IsDirty.
            get { return (bool)GetValue(IsDirtyVSProperty); }
            set { SetValue(IsDirtyVSProperty, value); }
        }

        /// <summary>
        /// Поменялись ли данные Виновника пожара (добавление/редактирование/удаление)
        /// </summary>
        public bool IsDirtyCulpritFire
        {
            // Tracks changes to the culprit record; only its own change handler adds it into
            // IsDirty.
            get { return (bool)GetValue(IsDirtyCulpritFireProperty); }
            set { SetValue(IsDirtyCulpritFireProperty, value); }
        }

        private static void OnIsDirtyVSChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var card = obj as FireCard;
            if (card != null) card.OnIsDirtyVSChanged(args);
        }

        /// <summary>
        /// Same combination as the static-data handler, recomputed when the air-operation flag
        /// changes.
        /// </summary>
        private void OnIsDirtyVSChanged(DependencyPropertyChangedEventArgs args)
        {
            IsDirty = IsDirtyStatic || EditedDynamics.Count > 0 || IsDirtyVS;
        }

        private static void OnIsDirtyCulpritFireChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var card = obj as FireCard;
            if (card != null) card.OnIsDirtyCulpritFireChanged(args);
        }

        private void OnIsDirtyCulpritFireChanged(DependencyPropertyChangedEventArgs args)
        {
            // This handler is the one that includes the culprit flag. The cancel button is hidden
            // rather than collapsed, so it keeps its place in the layout.
            IsDirty = IsDirtyStatic || EditedDynamics.Count > 0 || IsDirtyVS || IsDirtyCulpritFire;

            CulpritFireButtonCancel.Visibility = IsDirtyCulpritFire ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Разрешенеи отмены редактирования динамики
        /// Устанавливается в True при первом редактировании 
        /// Сбрасывается в False при сохранении или Отмене сохранения Динамики
        /// </summary>
        public bool CanCancelDynamic
        {
            // Enables the cancel-dynamic button. It is set when an existing dynamic is first
            // edited and cleared after a cancel.
            get { return (bool)GetValue(CanCancelDynamicProperty); }
            set { SetValue(CanCancelDynamicProperty, value); }
        }

        /// <summary>
        /// Можно ли считать данные грязными, т.е. испорченными
        /// </summary>
        public bool IsDirtyDynamic
        {
            // Raised while a dynamic is being edited; its handler records the selected dynamic as
            // edited.
            get { return (bool)GetValue(IsDirtyDynamicProperty); }
            set { SetValue(IsDirtyDynamicProperty, value); }
        }

        /// <summary>
        /// Forwards the change to the instance handler of the card that owns the property.
        /// </summary>
        private static void OnIsDirtyDynamicChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as FireCard).OnIsDirtyDynamicChanged(args);
        }

        /// <summary>
        /// The first change to a dynamic adds its id to EditedDynamics once; later changes to the
        /// same dynamic find the id and skip. Cancel is offered only when the id is not in
        /// newDynamics, because cancel works by reloading a stored copy. IsDirty is raised only
        /// when the new value is true, and a false value never clears it here.
        /// </summary>
        private void OnIsDirtyDynamicChanged(DependencyPropertyChangedEventArgs args)
        {
            var dynamika = ListDynamics.SelectedItem as Dinamika;
            if (dynamika == null) { return; }
            // Если начата редакция, данные помечем как некорректные
            if (!EditedDynamics.Contains(dynamika.id))
            {
                EditedDynamics.Add(dynamika.id);
                NotifyPropertyChanged("EditedDynamics");
                // Если это уже не новая динамика, даем возможность вернуть назад
                if (!newDynamics.Contains(dynamika.id))
                {
                    CanCancelDynamic = true;
                }
            }

            // Если есть модификация данных, разрешим сохранять
            if ((bool)args.NewValue)
            {
                IsDirty = IsDirtyStatic || EditedDynamics.Count > 0;
            }
        }

        /// <summary>
        /// Заголовок Карточки
        /// </summary>
        public string PageTitle
        {
            // Title text returned to the host by GetPageTitle.
            get { return (string)GetValue(PageTitleProperty); }
            set { SetValue(PageTitleProperty, value); }
        }

        /// <summary>
        /// Информация о том что площади не сходятся
        /// </summary>
        public bool SumSquareError1
        {
            // Seven separate flags, one per area check, that signal that the areas do not add up.
            get { return (bool)GetValue(SumSquareError1Property); }
            set { SetValue(SumSquareError1Property, value); }
        }

        /// <summary>
        /// Информация о том что площади не сходятся
        /// </summary>
        public bool SumSquareError2
        {
            get { return (bool)GetValue(SumSquareError2Property); }
            set { SetValue(SumSquareError2Property, value); }
        }

        /// <summary>
        /// Информация о том что площади не сходятся
        /// </summary>
        public bool SumSquareError3
        {
            get { return (bool)GetValue(SumSquareError3Property); }
            set { SetValue(SumSquareError3Property, value); }
        }

        /// <summary>
        /// Информация о том что площади не сходятся
        /// </summary>
        public bool SumSquareError4
        {
            get { return (bool)GetValue(SumSquareError4Property); }
            set { SetValue(SumSquareError4Property, value); }
        }

        /// <summary>
        /// Информация о том что площади не сходятся
        /// </summary>
        public bool SumSquareError5
        {
            get { return (bool)GetValue(SumSquareError5Property); }
            set { SetValue(SumSquareError5Property, value); }
        }

        /// <summary>
        /// Информация о том что площади не сходятся
        /// </summary>
        public bool SumSquareError6
        {
            get { return (bool)GetValue(SumSquareError6Property); }
            set { SetValue(SumSquareError6Property, value); }
        }

        /// <summary>
        /// Информация о том что площади не сходятся
        /// </summary>
        public bool SumSquareError7
        {
            get { return (bool)GetValue(SumSquareError7Property); }
            set { SetValue(SumSquareError7Property, value); }
        }

        /// <summary>
        /// Можно ли сохранять данные
        /// </summary>
        public bool CanSave
        {
            // Save-permission flag exposed for binding.
            get { return (bool)GetValue(CanSaveProperty); }
            set { SetValue(CanSaveProperty, value); }
        }
        
        public bool SquareTreeView
        {
            get { return (bool)GetValue(SquareTreeViewProperty); }
            set { SetValue(SquareTreeViewProperty, value); }
        }
        #region События

        public event EventHandler<NeedGisCoordinateEventArgs> NeedGisCoordinates;

        #endregion События

        #region Открытые свойства

        /// <summary>
        /// Активная динамика, пользователь редактировал это динамику
        /// </summary>
        public Dinamika CurrentEditingDinamika
        {
            // Dynamic the user is editing; the private setter raises change notification on every
            // assignment.
            get
            {
                return currentEditingDinamika;
            }
            private set
            {
                currentEditingDinamika = value;
                NotifyPropertyChanged("CurrentEditingDinamika");
            }
        }

        /// <summary>
        /// Контролл интерактивной навигации по коллекции ошибок 
        /// </summary>
        public InteractiveErrorCollection InteractiveErrorCollection
        {
            // Error navigation control kept by the card and exposed for binding.
            get { return interactiveErrorCollection; }
        }

        public Visibility WaitContainerVisibility
        {
            // Shows or hides the wait overlay, with notification raised only when the value
            // changes.
            get { return waitContainerVisibility; }
            set
            {
                if (waitContainerVisibility != value)
                {
                    waitContainerVisibility = value;
                    NotifyPropertyChanged("WaitContainerVisibility");
                }
            }
        }

        public string ErrorMessage
        {
            // Raises change notification on every set, even when the same text is assigned again,
            // so a repeated warning still reaches bindings.
            get { return errorMessage; }
            set
            {
                errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// Collapsed rather than hidden when there is no adoption date, so the label takes no
        /// space.
        /// </summary>
        public Visibility AdoptionDateTextVisibility
        {
            get
            {
                if (AdoptionDate.HasValue)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Formatted with the Russian culture as day.month.year followed by 24-hour
        /// hours:minutes:seconds; null when no date is set.
        /// </summary>
        public string AdoptionDateText
        {
            get
            {
                if (AdoptionDate.HasValue)
                    return AdoptionDate.Value.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.GetCultureInfo("ru-RU"));
                return null;
            }
        }

        /// <summary>
        /// The setter also refreshes the two derived properties, because their bindings cannot
        /// detect the change on their own.
        /// </summary>
        public DateTime? AdoptionDate
        {
            get
            {
                return adoptionDate;
            }
            set
            {
                adoptionDate = value;
                NotifyPropertyChanged("AdoptionDate");
                NotifyPropertyChanged("AdoptionDateText");
                NotifyPropertyChanged("AdoptionDateTextVisibility");
            }
        }

        /// <summary>
        /// Панель приема НП в обработку
        /// </summary>
        public Visibility NaletVSToolbarVisibility
        {
            // Visibility of the toolbar for accepting records into processing; it is changed only
            // inside the card.
            get
            {
                return naletVSToolbarVisibility;
            }
            private set
            {
                if (naletVSToolbarVisibility != value)
                {
                    naletVSToolbarVisibility = value;
                    NotifyPropertyChanged("NaletVSToolbarVisibility");
                }
            }
        }

        /// <summary>
        /// Enables the delete button for air-operation records, with notification raised only when
        /// the value changes.
        /// </summary>
        public bool NaletModDelButtonEnable
        {
            get
            {
                return naletModDelButtonEnable;
            }

            private set
            {
                if (naletModDelButtonEnable != value)
                {
                    naletModDelButtonEnable = value;
                    NotifyPropertyChanged("NaletModDelButtonEnable");
                }
            }
        }

        public bool NaletModAddVSCommand
        {
            get
            {
                return naletModAddVSCommand;
            }

            private set
            {
                if (naletModAddVSCommand != value)
                {
                    naletModAddVSCommand = value;
                    NotifyPropertyChanged("NaletModAddVSCommand");
                }
            }
        }

        /// <summary>
        /// Доступны ли команды внесения карточек НВС
        /// </summary>
        public bool IsAddDynamicEnabled
        {
            // Controls the commands that add new records, with notification raised only when the
            // value changes.
            get
            {
                return isAddDynamicEnabled;
            }

            private set
            {
                if (isAddDynamicEnabled != value)
                {
                    isAddDynamicEnabled = value;
                    NotifyPropertyChanged("IsAddDynamicEnabled");
                }
            }
        }

        #endregion

        #region Реализация временного хранилища ошибок

        /// <summary>
        /// Алгоритм удаления элемента из коллекции ошибок найденных в данных
        /// </summary>
        public Action<string, string, CardTypeErrorEnum> DeleteFromWrongCollection
        {
            // Exposes DeleteErrorFromCollection as a delegate, so child controls can remove errors
            // without a reference to the card. Each read creates a new delegate.
            get { return DeleteErrorFromCollection; }
        }

        /// <summary>
        /// Алгоритм сохранения в коллекции ошибок найденных в данных
        /// </summary>
        public Action<string, string, string, CardTypeErrorEnum> AddInWrongCollection
        {
            // Exposes AddErrorInCollection the same way, for child controls that report errors.
            get { return AddErrorInCollection; }
        }

        /// <summary>
        /// Список объектов с заполнеными полями для формирования сообщений о неверно заполненных данных
        /// </summary>
        public List<Tuple<string, string, string>> ListCheckedFields
        {
            // Field descriptions used to build messages about wrongly filled data.
            get { return listCheckedFields; }
        }

        /// <summary>
        /// Список объектов Содержащих объекты которые надо расчитывать по схеме
        /// </summary>
        public List<string> ListSquareFields
        {
            // Names of objects whose values are calculated by the area scheme.
            get { return listSquareFields; }
        }

        /// <summary>
        /// ID отредактированных динамик
        /// </summary>
        public List<string> EditedDynamics
        {
            // Ids of dynamics changed since loading. Its count is one of the inputs to IsDirty,
            // and cancel removes an id again.
            get { return editedDynamics; }
        }

        /// <summary>
        /// Список динамик с загруженными данными которые содержат ошибки введения данных, ошибки в расчетах площадей,  ошибки
        /// в квартальных данных с расчетом по схеме. Структура хранения
        /// Tuple(ID динамики + условное обозначение
        /// <System.Collections.Generic.List<
        ///    Tuple(Условное обозначение ошибки,
        ///     Dictionary(Код ошибки расчета площадей, Сообщение ошибки)
        ///  )
        /// При удалении данных все ошибки по ID динамики должны быть удалены полностью
        /// </summary>
        public ObservableCollection<Tuple<string, ObservableCollection<Tuple<string, Dictionary<CardTypeErrorEnum, string>>>>> WrongDynamics
        {
            // Errors grouped by dynamic id. All entries for an id are to be removed when that
            // dynamic's data is removed.
            get { return wrongDynamics; }
        }
        #endregion

        /// <summary>
        /// Карточка показывается для новой ЧС
        /// </summary>
        public bool IsNewFire
        {
            // ShowNaletPage depends on this flag, so the setter notifies both properties.
            get { return isNewFire; }
            private set
            {
                if (isNewFire != value)
                {
                    isNewFire = value;
                    NotifyPropertyChanged("IsNewFire");
                    NotifyPropertyChanged("ShowNaletPage");
                }
            }
        }


        public bool ShowNaletPage
        {
            get
            {
                // The air-operation page appears only when allowed and the fire already exists; a
                // new fire never shows it.
                return naletShowAllowed && !isNewFire;
            }
        }

        public bool ShowCulpritFire
        {
            get
            {
                // Returns the permission flag as stored; no other condition applies.
                return culpritFireAllowed;
            }
        }

        /// <summary>
        /// Тек.год в бд
        /// </summary>
        public Int16 CurrentYear
        {
            // Current year from the database, with notification raised only when it changes.
            get
            {
                return currentYear;
            }
            private set
            {
                if (currentYear != value)
                {
                    currentYear = value;
                    NotifyPropertyChanged("CurrentYear");
                }
            }
        }

        public string SaveButtonToolTip
        {
            // Save button tooltip; Initialize sets the edit text when a fire is loaded by id.
            get
            {
                return saveButtonToolTip;
            }
            private set
            {
                if (saveButtonToolTip != value)
                {
                    saveButtonToolTip = value;
                    NotifyPropertyChanged("SaveButtonToolTip");
                }
            }
        }

        public bool IsEditable
        {
            get
            {
                // Looks up the access manager on every read. The card is editable when the user
                // has either create or update rights on entityTypeName, and it is not editable
                // when no manager is registered.
                var uiAccessManager = RC.Get(typeof(UIAccessManager)) as UIAccessManager;
                return uiAccessManager != null &&
                       (uiAccessManager.IsHasRight(entityTypeName, AccessActionType.Create) ||
                        uiAccessManager.IsHasRight(entityTypeName, AccessActionType.Update));
            }
        }

        public Visibility EditableVisibility
        {
            get
            {
                // Hides editing controls completely when IsEditable is false.
                if (!IsEditable)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
    }
}
