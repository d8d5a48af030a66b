namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    
    [DataContractAttribute(IsReference=true)]
    [KnownType(typeof(C_Abonent))]
    [KnownType(typeof(C_RecievedDataCopy))]
    [KnownType(typeof(C_ServerLoginChannel))]
    [KnownType(typeof(C_ServerLoginAbonent))]
    public class C_ServerLogin : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMemberAttribute()]
        public global::System.String id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private global::System.String _id;
    
        [DataMemberAttribute()]
        public global::System.DateTime dDateCreated
        {
            get
            {
                return _dDateCreated;
            }
            set
            {
                if (_dDateCreated != value)
                {
                    _dDateCreated = value;
                    OnPropertyChanged("dDateCreated");
                }
            }
        }
        private global::System.DateTime _dDateCreated;
    
        [DataMemberAttribute()]
        public global::System.String cAbonentID
        {
            get
            {
                return _cAbonentID;
            }
            set
            {
                if (_cAbonentID != value)
                {
                    ChangeTracker.RecordOriginalValue("cAbonentID", _cAbonentID);
                    if (!IsDeserializing)
                    {
                        if (this.C_Abonent != null && this.C_Abonent.id != value)
                        {
                            this.C_Abonent = null;
                        }
                    }
                    _cAbonentID = value;
                    OnPropertyChanged("cAbonentID");
                }
            }
        }
        private global::System.String _cAbonentID;
    
        [DataMemberAttribute()]
        public global::System.Byte nTypeOfSend
        {
            get
            {
                return _nTypeOfSend;
            }
            set
            {
                if (_nTypeOfSend != value)
                {
                    _nTypeOfSend = value;
                    OnPropertyChanged("nTypeOfSend");
                }
            }
        }
        private global::System.Byte _nTypeOfSend;
    
        [DataMemberAttribute()]
        public global::System.Byte nTypeOfSendLimit
        {
            get
            {
                return _nTypeOfSendLimit;
            }
            set
            {
                if (_nTypeOfSendLimit != value)
                {
                    _nTypeOfSendLimit = value;
                    OnPropertyChanged("nTypeOfSendLimit");
                }
            }
        }
        private global::System.Byte _nTypeOfSendLimit;
    
        [DataMemberAttribute()]
        public global::System.Byte nSendCount
        {
            get
            {
                return _nSendCount;
            }
            set
            {
                if (_nSendCount != value)
                {
                    _nSendCount = value;
                    OnPropertyChanged("nSendCount");
                }
            }
        }
        private global::System.Byte _nSendCount;
    
        [DataMemberAttribute()]
        public global::System.Int16 nMaxSendTime
        {
            get
            {
                return _nMaxSendTime;
            }
            set
            {
                if (_nMaxSendTime != value)
                {
                    _nMaxSendTime = value;
                    OnPropertyChanged("nMaxSendTime");
                }
            }
        }
        private global::System.Int16 _nMaxSendTime;
    
        [DataMemberAttribute()]
        public global::System.String cHost
        {
            get
            {
                return _cHost;
            }
            set
            {
                if (_cHost != value)
                {
                    _cHost = value;
                    OnPropertyChanged("cHost");
                }
            }
        }
        private global::System.String _cHost;
    
        [DataMemberAttribute()]
        public global::System.DateTime dLastLogin
        {
            get
            {
                return _dLastLogin;
            }
            set
            {
                if (_dLastLogin != value)
                {
                    _dLastLogin = value;
                    OnPropertyChanged("dLastLogin");
                }
            }
        }
        private global::System.DateTime _dLastLogin;
    
        [DataMemberAttribute()]
        public global::System.Boolean lSendWhenBecomePossible
        {
            get
            {
                return _lSendWhenBecomePossible;
            }
            set
            {
                if (_lSendWhenBecomePossible != value)
                {
                    _lSendWhenBecomePossible = value;
                    OnPropertyChanged("lSendWhenBecomePossible");
                }
            }
        }
        private global::System.Boolean _lSendWhenBecomePossible;
    
        [DataMemberAttribute()]
        public global::System.Boolean lMain
        {
            get
            {
                return _lMain;
            }
            set
            {
                if (_lMain != value)
                {
                    _lMain = value;
                    OnPropertyChanged("lMain");
                }
            }
        }
        private global::System.Boolean _lMain;
    
        [DataMemberAttribute()]
        public global::System.String cUserID
        {
            get
            {
                return _cUserID;
            }
            set
            {
                if (_cUserID != value)
                {
                    _cUserID = value;
                    OnPropertyChanged("cUserID");
                }
            }
        }
        private global::System.String _cUserID;

        #endregion
        #region Navigation Properties
    
        [DataMemberAttribute()]
        public C_Abonent C_Abonent
        {
            get
            {
                return _c_Abonent;
            }
            set
            {
                if (!ReferenceEquals(_c_Abonent, value))
                {
                    C_Abonent previousValue = _c_Abonent;
                    _c_Abonent = value;
                    FixupC_Abonent(previousValue);
                    OnNavigationPropertyChanged("C_Abonent");
                }
            }
        }
        private C_Abonent _c_Abonent;
    
        [DataMemberAttribute()]
        public TrackableCollection<C_RecievedDataCopy> C_RecievedDataCopy
        {
            get
            {
                if (_C_RecievedDataCopy == null)
                {
                    _C_RecievedDataCopy = new TrackableCollection<C_RecievedDataCopy>();
                    _C_RecievedDataCopy.CollectionChanged += FixupC_RecievedDataCopy;
                }
                return _C_RecievedDataCopy;
            }
            set
            {
                if (!ReferenceEquals(_C_RecievedDataCopy, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_C_RecievedDataCopy != null)
                    {
                        _C_RecievedDataCopy.CollectionChanged -= FixupC_RecievedDataCopy;
                        foreach (C_RecievedDataCopy item in _C_RecievedDataCopy)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _C_RecievedDataCopy = value;
                    if (_C_RecievedDataCopy != null)
                    {
                        _C_RecievedDataCopy.CollectionChanged += FixupC_RecievedDataCopy;
                        foreach (C_RecievedDataCopy item in _C_RecievedDataCopy)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_RecievedDataCopy");
                }
            }
        }
        private TrackableCollection<C_RecievedDataCopy> _C_RecievedDataCopy;
    
        [DataMemberAttribute()]
        public TrackableCollection<C_ServerLoginChannel> C_ServerLoginChannel
        {
            get
            {
                if (_C_ServerLoginChannel == null)
                {
                    _C_ServerLoginChannel = new TrackableCollection<C_ServerLoginChannel>();
                    _C_ServerLoginChannel.CollectionChanged += FixupC_ServerLoginChannel;
                }
                return _C_ServerLoginChannel;
            }
            set
            {
                if (!ReferenceEquals(_C_ServerLoginChannel, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_C_ServerLoginChannel != null)
                    {
                        _C_ServerLoginChannel.CollectionChanged -= FixupC_ServerLoginChannel;
                        foreach (C_ServerLoginChannel item in _C_ServerLoginChannel)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _C_ServerLoginChannel = value;
                    if (_C_ServerLoginChannel != null)
                    {
                        _C_ServerLoginChannel.CollectionChanged += FixupC_ServerLoginChannel;
                        foreach (C_ServerLoginChannel item in _C_ServerLoginChannel)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_ServerLoginChannel");
                }
            }
        }
        private TrackableCollection<C_ServerLoginChannel> _C_ServerLoginChannel;
    
        [DataMemberAttribute()]
        public TrackableCollection<C_ServerLoginAbonent> C_ServerLoginAbonent
        {
            get
            {
                if (_C_ServerLoginAbonent == null)
                {
                    _C_ServerLoginAbonent = new TrackableCollection<C_ServerLoginAbonent>();
                    _C_ServerLoginAbonent.CollectionChanged += FixupC_ServerLoginAbonent;
                }
                return _C_ServerLoginAbonent;
            }
            set
            {
                if (!ReferenceEquals(_C_ServerLoginAbonent, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_C_ServerLoginAbonent != null)
                    {
                        _C_ServerLoginAbonent.CollectionChanged -= FixupC_ServerLoginAbonent;
                        foreach (C_ServerLoginAbonent item in _C_ServerLoginAbonent)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _C_ServerLoginAbonent = value;
                    if (_C_ServerLoginAbonent != null)
                    {
                        _C_ServerLoginAbonent.CollectionChanged += FixupC_ServerLoginAbonent;
                        foreach (C_ServerLoginAbonent item in _C_ServerLoginAbonent)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_ServerLoginAbonent");
                }
            }
        }
        private TrackableCollection<C_ServerLoginAbonent> _C_ServerLoginAbonent;

        #endregion
        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        protected virtual void OnPropertyChanged(String propertyName)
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
    
        protected virtual void OnNavigationPropertyChanged(String propertyName)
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

        #endregion
    
        #region ChangeTracker
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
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
        private ObjectChangeTracker _changeTracker;
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion
    
        #region Serialization Handling
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected bool IsDeserializing { get; private set; }

        #endregion
    
        #endregion
        #region Association Fixup
    
        protected virtual void ClearNavigationProperties()
        {
            this.C_Abonent = null;
            this.C_RecievedDataCopy.Clear();
            this.C_ServerLoginChannel.Clear();
            this.C_ServerLoginAbonent.Clear();
        }
    
        private void FixupC_Abonent(C_Abonent previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.C_ServerLogin.Contains(this))
            {
                previousValue.C_ServerLogin.Remove(this);
            }
    
            if (this.C_Abonent != null)
            {
                if (!this.C_Abonent.C_ServerLogin.Contains(this))
                {
                    this.C_Abonent.C_ServerLogin.Add(this);
                }
                cAbonentID = this.C_Abonent.id;
            }
            else if (!skipKeys)
            {
                cAbonentID = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_Abonent")
                    && ChangeTracker.OriginalValues["C_Abonent"] == this.C_Abonent)
                {
                    ChangeTracker.OriginalValues.Remove("C_Abonent");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_Abonent", previousValue);
                }
                if (this.C_Abonent != null && !this.C_Abonent.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_Abonent.StartTracking();
                }
            }
        }
    
        private void FixupC_RecievedDataCopy(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_RecievedDataCopy item in e.NewItems)
                {
                    item.C_ServerLogin = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_RecievedDataCopy", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_RecievedDataCopy item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_ServerLogin, this))
                    {
                        item.C_ServerLogin = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_RecievedDataCopy", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        private void FixupC_ServerLoginChannel(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_ServerLoginChannel item in e.NewItems)
                {
                    item.C_ServerLogin = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_ServerLoginChannel", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_ServerLoginChannel item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_ServerLogin, this))
                    {
                        item.C_ServerLogin = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_ServerLoginChannel", item);
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        private void FixupC_ServerLoginAbonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_ServerLoginAbonent item in e.NewItems)
                {
                    item.C_ServerLogin = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_ServerLoginAbonent", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_ServerLoginAbonent item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_ServerLogin, this))
                    {
                        item.C_ServerLogin = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_ServerLoginAbonent", item);
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion
    }
}
