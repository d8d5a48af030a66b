#pragma warning disable 1591

namespace Data.GalnoLin.Model.Old
{
    // No Metadata Documentation available.
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(C_ServerLogin))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Abonent))]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class C_ServerLoginAbonent : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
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
        public string idAbonent
        {
            get
            {
                return _idAbonent;
            }
            set
            {
                if (_idAbonent != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new global::System.InvalidOperationException("The property 'idAbonent' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    if (!IsDeserializing)
                    {
                        if (this.C_Abonent != null && this.C_Abonent.id != value)
                        {
                            this.C_Abonent = null;
                        }
                    }
                    _idAbonent = value;
                    OnPropertyChanged("idAbonent");
                }
            }
        }
        private string _idAbonent;
    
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
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte nSortOrder
        {
            get
            {
                return _nSortOrder;
            }
            set
            {
                if (_nSortOrder != value)
                {
                    _nSortOrder = value;
                    OnPropertyChanged("nSortOrder");
                }
            }
        }
        private byte _nSortOrder;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool lSelected
        {
            get
            {
                return _lSelected;
            }
            set
            {
                if (_lSelected != value)
                {
                    _lSelected = value;
                    OnPropertyChanged("lSelected");
                }
            }
        }
        private bool _lSelected;

        #endregion

        #region Navigation Properties
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public C_Abonent C_Abonent
        {
            get
            {
                return _c_Abonent;
            }
            set
            {
                if (!object.ReferenceEquals(_c_Abonent, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added &&
                        value != null && idAbonent != value.id)
                    {
                        throw new global::System.InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    var previousValue = _c_Abonent;
                    _c_Abonent = value;
                    FixupC_Abonent(previousValue);
                    OnNavigationPropertyChanged("C_Abonent");
                }
            }
        }
        private C_Abonent _c_Abonent;
    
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
            this.C_Abonent = null;
            this.C_ServerLogin = null;
        }

        #endregion
    
        #region Association Fixup
    
        private void FixupC_Abonent(C_Abonent previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.C_ServerLoginAbonent.Contains(this))
            {
                previousValue.C_ServerLoginAbonent.Remove(this);
            }
    
            if (C_Abonent != null)
            {
                if (!C_Abonent.C_ServerLoginAbonent.Contains(this))
                {
                    C_Abonent.C_ServerLoginAbonent.Add(this);
                }
                if (idAbonent != C_Abonent.id)
                {
                    idAbonent = C_Abonent.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_Abonent")
                    && ChangeTracker.OriginalValues["C_Abonent"] == C_Abonent)
                {
                    ChangeTracker.OriginalValues.Remove("C_Abonent");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_Abonent", previousValue);
                }
                if (C_Abonent != null && !C_Abonent.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_Abonent.StartTracking();
                }
            }
        }
    
        private void FixupC_ServerLogin(C_ServerLogin previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.C_ServerLoginAbonent.Contains(this))
            {
                previousValue.C_ServerLoginAbonent.Remove(this);
            }
    
            if (C_ServerLogin != null)
            {
                if (!C_ServerLogin.C_ServerLoginAbonent.Contains(this))
                {
                    C_ServerLogin.C_ServerLoginAbonent.Add(this);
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
