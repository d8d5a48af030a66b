/*
 * View model for the card that adds, views or edits one Okatok record. The constructor calls
 * LoadData, which decides from the system configuration whether editing is allowed, loads or
 * creates the record and fills the subject and district lists. It then wires dirty tracking and
 * runs ValidateSave once, so ErrorText shows the first problem at once. SaveCommand calls Save,
 * which validates again, stamps DateModify, saves through the YasenOldEntities context and hands
 * the record to the updateData callback. Errors go to ErrorText or to a message box.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.GenUI.Interfaces;
using Torsalin.GenUI.Enums;
using Torsalin.Exceptions;
using Torsalin.UI.WPF;
using System.Windows;
using System.Windows.Input;
using Torsalin.Interfaces.Logging;
using Torsalin.Enums;
using Torsalin.UI.WPF.Behaviors;
using Torsalin.Common.Querying;
using System.Reflection.Emit;
using Data.Galretia.Model.Old;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// IsDirty always returns false and Cancel does nothing, so of the IPersistable members only
    /// Save has an effect.
    /// </summary>
    public class OkatokDictionaryCardViewModel : ViewModelBase, IPersistable
    {
        /// <summary>
        /// Stays Collapsed unless FillSubjects gets a non-empty okrug code. FillSubjects writes
        /// this field directly, so no PropertyChanged is raised for that change.
        /// </summary>
        private Visibility subjectFieldVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts true. LoadData clears it only for a center or dispatch-center configuration.
        /// </summary>
        private bool isReadOnly = true;
        /// <summary>
        /// Optional, null-checked before use. Save passes it the record only after SaveObject
        /// returns.
        /// </summary>
        private Action<Okatok> updateData;

        #region IPersistable Members

        public bool IsDirty
        {
            get { return false; }
        }

        /// <summary>
        /// Returns true only when validation passes and SaveObject and the callback finish without
        /// an exception. Every failure path reports the error and returns false.
        /// </summary>
        public bool Save()
        {
            try
            {
                // Validation runs first, so nothing reaches the context while ErrorText holds a
                // message.
                if (ValidateSave() == false)
                    return false;

                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Невозможно сохранить объект");

                // Local time is stamped before saving, so it stays on the object even if
                // SaveObject then throws.
                Okatok.DateModify = DateTime.Now;
                context.SaveObject(Okatok);

                // The callback runs inside the try, so an exception it throws is handled below
                // like a save error.
                if (updateData != null)
                    updateData(Okatok);
            }
            catch (ClientContextException ex)
            {
                // A wrapped ValidationListException becomes ErrorText with one line per error:
                // property name, colon, lowercased message. For example, "Oktmo" with "Required"
                // gives "Oktmo: required".
                ValidationListException validationList = ex.InnerException as ValidationListException;
                if (validationList != null)
                {
                    ErrorText = String.Join("\n", validationList.ErrorList.Select(x =>
                    {
                        string name = x.NativePropertyName;
                        string message = x.Message.ToLower();
                        return name + ": " + message;
                    }));
                }
                else
                    ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }
            catch (UIException ex)
            {
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            catch (Exception ex)
            {
                // Any other exception shows a generic message and is written to the log.
                ModalMessageBox.MessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
                return false;
            }

            return true;
        }

        public void Cancel()
        {

        }

        #endregion

        #region Constructors

        /// <summary>
        /// In design mode the constructor returns before anything is loaded, leaving Okatok null
        /// and no callback stored.
        /// </summary>
        public OkatokDictionaryCardViewModel(Okatok okatok, string territoryCode, string okrugCode, Guid? RnkId, Action<Okatok> updateData,
            CoordinatesFormatEnum coordinateFormat, CardEditMode mode, Action<bool> changeIsDirty)
        {
            // Проверяем, что данный код не выполняется в режиме дизайнера
            if (IsInDesignMode)
                return;

            this.updateData = updateData;
            // Computed once here; CoordinateFormat raises no change notification.
            CoordinateFormat = GetFormatsDegreeFromCoordinatesFormat(coordinateFormat);

            LoadData(okatok, territoryCode, okrugCode, RnkId, mode);
            // Okatok is null if LoadData caught an error or if no record matched the id in Update
            // mode. Dirty tracking and validation are then skipped, since ValidateSave would
            // dereference Okatok.
            if (Okatok == null)
                return;

            // Распространяем изменения в VM на поведение контрола IsDirty
            SignObservableChangeIsDirty(Okatok, changeIsDirty);

            // The result is ignored here; the call only sets ErrorText. A load that left
            // Okatok null has already returned above.
            ValidateSave();
        }

        /// <summary>
        /// Sorts the nine listed formats into three FormatsDegree groups of three, DMS, DM and D.
        /// For example, ddd_mm_with_spaces gives DM.
        /// </summary>
        private FormatsDegree GetFormatsDegreeFromCoordinatesFormat(CoordinatesFormatEnum coordinatesFormat)
        {
            // D (degrees) is also the default for any format value not listed below.
            var format = FormatsDegree.D;
            switch (coordinatesFormat)
            {
                case CoordinatesFormatEnum.Lat_dd_mm_ss__Lon_ddd_mm_ss:
                case CoordinatesFormatEnum.ddd_mm_ss_N__ddd_mm_ss_E:
                case CoordinatesFormatEnum.ddd_mm_ss_with_spaces:
                    format = FormatsDegree.DMS;
                    break;
                case CoordinatesFormatEnum.Lat_dd_mm_c__Lon_ddd_mm_c:
                case CoordinatesFormatEnum.ddd_mm_N__ddd_mm_E:
                case CoordinatesFormatEnum.ddd_mm_with_spaces:
                    format = FormatsDegree.DM;
                    break;
                case CoordinatesFormatEnum.Lat__Lon:
                case CoordinatesFormatEnum.ddd_N__ddd_E:
                case CoordinatesFormatEnum.ddd_dot_with_spaces:
                    format = FormatsDegree.D;
                    break;
            }

            return format;
        }

        /// <summary>
        /// Загрузка объекта Okatok по его OkatokId.
        /// </summary>
        private void LoadData(Okatok okatok, string territoryCode, string okrugCode, Guid? RnkId, CardEditMode mode)
        {
            // Value written to act on a new record. FillDistricts also keeps only districts whose
            // act is 1.
            const int ACT = 1;
            try
            {
                IPriravoAssociation systemConfig = RC.GetUnsafe<IPriravoAssociation>();
                // Editing is allowed only for the center or a dispatch-center branch. Any other
                // branch keeps isReadOnly true and gets the view title.
                if (systemConfig.IsCenter || systemConfig.BranchType == PriravoBranchType.DispCenter)
                {
                    isReadOnly = false;
                    // The fields are set directly rather than through IsReadOnly and IsEdited, so
                    // no PropertyChanged is raised while the constructor runs.
                    isEdited = true;
                    Title = "Редактирование записи";
                }
                else
                    Title = "Просмотр записи";

                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Ошибка получения объекта");
                
                // Any mode other than Update is treated as adding, and the okatok argument is then
                // ignored.
                if (mode == CardEditMode.Update)
                {
                    if (okatok == null)
                        throw new UIException("Передан нулевой объект");
                    // The passed object only supplies OkatokId; the record is read again from the
                    // context. No match leaves Okatok null.
                    Okatok = context.GetList<Okatok>(x => x.Where(q => q.OkatokId == okatok.OkatokId)).FirstOrDefault();
                }
                else
                {
                    // This replaces the title chosen above, but isReadOnly keeps the value set
                    // from the configuration.
                    Title = "Добавление записи";
                    Okatok = context.New<Okatok>();
                    // With code null, ValidateSave reports an empty OKATO code until the user
                    // enters one.
                    Okatok.code = null;
                    Okatok.act = ACT;
                    Okatok.TerCode = territoryCode;
                    Okatok.RnkId = RnkId;
                }

                // Both lists load in every mode from the caller's codes, not from the loaded
                // record. Each method catches its own errors, so a failure in one does not stop
                // the other.
                FillSubjects(okrugCode, context);
                FillDistricts(territoryCode, context);
            }
            catch (UIException ex)
            {
                // Errors are shown but not rethrown, so the constructor goes on and checks Okatok
                // for null.
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }

        }

        /// <summary>
        /// Получение списка субъектов.
        /// </summary>
        /// <param name="okrugCode">Код округа.</param>
        /// <param name="context">Контекст.</param>
        private void FillSubjects(string okrugCode, IClientContext context)
        {
            try
            {
                // An empty okrug code leaves SubjectList null and the subject field collapsed.
                if (!string.IsNullOrEmpty(okrugCode))
                {
                    // Only subjects of that okrug for the current calendar year are loaded, and
                    // Include brings each subject's Okrug with it.
                    SubjectList = context.GetList<Ter>(q => q.Include("Okrug")
                                        .Where(x => x.Okrug.cod == okrugCode && x.Year == DateTime.Now.Year)).ToList();
                    
                    subjectFieldVisibility = Visibility.Visible;
                }
            }
            catch (UIException ex)
            {
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Получение списка районов.
        /// </summary>
        /// <param name="territoryCode">Код территории.</param>
        /// <param name="context">Контекст.</param>
        private void FillDistricts(string territoryCode, IClientContext context)
        {
            try
            {
                // An empty territory code leaves RnkList null. Otherwise only districts of that
                // territory with act 1 are loaded, sorted by rn_name.
                if (!string.IsNullOrEmpty(territoryCode))
                    RnkList = context.
                        GetList<RNK>(
                        q => q.Where(x => x.TerCode == territoryCode
                            && x.act == (decimal?)1))
                            .OrderBy(r => r.rn_name).ToList();
            }
            catch (UIException ex)
            {
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Проверка объекта Okatok.
        /// </summary>
        /// <returns>Результат проверки.</returns>
        private bool ValidateSave()
        {
            // Cleared first so a passing check removes an earlier message. Checks stop at the
            // first failure, so ErrorText holds one message at most.
            ErrorText = "";

            // Код ОКАТО
            if (string.IsNullOrWhiteSpace(Okatok.code))
            {
                ErrorText = "Код ОКАТО не может быть пустым";
                return false;
            }

            // Only the trimmed length is checked. " 12345678901 " passes, and so would any eleven
            // characters.
            if (Okatok.code.Trim().Length != 11)
            {
                ErrorText = "Код ОКАТО должен состоять из 11 цифр";
                return false;
            }

            if (string.IsNullOrWhiteSpace(Okatok.Oktmo))
            {
                ErrorText = "Код ОКТМО не может быть пустым";
                return false;
            }

            if (Okatok.Oktmo.Trim().Length != 11)
            {
                ErrorText = "Код ОКТМО должен состоять из 11 цифр";
                return false;
            }

            // Название
            if (string.IsNullOrEmpty(Okatok.name))
            {
                ErrorText = "Наименование населенного пункта не может быть пустым";
                return false;
            }

            return true;
        }

        #endregion

        #region BindingProperties

        public FormatsDegree CoordinateFormat { get; private set; }

        /// <summary>
        /// Заголовок карточки объекта.
        /// </summary>
        public string Title { get; private set; }

        public Visibility SubjectFieldVisibility
        {
            get
            {
                return this.subjectFieldVisibility;
            }
            private set
            {
                if (this.subjectFieldVisibility != value)
                {
                    this.subjectFieldVisibility = value;
                    this.RaisePropertyChanged("SubjectFieldVisibility");
                }
            }
        }

        /// <summary>
        /// Выбранный объект.
        /// </summary>
        public Okatok Okatok { get; private set; }

        private string errorText;

        /// <summary>
        /// Текст ошибки (при сохранении).
        /// </summary>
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

        /// <summary>
        /// Только для чтения.
        /// </summary>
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

        private bool isEdited;
        /// <summary>
        /// Редактирование.
        /// </summary>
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
        /// Список субъктов РФ.
        /// </summary>
        public List<Ter> SubjectList { get; private set; }

        /// <summary>
        /// Districts of the caller's territory, or null when no territory code was given.
        /// </summary>
        public List<RNK> RnkList { get; private set; }

        #endregion

        #region Commands

        private ICommand saveCommand;

        /// <summary>
        /// Сохранение.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                // Created on first read and reused after that.
                if (saveCommand == null)
                    saveCommand = new RelayCommand(SaveCommandExecuted);

                return saveCommand;
            }
        }

        #endregion

        #region Commands methods

        /// <summary>
        /// Сохранение введенных значений в объект Okatok.
        /// </summary>
        private void SaveCommandExecuted()
        {
            // The result is discarded; failures are already shown through ErrorText or a message
            // box.
            Save();
        }

        #endregion
    }
}
