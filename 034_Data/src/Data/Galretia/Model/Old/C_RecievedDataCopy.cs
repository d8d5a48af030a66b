/*
 * Holds one received-data record as a self-tracking entity, keyed only by the string id. It links
 * to two principals, C_MessageType and C_ServerLogin, through the plain foreign keys nMessageType
 * and cServerLogin. Those foreign-key setters pass the old value to the tracker before changing
 * it. The reference setters have no identifying-relationship check, so a principal can be swapped
 * in any tracker state. The Fixup methods move the record between the principals'
 * C_RecievedDataCopy collections and copy the principal id into the foreign key. As in the other
 * entities, deserialization switches the fixup off until OnDeserializedMethod turns tracking on.
 */
namespace Data.Galretia.Model.Old
{
    using Torsalin.Common;
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [DataContract(IsReference=true)]
    [KnownType(typeof(C_RecievedDataCopy))]
    [KnownType(typeof(C_MessageType))]
    [KnownType(typeof(C_ServerLogin))]
    public class C_RecievedDataCopy : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        private string _id;

        /// <summary>
        /// Идентификатор прочтенного сообщения
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // id is the whole key: once tracking is on, it can only change while the
                    // record is in the Added state.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }

        private string _cName;

        /// <summary>
        /// Имя, по которому сообщение может быть разыскано в почтовом ящике Yasen
        /// </summary>
        [DataMember]
        public string cName
        {
            get { return _cName; }
            set
            {
                if (_cName != value)
                {
                    _cName = value;
                    OnPropertyChanged("cName");
                }
            }
        }

        private short _nMessageType;

        /// <summary>
        /// внешний ключ &lt;&gt;ром_типов_сообщений      (C_MessageType)
        /// </summary>
        [DataMember]
        public short nMessageType
        {
            get { return _nMessageType; }
            set
            {
                if (_nMessageType != value)
                {
                    // Because nMessageType is not part of the key, it may change in any state, and
                    // the value being replaced is handed to the tracker under "nMessageType"
                    // first.
                    ChangeTracker.RecordOriginalValue("nMessageType", _nMessageType);
                    if (!IsDeserializing)
                    {
                        // A message type whose id differs from the new value is released, and
                        // FixupC_MessageType takes this record out of its collection; this is
                        // skipped while deserializing so references being filled are kept.
                        if (this.C_MessageType != null && this.C_MessageType.id != value)
                        {
                            this.C_MessageType = null;
                        }
                    }
                    _nMessageType = value;
                    OnPropertyChanged("nMessageType");
                }
            }
        }

        private string _cAbonent;

        /// <summary>
        /// Присвоенное отправителем имя сообщения
        /// </summary>
        [DataMember]
        public string cAbonent
        {
            get { return _cAbonent; }
            set
            {
                if (_cAbonent != value)
                {
                    _cAbonent = value;
                    OnPropertyChanged("cAbonent");
                }
            }
        }

        private bool _lAct;

        /// <summary>
        /// Флаг последнего сообщения сервера
        /// </summary>
        [DataMember]
        public bool lAct
        {
            get { return _lAct; }
            set
            {
                if (_lAct != value)
                {
                    _lAct = value;
                    OnPropertyChanged("lAct");
                }
            }
        }

        private string _cServerLogin;

        /// <summary>
        /// внешний ключ &lt;&gt;ром_типлогина_сервера      (C_ServerLogin)
        /// </summary>
        [DataMember]
        public string cServerLogin
        {
            get { return _cServerLogin; }
            set
            {
                if (_cServerLogin != value)
                {
                    // Same pattern as nMessageType: the old login is handed to the tracker, and a
                    // C_ServerLogin with a different id is released outside deserialization.
                    ChangeTracker.RecordOriginalValue("cServerLogin", _cServerLogin);
                    if (!IsDeserializing)
                    {
                        if (this.C_ServerLogin != null && this.C_ServerLogin.id != value)
                        {
                            this.C_ServerLogin = null;
                        }
                    }
                    _cServerLogin = value;
                    OnPropertyChanged("cServerLogin");
                }
            }
        }

        private bool _lOnlyOneSend;

        /// <summary>
        /// Флаг того, что сообщение можно отправлять только один раз
        /// </summary>
        [DataMember]
        public bool lOnlyOneSend
        {
            get { return _lOnlyOneSend; }
            set
            {
                if (_lOnlyOneSend != value)
                {
                    _lOnlyOneSend = value;
                    OnPropertyChanged("lOnlyOneSend");
                }
            }
        }

        private string _parameter;

        /// <summary>
        /// примечание
        /// </summary>
        [DataMember]
        public string Parameter
        {
            get { return _parameter; }
            set
            {
                if (_parameter != value)
                {
                    _parameter = value;
                    OnPropertyChanged("Parameter");
                }
            }
        }

        public override bool Equals(object obj)
        {
            // A null argument, another type, a call during deserialization or a record without an
            // id compares by reference; otherwise only id decides, so two instances with id "X"
            // are equal.
            var other = obj as C_RecievedDataCopy;
            if (other == null || IsDeserializing)
            {
                return base.Equals(obj);
            }
            if (id == null)
            {
                return base.Equals(obj);
            }
            return (id.Equals(other.id));
        }

        /// <summary>
        /// Hashes the id alone, the same field Equals compares, and falls back to the identity hash
        /// when id is null.
        /// </summary>
        public override int GetHashCode()
        {
            if (id == null)
            {
                return base.GetHashCode();
            }
            return id.GetHashCode();
        }

        private C_MessageType _c_MessageType;

        /// <summary>
        /// навигационное свойство: &lt;основная&gt;
        /// </summary>
        [DataMember]
        public C_MessageType C_MessageType
        {
            get { return _c_MessageType; }
            set
            {
                // No key guard here: any message type may be attached, and the fixup then rewrites
                // nMessageType to match it.
                if (!ReferenceEquals(_c_MessageType, value))
                {
                    var previousValue = _c_MessageType;
                    _c_MessageType = value;
                    FixupC_MessageType(previousValue);
                    OnNavigationPropertyChanged("C_MessageType");
                }
            }
        }

        private C_ServerLogin _c_ServerLogin;

        /// <summary>
        /// навигационное свойство: &lt;основная&gt;
        /// </summary>
        [DataMember]
        public C_ServerLogin C_ServerLogin
        {
            get { return _c_ServerLogin; }
            set
            {
                if (!ReferenceEquals(_c_ServerLogin, value))
                {
                    var previousValue = _c_ServerLogin;
                    _c_ServerLogin = value;
                    FixupC_ServerLogin(previousValue);
                    OnNavigationPropertyChanged("C_ServerLogin");
                }
            }
        }

        /// <summary>
        /// Added and Deleted states are left alone, and any other state becomes Modified; reference
        /// changes go through OnNavigationPropertyChanged, which does not touch the state.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Unlike in C_QueuePart, the event is public, so handlers can be attached on the class
        /// itself.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        #endregion

        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily, with the handler that clears references on delete
                // attached.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Moving the handler from the old tracker to the new one keeps a single
                // subscription per record.
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        /// <summary>
        /// On a change to Deleted, both references are set to null, and the fixups remove this
        /// record from each principal's collection.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Tracking is switched on only after the flag is cleared, so assignments made
            // afterwards go through fixup and recording.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// When the object this handler is attached to becomes Deleted, the record is marked
        /// deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Since the inverse end is singular if it is an EntityReference this method will handle
        /// clearing all the previous references.  If it is a collection then the item being removed
        /// will be removed from the collection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.C_MessageType = null;
            this.C_ServerLogin = null;
        }

        private void FixupC_MessageType(C_MessageType previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            // The record is first removed from the old message type's collection, if it is in it,
            // and then added to the new one only when missing, so it is never listed twice.
            if (previousValue != null && previousValue.C_RecievedDataCopy.Contains(this))
            {
                previousValue.C_RecievedDataCopy.Remove(this);
            }
            if (C_MessageType != null)
            {
                if (!C_MessageType.C_RecievedDataCopy.Contains(this))
                {
                    C_MessageType.C_RecievedDataCopy.Add(this);
                }
                // This goes through the nMessageType setter. When the id differs, that setter
                // records the old key and marks the record Modified, and because the ids now match
                // it keeps the reference.
                nMessageType = C_MessageType.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference is back to the one first recorded, the entry is dropped;
                // otherwise the previous reference is handed to the tracker. For example, T1 to T2
                // records T1, and T2 back to T1 removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("C_MessageType")
                    && ReferenceEquals(ChangeTracker.OriginalValues["C_MessageType"], C_MessageType))
                {
                    ChangeTracker.OriginalValues.Remove("C_MessageType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_MessageType", previousValue);
                }
                // A newly attached message type that is not tracking yet is made to start
                // tracking.
                if (C_MessageType != null && !C_MessageType.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_MessageType.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupC_MessageType for the login side, using the C_RecievedDataCopy
        /// collection on C_ServerLogin.
        /// </summary>
        private void FixupC_ServerLogin(C_ServerLogin previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.C_RecievedDataCopy.Contains(this))
            {
                previousValue.C_RecievedDataCopy.Remove(this);
            }
            if (C_ServerLogin != null)
            {
                if (!C_ServerLogin.C_RecievedDataCopy.Contains(this))
                {
                    C_ServerLogin.C_RecievedDataCopy.Add(this);
                }
                // Copying the login id runs the cServerLogin setter, so a different id is recorded
                // as the original value and marks the record Modified.
                cServerLogin = C_ServerLogin.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to the originally recorded login deletes the
                // "C_ServerLogin" entry; any other change hands previousValue to the tracker.
                if (ChangeTracker.OriginalValues.ContainsKey("C_ServerLogin")
                    && ReferenceEquals(ChangeTracker.OriginalValues["C_ServerLogin"], C_ServerLogin))
                {
                    ChangeTracker.OriginalValues.Remove("C_ServerLogin");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_ServerLogin", previousValue);
                }
                if (C_ServerLogin != null && !C_ServerLogin.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_ServerLogin.StartTracking();
                }
            }
        }
    }
}
