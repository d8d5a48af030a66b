/*
 * Backs a card for adding, viewing or editing one AnalyticRate record in the YasenOldEntities
 * context. The constructor runs LoadData, which sets editability and the title from the current
 * association, loads the record by id or creates one with zeroed counters, and fills the region
 * list. The loaded record is then passed with the caller's callback to
 * SignObservableChangeIsDirty. Save checks the record with ValidateSave, which reports problems
 * through ErrorText, then writes it and passes it to updateData. Loading and saving errors appear
 * in modal boxes, and unexpected ones are also logged.
 */
using System;
using Torsalin.Common.Querying;
using Torsalin.UI.MVVM;
using System.Windows.Input;

using System.Windows;

using System.Linq;
using Data.Galretia.Model.Old;
using Data.Gis.Model;
using System.Collections.Generic;
using Torsalin.Server.Management;
using Torsalin.GenUI.Interfaces;
using Torsalin.UI.WPF;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using Priravo.Common.Model;

using Priravo.Common.Interfaces;
using Torsalin.GenUI.Enums;


using Priravo.Common.Helpers;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Card view model for one daily AnalyticRate record. The center office, Okrug and LesPoj
    /// branches may edit; others only view. New records must have a region and a date not already
    /// used for that region.
    /// </summary>
    public class AnalyticRateDictionaryCardViewModel : ViewModelBase, IPersistable
    {
        /// <summary>
        /// Stays collapsed unless the association has no region code or FillSubjects loads a region
        /// list.
        /// </summary>
        private Visibility subjectFieldVisibility = Visibility.Collapsed;
        private bool isReadOnly = true;
        private System.Action<AnalyticRate> updateData;
        private ICommand saveCommand;
        private string errorText;
        private bool isEdited;

        /// <summary>
        /// Always false, regardless of edits.
        /// </summary>
        public bool IsDirty
        {
            get { return false;}
        }

        /// <summary>
        /// Returns false without a message box when ValidateSave fails, because the reason is
        /// already in ErrorText. A missing context or any exception returns false with a modal
        /// message, and true is returned only after SaveObject completes.
        /// </summary>
        public bool Save()
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Невозможно сохранить объект");
                }

                if (!ValidateSave(context))
                {
                    return false;
                }

                context.SaveObject(AnalyticRate);
                // updateData is optional and runs only after a write that did not throw.
                if (updateData != null)
                {
                    updateData(AnalyticRate);
                }
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            catch (Exception e)
            {
                ModalMessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                return false;
            }
            return true;
        }

        public void Cancel()
        {
        }

        public AnalyticRate AnalyticRate { get; private set; }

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

        public Visibility SubjectFieldVisibility
        {
            get { return subjectFieldVisibility; }
            private set
            {
                if (subjectFieldVisibility != value)
                {
                    subjectFieldVisibility = value;
                    RaisePropertyChanged("SubjectFieldVisibility");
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

        /// <summary>
        /// Null unless FillSubjects received an okrug code; then it holds that okrug's regions for
        /// the current year.
        /// </summary>
        public List<Ter> SubjectList { get; private set; }

        /// <summary>
        /// Built once on first read; SaveExecuted drops the result of Save because Save reports
        /// failures itself.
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

        /// <summary>
        /// Design mode skips all loading. LoadData must run first because
        /// SignObservableChangeIsDirty receives the AnalyticRate property that LoadData assigns.
        /// </summary>
        public AnalyticRateDictionaryCardViewModel(AnalyticRate analyticRate, System.Action<AnalyticRate> updateData, Torsalin.GenUI.Enums.CardEditMode mode, Action<bool> changeIsDirty)
        {
            if (IsInDesignMode)
            {
                return;
            }
            this.updateData = updateData;
            LoadData(analyticRate, mode);
            SignObservableChangeIsDirty(AnalyticRate, changeIsDirty);
        }

        /// <summary>
        /// All state here is set on backing fields, so no change notifications fire during
        /// construction. Any exception stops loading at that point; for example, a failing
        /// association lookup leaves AnalyticRate null and the view-only defaults in place.
        /// </summary>
        private void LoadData(AnalyticRate analyticRate, CardEditMode mode)
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка получения объекта");
                }

                IPriravoAssociation association = RC.GetUnsafe<IPriravoAssociation>();
                if (association.IsCenter || association.BranchType == PriravoBranchType.Okrug || association.BranchType == PriravoBranchType.LesPoj)
                {
                    isReadOnly = false;
                    isEdited = true;
                    Title = "Редактирование записи";
                }
                else
                {
                    Title = "Просмотр записи";
                }

                string territoryCode = association.SubjectCode;
                string okrugCode = association.OkrugCode;
                // A user with no region code of their own must choose a region, so the region
                // field is shown.
                if (string.IsNullOrEmpty(territoryCode))
                {
                    subjectFieldVisibility = Visibility.Visible;
                }

                if (mode == CardEditMode.Update)
                {
                    if (analyticRate == null)
                    {
                        throw new UIException("Передан нулевой объект");
                    }
                    // Reloaded by id from the context instead of using the passed instance; an id
                    // with no matching row leaves AnalyticRate null.
                    AnalyticRate = context.GetList<AnalyticRate>(x => x.Where(q => q.AnalyticRateId == analyticRate.AnalyticRateId)).FirstOrDefault();
                }
                else
                {
                    // Any mode other than Update creates a new record, and this title replaces the
                    // edit or view title set above.
                    Title = "Добавление записи";
                    AnalyticRate = context.New<AnalyticRate>();
                    // The current local date and time become the default report date.
                    AnalyticRate.Date = DateTime.Now;
                    AnalyticRate.ActiveFire = 0;
                    AnalyticRate.FoundThisDayFire = 0;
                    AnalyticRate.LokFire = 0;
                    AnalyticRate.LikvFire = 0;
                    AnalyticRate.LikvPrevDateFire = 0;
                    AnalyticRate.BigFire = 0;
                    AnalyticRate.FoundSquare = 0;
                    AnalyticRate.PokSquare = 0;
                    AnalyticRate.NepokSquare = 0;
                    AnalyticRate.VerhSquare = 0;
                    AnalyticRate.NelesSquare = 0;
                    if (!string.IsNullOrEmpty(territoryCode))
                    {
                        // Prefills the user's own region by matching ter1 to SubjectCode, taking
                        // the first match with no year filter. If no Ter matches, FirstOrDefault
                        // over Guid values gives Guid.Empty, which ValidateSave then rejects as an
                        // unfilled region.
                        AnalyticRate.TerId = context.GetList<Ter>(q => q.Where(x => x.ter1 == territoryCode)).Select(x => x.TerId).FirstOrDefault();
                    }
                }
                // Runs in both modes, after the record exists or has failed to load.
                FillSubjects(okrugCode, context);
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                ModalMessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
            }
        }

        /// <summary>
        /// Loads the okrug's regions for the current calendar year, ordered by ter1, and shows the
        /// region field. With a null or empty code nothing changes. Errors are caught here, so the
        /// catch blocks in LoadData never see them.
        /// </summary>
        private void FillSubjects(string okrugId, IClientContext context)
        {
            try
            {
                if (!string.IsNullOrEmpty(okrugId))
                {
                    SubjectList = context.GetList<Ter>(q => q.Include("Okrug").Where(x => x.Okrug.cod == okrugId && x.Year == DateTime.Now.Year).OrderBy(x => x.ter1)).ToList();
                    subjectFieldVisibility = Visibility.Visible;
                }
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                ModalMessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
            }
        }

        /// <summary>
        /// Clears ErrorText first so an earlier message does not linger after a passing check. The
        /// region check runs before the date check, so a record with no region reports only the
        /// missing region.
        /// </summary>
        private bool ValidateSave(IClientContext context)
        {
            ErrorText = "";
            if (AnalyticRate.TerId == Guid.Empty)
            {
                ErrorText = "Необходимо заполнить поле \"Субъект\".";
                return false;
            }

            // Only new records are checked for a duplicate date, so an existing record being
            // edited is never matched against its own row.
            if (AnalyticRate.ChangeTracker.State == ObjectState.Added)
            {
                // Dates are compared by day, month and year, so the time of day is ignored. For
                // example, 10:00 and 18:30 on the same day count as duplicates. The query also
                // filters by region, so each region may hold one record per date.
                if (context.GetList<AnalyticRate>(q => q.Where(x => x.TerId == AnalyticRate.TerId && x.Date.Day == AnalyticRate.Date.Day && x.Date.Month == AnalyticRate.Date.Month && x.Date.Year == AnalyticRate.Date.Year)).FirstOrDefault() != null)
                {
                    ErrorText = "Показатель за такую дату уже существует.";
                    return false;
                }
            }
            return true;
        }

        void SaveExecuted()
        {
            Save();
        }
    }

}
