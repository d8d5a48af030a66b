/*
 * Edits the list of aircraft attached to one contract and saves it. Initialize takes the contract
 * id, LoadData fills VSList with that contract's aircraft and MarkaList with all marks, and the
 * part then becomes its own DataContext. AddVS and DeleteVS change only the in-memory list and set
 * IsDirty; stored rows removed by the user wait in deletedVSList until saving. Save goes through
 * SaveAll, which runs ValidateSave, then writes the deletions, then the added or modified rows,
 * blocking until each write ends. Apart from Initialize rejecting null data, failures are reported
 * through ErrorMessage instead of being thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.Interfaces.Logging;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using System.Windows.Controls;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Part для работы с воздушными судами
    /// </summary>
    public partial class DogovorVSPart : PersistablePart
    {
        #region Constructor

        public DogovorVSPart(PartDefinition partDefinition) : base(partDefinition)
        {
            InitializeComponent();
        }

        #endregion

        #region метод сохранения

        /// <summary>
        /// Returns false when validation or a database write fails, with ErrorMessage set; returns
        /// true only after every write succeeded, and then IsDirty is cleared.
        /// </summary>
        public override bool Save()
        {
            // попытка сохранить объект в БД,возвращаемый результат - попытка успешна / не успешна
            return SaveAll();
        }

        #endregion

        /// <summary>
        /// The data argument is the contract id, and LoadData must run before DataContext is set.
        /// </summary>
        public override void Initialize(object data,
                                        CardEditMode editMode,
                                        Dictionary<string, object> args)
        {
            if (data == null)
            {
                throw new ArgumentException("data");
            }

            // The id is compared as a string with id_Dogovor, so a numeric id such as 42 is
            // matched as "42".
            var id = data.ToString();

            LoadData(id, editMode);

            // DataContext is assigned after loading because VSList and MarkaList raise no change
            // notification when assigned, so bindings must first read them here.
            DataContext = this;
        }
        
        #region Свойства

        /// <summary>
        /// Список воздушных судов
        /// </summary>
        public ObservableCollection<VS> VSList { get; private set; }

        /// <summary>
        /// Список марок ВС
        /// </summary>
        public List<Marka> MarkaList { get; private set; }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                // All these setters raise PropertyChanged only when the value really changes, so
                // assigning the same value again does not refresh bindings or fire handlers.
                if (errorMessage != value)
                {
                    errorMessage = value;
                    NotifyPropertyChanged("ErrorMessage");
                }
            }
        }

        /// <summary>
        /// Индекс выбранного ВС
        /// </summary>
        public int VSSelectedIndex
        {
            get
            {
                return vsSelectedIndex;
            }
            set
            {
                if (vsSelectedIndex != value)
                {
                    vsSelectedIndex = value;
                    NotifyPropertyChanged("VSSelectedIndex");
                }
            }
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
                    NotifyPropertyChanged("EditorButtonsVisibility");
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
                    NotifyPropertyChanged("IsReadOnly");
                }
            }
        }

        /// <summary>
        /// Измененились ли данные части.
        /// </summary>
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
                    NotifyPropertyChanged("IsEdited");
                }
            }
        }

        /// <summary>
        ///  Команда добавления воздушного судна. 
        /// </summary>
        public ICommand AddVSCommand
        {
            get
            {
                // The command is built on the first read and cached, so every binding gets the
                // same instance.
                return addVSCommand ?? (addVSCommand = new RelayCommand(AddVS));
            }
        }

        /// <summary>
        /// Команда удаления воздушного судна.
        /// </summary>
        public ICommand DeleteVSCommand
        {
            get
            {
                // The command parameter reaches DeleteVS as an object and is only acted on when it
                // is a non-empty IList of aircraft.
                return deleteVSCommand ?? (deleteVSCommand = new RelayCommand<object>(DeleteVS));
            }
        }

        #endregion

        #region Private Properties

        private Visibility editorButtonsVisibility;
        private bool isReadOnly;
        /// <summary>
        /// Starts as true.
        /// </summary>
        private bool isEdited = true;
        private ICommand addVSCommand;
        private ICommand deleteVSCommand;

        /// <summary>
        /// Set by LoadData and stamped on every aircraft that AddVS creates.
        /// </summary>
        private string dogovorId;

        private string errorMessage;

        /// <summary>
        /// Список воздушных судов, подлежащих удалению.
        /// 
        /// Воздушные суда удаляются из базы только при сохранении.
        /// </summary>
        private List<VS> deletedVSList = new List<VS>();

        /// <summary>
        /// Индекс выбранного ВС
        /// </summary>
        private int vsSelectedIndex; 
        #endregion

        #region Методы и функции работающие с данными

        /// <summary>
        /// Загрузка списка воздушных судов по договору и списка марок ВС
        /// </summary>
        /// <param name="dogovorId"> Id договора</param>
        private void LoadData(string dogovorId, CardEditMode editMode)
        {
            // If loading fails, VSList and MarkaList keep their earlier values, which are null on
            // the first call, and only ErrorMessage is set.
            try
            {
                // id договора
                this.dogovorId = dogovorId;

                var context = RC.GetContext<YasenOldEntities>();

                // Existing aircraft of the contract are loaded in every mode; for a new contract
                // the list comes back empty.
                VSList =
                    new ObservableCollection
                        <VS>(context.GetList<VS>(q => q.Where(x => x.id_Dogovor == dogovorId)).ToList());

                // The field is written directly, without notification, because DataContext is
                // assigned only after loading and bindings read the value then.
                if (editMode == CardEditMode.Preview && VSList.Count > 0)
                {
                    vsSelectedIndex = 0;
                }

                //Получаем все марки В/С
                MarkaList = context.GetList<Marka>(x => x.OrderBy(q => q.Marka1)).ToList();
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "При получении списка воздушных судов возникла ошибка. Подробности для программиста в логе."; ;
            }
        }

        #endregion

        #region Работа с воздушными судами

        /// <summary>
        /// Добавление ВС
        /// </summary>
        private void AddVS()
        {
            try
            {
                // Taken before the add, so it equals the new row's position afterwards: with 3
                // aircraft in the list, index is 3 and the new row lands at 3.
                var index = VSList.Count;

                var context = RC.GetContext<YasenOldEntities>();

                if (context == null)
                {
                    throw new UIException("Ошибка при добавлении объекта");
                }

                // The new aircraft gets the first mark of the sorted list, lAct true, lVed false,
                // the current contract id and the current time; it stays in Added state until
                // saved.
                var vs = context.New<VS>();

                vs.id_marka = MarkaList.FirstOrDefault().id_marka;
                vs.lAct = true;
                vs.lVed = false;
                vs.id_Dogovor = dogovorId;
                vs.DateModify = DateTime.Now;

                VSList.Add(vs);
                // A new aircraft is not watched by PersistablePart_DataContextChanged, so its edits
                // are watched from here on, also after a save has cleared IsDirty.
                ((INotifyPropertyChanged)vs).PropertyChanged += Data_PropertyChanged;

                // ObservableCollection already reports the added item; this also makes bindings to
                // the VSList property itself read it again.
                NotifyPropertyChanged("VSList");

                // The new row becomes the selected one, so the user can fill in its board number.
                VSSelectedIndex = index;

                // Marks the part as holding unsaved changes; the row reaches the database only
                // through Save.
                IsDirty = true;

            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "При добавлении воздушного судна возникла ошибка. Подробности для программиста в логе."; ;
            }
        }

        /// <summary>
        /// Удаление ВС
        /// </summary>
        /// <param name="o"> Находящиеся в режиме добавлении или редактирования условия </param>
        private void DeleteVS(object o)
        {
            try
            {
                // Confirmation comes first; any answer other than Yes leaves the list untouched.
                if (ViewModelHelper.AskDeleteRecords() != MessageBoxResult.Yes)
                {
                    return;
                }

                if (RC.GetContext<YasenOldEntities>() == null)
                {
                    throw new UIException("Ошибка при удалении объекта");
                }

                // Null, a single aircraft object or an empty selection ends the call silently,
                // after the question has already been asked.
                if (!(o is IList) || ((IList)o).Count == 0)
                {
                    return;
                }

                // Copying into a separate list keeps the loop below stable even when the passed
                // collection is tied to the grid selection and shrinks as rows leave VSList; an
                // element that is not a VS throws and ends in the general catch.
                List<VS> listItem =
                    ((IList)o).Cast<VS>().ToList();

                for (var i = listItem.Count - 1; i >= 0; i--)
                {
                    // Added rows never reached the database, so they are simply dropped; all
                    // others are queued so SaveAll can delete them.
                    if (listItem[i].ChangeTracker.State != ObjectState.Added)
                    {
                        deletedVSList.Add(listItem[i]);
                    }

                    VSList.Remove(listItem[i]);
                }

                NotifyPropertyChanged("VSList");

                // Selection returns to the first row; when the list is now empty the index is left
                // as it was.
                if (VSList.Count > 0)
                {
                    VSSelectedIndex = 0;
                }

                IsDirty = true;
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "При удалении воздушного судна возникла ошибка. Подробности для программиста в логе."; ;
            }
        }

        /// <summary>
        /// Проверка введенных данных перед сохранением
        /// </summary>
        /// <returns>
        /// Результат проверки
        /// </returns>
        private bool ValidateSave()
        {
            try
            {
                // Cleared first so a message from an earlier failed attempt does not remain once
                // the data is valid.
                ErrorMessage = string.Empty;
                foreach (var item in VSList)
                {
                    // Null or empty numbers fail here, which also guarantees that the Trim calls
                    // below never see null; a number of spaces only passes and trims to an empty
                    // key.
                    if (string.IsNullOrEmpty(item.cNum))
                    {
                        ErrorMessage = "Не указан бортовой номер";
                        return false;
                    }
                }

                // Группируем по бортовому номеру - проверяем на уникальность записи
                var items =
                    from x in VSList.GroupBy(q => q.cNum.Trim())
                    select new
                    {
                        Id = x.Key,
                        Count = x.Count()
                    } into s
                    where s.Count > 1
                    select s;

                foreach (var item in items)
                {
                    // Проверяем повторение марки ВС среди судов с одинаковым бортовым номером
                    var s = VSList.Where(x => x.cNum.Trim() == item.Id).Select(v => v);
                    if (s.Count() > 0)
                    {
                        var items2 = 
                            from x in s.GroupBy(q => q.id_marka)
                            select new
                            {
                                Id = x.Key,
                                Count = x.Count()
                            };
                        // Picks the aircraft in this board-number group whose mark occurs more
                        // than once in the group; the first of them is named in the message.
                        var res = s.Where(x => 
                                items2.Where(c => c.Id == x.id_marka).First().Count > 1).Select(v => v);
                        if (res.Count() > 0)
                        {
                            // The mark's display name is looked up in MarkaList by id_marka.
                            var markaItem = MarkaList.FirstOrDefault(x => x.id_marka == res.First().id_marka);
                            ErrorMessage = string.Format("Повторяющиеся значения в полях: \"Борт. номер\" = \"{0}\" и \"Тип ВС\" = \"{1}\".",
                                res.First().cNum.Trim(),
                                  markaItem.Marka1);
                            return false;
                        }
                    }
                }
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Cохранение списка воздушных судов
        /// </summary>
        private bool SaveAll()
        {
            // Writes run in a fixed order: validation, then deletions, then inserts and updates; a
            // failure in any step returns false and leaves IsDirty set.
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Невозможно сохранить объект");
                }

                if (!ValidateSave())
                {
                    return false;
                }

                // Проверки пройдены и идет запись в базу
                if (deletedVSList.Count > 0)
                {
                    foreach (var vs in deletedVSList)
                    {
                        // MarkAsDeleted switches each entity's change tracker to the deleted
                        // state, so the following save removes those rows.
                        vs.MarkAsDeleted();
                    }
                    var asyncResult
                        = context.SaveObjectBegin(deletedVSList, null, null);
                    // Blocking on the wait handle makes the asynchronous save synchronous, so Save
                    // returns only after the database call has finished.
                    asyncResult.AsyncWaitHandle.WaitOne();
                    context.SaveObjectEnd(asyncResult);
                }

                // Reached only when the deletion pass did not throw, so after a failed deletion
                // the queue is kept and the next Save tries it again.
                deletedVSList.Clear();

                var vsList = new List<VS>();

                foreach (var vs in VSList)
                {
                    // Unchanged rows are skipped, so only new or edited aircraft are sent.
                    if (vs.ChangeTracker.State == ObjectState.Modified || vs.ChangeTracker.State == ObjectState.Added)
                    {
                        vsList.Add(vs);
                    }
                }

                if (vsList.Count > 0)
                {
                    var asyncResult2 = context.SaveObjectBegin(vsList, null, null);

                    asyncResult2.AsyncWaitHandle.WaitOne();
                    context.SaveObjectEnd(asyncResult2);
                    // The stored rows count as unchanged, so a later save does not insert them again.
                    foreach (var vs in vsList)
                        vs.MarkAsUnchanged();
                }
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
                return false;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "Ошибка при сохранении списка воздушных судов. Подробности для программиста в логе.";
                return false;
            }

            // Cleared only on the success path; every early return above keeps the unsaved-changes
            // flag.
            IsDirty = false;
            return true;
        }

        #endregion

        /// <summary>
        /// Any property change on a watched aircraft marks the part dirty, whichever property it
        /// is.
        /// </summary>
        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsDirty = true;
        }

        /// <summary>
        /// Reacts when the DataContext is replaced, moving the dirty-tracking subscriptions from
        /// the old part's aircraft to the new part's aircraft.
        /// </summary>
        private void PersistablePart_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldValue = e.OldValue as INotifyPropertyChanged;
            if (oldValue != null)
            {
                DogovorVSPart ctrl = oldValue as DogovorVSPart;
                if (ctrl != null)
                {
                    foreach (var item in ctrl.VSList.Cast<INotifyPropertyChanged>())
                    {
                        // Removing the handler stops aircraft of the old context from marking this
                        // part dirty.
                        item.PropertyChanged -= Data_PropertyChanged;
                    }
                }
            }

            var newValue = e.NewValue as INotifyPropertyChanged;
            if (newValue != null)
            {
                // When the new context is the part itself, every aircraft it loaded is
                // watched, so a property edit sets IsDirty.
                DogovorVSPart ctrl = newValue as DogovorVSPart;
                if (ctrl != null)
                {
                    foreach (var item in ctrl.VSList.Cast<INotifyPropertyChanged>())
                    {
                        item.PropertyChanged += Data_PropertyChanged;
                    }
                }
            }
        }
    }
}
