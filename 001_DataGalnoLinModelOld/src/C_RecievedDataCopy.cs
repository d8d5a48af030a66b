/*
 * Holds one entry linked to an abonent, a message type and a server login as a self-tracking
 * entity keyed by its own id, with a name, two flags and a parameter string. Each link has a
 * foreign-key value and a navigation property. Setting a reference runs a fixup that moves the
 * entry between the parents' C_RecievedDataCopy collections and copies the parent's id into the
 * foreign key, whose setter hands the old key to the tracker. Primitive changes mark the lazily
 * created tracker Modified, deserialization suspends fixups until tracking is switched on, and a
 * move to Deleted clears all three references.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;


    /// <summary>
    /// IsReference keeps a shared parent as one object when a graph of entries is serialized; the
    /// KnownType list names the three related types reached through the navigation properties.
    /// </summary>
    [KnownType(typeof(C_Abonent))]
    [KnownType(typeof(C_MessageType))]
    [KnownType(typeof(C_ServerLogin))]
    [DataContract(IsReference = true)]
    public class C_RecievedDataCopy : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // id is the only key: it can change only while tracking is off or the entry is
                    // Added, otherwise this throws and the old value stays.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;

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
        private string _cName;

        [DataMember]
        public short nMessageType
        {
            get { return _nMessageType; }
            set
            {
                if (_nMessageType != value)
                {
                    // Foreign keys first pass their current value to RecordOriginalValue, before
                    // the parent is detached or the field replaced, so the value from before this
                    // change is what gets recorded; the call is made whether or not tracking is
                    // enabled.
                    ChangeTracker.RecordOriginalValue("nMessageType", _nMessageType);
                    if (!IsDeserializing)
                    {
                        // A message type whose id differs from the new key is detached, which runs
                        // FixupC_MessageType and takes this entry out of that parent's collection;
                        // during deserialization the reference is kept.
                        if (C_MessageType != null && C_MessageType.id != value)
                        {
                            C_MessageType = null;
                        }
                    }
                    _nMessageType = value;
                    OnPropertyChanged("nMessageType");
                }
            }
        }
        private short _nMessageType;

        [DataMember]
        public string cAbonent
        {
            get { return _cAbonent; }
            set
            {
                if (_cAbonent != value)
                {
                    // Same order as nMessageType: record the old abonent key, detach a C_Abonent
                    // whose id differs, then store and notify.
                    ChangeTracker.RecordOriginalValue("cAbonent", _cAbonent);
                    if (!IsDeserializing)
                    {
                        if (C_Abonent != null && C_Abonent.id != value)
                        {
                            C_Abonent = null;
                        }
                    }
                    _cAbonent = value;
                    OnPropertyChanged("cAbonent");
                }
            }
        }
        private string _cAbonent;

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
        private bool _lAct;

        [DataMember]
        public string cServerLogin
        {
            get { return _cServerLogin; }
            set
            {
                if (_cServerLogin != value)
                {
                    // Same order for the server login: record the old key, detach a mismatching
                    // C_ServerLogin, then store and notify.
                    ChangeTracker.RecordOriginalValue("cServerLogin", _cServerLogin);
                    if (!IsDeserializing)
                    {
                        if (C_ServerLogin != null && C_ServerLogin.id != value)
                        {
                            C_ServerLogin = null;
                        }
                    }
                    _cServerLogin = value;
                    OnPropertyChanged("cServerLogin");
                }
            }
        }
        private string _cServerLogin;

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
        private bool _lOnlyOneSend;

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
        private string _parameter;

        #endregion
        #region Navigation Properties

        [DataMember]
        public C_Abonent C_Abonent
        {
            get { return _c_Abonent; }
            set
            {
                // These links carry no key guard: any parent, or null, may be assigned in any
                // tracking state, and the fixup then rewrites cAbonent to match a non-null parent.
                if (!ReferenceEquals(_c_Abonent, value))
                {
                    // Storing before fixup lets FixupC_Abonent read the new parent through the
                    // property while receiving the old one as its argument.
                    var previousValue = _c_Abonent;
                    _c_Abonent = value;
                    FixupC_Abonent(previousValue);
                    OnNavigationPropertyChanged("C_Abonent");
                }
            }
        }
        private C_Abonent _c_Abonent;

        [DataMember]
        public C_MessageType C_MessageType
        {
            get { return _c_MessageType; }
            set
            {
                if (!ReferenceEquals(_c_MessageType, value))
                {
                    // Same pattern for the message type; the fixup rewrites nMessageType for a
                    // non-null parent.
                    var previousValue = _c_MessageType;
                    _c_MessageType = value;
                    FixupC_MessageType(previousValue);
                    OnNavigationPropertyChanged("C_MessageType");
                }
            }
        }
        private C_MessageType _c_MessageType;

        [DataMember]
        public C_ServerLogin C_ServerLogin
        {
            get { return _c_ServerLogin; }
            set
            {
                if (!ReferenceEquals(_c_ServerLogin, value))
                {
                    // Same pattern for the server login; the fixup rewrites cServerLogin for a
                    // non-null parent.
                    var previousValue = _c_ServerLogin;
                    _c_ServerLogin = value;
                    FixupC_ServerLogin(previousValue);
                    OnNavigationPropertyChanged("C_ServerLogin");
                }
            }
        }
        private C_ServerLogin _c_ServerLogin;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Every primitive setter ends here: the tracker goes to Modified unless it is Added or
        /// Deleted, then listeners are told; reading ChangeTracker creates one if needed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Only notifies; a reference change affects state through the foreign-key setter the fixup
        /// calls, and only when that actually changes the key.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first read and hooked to HandleObjectStateChanging, so the setters
                // above always have a tracker to call.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Swapping trackers moves the ObjectStateChanging subscription to the new one, so
                // only the current tracker's Deleted transition clears this entry's references.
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // On a move to Deleted all three references are set to null, which through the fixups
            // removes this entry from each parent's collection.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Association Fixup

        /// <summary>
        /// Example: moving from abonent A to B takes the entry out of A's C_RecievedDataCopy, adds
        /// it once to B's and sets cAbonent to B's id, whose setter records the previous cAbonent
        /// value; clearing the reference leaves cAbonent as it was. Nothing happens while
        /// deserializing.
        /// </summary>
        private void FixupC_Abonent(C_Abonent previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.C_RecievedDataCopy.Contains(this))
            {
                previousValue.C_RecievedDataCopy.Remove(this);
            }
    
            if (C_Abonent != null)
            {
                if (!C_Abonent.C_RecievedDataCopy.Contains(this))
                {
                    C_Abonent.C_RecievedDataCopy.Add(this);
                }
                // The cAbonent setter then finds C_Abonent's id equal to the new value, so it does
                // not detach the parent it was just given.
                cAbonent = C_Abonent.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If OriginalValues already holds the new reference under this name, the change is
                // a return to the original and the entry is dropped; otherwise the previous
                // abonent is recorded. Example: after A→B has stored A, a later B→A removes the
                // key.
                if (ChangeTracker.OriginalValues.ContainsKey("C_Abonent")
                    && ChangeTracker.OriginalValues["C_Abonent"] == C_Abonent)
                {
                    ChangeTracker.OriginalValues.Remove("C_Abonent");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_Abonent", previousValue);
                }
                // A newly attached abonent that is not yet tracked is started as well, so its
                // changes are recorded too.
                if (C_Abonent != null && !C_Abonent.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_Abonent.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupC_Abonent for the message type link, with nMessageType taking the
        /// parent's id; clearing the reference leaves nMessageType unchanged.
        /// </summary>
        private void FixupC_MessageType(C_MessageType previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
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
                nMessageType = C_MessageType.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_MessageType")
                    && ChangeTracker.OriginalValues["C_MessageType"] == C_MessageType)
                {
                    ChangeTracker.OriginalValues.Remove("C_MessageType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_MessageType", previousValue);
                }
                if (C_MessageType != null && !C_MessageType.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_MessageType.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps for the server login link, with cServerLogin taking the parent's id; clearing
        /// the reference leaves cServerLogin unchanged.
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
                cServerLogin = C_ServerLogin.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_ServerLogin")
                    && ChangeTracker.OriginalValues["C_ServerLogin"] == C_ServerLogin)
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

        #endregion

        #region Deserialization Methods
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Called by the serializer before fields are filled; the flag makes foreign-key
            // setters keep their references and makes every fixup return at once.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared before tracking is switched on, so setters run after
            // deserialization are recorded and guarded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected bool IsDeserializing { get; private set; }

        #endregion
        #region Ef Support

        /// <summary>
        /// Its signature fits ObjectStateChanging; when the object raising the event moves to
        /// Deleted, this entry is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Each null assignment runs its fixup, taking the entry out of that parent's collection;
        /// the foreign-key values are left as they were.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            C_Abonent = null;
            C_MessageType = null;
            C_ServerLogin = null;
        }

        #endregion
    }

}
