/*
 * Backs a card for adding or editing one LeaseholderLeshoz record, which ties LeaseholderId to a
 * chosen Leshoz and an optional LesvoId. The constructor loads or creates the record through
 * LoadData. It then fills the selection lists for the territory code from IPriravoAssociation and
 * the current year. The view reads LeshozList for the main choice and calls RefrashLesvoList to
 * refill LesvoList with matching sub-entries. SaveCommand runs Save, which validates the record
 * against the context and hands it to the caller's updateData callback rather than writing it
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces;
using Torsalin.Interfaces.Data;
using Torsalin.Interfaces.Logging;

using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using Torsalin.Common.Querying;
using System.Collections.ObjectModel;
using Priravo.Common.Interfaces;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class LeaseholderLeshozCardViewModel : ViewModelBase, IPersistable
    {
        private bool isReadOnly = true;

        /// <summary>
        /// Supplied by the caller; Save passes the edited record to it after validation, and when
        /// it is null Save still returns true.
        /// </summary>
        private Action<LeaseholderLeshoz> updateData;
        private ICommand saveCommand;
        private string errorText;
        private ObservableCollection<Leshoz> lesvoList = new ObservableCollection<Leshoz>();
        private bool isEdited;

        #region Implementation IPersistable

        /// <summary>
        /// Always false, whatever has been edited.
        /// </summary>
        public bool IsDirty
        {
            get { return false; }
        }

        /// <summary>
        /// Returns false when validation fails, leaving the reason in ErrorText, or when any
        /// exception is caught and shown. A missing context surfaces as a UIException message box.
        /// </summary>
        public bool Save()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Невозможно сохранить объект");

                if (!ValidateSave(context))
                    return false;

                if(updateData != null)
                    updateData(LeaseholderLeshoz);
            }
            catch (UIException e)
            {
                ModalMessageBox.Show(e.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            catch (Exception e)
            {
                ModalMessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(e, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does nothing; changes made to LeaseholderLeshoz are not reverted here.
        /// </summary>
        public void Cancel()
        {
        }

        #endregion

        #region Public property

        public LeaseholderLeshoz LeaseholderLeshoz { get; private set; }
        public Guid LeaseholderId { get; private set; }
        public int CurrentYear { get; private set; }

        public string Title { get; private set; }
        public string ErrorText
        {
            get { return errorText; }
            private set
            {
                if (errorText != value)
                {
                    errorText = value;
                    RaisePropertyChanged("ErrorText");
                }
            }
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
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
            get { return isEdited; }
            private set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                    RaisePropertyChanged("IsEdited");
                }
            }
        }

        public List<Leshoz> LeshozAllList { get; private set; }

        public List<Leshoz> LeshozList { get; private set; }

        /// <summary>
        /// Recreated only if null. Otherwise RefrashLesvoList clears and refills the same instance,
        /// so bindings to it keep working.
        /// </summary>
        public ObservableCollection<Leshoz> LesvoList
        {
            get {
                if (lesvoList == null)
                {
                    lesvoList = new ObservableCollection<Leshoz>();
                }
                return lesvoList; 
            }            
        }

        #endregion

        #region Command

        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                {
                    // SaveExecuted discards Save's result; failures reach the user only through
                    // ErrorText or a message box.
                    saveCommand = new RelayCommand(SaveExecuted);
                }
                return saveCommand;
            }
        }

        #endregion

        #region ctor & Load data

        /// <summary>
        /// LeaseholderId and CurrentYear are set before LoadData because the add branch copies
        /// LeaseholderId into the new record and FillLeshoz filters by CurrentYear. The change hook
        /// is attached after LoadData so it gets the loaded record. In design mode
        /// LeaseholderLeshoz and both Leshoz lists stay null.
        /// </summary>
        public LeaseholderLeshozCardViewModel(LeaseholderLeshoz analyticRate, Action<LeaseholderLeshoz> updateData, CardEditMode mode, Action<bool> changeIsDirty, Guid leaseholderId, int currentYear)
        {
            if (IsInDesignMode)
                return;

            this.LeaseholderId = leaseholderId;
            this.CurrentYear = currentYear;

            this.updateData = updateData;
            LoadData(analyticRate, mode);

            SignObservableChangeIsDirty(LeaseholderLeshoz, changeIsDirty);
        }

        private void LoadData(LeaseholderLeshoz leaseholderLeshoz, CardEditMode mode)
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Ошибка получения объекта");

                var association = RC.GetUnsafe<IPriravoAssociation>();                

                // The backing fields are set directly, so no PropertyChanged is raised for them;
                // the card becomes editable in both modes.
                isReadOnly = false;
                isEdited = true;

                if (mode == CardEditMode.Update)
                {
                    Title = "Редактирование записи";

                    if (leaseholderLeshoz == null)
                        throw new UIException("Передан нулевой объект");

                    // The record is fetched again by its key from this context instead of using
                    // the passed object; if no row matches, LeaseholderLeshoz becomes null.
                    this.LeaseholderLeshoz = context.GetList<LeaseholderLeshoz>(x => x.Where(q => q.LeaseholderLeshozId == leaseholderLeshoz.LeaseholderLeshozId)).FirstOrDefault();

                }
                else
                {
                    Title = "Добавление записи";
                    this.LeaseholderLeshoz = context.New<LeaseholderLeshoz>();
                    this.LeaseholderLeshoz.LeaseholderId = LeaseholderId;
                    // Guid.Empty marks the Leshoz as not yet chosen, which ValidateSave rejects
                    // until one is picked.
                    this.LeaseholderLeshoz.LeshozId = Guid.Empty;
                    this.LeaseholderLeshoz.LesvoId = null;
                }

                var territoryCode = association.SubjectCode;
                string divisionCode = association.OkrugCode;

                // With a null or empty territory code neither list is filled and both stay null.
                FillLeshoz(territoryCode, context);
               
            }
            catch (UIException e)
            {
                ModalMessageBox.Show(e.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception e)
            {
                ModalMessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(e, true);
            }
        }

        private void FillLeshoz(string territoryCode, IClientContext context)
        {
            try
            {
                if (!string.IsNullOrEmpty(territoryCode))
                {
                    LeshozAllList = context.GetList<Leshoz>(q => q.Include("Ter").Where(x => (x.Ter.ter1 == territoryCode) && (x.Year == CurrentYear)).OrderBy(x => x.name_lesh)).ToList();
                    // Only rows whose cod_lesvo is "00" are offered here; the others are reached
                    // through RefrashLesvoList.
                    LeshozList = LeshozAllList.Where(x => x.cod_lesvo == "00").OrderBy(x=> x.name_lesh).ToList();
                }
            }
            catch (UIException e)
            {
                ModalMessageBox.Show(e.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception e)
            {
                ModalMessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(e, true);
            }
        }

        #endregion

        #region Commands handlers

        private bool ValidateSave(IClientContext context)
        {
            // Cleared first so a message from an earlier failed attempt does not stay after a
            // passing check.
            this.ErrorText = "";
            if (this.LeaseholderLeshoz.LeshozId == Guid.Empty)
            {
                ErrorText = "Необходимо заполнить поле \"Лесничество\".";
                return false;
            }

            // Uniqueness is checked only for new records; an edited record is saved without it.
            // The query skips the record's own id and matches LesvoId when both are null or both
            // are equal. For example, a second link to the same Leshoz with no LesvoId counts as a
            // duplicate.
            if (this.LeaseholderLeshoz.ChangeTracker.State == ObjectState.Added)
            {
                //Проверка на уникальность
                if(context.GetList<LeaseholderLeshoz>(q => q.Where(x => x.LeaseholderLeshozId != this.LeaseholderLeshoz.LeaseholderLeshozId
                    && x.LeaseholderId == this.LeaseholderLeshoz.LeaseholderId
                    && x.LeshozId == this.LeaseholderLeshoz.LeshozId
                    && ((x.LesvoId == null && this.LeaseholderLeshoz.LesvoId == null) || (x.LesvoId == this.LeaseholderLeshoz.LesvoId)))).FirstOrDefault() != null)
                {
                    ErrorText = "Запись дублирует существующую";
                    return false;
                }
            }

            return true;
        }

        private void SaveExecuted()
        {
            Save();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Picks entries from LeshozAllList with the same cod_leshoz and Prinad as the given one
        /// but a cod_lesvo other than "00". For a chosen entry with cod_leshoz "05", rows with
        /// cod_lesvo "01" and "02" would be listed and the "00" entry itself left out. FillLeshoz
        /// must have filled LeshozAllList first.
        /// </summary>
        public void RefrashLesvoList(Leshoz leshoz)
        {
            var lesvoAll = LeshozAllList.Where(w => w.cod_leshoz == leshoz.cod_leshoz 
                && w.cod_lesvo != "00" 
                && w.Prinad == leshoz.Prinad);
            LesvoList.Clear();
            foreach(var itemLesvo in lesvoAll)
            {
                LesvoList.Add(itemLesvo);
            }
        }

        #endregion
    }
}
