/*
 * View model for a card that edits one C_RecievedDataCopy record. LoadData fetches the record by
 * id, or creates a new one, and fills the message-type and abonent lists the card binds to. It
 * then hooks the record's PropertyChanged so that edits raise IsEdited and IsDirty. Save stamps
 * the current login on the record, stores it, reloads it and re-hooks the handler, then clears
 * both flags. Errors from either path are shown through InfoText, and unexpected ones are also
 * logged. Save works on the object that LoadData prepared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;

using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;

using System.Data.Objects;

using Data.Gis.Model;

using Priravo.Client.Linking;
using Torsalin.Common.Notification;

namespace Priravo.Controls.ServiceControls.ViewModel
{
    public class RecievedDataCopyCardViewModel : INotifyPropertyChanged
    {
        private bool isDirty;
        private List<C_MessageType> messageTypes;
        /// <summary>
        /// The record under edit. LoadData and Save replace it directly, without going through
        /// EditedObject.
        /// </summary>
        private C_RecievedDataCopy _editObject;
        private List<C_Abonent> abonents;
        
        private ICommand saveCommand;
        private string _infText;
        private bool _isEditedChanged;

        public List<C_MessageType> MessageTypes
        {
            get { return messageTypes; }
            private set 
            { 
                // Reference comparison, so assigning the same list instance raises no
                // notification.
                if (messageTypes == value)
                    return;
                messageTypes = value;
                NotifyPropertyChanged("MessageTypes");
            }
        }

        public List<C_Abonent> Abonents
        {
            get { return abonents; }
            private set
            {
                if (abonents == value)
                    return;
                abonents = value;
                NotifyPropertyChanged("Abonents");
            }
        }

        public C_RecievedDataCopy EditedObject
        {
            get { return _editObject; }
            set
            {
                // Notifies on every set, even the same value, and does not move the change
                // subscription to the new object.
                _editObject = value;
                NotifyPropertyChanged("EditedObject");
            }
        }

        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                if (isDirty == value)
                    return;
                isDirty = value;
                NotifyPropertyChanged("IsDirty");
            }
        }

        public string InfoText
        {
            get { return _infText; }
            set
            {
                _infText = value;
                NotifyPropertyChanged("InfoText");
            }
        }

        public bool IsEdited
        {
            get { return _isEditedChanged; }
            set
            {
                _isEditedChanged = value; 
                NotifyPropertyChanged("IsEdited");
            }
        }

        public void LoadData(string objId)
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Ошибка получения объекта");
                
                // Detaches a handler from the previous record before a new record replaces it.
                if (_editObject != null)
                    _editObject.PropertyChanged -= editedObject_PropertyChanged;
                _editObject = context.GetList<C_RecievedDataCopy>(g => g.Where(f => f.id == objId)).FirstOrDefault();
                // A null id, or an id with no stored match, gives a fresh unsaved object from the
                // context.
                if (_editObject == null || objId == null)
                    _editObject = context.New<C_RecievedDataCopy>();
                else if (_editObject == null)
                    throw new Torsalin.Exceptions.UIException("Затребованный объект более недоступен");

                // Only types flagged for the queue, with a non-empty name and a table name not
                // containing "_temp".
                MessageTypes = context.GetList<C_MessageType>(g => g.Where(x => x.lShowInQueue && !string.IsNullOrEmpty(x.cName) && !x.cTable.Contains("_temp"))).ToList();

                var lid = RC.Get<ILinkingClient >().LoginNumber;

                var abns = RC.GetContext<YasenOldEntities>();
                // Keeps abonents that have an active (lState) server-login link to the current
                // login number.
                Abonents = abns.GetList<C_Abonent>(g => g.Where(x => x.C_ServerLoginAbonent.Any(a=>a.cServerLoginID == lid&&a.lState))).ToList();
                // A synthetic entry with id "Master", placed at index 0 ahead of the database
                // rows. It is added to the list already published by the Abonents setter.
                var master = new C_Abonent{id = "Master", cName = "Ответственному"};
                Abonents.Insert(0, master);

                // Trimming happens before the change handler is attached, so this edit does not
                // mark the card dirty.
                if (!string.IsNullOrEmpty(_editObject.cAbonent))
                    _editObject.cAbonent = _editObject.cAbonent.Trim();

                if (_editObject != null)
                    _editObject.PropertyChanged += Object_PropertyChanged;

                // Loading counts as clean; IsEdited is not reset here.
                IsDirty = false;
            }
            catch (UIException uiex)
            {
                setInfoText(uiex.UIMessage);
            }
            catch (Exception ex)
            {
                setInfoText("Нераспознанная ошибка");
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Any property change on the record flags the card both edited and dirty.
        /// </summary>
        void Object_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsEdited = true;
            IsDirty = true;
        }

        public ICommand SaveCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                return saveCommand ?? (saveCommand = new RelayCommand(()=>SaveCommandExecute()));
            }
        }

        public void SaveCommandExecute()
        {
            // Save already reports its own errors; this message replaces that text whenever Save
            // returns false.
            if (!Save())
                setInfoText("Ошибка при сохранении");
        }

        public bool Save()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if(context == null)
                    throw new UIException("Невозможно сохранить объект");
                var loginId = RC.Get<ILinkingClient>().LoginNumber;
                
                // With no login number, the record keeps whatever cServerLogin it already had.
                if(loginId != null)
                    _editObject.cServerLogin = loginId;
                
                context.SaveObject(_editObject);
                // Re-reads the stored record by id so the card binds to the saved state. If the
                // read finds nothing, _editObject becomes null, the caption call below throws, and
                // the general catch reports an unrecognised error.
                var copy = context.GetList<C_RecievedDataCopy>(o => o.Where(x => x.id == _editObject.id)).FirstOrDefault();
                _editObject = copy;
                if (_editObject != null)
                    _editObject.PropertyChanged += Object_PropertyChanged;

                NotifyPropertyChanged("EditedObject");

                RC.Get<Torsalin.GenUI.Interfaces.IUIPageManager>().SetCaption(_editObject.cName, null, _editObject.id);
                IsEdited = false;
                IsDirty = false;
                // Tells other listeners that C_RecievedDataCopy entities have changed.
                RC.Get<IEntityMonitor>().Notify<C_RecievedDataCopy>();
                return true;
            }
            catch (UIException uiex)
            {
                setInfoText(uiex.UIMessage);
            }
            catch (Exception ex)
            {
                setInfoText("Нераспознанная ошибка");
                RC.Get<ILog>().Error(ex, true);
            }
            // Reached only after one of the catch blocks has run.
            return false;
        }

        private void setInfoText(string txt = "")
        {
            InfoText = txt;
        }

        /// <summary>
        /// Sets only IsEdited, unlike Object_PropertyChanged, which also sets IsDirty.
        /// </summary>
        void editedObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsEdited = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
