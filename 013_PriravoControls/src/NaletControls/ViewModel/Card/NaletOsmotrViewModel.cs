/*
 * Drives an add-or-edit card for one NaletOsmotr record that belongs to a parent
 * NaletCardViewModel. The constructor picks the mode. A null model means a new entity. Otherwise
 * it uses the parent's in-memory record or, failing that, a database load; it then listens for
 * entity changes and loads the ALO choices. SaveInternal validates the record, stamps dEdit, and
 * puts the model into the parent's NaletVm.NaletOsmotr. It then mirrors the fields into the
 * parent's naletOsmotrList snapshot and queues CancelInternal. CancelInternal copies snapshot
 * values back, unsubscribes and hides the parent's card container. Errors reach ErrorText
 * asynchronously through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Priravo.Common.Interfaces;

using Torsalin.Common.Querying;
using Data.Galretia.Model.Old;
using Torsalin.ReferenceCollector;
using System.ComponentModel;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using System.Windows;
using Torsalin.Common.Notification;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.NaletControls.ViewModel.Card
{
    /// <summary>
    /// Card view model for one inspection record; it uses ErrorText and RaisePropertyChanged from
    /// CardViewModelBase and overrides its CancelInternal and SaveInternal.
    /// </summary>
    public class NaletOsmotrViewModel : CardViewModelBase
    {
        #region Поля
        /// <summary>
        /// Parent card. It supplies NaletVm.NaletOsmotr, the live list of models, and
        /// naletOsmotrList, the snapshot that CancelInternal restores from.
        /// </summary>
        private NaletCardViewModel naletCardViewModel;
        /// <summary>
        /// Set once in the constructor to Added or Updated; SaveInternal uses it to choose between
        /// appending and replacing in the parent collection.
        /// </summary>
        private EntityMonitorEvent cardState;

        /// <summary>
        /// Public backing field; writing it directly skips the IsEdited change notification.
        /// </summary>
        public bool isEdited;
        #endregion

        #region Свойства
        /// <summary>
        /// Информация, выводимая в шапке карточки
        /// </summary>
        public string InfoText { get; private set; }
        /// <summary>
        /// Осмотр самолета
        /// </summary>
        public Client.ViewModel.NaletOsmotrModel NaletOsmotrModel { get; private set; }
        /// <summary>
        /// Список АЛО
        /// </summary>
        public IList<ALO> ALOList { get; private set; }

        /// <summary>
        /// Признак, что карточка изменена
        /// </summary>
        public bool IsEdited
        {
            get { return isEdited; }
            set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                }

                // Raised on every set, even when the value did not change, so bindings are
                // refreshed each time.
                RaisePropertyChanged("IsEdited");
            }
        }
                
        #endregion

        #region Конструкторы
        public NaletOsmotrViewModel(NaletCardViewModel naletCardViewModel, Client.ViewModel.NaletOsmotrModel naletOsmotrVm)
        {
            // Every path below either assigns a model or throws, so the subscription after the
            // branches never sees null.
            this.NaletOsmotrModel = null;

            // One context serves both the edit-mode fallback lookup and the ALO list query.
            var context = RC.GetContext<YasenOldEntities>();

            //1.Определяем режим работы карточки
            if (naletOsmotrVm == null)
            {
                //1.Режим работы карточки - добавление данных. Инициализируем данными по-умолчанию
                IsEdited = true;
                // Add mode: a card with no model is treated as already edited, so a brand-new
                // record can be saved at once.
                cardState = EntityMonitorEvent.Added;
                InfoText = "(добавление записи)";
                // The new entity gets a fresh id from cGuid.Guid() and is linked to the parent's
                // Nalet id; its ALO stays null until the user picks one.
                NaletOsmotrModel = new Client.ViewModel.NaletOsmotrModel(new NaletOsmotr()
                {
                    id = Torsalin.Common.Data.cGuid.Guid(),
                    id_nalet = naletCardViewModel.NaletVm.Nalet.id
                });
            }
            else
            {
                // Edit mode starts unedited; only entity property changes set the flag.
                IsEdited = false;
                cardState = EntityMonitorEvent.Updated;
                InfoText = "(редактирование)";
                // The parent's in-memory list is checked first, so values changed but not yet
                // written to the database are picked up; the database is queried only when the id
                // is absent there.
                var temp = naletCardViewModel.NaletVm.NaletOsmotr.FirstOrDefault(n => n.NaletOsmotr.id == naletOsmotrVm.NaletOsmotr.id);
                //Создание дубликата объекта для редактирования
                if (temp != null)
                {
                    // Wraps the entity object taken from the parent collection, not a database
                    // copy.
                    NaletOsmotrModel = new Priravo.Client.ViewModel.NaletOsmotrModel(temp.NaletOsmotr);
                }
                else 
                {
                    //Режим работы - редактирование данных. Ищем выделенную запись полета
                    var naletOsmotrEntity = context.GetList<NaletOsmotr>(q => q.Include("ALO")
                        .Where(x => x.id == naletOsmotrVm.NaletOsmotr.id))
                        .FirstOrDefault();
                    //Проверяем запись на существование
                    if (naletOsmotrEntity == null)
                    {
                        // Thrown from the constructor, so no card is created for a record missing
                        // from both the parent list and the database.
                        throw new UIException("В базе данных отсутствует выделенная запись");
                    }
                    else
                    {
                        //Создание дубликата объекта для редактирования
                        NaletOsmotrModel = new Client.ViewModel.NaletOsmotrModel(naletOsmotrEntity);
                    }   
                }
            }
            
            //Подписка на событие об изменении модели для установления флага IsEdited                        
            NaletOsmotrModel.NaletOsmotr.PropertyChanged += NaletOsmotrViewModelPropertyChanged;

            this.naletCardViewModel = naletCardViewModel;

            //Получение списка АЛО
            var terCod = RC.Get<IPriravoAssociation>().SubjectCode;
            // ALOList is limited to the association's subject code and the parent's year, ordered
            // by alo_sokr.
            var year = naletCardViewModel.GetYear();

            ALOList = context.GetList<ALO>(q => q
                .Where(a => a.Ter.ter1 == terCod && a.Year == year)
                .OrderBy(x => x.alo_sokr));
        }
        #endregion

        #region Методы

        #region NaletOsmotrViewModelPropertyChanged()
        /// <summary>
        /// Обработчик изменения свойств сущности NaletOsmotr.
        /// Задание признака IsEdited
        /// </summary>
        private void NaletOsmotrViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any entity change clears the shown error at once, while SetError sets errors later
            // through the dispatcher.
            this.ErrorText = null;

            NaletOsmotr source = sender as NaletOsmotr;
            if (source != null)
            {
                // Only Added, Modified or Deleted states raise the flag; the handler never sets
                // IsEdited back to false.
                if (source.ChangeTracker.State == Data.Galretia.Model.Old.ObjectState.Added
                    || source.ChangeTracker.State == Data.Galretia.Model.Old.ObjectState.Modified
                    || source.ChangeTracker.State == Data.Galretia.Model.Old.ObjectState.Deleted)
                {
                    IsEdited = true;
                }
            }
        }
        #endregion

        #region CancelInternal()
        /// <summary>
        /// Отмена всех сделанных изменений
        /// </summary>        
        protected override void CancelInternal()
        {
            //1.Восстанавливаем исходное значение дубликата
            var tempControl = naletCardViewModel.naletOsmotrList.FirstOrDefault(n => n.id == NaletOsmotrModel.NaletOsmotr.id);
            // When the snapshot has no record with this id, no values are restored and only the
            // unsubscribe and hide steps run.
            if (tempControl != null)
            {
                NaletOsmotrModel.NaletOsmotr.KratFact = tempControl.KratFact;
                NaletOsmotrModel.NaletOsmotr.id = tempControl.id;
                NaletOsmotrModel.NaletOsmotr.AloId = tempControl.AloId;
                NaletOsmotrModel.NaletOsmotr.ALO = tempControl.ALO;
                NaletOsmotrModel.NaletOsmotr.dEdit = tempControl.dEdit;
                NaletOsmotrModel.NaletOsmotr.KratFact = tempControl.KratFact;
                NaletOsmotrModel.NaletOsmotr.id_nalet = tempControl.id_nalet;
            }

            //2.Отмена подписок на события
            NaletOsmotrModel.NaletOsmotr.PropertyChanged -= NaletOsmotrViewModelPropertyChanged;

            //3.Сокрытие карточки
            if (naletCardViewModel != null)
            {
                // Closing the card means collapsing the parent's container; nothing is removed
                // from NaletVm.NaletOsmotr here.
                naletCardViewModel.CardContainerVisibility = System.Windows.Visibility.Collapsed;
            }
        }
        #endregion

        #region SaveInternal()
        /// <summary>
        /// Сохранение сведений об осмотре
        /// </summary>
        protected override void SaveInternal()
        {
            try
            {
                //Проверка корректности данных
                if (NaletOsmotrModel.NaletOsmotr.ALO == null)
                {
                    // Each validation failure returns before any collection or timestamp is
                    // touched.
                    SetError("Не указано: 'Авиаотделение");
                    return;
                }

                //Нельзя добавить одинаковую запись - полет осмотр повторить нельзя!
                var findInCol = naletCardViewModel.NaletVm.NaletOsmotr.FirstOrDefault(x => x.NaletOsmotr.AloId == NaletOsmotrModel.NaletOsmotr.AloId && x.NaletOsmotr.id_nalet == NaletOsmotrModel.NaletOsmotr.id_nalet && x.NaletOsmotr.id != NaletOsmotrModel.NaletOsmotr.id);
                // A duplicate is another record with the same AloId and id_nalet but a different
                // id. For example, editing record A to ALO X while record B already uses X is
                // rejected. Re-saving A with its own ALO passes because its own id is excluded.
                if (findInCol != null)
                {
                    SetError("Нельзя добавлять повторяющиеся записи.");
                    return;
                }

                //Нельзя добавить одинаковую запись - полет осмотр повторить нельзя!
                var findInDB = RC.GetContext<YasenOldEntities>().PreQuery<NaletOsmotr>()
                    .GetListExt(q => q.Where(n => n.AloId == NaletOsmotrModel.NaletOsmotr.AloId &&
                                    n.id_nalet == NaletOsmotrModel.NaletOsmotr.id_nalet && 
                                    n.id != NaletOsmotrModel.NaletOsmotr.id), -1)
                    .FirstOrDefault();
                // The same duplicate rule is checked against stored rows, which catches records
                // saved earlier but not present in the parent's list.
                if (findInDB != null)
                {
                    SetError("Вы пытаетесь сохранить информацию об осмотре, который уже есть в базе данных. Нажмите кнопку \"Отменить\" и сохраните карточку налета, затем можно будет внести изменения для указанного осмотра.");
                    return;
                }

                // The edit time is stamped only after validation passes, so a rejected save leaves
                // dEdit unchanged.
                NaletOsmotrModel.NaletOsmotr.dEdit = DateTime.Now;

                //2.Обновление коллекции осмотров
                if (naletCardViewModel != null)
                {
                    //Добавление новой записи в коллекцию
                    if (cardState == EntityMonitorEvent.Added)
                    {
                        // Add mode appends the model itself to the parent's collection.
                        naletCardViewModel.NaletVm.NaletOsmotr.Add(NaletOsmotrModel);
                    }
                    else
                    {
                        // Edit mode replaces the entry with the same id so the list keeps its
                        // position.
                        var carry = naletCardViewModel.NaletVm.NaletOsmotr.FirstOrDefault(x => x.NaletOsmotr.id == NaletOsmotrModel.NaletOsmotr.id);
                        var index = naletCardViewModel.NaletVm.NaletOsmotr.IndexOf(carry);
                        naletCardViewModel.NaletVm.NaletOsmotr.Remove(carry);                        
                        // When no entry matches, carry is null and the index check appends
                        // instead. For example, with Count 3 the model is inserted at position 3.
                        naletCardViewModel.NaletVm.NaletOsmotr.Insert(index < 0 ? naletCardViewModel.NaletVm.NaletOsmotr.Count : index, NaletOsmotrModel);
                    }
                }

                //3.Обновление коллекции с первоначальными записями
                UpdateFirstStateCollection();
                                
                // Queued rather than called, so it runs after SaveInternal returns. Because the
                // snapshot was just synced, its copy-back writes the saved values, then it
                // unsubscribes and hides the card.
                Application.Current.Dispatcher.BeginInvoke(new Action(CancelInternal));
            }
            catch (UIException ex)
            {
                //Обработка реальных ошибок
                if (ex.Message.StartsWith("SQL"))
                {
                    //Ошибка нарушения ограничения уникальности
                    if (ex.Message.Contains(" 2601 ") || ex.Message.Contains(" 2627 "))
                    {
                        // The code comment treats SQL error numbers 2601 and 2627 as
                        // unique-constraint violations. Each check is independent, so a message
                        // matching more than one rule calls SetError more than once.
                        SetError("Нельзя добавлять повторяющиеся записи.");
                    }

                    //Ошибка нарушения ограничения внешнего ключа (ссылочная целостность)
                    if (ex.Message.Contains(" 547 "))
                    {
                        // The code comment treats SQL error 547 as a foreign-key violation; the
                        // exception's own UIMessage is shown.
                        SetError(ex.UIMessage);
                    }
                }
                else
                {
                    // Non-SQL UIExceptions show their UIMessage as is.
                    SetError(ex.UIMessage);
                }
            }
            catch (Exception ex)
            {
                // Unexpected failures are logged through ILog, and only a generic message reaches
                // the user.
                RC.Get<ILog>().Error(ex, true);
                SetError("Нераспознанная ошибка при работе с сервером.");
            }
        }
        #endregion

        #region UpdateFirstStateCollection()
        /// <summary>
        /// Обновление исходной коллекции. Для исключения NPException
        /// </summary>
        private void UpdateFirstStateCollection()
        {
            // Keeps naletOsmotrList in step with the saved values so a later CancelInternal
            // restores them rather than older ones.
            var findOnFirstCollection = naletCardViewModel.naletOsmotrList.FirstOrDefault(n => n.id == NaletOsmotrModel.NaletOsmotr.id);
            //Не найден в первой коллекции NaletOsmotr с id = NaletOsmotrModel.NaletOsmotr.id, добавляем новую запись
            if (findOnFirstCollection == null)
            {
                // New records go into the snapshot as a separate entity object with copied fields,
                // so later edits on the card do not change it until the next save.
                NaletOsmotr newNaletOsmotr = new NaletOsmotr();
                newNaletOsmotr.id = NaletOsmotrModel.NaletOsmotr.id;
                newNaletOsmotr.AloId = NaletOsmotrModel.NaletOsmotr.AloId;
                newNaletOsmotr.ALO = NaletOsmotrModel.NaletOsmotr.ALO;
                newNaletOsmotr.dEdit = NaletOsmotrModel.NaletOsmotr.dEdit;
                newNaletOsmotr.KratFact = NaletOsmotrModel.NaletOsmotr.KratFact;
                newNaletOsmotr.id_nalet = NaletOsmotrModel.NaletOsmotr.id_nalet;
                naletCardViewModel.naletOsmotrList.Add(newNaletOsmotr);
            }
            else
            {
                //Найден в первой коллекции NaletOsmotr с id = NaletOsmotrModel.NaletOsmotr.id, редактируем запись
                findOnFirstCollection.id = NaletOsmotrModel.NaletOsmotr.id;
                // An existing snapshot entry is updated field by field in place.
                findOnFirstCollection.AloId = NaletOsmotrModel.NaletOsmotr.AloId;
                findOnFirstCollection.ALO = NaletOsmotrModel.NaletOsmotr.ALO;
                findOnFirstCollection.dEdit = NaletOsmotrModel.NaletOsmotr.dEdit;
                findOnFirstCollection.KratFact = NaletOsmotrModel.NaletOsmotr.KratFact;
                findOnFirstCollection.id_nalet = NaletOsmotrModel.NaletOsmotr.id_nalet;
            }
        }
        #endregion

        #region SetError()

        /// <summary>
        /// Отображение ошибки пользователю
        /// </summary>
        private void SetError(string text)
        {
            //Здесь происходит сброс ошибки в том случае, когда существует ошибка и идет обновление модели, 
            //при этом срабатывает обработчик NaletOsmotrViewModelPropertyChanged(), который сбрасывает ошибку
            //, и при попытке сохранения данных первым же окончанием работы Application.Current.Dispatcher.BeginInvoke(new Action(() => ErrorText = e.UIMessage));
            //он устанавливает ошибку, а данные остаются не сохранены!

            Application.Current.Dispatcher.BeginInvoke(new Action(() => ErrorText = text));

        }
        #endregion

        #endregion
    }
}
