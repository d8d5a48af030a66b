/*
 * Backs a card for viewing or editing one ALO record read through the YasenOldEntities context.
 * The constructor fixes the coordinate precision, decides editability from the current
 * association, and fetches the record by id. Only after that does it hand the loaded record and
 * the caller's callback to SignObservableChangeIsDirty. Save, run directly or through SaveCommand,
 * stamps the modification time, writes the record and passes it to the updateData callback.
 * Failures are shown in a modal box and, when unexpected, also logged.
 */
using Torsalin.Common.Querying;
using Torsalin.UI.MVVM;
using System.Windows.Input;
using Data.Galretia.Model.Old;
using Torsalin.GenUI.Interfaces;
using System.Linq;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using Torsalin.UI.WPF.Behaviors;
using Torsalin.Enums;
using Priravo.Common.Model;
using Priravo.Common.Interfaces;
using System;
using System.Windows;
using Torsalin.GenUI.Enums;

namespace Priravo.Controls.DictionaryControls
{
    public class ALODictionaryCardViewModel : ViewModelBase, IPersistable
    {
        /// <summary>
        /// These defaults describe the view-only state; CheckAccess overwrites the backing fields
        /// directly for users who may edit.
        /// </summary>
        private bool isReadOnly = true;
        private Visibility saveButtonVisibility = Visibility.Collapsed;
        /// <summary>
        /// Optional callback that receives the saved record after a successful save; it may be
        /// null.
        /// </summary>
        private System.Action<ALO> updateData;
        private ICommand saveCommand;
        private string errorText;
        private bool isEdited;

        /// <summary>
        /// Always reports no unsaved changes, however the record has been edited.
        /// </summary>
        public bool IsDirty
        {
            get { return false;}
        }

        /// <summary>
        /// Returns true only when the context was obtained and SaveObject returned without
        /// throwing. A UIException shows its own UIMessage; any other exception shows a generic
        /// message and is logged. Both failure paths return false without calling updateData.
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

                // Stamped before SaveObject so the written row carries the local time of this
                // save; if the write then throws, the in-memory value stays assigned.
                ALO.DateModify = DateTime.Now;

                context.SaveObject(ALO);
                // Runs only after SaveObject returned, so the caller never receives a record whose
                // write threw.
                if (updateData != null)
                {
                    updateData(ALO);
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

        public ALO ALO { get; private set; }

        public string Title { get; private set; }

        /// <summary>
        /// Set once in the constructor from the caller's CoordinatesFormatEnum and never changed
        /// afterwards.
        /// </summary>
        public FormatsDegree CoordinateFormat { get; private set; }

        /// <summary>
        /// These private setters raise PropertyChanged only when the value actually differs, so
        /// assigning the same value sends no notification.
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

        public Visibility SaveButtonVisibility
        {
            get { return saveButtonVisibility; }
            private set
            {
                if (saveButtonVisibility != value)
                {
                    saveButtonVisibility = value;
                    RaisePropertyChanged("SaveButtonVisibility");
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
        /// Created on first read and reused afterwards; the command ignores the bool that Save
        /// returns, since Save already reports failures itself.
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
        /// In design mode nothing is loaded and every property keeps its default. LoadData must run
        /// before SignObservableChangeIsDirty, which receives the ALO property that LoadData
        /// assigns.
        /// </summary>
        public ALODictionaryCardViewModel(ALO alo, System.Action<ALO> updateData,CoordinatesFormatEnum coordinateFormat, CardEditMode mode, Action<bool> changeIsDirty)
        {
            if (IsInDesignMode)
            {
                return;
            }
            this.updateData = updateData;

            CoordinateFormat = GetFormatsDegreeFromCoordinatesFormat(coordinateFormat);
            CheckAccess();
            LoadData(alo, mode);
            SignObservableChangeIsDirty(ALO, changeIsDirty);
        }

        /// <summary>
        /// Maps the nine coordinate formats onto degrees, minutes or seconds precision. Metric and
        /// grid formats fall to degrees, and any value not listed also stays in degrees.
        /// </summary>
        private FormatsDegree GetFormatsDegreeFromCoordinatesFormat(CoordinatesFormatEnum coordinatesFormat)
        {
            // Formats map onto this version's FormatsDegree by precision; metric, grid and
            // unlisted formats stay in degrees.
            FormatsDegree result = FormatsDegree.D;
            // For example, DE_MM_SS falls through to DMS and SK42 to D.
            switch (coordinatesFormat)
            {
                case CoordinatesFormatEnum.DD_DDDDDD:
                case CoordinatesFormatEnum.DE_DDDDDD:
                    result = FormatsDegree.D;
                    break;
                case CoordinatesFormatEnum.DD_MM_MMmmm:
                case CoordinatesFormatEnum.DE_MM_MMmmm:
                    result = FormatsDegree.DM;
                    break;
                case CoordinatesFormatEnum.DD_MM_SS:
                case CoordinatesFormatEnum.DE_MM_SS:
                    result = FormatsDegree.DMS;
                    break;
                case CoordinatesFormatEnum.METER:
                case CoordinatesFormatEnum.SK42:
                case CoordinatesFormatEnum.WGS84:
                    result = FormatsDegree.D;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Editing is open to the center office and to LesPoj branches; everyone else gets the view
        /// title. It writes backing fields rather than properties, so no PropertyChanged is raised,
        /// and the values are already set before the constructor returns.
        /// </summary>
        private void CheckAccess()
        {
            try
            {
                IPriravoAssociation association = RC.GetUnsafe<IPriravoAssociation>();
                if (association.IsCenter || association.BranchType == PriravoBranchType.LesPoj)
                {
                    isReadOnly = false;
                    saveButtonVisibility = Visibility.Visible;
                    isEdited = true;
                    Title = "Редактирование записи";
                }
                else
                {
                    Title = "Просмотр записи";
                }
            }
            catch (UIException uiEx)
            {
                // If the association lookup throws, the defaults remain: read-only, a hidden save
                // button and a null Title.
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                ModalMessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
            }
        }

        /// <summary>
        /// Only Update mode fetches anything: it reloads the record from the context by AloId
        /// instead of keeping the passed instance, so ALO becomes the context's own object. In any
        /// other mode ALO is not assigned here.
        /// </summary>
        private void LoadData(ALO alo, CardEditMode mode)
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка получения объекта");
                }

                if (mode == CardEditMode.Update)
                {
                    if (alo == null)
                    {
                        throw new UIException("Передан нулевой объект");
                    }
                    // FirstOrDefault leaves ALO null when no row has that AloId; no exception is
                    // raised for that case.
                    ALO = context.GetList<ALO>(x => x.Where(q => q.AloId == alo.AloId)).FirstOrDefault();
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

        void SaveExecuted()
        {
            Save();
        }
    }

}
