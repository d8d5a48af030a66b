using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Data.Galretia.Model.Old
{
    #region Entities
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true), KnownType(typeof(DataOwnerQueryAbonent))]
    [KnownType(typeof(C_Abonent))]
    [KnownType(typeof(DataOwnerQueryValue))]
    public class DataOwnerQueryAbonent : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMemberAttribute()]
        public global::System.Guid DataOwnerQueryAbonentId
        {
            get
            {
                return _dataOwnerQueryAbonentId;
            }
            set
            {
                if (_dataOwnerQueryAbonentId != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property \'DataOwnerQueryAbonentId\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _dataOwnerQueryAbonentId = value;
                    OnPropertyChanged("DataOwnerQueryAbonentId");
                }
            }
        }
        private global::System.Guid _dataOwnerQueryAbonentId;
    
        [DataMemberAttribute()]
        public global::System.Guid DataOwnerQueryValueId
        {
            get
            {
                return _dataOwnerQueryValueId;
            }
            set
            {
                if (_dataOwnerQueryValueId != value)
                {
                    ChangeTracker.RecordOriginalValue("DataOwnerQueryValueId", _dataOwnerQueryValueId);
        
                    if (!IsDeserializing)
                    {
                        if (this.DataOwnerQueryValue != null && this.DataOwnerQueryValue.DataOwnerQueryValueId != value)
                        {
                            this.DataOwnerQueryValue = null;
                        }
                    }
                    _dataOwnerQueryValueId = value;
                    OnPropertyChanged("DataOwnerQueryValueId");
                }
            }
        }
        private global::System.Guid _dataOwnerQueryValueId;
    
        [DataMemberAttribute()]
        public string AbonentId
        {
            get
            {
                return _abonentId;
            }
            set
            {
                if (_abonentId != value)
                {
                    ChangeTracker.RecordOriginalValue("AbonentId", _abonentId);
        
                    if (!IsDeserializing)
                    {
                        if (this.C_Abonent != null && this.C_Abonent.id != value)
                        {
                            this.C_Abonent = null;
                        }
                    }
                    _abonentId = value;
                    OnPropertyChanged("AbonentId");
                }
            }
        }
        private string _abonentId;
    
        public override bool Equals(object obj)
        {
            var other = obj as DataOwnerQueryAbonent;
            if (other == null || global::System.Object.ReferenceEquals(this, other) || this.IsDeserializing)
            {
                return base.Equals(obj);
            }
            else
            {
                return this.DataOwnerQueryAbonentId.Equals(other.DataOwnerQueryAbonentId);
            }
        }
        public override int GetHashCode()
        {
            return this.DataOwnerQueryAbonentId.GetHashCode();
        }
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
                    var previousValue = _c_Abonent;
                    _c_Abonent = value;
                    FixupC_Abonent(previousValue);
                    OnNavigationPropertyChanged("C_Abonent");
                }
            }
        }
        private C_Abonent _c_Abonent;
    
        [DataMemberAttribute()]
        public DataOwnerQueryValue DataOwnerQueryValue
        {
            get
            {
                return _dataOwnerQueryValue;
            }
            set
            {
                if (!ReferenceEquals(_dataOwnerQueryValue, value))
                {
                    var previousValue = _dataOwnerQueryValue;
                    _dataOwnerQueryValue = value;
                    FixupDataOwnerQueryValue(previousValue);
                    OnNavigationPropertyChanged("DataOwnerQueryValue");
                }
            }
        }
        private DataOwnerQueryValue _dataOwnerQueryValue;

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
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        #endregion
    
        ObjectChangeTracker _changeTracker;
    
        [DataMemberAttribute()]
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
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        #endregion

        #region Association Fixup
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
            this.DataOwnerQueryValue = null;
        }

        private void FixupC_Abonent(C_Abonent previousValue)
        {
            if (previousValue != null)
            {
                previousValue.ChangeTracker.ObjectStateChanging -= HandleCascadeDelete;
            }
            if (this.C_Abonent != null)
            {
                this.C_Abonent.ChangeTracker.ObjectStateChanging += HandleCascadeDelete;
            }
    
            if (IsDeserializing)
            {
            }
            else
            {
                if (this.C_Abonent != null)
                {
                    AbonentId = this.C_Abonent.id;
                }
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    if (ChangeTracker.OriginalValues.ContainsKey("C_Abonent") && ChangeTracker.OriginalValues["C_Abonent"] == this.C_Abonent)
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
        }
        private void FixupDataOwnerQueryValue(DataOwnerQueryValue previousValue)
        {
            if (previousValue != null)
            {
                previousValue.ChangeTracker.ObjectStateChanging -= HandleCascadeDelete;
            }
            if (this.DataOwnerQueryValue != null)
            {
                this.DataOwnerQueryValue.ChangeTracker.ObjectStateChanging += HandleCascadeDelete;
            }
    
            if (IsDeserializing)
            {
            }
            else
            {
                if (this.DataOwnerQueryValue != null)
                {
                    DataOwnerQueryValueId = this.DataOwnerQueryValue.DataOwnerQueryValueId;
                }
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    if (ChangeTracker.OriginalValues.ContainsKey("DataOwnerQueryValue") && ChangeTracker.OriginalValues["DataOwnerQueryValue"] == this.DataOwnerQueryValue)
                    {
                        ChangeTracker.OriginalValues.Remove("DataOwnerQueryValue");
                    }
                    else
                    {
                        ChangeTracker.RecordOriginalValue("DataOwnerQueryValue", previousValue);
                    }
                    if (this.DataOwnerQueryValue != null && !this.DataOwnerQueryValue.ChangeTracker.ChangeTrackingEnabled)
                    {
                        this.DataOwnerQueryValue.StartTracking();
                    }
                }
            }
        }

        #endregion
    }
    
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true), KnownType(typeof(DataOwnerQueryValue))]
    [KnownType(typeof(DataOwnerQuery))]
    public class DataOwnerQueryValue : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMemberAttribute()]
        public global::System.Guid DataOwnerQueryValueId
        {
            get
            {
                return _dataOwnerQueryValueId;
            }
            set
            {
                if (_dataOwnerQueryValueId != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property \'DataOwnerQueryValueId\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _dataOwnerQueryValueId = value;
                    OnPropertyChanged("DataOwnerQueryValueId");
                }
            }
        }
        private global::System.Guid _dataOwnerQueryValueId;
    
        [DataMemberAttribute()]
        public global::System.Guid DataOwnerQueryId
        {
            get
            {
                return _dataOwnerQueryId;
            }
            set
            {
                if (_dataOwnerQueryId != value)
                {
                    ChangeTracker.RecordOriginalValue("DataOwnerQueryId", _dataOwnerQueryId);
        
                    if (!IsDeserializing)
                    {
                        if (this.DataOwnerQuery != null && this.DataOwnerQuery.DataOwnerQueryId != value)
                        {
                            this.DataOwnerQuery = null;
                        }
                    }
                    _dataOwnerQueryId = value;
                    OnPropertyChanged("DataOwnerQueryId");
                }
            }
        }
        private global::System.Guid _dataOwnerQueryId;
    
        [DataMemberAttribute()]
        public string Property1Value
        {
            get
            {
                return _property1Value;
            }
            set
            {
                if (_property1Value != value)
                {
                    _property1Value = value;
                    OnPropertyChanged("Property1Value");
                }
            }
        }
        private string _property1Value;
    
        [DataMemberAttribute()]
        public string Property2Value
        {
            get
            {
                return _property2Value;
            }
            set
            {
                if (_property2Value != value)
                {
                    _property2Value = value;
                    OnPropertyChanged("Property2Value");
                }
            }
        }
        private string _property2Value;
    
        [DataMemberAttribute()]
        public string Property3Value
        {
            get
            {
                return _property3Value;
            }
            set
            {
                if (_property3Value != value)
                {
                    _property3Value = value;
                    OnPropertyChanged("Property3Value");
                }
            }
        }
        private string _property3Value;
    
        public override bool Equals(object obj)
        {
            var other = obj as DataOwnerQueryValue;
            if (other == null || global::System.Object.ReferenceEquals(this, other) || this.IsDeserializing)
            {
                return base.Equals(obj);
            }
            else
            {
                return this.DataOwnerQueryValueId.Equals(other.DataOwnerQueryValueId);
            }
        }
        public override int GetHashCode()
        {
            return this.DataOwnerQueryValueId.GetHashCode();
        }
        #endregion
    
        #region Navigation Properties
    
        [DataMemberAttribute()]
        public DataOwnerQuery DataOwnerQuery
        {
            get
            {
                return _dataOwnerQuery;
            }
            set
            {
                if (!ReferenceEquals(_dataOwnerQuery, value))
                {
                    var previousValue = _dataOwnerQuery;
                    _dataOwnerQuery = value;
                    FixupDataOwnerQuery(previousValue);
                    OnNavigationPropertyChanged("DataOwnerQuery");
                }
            }
        }
        private DataOwnerQuery _dataOwnerQuery;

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
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        #endregion
    
        ObjectChangeTracker _changeTracker;
    
        [DataMemberAttribute()]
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
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        #endregion

        #region Association Fixup
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        protected virtual void ClearNavigationProperties()
        {
            this.DataOwnerQuery = null;
        }

        private void FixupDataOwnerQuery(DataOwnerQuery previousValue)
        {
            if (previousValue != null)
            {
                previousValue.ChangeTracker.ObjectStateChanging -= HandleCascadeDelete;
            }
            if (this.DataOwnerQuery != null)
            {
                this.DataOwnerQuery.ChangeTracker.ObjectStateChanging += HandleCascadeDelete;
            }
    
            if (IsDeserializing)
            {
            }
            else
            {
                if (this.DataOwnerQuery != null)
                {
                    DataOwnerQueryId = this.DataOwnerQuery.DataOwnerQueryId;
                }
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    if (ChangeTracker.OriginalValues.ContainsKey("DataOwnerQuery") && ChangeTracker.OriginalValues["DataOwnerQuery"] == this.DataOwnerQuery)
                    {
                        ChangeTracker.OriginalValues.Remove("DataOwnerQuery");
                    }
                    else
                    {
                        ChangeTracker.RecordOriginalValue("DataOwnerQuery", previousValue);
                    }
                    if (this.DataOwnerQuery != null && !this.DataOwnerQuery.ChangeTracker.ChangeTrackingEnabled)
                    {
                        this.DataOwnerQuery.StartTracking();
                    }
                }
            }
        }

        #endregion
    }

    #endregion
}
