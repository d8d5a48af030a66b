/*
 * Loads a notification topic and lets the user pick its subscribers from a tree of organization
 * units and users. LoadData must run first: it finds the topic or creates an empty one, keeps it
 * as a baseline, works on a clone, builds the tree and hooks a handler that syncs the clone's
 * subscriber list with the checked user nodes. Save writes the baseline, merges the clone's
 * properties into it and writes the result again through a private context. Each tree node is
 * given a callback that calls Save.
 */
#region Using

using Data.Common.Model;
using Torsalin.Common;
using Torsalin.Common.Collections;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Common.Security;
using System;
using System.ComponentModel;
using System.Linq;

#endregion

namespace Torsalin.UI.Notification.ViewModel
{
    /// <summary>
    /// Представляет ViewModel для карточки подписчиков Темы оповещения.
    /// </summary>
    public class SubscribersCardViewModel : INotifyPropertyChanged
    {
        #region Private fields

        /// <summary>
        /// Private copy of the shared static context, used to read the tree and to save, so this
        /// card's changes go through its own context.
        /// </summary>
        private IClientContext _clientContext;

        private Guid? _editId;

        /// <summary>
        /// Baseline topic as loaded or newly created; IsEditedObjectChanged compares against it and
        /// Save merges the clone into it.
        /// </summary>
        private NotificationGroup _editObject;

        private string _infText;

        private bool _isEditedChanged = false;

        /// <summary>
        /// Readonly so bindings keep one collection instance; TreeViewLoad clears and refills it
        /// instead of replacing it.
        /// </summary>
        private readonly NotifyPropertyChangedObservableCollection<SubscribersNode> _nodeItems = new NotifyPropertyChangedObservableCollection<SubscribersNode>();

        private bool _topicNameEnable;

        #endregion

        #region Public properties

        /// <summary>
        ///  Открытый на редактирование объект(Тема оповещения <see cref="NotificationGroup"/>).
        /// </summary>
        public NotificationGroup EditedObject { get; set; }

        /// <summary>
        /// Инфо строка.
        /// </summary>
        public string InfoText
        {
            get { return _infText; }
            set
            {
                _infText = value;
                NotifyPropertyChanged("InfoText");
            }
        }

        /// <summary>
        /// Редактируемый объект изменен(true) \ не изменен(false).
        /// </summary>
        public bool IsEditedObjectChanged
        {
            // Needs LoadData first, since _editObject is null before then. A topic whose Id is
            // Guid.Empty always counts as changed; otherwise the checksums of the baseline and the
            // clone are compared.
            get { return (_editObject.Id == Guid.Empty || EntityChecksum.GetHash(_editObject) != EntityChecksum.GetHash(EditedObject)); }
            set { }
        }

        public NotifyPropertyChangedObservableCollection<SubscribersNode> NodeItems
        {
            get { return this._nodeItems; }
        }

        public bool TopicNameEnable
        {
            get { return _topicNameEnable; }
            set
            {
                _topicNameEnable = value;
                NotifyPropertyChanged("TopicNameEnable");
            }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Инициализирует новый экземпляр <see cref="SubscribersCardViewModel"/>.
        /// </summary>
        public SubscribersCardViewModel()
        {
            // Cloned once per card, so every card saves through a separate context.
            _clientContext = StaticData.Context.Clone();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Метод загрузки и инициализации данных для карточки подписчиков.
        /// </summary>
        /// <param name="objId">NotificationGroup.Id</param>
        public void LoadData(Guid? objId)
        {
            _editId = objId;

            // если это новый объект => edit = new Entity, если редактируем существующий, загружаем запись из базы данных
            _editObject = (StaticData.Context.FindObject<NotificationGroup>(objId)??
                          new NotificationGroup{}) ;

            // The form edits this clone, so the baseline stays as loaded until Save merges the
            // two.
            EditedObject = (NotificationGroup)_editObject.Clone();

            TreeViewLoad();
            // Each call to LoadData adds one more handler. It reacts only to the "NodeItems" name,
            // so the String.Empty notification raised in editedObject_PropertyChanged does not
            // trigger it.
            PropertyChanged += (sender, args) =>
                                   {
                                       switch (args.PropertyName)
                                       {
                                           case ("NodeItems"):
                                               {
                                                   // Takes checked nodes that are not groups and adds
                                                   // each user not yet in the list, storing the user's
                                                   // runtime type name, so repeated events add no
                                                   // duplicates.
                                                   var checkedNodes = new NotifyPropertyChangedObservableCollection<SubscribersNode>(NodeItems.FindAll(x => x.IsChecked).Where(q => !q.IsGroup));
                                                   foreach (var q in checkedNodes)
                                                   {
                                                       var user = q.Item as User;
                                                       if (user != null && !this.EditedObject.NotificationGroupUsers.Any(x=>x.User==user))  this.EditedObject.NotificationGroupUsers.Add(new NotificationGroupUser{User = user, СontentTypeName = user.GetType().AssemblyQualifiedName});
                                                   }
                                                   // A user is removed only if no checked node holds
                                                   // the same user; for example, a user listed under
                                                   // two units, checked under one and unchecked under
                                                   // the other, stays subscribed.
                                                   var uncheckedUsers = NodeItems.FindAll(x => !x.IsChecked).Where(q => !q.IsGroup)
                                                       .Select(q => q.Item as User)
                                                       .Where(u => u != null && !checkedNodes.Any(c => c.Item == u)).ToList();
                                                   // ToList takes a snapshot so the list is not changed
                                                   // while it is being enumerated.
                                                   foreach (var groupUser in this.EditedObject.NotificationGroupUsers.Where(x => uncheckedUsers.Contains(x.User)).ToList())
                                                       this.EditedObject.NotificationGroupUsers.Remove(groupUser);
                                                   
                                               }
                                               break;
                                       }
                                   };
            setInfoText();
        }

        /// <summary>
        /// Выполняет сохранение объекта.
        /// </summary>
        /// <returns>true - если сохранение выполнено.</returns>
        public bool Save()
        {
            try
            {
                // The baseline is saved first, then the merge result is saved again if it is not
                // null; any exception ends in false.
                _clientContext.SaveObject(_editObject);
                if ((_editObject = _clientContext.MergeObjectProperties(EditedObject, _editObject)) != null)
                    _clientContext.SaveObject(_editObject);

                return true;
            }
            catch (Exception ex)
            {
                // Errors are logged and reported as false rather than thrown to the caller.
                Logger.Log.Error(ex);
                return false;
            }


        }
        #endregion

        #region Private methods
        /// <summary>
        /// Загрузка дерева организаций и пользователей.
        /// </summary>
        /// <returns>Корневые узлы дерева.</returns>
        private NotifyPropertyChangedObservableCollection<SubscribersNode> TreeViewLoad()
        {
            // Declared as null first so the lambda can call itself for child units.
            Func<object, SubscribersNode> createNode = null;
            createNode = item =>
                             {
                                 // The node's callback ignores its argument and saves the whole
                                 // topic.
                                 var node = new SubscribersNode { Item = item, NotifyPropertyChanged = q => Save() };

                                 var unit = item as OrganizationUnit;
                                 if (unit != null)
                                 {
                                     // Under each unit, its child units are added before its
                                     // users.
                                     unit.OrganizationUnits.ForEach(q => node.Children.Add(createNode(q)));
                                     unit.Users.ForEach(q => node.Children.Add(createNode(q)));
                                 }

                                 return node;
                             };

            // The roots are units with no parent, excluding FoundersOrganization instances; each
            // is expanded recursively.
            var nodeItems =
                        new NotifyPropertyChangedObservableCollection<SubscribersNode>(
                        _clientContext.GetObjects<OrganizationUnit>()
                            .Where(x => !(x is FoundersOrganization) && x.ParentOrganization == null)
                            .Select(x => createNode(x)));

            _nodeItems.Clear();
            foreach (var node in nodeItems)
                _nodeItems.Add(node);

            // The returned collection is separate from NodeItems but holds the same node objects.
            return nodeItems;
        }



        /// <summary>
        /// Устанавливает инфо строку.
        /// </summary>
        private void setInfoText(string txt = "")
        {
               // With the default argument this clears the info line.
               this.InfoText = txt;
        }
        
        /// <summary>
        /// Skips deleted objects; otherwise raises a change with an empty name, which by
        /// INotifyPropertyChanged convention means all properties, and then saves.
        /// </summary>
        private void editedObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!EditedObject.IsDeleted)
            {
                NotifyPropertyChanged(String.Empty);

                Save();
            }
        }

 
        #endregion

        #region INotifyPropertyChanged implementation

        /// <summary>
        /// Событие <see cref="INotifyPropertyChanged"/>.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Вызывает событие <see cref="PropertyChanged"/>.
        /// </summary>
        protected virtual void NotifyPropertyChanged(String propertyName)
        {
            // Raising the event with no subscribers does nothing.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

    }
}
