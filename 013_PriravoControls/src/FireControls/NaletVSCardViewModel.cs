
/*
 * Backs the add, edit or view card for a NaletWork record that belongs to one fire. The
 * constructor stores the owner's callbacks and then calls LoadData. LoadData decides from the
 * branch type whether the card is editable, loads the fire, Vrem and Prinad lookups, and either
 * reloads the existing record or builds a new one. Save reads the chosen Nalet through
 * getNaletModel, validates it, creates any missing NaletGruppa links, saves the record and passes
 * it back through updateData. The cancel command calls the same updateData callback with null.
 */
using Priravo.Client;
using Priravo.Client.ViewModel;

using Priravo.Common;


using Priravo.Common.Interfaces;
using Priravo.Common.Model;

using Data.Galretia.Model.Old;
using Torsalin.Common.Data;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;

using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;
using System;
using System.Data.Objects;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;


namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Модель представления формы "Налет"
    /// </summary>
    public sealed class NaletVSCardViewModel : ViewModelBase, IPersistable
    {
        /// <summary>
        /// Обновление данных у владельца
        /// </summary>
        private Action<NaletWorkModel> updateData;

        /// <summary>
        /// Установка модели Налета
        /// </summary>
        private Action<NaletModel> setNaletModel;

        /// <summary>
        /// Получение модели Налета
        /// </summary>
        private Func<NaletModel> getNaletModel;

        /// <summary>
        /// The constructor sets this field to true directly, and LoadData sets it to false only for
        /// Central or Regional branches.
        /// </summary>
        private bool isReadOnly;
        /// <summary>
        /// Флаг "режим "только для чтения"
        /// </summary>
        public bool IsReadOnly
        {
            get { return this.isReadOnly; }

            private set
            {
                // PropertyChanged is raised only when the value actually changes, so repeated
                // assignments do not refresh bindings.
                if (this.isReadOnly != value)
                {
                    this.isReadOnly = value;
                    this.RaisePropertyChanged("IsReadOnly");
                }
            }
        }

        /// <summary>
        /// Becomes true only together with the editable branch case in LoadData.
        /// </summary>
        private bool isEdited;
        /// <summary>
        /// Флаг "был ли отредактирован"
        /// </summary>
        public bool IsEdited
        {
            get
            {
                return this.isEdited;
            }

            private set
            {
                if (this.isEdited != value)
                {
                    this.isEdited = value;
                    this.RaisePropertyChanged("IsEdited");
                }
            }
        }

        /// <summary>
        /// Заголовок формы
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// ValidateSave writes the message of the first failed rule here.
        /// </summary>
        private string errorText;
        /// <summary>
        /// Текст ошибки
        /// </summary>
        public string ErrorText
        {
            get
            {
                return this.errorText;
            }

            set
            {
                if (this.errorText != value)
                {
                    this.errorText = value;
                    this.RaisePropertyChanged("ErrorText");
                }
            }
        }

        /// <summary>
        /// Модель свойств налета
        /// </summary>
        public NaletWorkModel NaletWorkModel { get; private set; }

        /// <summary>
        /// Модель "Время года".
        /// </summary>
        public Vrem Vrem { get; private set; }

        /// <summary>
        /// Модель "Принадлежность".
        /// </summary> 
        public Prinad Prinad { get; private set; }

        /// <summary>
        /// Id текущего пожара
        /// </summary>
        public string CurrentFireId { get; private set; }

        /// <summary>
        /// Выводимый номер пожара
        /// </summary>
        public string DisplayFireName { get; private set; }

        /// <summary>
        /// Команда для отмены
        /// </summary>
        private ICommand cancelCommand;

        /// <summary>
        /// Команда для отмены
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // The command is created once on first access and the same instance is returned
                // afterwards.
                if (this.cancelCommand == null)
                    this.cancelCommand = new RelayCommand(CancelExecuted);

                return this.cancelCommand;
            }
        }

        /// <summary>
        /// Команда для сохранения данных
        /// </summary>
        private ICommand saveCommand;

        /// <summary>
        /// Команда для сохранения данных
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                if (this.saveCommand == null)
                    this.saveCommand = new RelayCommand(SaveExecuted);

                return this.saveCommand;
            }
        }

        /// <summary>
        /// Флаг "сохраняться или нет"
        /// </summary>
        public bool IsDirty
        {
            // Always reports false, whatever has been edited.
            get { return false; }
        }

        /// <summary>
        /// Сохранение записи
        /// </summary>
        public bool Save()
        {
            try
            {
                // If no getNaletModel callback was supplied, the selection stays null and
                // ValidateSave rejects it with the "Налет" message.
                NaletModel naletSelectedItem = null;
                if (this.getNaletModel != null)
                {
                    naletSelectedItem = this.getNaletModel();
                }

                // Validation runs before the context is requested, so invalid input never reaches
                // the database.
                if (!ValidateSave(naletSelectedItem))
                    return false;

                var context = RC.GetContext<YasenOldEntities>();
                // This UIException is caught below, and its message is shown to the user.
                if (context == null) throw new UIException("Не удалось получить IClientContext");

                // Links the work record to the chosen Nalet and stamps the edit time before
                // anything is saved.
                this.NaletWorkModel.NaletWork.id_nalet = naletSelectedItem.Nalet.id;

                this.NaletWorkModel.NaletWork.dEdit = DateTime.Now;

                // All NaletLich rows that belong to the selected Nalet; each of them needs a
                // NaletGruppa link to this work record.
                var list = context.GetList<NaletLich>(x => x.Include("Nalet").Where(q => q.Nalet.id == naletSelectedItem.Nalet.id));

                // The Nalet is reloaded with its NaletGruppa rows so the code can see which links
                // already exist in the database.
                Nalet nalet = context.GetList<Nalet>(x => x.Include("NaletGruppa").Where(q => q.id == naletSelectedItem.Nalet.id)).FirstOrDefault();

                foreach (NaletLich naletLich in list)
                {
                    // A link is created only when none exists for this NaletLich and this work
                    // record; if the Nalet was not found, every NaletLich gets one. Example: three
                    // NaletLich with one already linked gives two new NaletGruppa rows.
                    if (nalet == null || !nalet.NaletGruppa.Any(o => o.id_naletlich == naletLich.id && o.id_naletwork == this.NaletWorkModel.NaletWork.id))
                    {

                        var naletGruppa = new NaletGruppa();
                        naletGruppa.id = cGuid.Guid();
                        naletGruppa.id_nalet = naletSelectedItem.Nalet.id;
                        naletGruppa.id_naletwork = NaletWorkModel.NaletWork.id;
                        naletGruppa.id_naletlich = naletLich.id;
                        // The new group is also added to the in-memory NaletModel, so the owner's
                        // model shows it without reloading.
                        naletSelectedItem.NaletGruppa.Add(new NaletGruppaModel(naletGruppa));

                        context.SaveObject(naletGruppa);
                    }
                }

                // The work record is saved after its group links.
                context.SaveObject(this.NaletWorkModel.NaletWork);

                // The navigation property is set only after saving, so the object passed to the
                // monitor and to updateData carries the selected Nalet.
                this.NaletWorkModel.NaletWork.Nalet = naletSelectedItem.Nalet;

                // The Insert event is raised in both add and update modes.
                RC.Get<Torsalin.Common.Notification.IEntityMonitor>().Notify(Torsalin.Common.Notification.EntityMonitorEvent.Insert, this.NaletWorkModel.NaletWork);

                // The delegate is copied to a local before the null check and then invoked through
                // that copy.
                var action = this.updateData;
                if (action != null)
                {
                    action(this.NaletWorkModel);
                }
            }
            catch (UIException e)
            {
                // UIException carries a message meant for the user; Save reports failure by
                // returning false.
                ModalMessageBox.MessageBox.Show(e.UIMessage, "Ошибка при сохранении объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            catch (Exception e)
            {
                // Any other exception gets a generic message, and the exception goes to the log.
                ModalMessageBox.MessageBox.Show("Ошибка при сохранении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Отмена
        /// </summary>
        public void Cancel()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="currentFireId">id текущего пожара</param>
        /// <param name="naletWorkModel">модель свойств налета которую будем редактировать</param>
        /// <param name="updateData">функция обновления данных</param>
        /// <param name="mode">режим отображения формы</param>
        /// <param name="setNaletModel">функция установки модели налета</param>
        /// <param name="getNaletModel">функция получения модели налета</param>
        public NaletVSCardViewModel(string currentFireId, NaletWorkModel naletWorkModel, Action<NaletWorkModel> updateData, CardEditMode mode, Action<NaletModel> setNaletModel, Func<NaletModel> getNaletModel)
        {
            // In the designer the constructor stops here, so the callbacks, titles and
            // NaletWorkModel all stay unset.
            if (this.IsInDesignMode)
            {
                return;
            }

            // Assigning the field directly avoids a PropertyChanged event during construction;
            // LoadData may then switch the card to editable.
            this.isReadOnly = true;
            this.updateData = updateData;
            this.setNaletModel = setNaletModel;
            this.getNaletModel = getNaletModel;
            this.CurrentFireId = currentFireId;

            // LoadData runs last because it uses the setNaletModel callback that is stored just
            // above.
            LoadData(currentFireId, naletWorkModel, mode);
        }

        /// <summary>
        /// Метод для загрузки данных в форму
        /// </summary>
        /// <param name="currentFireId">Id текущего пожара</param>
        /// <param name="naletWorkModel">Свойства выбранного налета</param>
        /// <param name="mode">Режим формы</param>
        private void LoadData(string currentFireId, NaletWorkModel naletWorkModel, CardEditMode mode)
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null) throw new UIException("Не удалось получить IClientContext");

                var forestQueryContext = RC.GetUnsafe<IPriravoAssociation>();
                // Only Central and Regional branches may edit; for any other branch the card stays
                // read-only with a view-only title.
                if (forestQueryContext.BranchType == PriravoBranchType.Central || forestQueryContext.BranchType == PriravoBranchType.Regional)
                {
                    this.IsReadOnly = false;
                    this.IsEdited = true;
                    Title = "Редактирование записи";
                }
                else
                    Title = "Просмотр записи";

                // The fire is loaded with Leshoz and ALO included for the display name. If no fire
                // matches, reading fire.pri_kpri below throws, and the general catch logs it.
                var fire = context.GetList<Fires>(q => q.Include("Leshoz").Include("ALO").Where(x => x.id == currentFireId)).FirstOrDefault();

                // Vrem is always the record with Id_vrem "2"; a new record takes its id from it.
                Vrem = context.GetList<Vrem>(q => q.Where(x => x.Id_vrem == "2")).FirstOrDefault();
                // Prinad is matched through the fire's pri_kpri and supplies PrinadId for a new
                // record.
                Prinad = context.GetList<Prinad>(q => q.Where(x => x.pri_kpri == fire.pri_kpri)).FirstOrDefault();

                // In update mode the record is read again from the database by id, with
                // Nalet.VS.Marka included. Its Nalet is handed to the owner through setNaletModel
                // so the selection shows the current value.
                if (mode == CardEditMode.Update)
                {
                    if (naletWorkModel == null)
                        throw new UIException("Передан нулевой объект");
                    var naletWork = context.GetList<NaletWork>(x => x.Include("Nalet.VS.Marka").Where(q => q.id == naletWorkModel.NaletWork.id)).FirstOrDefault();
                    if (naletWork == null)
                        throw new UIException("В базе данных отсутствует выделенная запись");
                    this.NaletWorkModel = new NaletWorkModel(naletWork);
                    if (setNaletModel != null)
                    {
                        setNaletModel(new NaletModel(naletWork.Nalet));
                    }
                }
                else
                {
                    // In add mode a new record gets a fresh id, defaults from Vrem, Prinad and the
                    // fire id, and zero counters; nothing is saved until Save.
                    this.Title = "Добавление записи";
                    var naletWork = new NaletWork()
                    {
                        id = cGuid.Guid(),
                        PrinadId = this.Prinad.pri_kpri,
                        Id_vrem = this.Vrem.Id_vrem,
                        id_fires = this.CurrentFireId,
                        nSliv = 0,
                        nVozd = 0,
                        TrainingJump = 0,
                        TrainingDescent = 0
                    };
                    this.NaletWorkModel = new NaletWorkModel(naletWork);
                }

                // Example: nNumber "12", alo_sokr "ABC", nNumberLes "5", name_lesh "X" gives "12,
                // ABC (5, X)". When nNumber and ALO are both null, the result is "(5, X)".
                this.DisplayFireName = (fire.nNumber == null ? "" : (fire.nNumber + ", ")) + (fire.ALO == null ? "" : (fire.ALO.alo_sokr + " "));
                this.DisplayFireName += "(" + fire.nNumberLes + ", " + fire.Leshoz.name_lesh + ")";
            }
            catch (UIException e)
            {
                // Errors are shown but not rethrown, so the view model keeps whatever was set
                // before the failure, and NaletWorkModel may stay null.
                ModalMessageBox.MessageBox.Show(e.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
            }
        }

        /// <summary>
        /// Checks run in order: the Nalet must be chosen and nTime must not be 0. The first check
        /// that fails sets ErrorText and returns false.
        /// </summary>
        private bool ValidateSave(NaletModel naletSelectedItem)
        {
            if (naletSelectedItem == null)
            {
                this.ErrorText = "Поле \"Налет\" не может быть пустым.";
                return false;
            }

            if (NaletWorkModel.NaletWork.nTime == 0)
            {
                this.ErrorText = "Поле \"Время\" не может быть нулевым";
                return false;
            }

            return true;
        }

        /// <summary>
        /// The bool result of Save is dropped; failures reach the user only through the message box
        /// or ErrorText.
        /// </summary>
        private void SaveExecuted()
        {
            this.Save();
        }

        /// <summary>
        /// A null argument tells the owner that editing was cancelled. The empty Cancel method is
        /// not called here.
        /// </summary>
        private void CancelExecuted()
        {
            if (this.updateData != null)
            {
                this.updateData(null);
            }
        }
    }
}
