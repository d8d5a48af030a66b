/*
 * Loads one LS record for a card in edit or add mode, together with sorted Dolg and ALO choice
 * lists, and saves it back through a client context. The constructor keeps the caller's object as
 * oldLS. LoadData then either fetches a fresh copy with its DinLS and ALO graph or creates a new
 * LS holding one new DinLS, and afterwards fills both lists; filling the ALO list also switches
 * the card to view-only for branches that are both mobile and not headquarters. Save validates,
 * stamps the modification time and, when the Dolg id or alo_bzo of DinLS1 differs from oldLS,
 * appends a copy of DinLS1 as a new DinLS before saving. createdDinLSIds ties the two paths
 * together, so a DinLS made by this instance is not copied again.
 */
using Priravo.Common.Interfaces;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;

using LS = Data.Galretia.Model.Old.LS;

namespace Priravo.Controls.DictionaryControls
{
    public class LSDictionaryCardViewModel : ViewModelBase, Torsalin.GenUI.Interfaces.IPersistable
    {
        #region Private Fields
        /// <summary>
        /// Callback invoked with the saved LS after a successful save; null is allowed and simply
        /// skipped.
        /// </summary>
        private Action<LS> updateData;
        private ICommand saveCommand;
        private string userText;
        /// <summary>
        /// The object passed to the constructor, not the one bound for editing; Save compares its
        /// DinLS1 with LS.DinLS1 to detect a changed Dolg id or alo_bzo, and skips that comparison
        /// when this is null.
        /// </summary>
        private LS oldLS;
        private Visibility editorButtonsVisibility;
        private bool isReadOnly;
        /// <summary>
        /// Starts true so the card is editable unless FillALOList switches it off.
        /// </summary>
        private bool isEdited = true;
        /// <summary>
        /// Ids of every DinLS produced by CreateDinLS during this instance's lifetime.
        /// </summary>
        private readonly HashSet<string> createdDinLSIds = new HashSet<string>();
        #endregion

        #region Public Properties

        /// <summary>
        /// Record the card binds to; it stays null when LoadData fails, or when an update finds no
        /// row with the passed id.
        /// </summary>
        public LS LS
        {
            get;
            private set;
        }
        public string Title
        {
            get;
            private set;
        }

        /// <summary>
        /// Validation message shown on the card; ValidateSave clears it before running its checks.
        /// </summary>
        public string UserText
        {
            get
            {
                return userText;
            }
            private set
            {
                if (userText != value)
                {
                    userText = value;
                    RaisePropertyChanged("UserText");
                }
            }
        }

        public List<Data.Galretia.Model.Old.Dolg> DolgList
        {
            get;
            private set;
        }

        public List<Data.Galretia.Model.Old.ALO> ALOList
        {
            get;
            private set;
        }

        public Visibility EditorButtonsVisibility
        {
            get
            {
                return editorButtonsVisibility;
            }
            private set
            {
                if (editorButtonsVisibility != value)
                {
                    editorButtonsVisibility = value;
                    RaisePropertyChanged("EditorButtonsVisibility");
                }
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }
            private set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    RaisePropertyChanged("IsReadOnly");
                }
            }
        }

        public bool IsEdited
        {
            get
            {
                return isEdited;
            }
            private set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                    RaisePropertyChanged("IsEdited");
                }
            }
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                {
                    saveCommand = new RelayCommand(SaveExecuted);
                }
                return saveCommand;
            }
        }
        #endregion

        #region Commands Methods
        /// <summary>
        /// Метод для комманды <see cref="SaveCommand"/>
        /// </summary>
        private void SaveExecuted()
        {
            // The bool result of Save is discarded here; failures surface only through UserText or
            // a message box.
            Save();
        }

        #endregion

        #region Ctor

        public LSDictionaryCardViewModel(LS ls, Action<LS> updateData, Torsalin.GenUI.Enums.CardEditMode mode)
        {
            // In the designer the constructor returns early, leaving LS and both lists null.
            if (this.IsInDesignMode)
                return;
            this.updateData = updateData;
            oldLS = ls;
            LoadData(ls, mode);
        }

        #endregion

        #region Custom Methods

        private void FillDolgList(IClientContext context)
        {
            try
            {
                // Starts the query and blocks on its wait handle, so the call completes
                // synchronously on the calling thread; the rows are then sorted by cName.
                var asyncWork = context.GetListBegin<Data.Galretia.Model.Old.Dolg>(q => q);
                asyncWork.AsyncWaitHandle.WaitOne();
                DolgList = context.GetListEnd<Data.Galretia.Model.Old.Dolg>(asyncWork).OrderBy(x => x.cName).ToList();
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
        private void FillALOList(IClientContext context)
        {
            try
            {
                var assoc = RC.GetUnsafe<IPriravoAssociation>();

                // Only a branch that is both mobile and not headquarters gets a view-only card,
                // with buttons collapsed, read-only on and IsEdited off. The backing fields are
                // set directly, so no change notification is raised for these three values.
                if (assoc.BranchType != Priravo.Common.Model.PriravoBranchType.Headquarter && assoc.IsMobile)
                {
                    editorButtonsVisibility = Visibility.Collapsed;
                    isReadOnly = true;
                    isEdited = false;
                    Title = "Просмотр записи";
                }
                else
                {
                    Title = "Редактирование записи";
                }

                string subject = assoc.SubjectCode;
                var adjustment = new Priravo.Common.Model.CoordinateFormatAdjustmentModel();
                RC.Get<IAdjustmentSaver>().Fill(adjustment, null);

                // A SystemCurrentYear of 0 is treated as unset and the current calendar year is
                // used instead; any other value is used as is.
                int year = adjustment.SystemCurrentYear == 0 ? DateTime.Now.Year : adjustment.SystemCurrentYear;

                // Keeps only ALO rows whose Ter.ter1 equals the branch's subject code and whose
                // Year matches, with Ter included so the sort by Ter.ter1 below can read it.
                var asyncWork = context.GetListBegin<Data.Galretia.Model.Old.ALO>(q => q.Include("Ter").Where(x => x.Ter.ter1 == subject && x.Year == year));
                asyncWork.AsyncWaitHandle.WaitOne();
                ALOList = context.GetListEnd<Data.Galretia.Model.Old.ALO>(asyncWork).OrderBy(x => x.Ter.ter1).ToList();
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
        private void LoadData(LS ls, Torsalin.GenUI.Enums.CardEditMode mode)
        {
            try
            {
                var context = Torsalin.ReferenceCollector.RC.GetContext<Data.Galretia.Model.Old.YasenOldEntities>();
                if (context == null)
                    throw new Torsalin.Exceptions.UIException("Ошибка получения объекта");

                if (mode == Torsalin.GenUI.Enums.CardEditMode.Update)
                {
                    if (ls == null)
                        throw new Torsalin.Exceptions.UIException("Передан нулевой объект");

                    // Re-reads the record by id together with its DinLS collection and each
                    // DinLS's ALO, so edits go to a context-loaded copy rather than to the
                    // caller's object.
                    LS = context.GetList<LS>(q => q.Include("DinLS.ALO").Where(x => x.id == ls.id)).FirstOrDefault();
                }
                else
                {
                    Title = "Добавление записи";
                    // A new record starts with lAct set and exactly one freshly created DinLS.
                    LS = context.New<LS>();
                    LS.lAct = true;
                    var newDinLS = CreateDinLS(context);
                    LS.DinLS.Add(newDinLS);
                }
                // Both lists are filled after LS is set, in either mode; a failure in either is
                // caught below and shown, not rethrown.
                FillDolgList(context);
                FillALOList(context);
            }
            catch (UIException ex)
            {
                // Errors are reported in a message box and swallowed, so the constructor always
                // finishes and LS or the lists may be null afterwards.
                ModalMessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex);
            }
        }
        /// <summary>
        /// Returns a new DinLS whose id has been checked against the database, dated now and
        /// recorded in createdDinLSIds; each pass of the loop costs one query.
        /// </summary>
        private Data.Galretia.Model.Old.DinLS CreateDinLS(IClientContext context)
        {
            Data.Galretia.Model.Old.DinLS newDinLS;
            Data.Galretia.Model.Old.DinLS currentDinLs = null;
            do
            {
                newDinLS = context.New<Data.Galretia.Model.Old.DinLS>();
                // The generated id keeps its length but its first two characters become "**". A
                // generated id that already exists is regenerated until none matches.
                newDinLS.id = newDinLS.id.Remove(0, 2);
                newDinLS.id = newDinLS.id.Insert(0, "**");
                currentDinLs = context.GetList<Data.Galretia.Model.Old.DinLS>(q => q.Where(x => x.id == newDinLS.id)).FirstOrDefault();
            }
            while (currentDinLs != null);

            newDinLS.dDate = DateTime.Now;
            createdDinLSIds.Add(newDinLS.id);
            return newDinLS;

        }

        public bool Save()
        {
            try
            {
                // A validation failure returns false with UserText set, before any context is
                // requested.
                if (!ValidateSave())
                    return false;

                IClientContext context = RC.GetContext<Data.Galretia.Model.Old.YasenOldEntities>();
                if (context == null)
                    throw new UIException("Не удалось получить IClientContext. Сохранение невозможно.");

                LS.DateModify = DateTime.Now;

                if (oldLS != null)
                {
                    // For example, if the user changed id_dolg from 3 to 5 on a record not created
                    // here, a new DinLS carrying id_dolg 5 and the other edited values is added to
                    // LS.DinLS before saving.
                    if (oldLS.DinLS1.id_dolg != LS.DinLS1.id_dolg || oldLS.DinLS1.alo_bzo != LS.DinLS1.alo_bzo)
                    {
                        // A current record that this card created in this session is edited in
                        // place rather than duplicated again.
                        if (!createdDinLSIds.Contains(LS.DinLS1.id))
                        {
                            var newDinLS = CreateDinLS(context);

                            // Copies every public instance property of DinLS1 onto the new record
                            // except the seven names listed; id and dDate keep the values
                            // CreateDinLS assigned.
                            foreach (var property in newDinLS.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
                            {
                                if (property.Name == "id"
                                    || property.Name == "LS1"
                                    || property.Name == "ChangeTracker"
                                    || property.Name == "Dolg"
                                    || property.Name == "LS"
                                    || property.Name == "ALO"
                                    || property.Name == "dDate")
                                    continue;

                                property.SetValue(newDinLS, property.GetValue(LS.DinLS1, null), null);
                            }

                            LS.DinLS.Add(newDinLS);
                        }
                    }
                }

                context.SaveObject(LS);
                // After saving, DinLS1.Dolg is set from DolgList by id_dolg so the callback sees
                // the matching item; it becomes null when no list entry has that id.
                LS.DinLS1.Dolg = DolgList.FirstOrDefault(x => x.id == LS.DinLS1.id_dolg);
                if (updateData != null) { updateData(LS); }
            }
            catch (UIException ex)
            {
                ModalMessageBox.Show(ex.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                // Unexpected errors are logged and the method reports failure by returning false.
                RC.Get<ILog>().Error(ex, true);
                return false;
            }

            return true;
        }

        #endregion

        #region Validating Methods

        private bool ValidateSave()
        {
            UserText = "";
            // Checks run in order and stop at the first failure: a name that is null, empty or
            // only spaces, then an id_dolg of 0, then a blank alo_bzo.
            if (string.IsNullOrEmpty(LS.cName) || string.IsNullOrEmpty(LS.cName.Trim()))
            {
                UserText = "Поле \"ФИО\" не может быть пустым.";
                return false;
            }
            if (LS.DinLS1.id_dolg == 0)
            {
                UserText = "Поле \"Должность\" не может быть пустым.";
                return false;
            }
            if (string.IsNullOrWhiteSpace(LS.DinLS1.alo_bzo))
            {
                UserText = "Поле \"Авиаотделение\" не может быть пустым.";
                return false;
            }
            return true;
        }
        #endregion

        #region IPersistable

        public bool IsDirty
        {
            // Always reports no unsaved changes.
            get { return false; }
        }

        public void Cancel()
        {

        }

        #endregion
    }
}
