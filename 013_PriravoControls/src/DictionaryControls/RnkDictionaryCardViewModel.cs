/*
 * Backs a card for viewing, editing or adding one RNK record. The constructor picks an editable
 * state and title from the association's role, then loads the record by id or creates a new one
 * with the given territory code and id. When an okrug code is given, it also loads that okrug's
 * territories for the current year and makes the subject field visible. Save stamps the
 * modification time, saves through the context and notifies the caller. Validation errors raised
 * by the save become ErrorText, one line per field, while other failures are shown in message
 * boxes and unexpected ones are logged.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Windows;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;


using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls
{
    public class RnkDictionaryCardViewModel : ViewModelBase, IPersistable
    {
        /// <summary>
        /// Optional callback invoked with the record after a successful save.
        /// </summary>
        private readonly Action<RNK> updateData;

        /// <summary>
        /// Always false, regardless of edits made to the record.
        /// </summary>
        public bool IsDirty { get { return false; } }

        public bool Save()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Невозможно сохранить объект");

                // Stamped on every save attempt before SaveObject, so the time is set even if the
                // save then fails.
                Rnk.DateModify = DateTime.Now;
                context.SaveObject(Rnk);

                if (updateData != null)
                    updateData(Rnk);
            }
            catch (ClientContextException exc)
            {
                // Only a ValidationListException wrapped inside is turned into inline errors; any
                // other context error is shown in a message box.
                var validationException = (exc.InnerException as ValidationListException);
                if (validationException != null)
                {
                    // Each error becomes its property name and lower-cased message, joined by
                    // newlines: errors Name with "Required" and TerCode with "Too Long" give
                    // "Name: required" and "TerCode: too long" on two lines.
                    ErrorText = String.Join("\n",
                        validationException.ErrorList.Select(
                            x => x.NativePropertyName + ": " + x.Message.ToLower()));
                }
                else
                    MessageBox.Show(exc.UIMessage,
                        "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);

                // Both branches report failure, and nothing is logged for context errors.
                return false;
            }
            catch (UIException e)
            {
                MessageBox.Show(e.UIMessage,
                    "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            catch (Exception exc)
            {
                MessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(exc, true);
                return false;
            }

            return true;
        }

        public void Cancel()
        {
        }

        /// <summary>
        /// Recomputed on each read from the association and the current user, with no change
        /// notification: false for the center or the login IAS, true for everyone else. It does not
        /// include the Smm branch rule that LoadData uses for IsReadOnly.
        /// </summary>
        public bool ReadOnlyForTheUser
        {
            get
            {
                var user = RC.Get<IUser>();
                if (RC.GetUnsafe<IPriravoAssociation>().IsCenter || user.Login == "IAS")
                    return false;
                else
                    return true;
            }
        }

        public RNK Rnk { get; private set; }
        
        public string Title { get; private set; }

        /// <summary>
        /// Stays hidden until FillSubjects receives a non-empty okrug code.
        /// </summary>
        private Visibility subjectFieldVisibility = Visibility.Collapsed;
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
        
        /// <summary>
        /// Starts true; LoadData clears it for the center or an Smm branch.
        /// </summary>
        private bool isReadOnly = true;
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

        private string errorText;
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

        private bool isEdited;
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
        /// Stays null when no okrug code is passed.
        /// </summary>
        public List<Ter> SubjectList { get; private set; }

        public List<RNK> RnkList { get; private set; }

        /// <summary>
        /// Rnk is the record to reopen in Update mode, while RnkId is the id given to a newly added
        /// record.
        /// </summary>
        public RnkDictionaryCardViewModel(RNK Rnk, string territoryCode, string okrugCode, Guid RnkId, Action<RNK> updateData, CardEditMode mode, Action<bool> changeIsDirty)
        {
            // In the designer nothing is loaded and the callback stays unset.
            if (IsInDesignMode)
                return;
            
            this.updateData = updateData;

            LoadData(Rnk, territoryCode, okrugCode, RnkId, mode);
            // this.Rnk is needed because the parameter of the same name shadows the property; it
            // passes the loaded or new record, or null if loading failed.
            SignObservableChangeIsDirty(this.Rnk, changeIsDirty);
        }

        #region Загрузка

        private void LoadData(RNK Rnk, string territoryCode, string okrugCode, Guid RnkId, CardEditMode mode)
        {
            // Initial act value for newly added records.
            int actInt = 1;
            try
            {
                var priravoAssociation = RC.GetUnsafe<IPriravoAssociation>();
                // Editing is allowed at the center or at an Smm branch; the backing fields are set
                // directly, so no change notification fires during construction.
                if (priravoAssociation.IsCenter || priravoAssociation.BranchType == PriravoBranchType.Smm)
                {
                    isReadOnly = false;
                    isEdited = true;
                    this.Title = "Редактирование записи";
                }
                else
                    this.Title = "Просмотр записи";

                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Ошибка получения объекта");

                if (mode == CardEditMode.Update)
                {
                    if (Rnk == null)
                        throw new UIException("Передан нулевой объект");

                    // Re-fetched by id from the context; the result is null if no such record
                    // exists.
                    this.Rnk = context.GetList<RNK>().Where(q => q.RnkId == Rnk.RnkId)
                        .FirstOrDefault();
                }
                else
                {
                    // Any mode other than Update creates a new record and replaces the title
                    // chosen above; the new record's id comes from the caller rather than being
                    // generated here.
                    Title = "Добавление записи";
                    this.Rnk = context.New<RNK>();
                    this.Rnk.act = actInt;
                    this.Rnk.TerCode = territoryCode;
                    this.Rnk.RnkId = RnkId; 
                }

                // Runs for both new and existing records, but is skipped if anything above threw.
                FillSubjects(okrugCode, context);
            }
            catch (UIException e)
            {
                MessageBox.Show(e.UIMessage,
                             "Ошибка получения объекта.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                RC.Get<ILog>().Error(exc, true);
            }
        }

        /// <summary>
        /// Has its own error handling, so a failure here is reported without discarding the record
        /// already loaded.
        /// </summary>
        private void FillSubjects(string okrugCode, IClientContext context)
        {
            try
            {
                if (!String.IsNullOrEmpty(okrugCode))
                {
                    // Only territories of the given okrug for the calendar year of DateTime.Now
                    // are loaded, with the Okrug navigation included for the filter.
                    SubjectList = context.GetList<Ter>(q => q.Include("Okrug")
                        .Where(x => x.Okrug.cod == okrugCode && x.Year == DateTime.Now.Year))
                        .ToList();

                    // Written to the backing field, so no SubjectFieldVisibility change is raised.
                    subjectFieldVisibility = Visibility.Visible;
                }
            }
            catch (UIException e)
            {
                MessageBox.Show(e.UIMessage,
                             "Ошибка получения объекта.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                RC.Get<ILog>().Error(exc, true);
            }
        }

        #endregion
    }
}
