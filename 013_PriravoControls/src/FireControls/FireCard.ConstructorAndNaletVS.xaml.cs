/*
 * Sets up the fire card: the parameterless constructor reads settings through GetTools before
 * InitializeComponent, binds the culprit tab's change flag, subscribes to the entity monitor, then
 * applies the settings with SetTools. The second constructor runs that first and then overrides
 * the flags with its arguments. The NaletVS commands lock delete, save and add while
 * naletVSControl edits a row, and a callback unlocks them. The dynamics region keeps
 * wrongDynamics, a three-level map from dynamic id to field name to error kind and message, which
 * AddErrorInCollection fills and DeleteErrorFromCollection prunes level by level.
 */
using Priravo.Calculation;



using Priravo.Common;


using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;




using Priravo.Common.ViewModel;




using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Enums;
using Torsalin.Exceptions;

using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;


using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;
using Torsalin.UI.WPF.Controls;


using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Objects.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.DataGrid;
using Xceed.Wpf.Toolkit;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Пожар.
    /// </summary>
    public partial class FireCard : PersistablePageContent, IEntityMonitorSubscriber<AdjustmentNotification>, IEntityMonitorSubscriber<FireViewModel>, IEntityMonitorSubscriber<CulpritFire>
    {
        private readonly string entityTypeName = "Fires";

        private bool isNaletSaved = true;

        private readonly InteractiveErrorCollection interactiveErrorCollection = new InteractiveErrorCollection();

        /// <summary>
        /// Item1 of each tuple is the field name that GetSaveAsAnalyticSpreadListForDinamik passes
        /// to CheckDynamicFields for every dynamic.
        /// </summary>
        private List<Tuple<string, string, string>> listCheckedFields = new List<Tuple<string, string, string>>();
        private List<string> listSquareFields = new List<string>();
        private List<string> listSquareSumFields = new List<string>();

        #region Контроль динамики значений полей
        private List<string> editedDynamics = new List<string>();
        private List<string> newDynamics = new List<string>();


        /// <summary>
        /// Outer items pair a dynamic id with its fields; each field pairs a name with a map from
        /// error kind to message. Empty levels are removed by DeleteErrorFromCollection, so an
        /// entry that is present always holds at least one message once it has been pruned.
        /// </summary>
        private ObservableCollection<Tuple<String, ObservableCollection<Tuple<String, Dictionary<CardTypeErrorEnum, string>>>>> wrongDynamics = new ObservableCollection<Tuple<string, ObservableCollection<Tuple<string, Dictionary<CardTypeErrorEnum, string>>>>>();
        #endregion

        #region НДВ
        private Visibility naletVSToolbarVisibility = Visibility.Collapsed;
        #endregion


        public FireCard()
        {
            waitContainerVisibility = Visibility.Collapsed;

            // Runs before InitializeComponent because it only fills fields and properties such as
            // CanSave and codTer; the settings it returns are applied after the controls exist.
            var currentToolsParam = GetTools();

            InitializeComponent();
            // Culprit edits reach IsDirtyCulpritFire from the culprit tab.
            SetBinding(IsDirtyCulpritFireProperty, new System.Windows.Data.Binding("HasChanges") { Source = culpritFireControl });

            // The provider is requested for Fires and then stored as the non-generic
            // IObjectProvider.
            this.ObjectProvider = (IObjectProvider)RC.Get<IObjectProvider<Fires>>();

            var notification = RC.Get<IEntityMonitor>();

            // One subscription for each IEntityMonitorSubscriber interface the class implements.
            notification.Subscribe<AdjustmentNotification>(this);
            notification.Subscribe<FireViewModel>(this);
            notification.Subscribe<CulpritFire>(this);

            // A null from GetTools, after a settings error, makes SetTools return early, and the
            // auto flags keep their defaults.
            SetTools(currentToolsParam);
        }

        /// <summary>
        /// The call to this() has already loaded settings and run SetTools, so these arguments
        /// replace the auto flags and coordinate format taken from the adjustments.
        /// </summary>
        public FireCard(string territoryCode, bool autoFireNumber = false, bool autoAbFireNumber = false, bool autoBigFireNumber = false, bool autoCalculateKPO = false,
            CoordinatesFormatEnum coordinatesFormat = CoordinatesFormatEnum.Dms2000)
            : this()
        {
            this.autoBigFireNumber = autoBigFireNumber;
            this.autoCalculateKPO = autoCalculateKPO;
            this.autoFireNumber = autoFireNumber;
            this.autoAbFireNumber = autoAbFireNumber;

            this.coordinatesFormat = coordinatesFormat;

            // The flags above are already assigned when this check throws on a null or empty code.
            if (String.IsNullOrEmpty(territoryCode))
                throw new ArgumentNullException("territoryCode");

            // Replaces the subject code that GetTools read from the association.
            this.codTer = territoryCode.Trim();
        }

        #region НДВ
        /// <summary>
        /// Добавление строки ВС
        /// </summary>
        private void AddNaletVS(object o)
        {
            // Switches ctrListCommon to its third item before a new row is started; EditNaletVS
            // does not switch it.
            ctrListCommon.SelectedIndex = 2;
            // Delete, save and add stay disabled until naletVSControl calls back EditCompleted.
            NaletModDelButtonEnable = false;
            CanSave = false;
            NaletModAddVSCommand = false;
            naletVSControl.AddNaletVS(EditCompleted);
        }

        private void EditCompleted()
        {
            NaletModDelButtonEnable = true;
            // Save and add come back only outside the Iu branch, keeping the same rule that
            // GetTools sets on load; delete is re-enabled in every branch.
            if (priravoAssoc.BranchType != PriravoBranchType.Iu)
            {
                CanSave = true;
                NaletModAddVSCommand = true;
            }
        }

        /// <summary>
        /// Same body as EditCompleted; EditNaletVS passes this one as its callback.
        /// </summary>
        private void AddCompleted()
        {
            NaletModDelButtonEnable = true;
            if (priravoAssoc.BranchType != PriravoBranchType.Iu)
            {
                CanSave = true;
                NaletModAddVSCommand = true;
            }
        }

        /// <summary>
        /// Изменение строки ВС
        /// </summary>
        private void EditNaletVS(object o)
        {
            NaletModDelButtonEnable = false;
            CanSave = false;
            NaletModAddVSCommand = false;
            naletVSControl.EditNaletVS(AddCompleted);
        }

        /// <summary>
        /// Условие для изменения строки ВС
        /// </summary>
        private bool EditNaletVSCanExecuted(object o)
        {
            // While no row is selected, the command is enabled only when delete is also enabled.
            // For example, with SelectedIndex -1 during an add, NaletModDelButtonEnable is false,
            // so this test and the next both fail and the result is false. With any row selected,
            // the result is true.
            if (naletVSControl != null && NaletModDelButtonEnable && naletVSControl.ctrGrid.SelectedIndex == -1)
                return true;

            if (naletVSControl == null || naletVSControl.ctrGrid.SelectedIndex == -1)
                return false;

            return true;
        }

        /// <summary>
        /// Удаление строки ВС
        /// </summary>
        private void DeleteNaletVS(object o)
        {
            // No confirmation or flag changes happen here; naletVSControl does the removal.
            naletVSControl.DeleteNaletVS();
        }
        #endregion

        #region Виновник пожара
        private void CancelEditCulpritFire(object o)
        {
            culpritFireControl.Cancel();
        }
        #endregion

        void SetTools(FireAdjustmentModel currentToolsParam)
        {
            if (currentToolsParam == null)
                return;

            // AutoSetFireNumberOnAo drives both autoAbFireNumber and autoAloNumber.
            autoFireNumber = currentToolsParam.AutoSetFireNumberOnForester;
            autoAbFireNumber = currentToolsParam.AutoSetFireNumberOnAo;
            autoBigFireNumber = currentToolsParam.AutoSetBigFire;
            autoAloNumber = currentToolsParam.AutoSetFireNumberOnAo;
            autoCalculateKPO = currentToolsParam.AutoSetKpo;

            // Toggles only on a mismatch: a Simple setting turns tree view off if it is on, and a
            // Tree setting turns it on if it is off.
            if (currentToolsParam.SquareViewType == SquareView.Simple && SquareTreeView || currentToolsParam.SquareViewType == SquareView.Tree && !SquareTreeView)
                SquareTreeView = !SquareTreeView;

            // Values are worked out from NP: this version's TypeCalculation (To, From) has no
            // automatic area calculation, and both of its directions measure from the NP.
            fireCard.CalculateDataFromNP = true;
        }

        FireAdjustmentModel GetTools()
        {
            try
            {

                // Fields set before a failing step stay set; only the return value becomes null.
                priravoAssoc = RC.Get<IPriravoAssociation>();
                codTer = priravoAssoc.SubjectCode.Trim();

                // The Iu branch gets a card where save and add-row are disabled from the start.
                CanSave = !(priravoAssoc.BranchType == PriravoBranchType.Iu);
                NaletModAddVSCommand = !(priravoAssoc.BranchType == PriravoBranchType.Iu);

                var coordFormatAdjustment = new CoordinateFormatAdjustmentModel();
                RC.Get<IAdjustmentSaver>().Fill(coordFormatAdjustment);
                coordinatesFormat = coordFormatAdjustment.CoordinateFormat;

                var naletManagement = new NaletAdjustmentModel();
                RC.Get<IAdjustmentSaver>().Fill(naletManagement);
                naletShowAllowed = naletManagement.IsNaletManagement;

                currentTools = new FireAdjustmentModel();
                RC.Get<IAdjustmentSaver>().Fill(currentTools);
                // The culprit tab is allowed only on non-mobile installations and only when the
                // fire settings enable it.
                culpritFireAllowed = !priravoAssoc.IsMobile && currentTools.ShowCulpritFire;

                return currentTools;
            }
            catch (UIException ex)
            {
                // UI exceptions show their own message; any other exception shows a generic text
                // and goes to the log.
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                ErrorMessage = "Нераспознанная ошибка получения настроек. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }

            return null;
        }

        void SetAdoptionDateByFiresId(string id)
        {
            var clientContext = GetContext();

            // Sorting by dDateAdd descending before FirstOrDefault picks the newest incoming queue
            // record of message type 2 for this key.
            var record = clientContext.GetList<C_Queue>(q => q.OrderByDescending(x => x.dDateAdd).Where(x => x.cKeyID == id && x.bIncoming && x.nMessageType == 2)).FirstOrDefault();

            // With no matching record, AdoptionDate is cleared to null rather than left unchanged.
            this.AdoptionDate = record == null ? null : (DateTime?)record.dDateAdd;
        }

        #region Контроль динамики значений полей

        private void NewDynamicsControl_ChangeSquare_1(object sender, RoutedEventArgs e)
        {
            // The string form of the event's original source is used as the field name to check.
            CheckCurrentDynamicFields(e.OriginalSource.ToString());
        }

        void DeleteErrorFromCollection(string dynamicId, string fieldName, CardTypeErrorEnum key)
        {
            try
            {
                var currentDynamic = wrongDynamics.FirstOrDefault(x => x.Item1 == dynamicId);

                // A dynamic or field that has no errors returns here without raising a change
                // notification.
                if (currentDynamic == null)
                {
                    return;
                }

                var fieldForError = currentDynamic.Item2.FirstOrDefault(x => x.Item1 == fieldName);

                if (fieldForError == null)
                {
                    return;
                }

                if (fieldForError.Item2.ContainsKey(key))
                {
                    fieldForError.Item2.Remove(key);

                    // Pruning goes upward: an empty error map removes its field, and a dynamic
                    // with no fields left is removed from wrongDynamics.
                    if (fieldForError.Item2.Count == 0)
                    {
                        currentDynamic.Item2.Remove(fieldForError);

                        if (currentDynamic.Item2.Count == 0)
                        {
                            wrongDynamics.Remove(currentDynamic);
                        }
                    }
                }

                // Raised even when the key was absent; the dictionaries raise no change events of
                // their own, so this notification is what refreshes bindings.
                base.NotifyPropertyChanged("WrongDynamics");
            }
            catch (UIException ex)
            {
                ErrorMessage = $"При удалении записи об ошибке произошла ошибка: {ex.UIMessage}";
            }
            catch (Exception ex)
            {
                ErrorMessage = $"При удалении записи об ошибке произошла ошибка. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        bool IsErrorExistInCollectionByName(string fieldName)
        {
            //есть ли в списке задача с заданным названием
            var isErrorAvalible = wrongDynamics.Where(x => x.Item2.Any(y => y.Item1 == fieldName)).ToList();

            if (isErrorAvalible.Count() == 0)
            {
                return false;
            }

            return true;
        }

        void AddErrorInCollection(string currentDynamicId, string fieldName, string error, CardTypeErrorEnum key)
        {
            try
            {
                var currentDynamic = wrongDynamics.FirstOrDefault(x => x.Item1 == currentDynamicId);

                if (currentDynamic == null)
                {
                    var fieldsCollection = new ObservableCollection<Tuple<string, Dictionary<CardTypeErrorEnum, string>>>();
                    fieldsCollection.Add(new Tuple<string, Dictionary<CardTypeErrorEnum, string>>(fieldName, new Dictionary<CardTypeErrorEnum, string>() { { key, error } }));

                    wrongDynamics.Add(new Tuple<string, ObservableCollection<Tuple<string, Dictionary<CardTypeErrorEnum, string>>>>(currentDynamicId, fieldsCollection));
                }
                else
                {
                    var fieldForError = currentDynamic.Item2.FirstOrDefault(x => x.Item1 == fieldName);

                    if (fieldForError == null)
                    {
                        currentDynamic.Item2.Add(new Tuple<string, Dictionary<CardTypeErrorEnum, string>>(fieldName, new Dictionary<CardTypeErrorEnum, string>() { { key, error } }));
                    }
                    else
                    {
                        // A second error of the same kind on the same field keeps the first
                        // message and drops the new one.
                        if (fieldForError.Item2.ContainsKey(key) == false)
                        {
                            fieldForError.Item2.Add(key, error);
                        }
                    }
                }

                base.NotifyPropertyChanged("WrongDynamics");
            }
            catch (UIException ex)
            {
                ErrorMessage = $"При добавлении записи об ошибке произошла ошибка: {ex.UIMessage}";
            }
            catch (Exception ex)
            {
                ErrorMessage = $"При удалении записи об ошибке произошла ошибка. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        T GetPropertyValue<T>(object target, string propertyName)
        {
            try
            {
                // A null target throws here, and the catch below rethrows it.
                var tp = target.GetType();

                var properties = tp.GetProperties(BindingFlags.Instance | BindingFlags.Public);

                if (properties != null)
                {
                    // Matches only public instance properties, by exact, case-sensitive name.
                    var searchedProperty = properties.FirstOrDefault(x => x.Name == propertyName);

                    if (searchedProperty != null)
                    {
                        var searchedValue = searchedProperty.GetValue(target, null);

                        // A value of another type throws InvalidCastException on this cast; a
                        // missing property or a null value gives default(T).
                        if (searchedValue != null)
                            return (T)searchedValue;

                        return default(T);
                    }
                    else
                        return default(T);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return default(T);
        }

        #region Старый код для NewDynamics

        void CheckCurrentDynamicFields(string fieldName)
        {
            // Nothing is checked unless the list's selected item is a Dinamika.
            var currentDynamic = ListDynamics.SelectedItem as Dinamika;

            if (currentDynamic == null)
                return;

            CheckDynamicFields(fieldName, currentDynamic);
        }

        /// <summary>
        /// Re-runs the field checks on every dynamic of the fire, so wrongDynamics holds the
        /// current results when the save reads it.
        /// </summary>
        void GetSaveAsAnalyticSpreadListForDinamik()
        {
            wrongDynamics.Clear();
            // Iterates over a ToList copy of the dynamics, and checks each field from
            // listCheckedFields against each of them.
            foreach (var dinamika in FiresData.DataFires.Dinamika.ToList())
                foreach (var itemCheck in listCheckedFields)
                    CheckDynamicFields(itemCheck.Item1, dinamika);
        }

        /// <summary>
        /// Selects the dynamic in the list; the selection opens the dynamics tab.
        /// </summary>
        void SetFocusDynamics(Dinamika dinamika)
        {
            ListDynamics.SelectedItem = dinamika;
        }
        #endregion

        #endregion
    }
}
