#pragma warning disable 1591

namespace Data.GalnoLin.Model.Old
{
    // No Metadata Documentation available.
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(C_ChannelSub))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(C_ServerLogin))]
    public class C_ServerLoginChannel : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string cServerLoginID
        {
            get
            {
                return _cServerLoginID;
            }
            set
            {
                if (_cServerLoginID != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new global::System.InvalidOperationException("The property 'cServerLoginID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    if (!IsDeserializing)
                    {
                        if (this.C_ServerLogin != null && this.C_ServerLogin.id != value)
                        {
                            this.C_ServerLogin = null;
                        }
                    }
                    _cServerLoginID = value;
                    OnPropertyChanged("cServerLoginID");
                }
            }
        }
        private string _cServerLoginID;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte nChannelSubID
        {
            get
            {
                return _nChannelSubID;
            }
            set
            {
                if (_nChannelSubID != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new global::System.InvalidOperationException("The property 'nChannelSubID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    if (!IsDeserializing)
                    {
                        if (this.C_ChannelSub != null && this.C_ChannelSub.id != value)
                        {
                            this.C_ChannelSub = null;
                        }
                    }
                    _nChannelSubID = value;
                    OnPropertyChanged("nChannelSubID");
                }
            }
        }
        private byte _nChannelSubID;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool lState
        {
            get
            {
                return _lState;
            }
            set
            {
                if (_lState != value)
                {
                    _lState = value;
                    OnPropertyChanged("lState");
                }
            }
        }
        private bool _lState;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private int _id;

        #endregion

        #region Navigation Properties
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public C_ChannelSub C_ChannelSub
        {
            get
            {
                return _c_ChannelSub;
            }
            set
            {
                if (!object.ReferenceEquals(_c_ChannelSub, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added &&
                        value != null && nChannelSubID != value.id)
                    {
                        throw new global::System.InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    var previousValue = _c_ChannelSub;
                    _c_ChannelSub = value;
                    FixupC_ChannelSub(previousValue);
                    OnNavigationPropertyChanged("C_ChannelSub");
                }
            }
        }
        private C_ChannelSub _c_ChannelSub;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public C_ServerLogin C_ServerLogin
        {
            get
            {
                return _c_ServerLogin;
            }
            set
            {
                if (!object.ReferenceEquals(_c_ServerLogin, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added &&
                        value != null && cServerLoginID != value.id)
                    {
                        throw new global::System.InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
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
    
        #region INotifyPropertyChanged Members
    
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        #endregion

        #region IObjectWithChangeTracker Members

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        #endregion

        #region ComplexTypeChangeTrackingExtended

        #endregion

        #region ComplexTypeChangeTracking

        #endregion

        #region NavigationPropertyChangeTracking
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #endregion
    
        #region ChangeTracking Methods
    
        protected bool IsDeserializing { get; private set; }

        [global::System.Runtime.Serialization.OnDeserializingAttribute()]
        public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [global::System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
        	ChangeTracker.ChangeTrackingEnabled = true;
        }
    
    	// This entity type is the dependent end in at least one association that performs cascade deletes.
    	// This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        protected virtual void ClearNavigationProperties()
        {
            this.C_ChannelSub = null;
            this.C_ServerLogin = null;
        }

        #endregion
    
        #region Association Fixup
    
        private void FixupC_ChannelSub(C_ChannelSub previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.C_ServerLoginChannel.Contains(this))
            {
                previousValue.C_ServerLoginChannel.Remove(this);
            }
    
            if (C_ChannelSub != null)
            {
                if (!C_ChannelSub.C_ServerLoginChannel.Contains(this))
                {
                    C_ChannelSub.C_ServerLoginChannel.Add(this);
                }
                if (nChannelSubID != C_ChannelSub.id)
                {
                    nChannelSubID = C_ChannelSub.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_ChannelSub")
                    && ChangeTracker.OriginalValues["C_ChannelSub"] == C_ChannelSub)
                {
                    ChangeTracker.OriginalValues.Remove("C_ChannelSub");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_ChannelSub", previousValue);
                }
                if (C_ChannelSub != null && !C_ChannelSub.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_ChannelSub.StartTracking();
                }
            }
        }
    
        private void FixupC_ServerLogin(C_ServerLogin previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.C_ServerLoginChannel.Contains(this))
            {
                previousValue.C_ServerLoginChannel.Remove(this);
            }
    
            if (C_ServerLogin != null)
            {
                if (!C_ServerLogin.C_ServerLoginChannel.Contains(this))
                {
                    C_ServerLogin.C_ServerLoginChannel.Add(this);
                }
                if (cServerLoginID != C_ServerLogin.id)
                {
                    cServerLoginID = C_ServerLogin.id;
                }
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

        #region Validation

        #endregion
    }
}
