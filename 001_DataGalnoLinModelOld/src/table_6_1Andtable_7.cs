namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    #line 1 "Model1.Designer.cs"
    [DataContract(IsReference=true)]
    [KnownType(typeof(District))]
    [KnownType(typeof(Ter))]
    public class table_6_1 : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        private string _id;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string id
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
        private string _terId;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TerId
        {
            get
            {
                return _terId;
            }
            set
            {
                if (_terId != value)
                {
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    if (!IsDeserializing)
                    {
                        if (this.Ter != null && this.Ter.id != value)
                        {
                            this.Ter = null;
                        }
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private string _districtId;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DistrictId
        {
            get
            {
                return _districtId;
            }
            set
            {
                if (_districtId != value)
                {
                    ChangeTracker.RecordOriginalValue("DistrictId", _districtId);
                    if (!IsDeserializing)
                    {
                        if (this.District != null && this.District.DistrictId != value)
                        {
                            this.District = null;
                        }
                    }
                    _districtId = value;
                    OnPropertyChanged("DistrictId");
                }
            }
        }
        private Nullable<int> _nDaysKpo1;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nDaysKpo1
        {
            get
            {
                return _nDaysKpo1;
            }
            set
            {
                if (_nDaysKpo1 != value)
                {
                    _nDaysKpo1 = value;
                    OnPropertyChanged("nDaysKpo1");
                }
            }
        }
        private Nullable<int> _nFiresKpo1;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nFiresKpo1
        {
            get
            {
                return _nFiresKpo1;
            }
            set
            {
                if (_nFiresKpo1 != value)
                {
                    _nFiresKpo1 = value;
                    OnPropertyChanged("nFiresKpo1");
                }
            }
        }
        private Nullable<int> _nDaysKpo2;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nDaysKpo2
        {
            get
            {
                return _nDaysKpo2;
            }
            set
            {
                if (_nDaysKpo2 != value)
                {
                    _nDaysKpo2 = value;
                    OnPropertyChanged("nDaysKpo2");
                }
            }
        }
        private Nullable<int> _nFiresKpo2;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nFiresKpo2
        {
            get
            {
                return _nFiresKpo2;
            }
            set
            {
                if (_nFiresKpo2 != value)
                {
                    _nFiresKpo2 = value;
                    OnPropertyChanged("nFiresKpo2");
                }
            }
        }
        private Nullable<int> _nDaysKpo3;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nDaysKpo3
        {
            get
            {
                return _nDaysKpo3;
            }
            set
            {
                if (_nDaysKpo3 != value)
                {
                    _nDaysKpo3 = value;
                    OnPropertyChanged("nDaysKpo3");
                }
            }
        }
        private Nullable<int> _nFiresKpo3;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nFiresKpo3
        {
            get
            {
                return _nFiresKpo3;
            }
            set
            {
                if (_nFiresKpo3 != value)
                {
                    _nFiresKpo3 = value;
                    OnPropertyChanged("nFiresKpo3");
                }
            }
        }
        private Nullable<int> _nDaysKpo4;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nDaysKpo4
        {
            get
            {
                return _nDaysKpo4;
            }
            set
            {
                if (_nDaysKpo4 != value)
                {
                    _nDaysKpo4 = value;
                    OnPropertyChanged("nDaysKpo4");
                }
            }
        }
        private Nullable<int> _nFiresKpo4;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nFiresKpo4
        {
            get
            {
                return _nFiresKpo4;
            }
            set
            {
                if (_nFiresKpo4 != value)
                {
                    _nFiresKpo4 = value;
                    OnPropertyChanged("nFiresKpo4");
                }
            }
        }
        private Nullable<int> _nDaysKpo5;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nDaysKpo5
        {
            get
            {
                return _nDaysKpo5;
            }
            set
            {
                if (_nDaysKpo5 != value)
                {
                    _nDaysKpo5 = value;
                    OnPropertyChanged("nDaysKpo5");
                }
            }
        }
        private Nullable<int> _nFiresKpo5;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nFiresKpo5
        {
            get
            {
                return _nFiresKpo5;
            }
            set
            {
                if (_nFiresKpo5 != value)
                {
                    _nFiresKpo5 = value;
                    OnPropertyChanged("nFiresKpo5");
                }
            }
        }

        private Nullable<int> _nObnAvia;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nObnAvia
        {
            get
            {
                return _nObnAvia;
            }
            set
            {
                if (_nObnAvia != value)
                {
                    _nObnAvia = value;
                    OnPropertyChanged("nObnAvia");
                }
            }
        }
        private decimal _nYear;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal nYear
        {
            get
            {
                return _nYear;
            }
            set
            {
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }
        private Nullable<System.DateTime> _dateBegin;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<System.DateTime> DateBegin
        {
            get
            {
                return _dateBegin;
            }
            set
            {
                if (_dateBegin != value)
                {
                    _dateBegin = value;
                    OnPropertyChanged("DateBegin");
                }
            }
        }
        private Nullable<System.DateTime> _dateEnd;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<System.DateTime> DateEnd
        {
            get
            {
                return _dateEnd;
            }
            set
            {
                if (_dateEnd != value)
                {
                    _dateEnd = value;
                    OnPropertyChanged("DateEnd");
                }
            }
        }

        private District _district;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public District District
        {
            get
            {
                return _district;
            }
            set
            {
                if (!ReferenceEquals(_district, value))
                {
                    var previousValue = _district;
                    _district = value;
                    FixupDistrict(previousValue);
                    OnNavigationPropertyChanged("District");
                }
            }
        }
        private Ter _ter;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Ter Ter
        {
            get
            {
                return _ter;
            }
            set
            {
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    _ter = value;
                    FixupTer(previousValue);
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            var handler = _propertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            var handler = _propertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        protected bool IsDeserializing { get; private set; }

        [global::System.Runtime.Serialization.OnDeserializing()]
        public void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [global::System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties() {
            this.District = null;
            this.Ter = null;
        }

        private void FixupDistrict(District previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.table_6_1.Contains(this))
            {
                previousValue.table_6_1.Remove(this);
            }
    
            if (this.District != null)
            {
                if (!this.District.table_6_1.Contains(this))
                {
                    this.District.table_6_1.Add(this);
                }
                DistrictId = this.District.DistrictId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("District")
                    && ChangeTracker.OriginalValues["District"] == this.District)
                {
                    ChangeTracker.OriginalValues.Remove("District");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("District", previousValue);
                }
                if (this.District != null && !this.District.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.District.StartTracking();
                }
            }
        }
        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.table_6_1.Contains(this))
            {
                previousValue.table_6_1.Remove(this);
            }
    
            if (this.Ter != null)
            {
                if (!this.Ter.table_6_1.Contains(this))
                {
                    this.Ter.table_6_1.Add(this);
                }
                TerId = this.Ter.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && ChangeTracker.OriginalValues["Ter"] == this.Ter)
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                if (this.Ter != null && !this.Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Ter.StartTracking();
                }
            }
        }
    }

}

namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    #line 1 "Model1.Designer.cs"
    [DataContract(IsReference=true)]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Ter))]
    public class table_7 : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        private string _id;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string id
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
        private string _ter;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ter
        {
            get
            {
                return _ter;
            }
            set
            {
                if (_ter != value)
                {
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
                        if (Ter1 != null && Ter1.id != value)
                        {
                            Ter1 = null;
                        }
                    }
                    _ter = value;
                    OnPropertyChanged("ter");
                }
            }
        }
        private decimal _nYear;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal nYear
        {
            get
            {
                return _nYear;
            }
            set
            {
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }
        private string _cVed;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string cVed
        {
            get
            {
                return _cVed;
            }
            set
            {
                if (_cVed != value)
                {
                    _cVed = value;
                    OnPropertyChanged("cVed");
                }
            }
        }
        private Nullable<decimal> _nPl;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<decimal> nPl
        {
            get
            {
                return _nPl;
            }
            set
            {
                if (_nPl != value)
                {
                    _nPl = value;
                    OnPropertyChanged("nPl");
                }
            }
        }
        private Nullable<decimal> _nZatr;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<decimal> nZatr
        {
            get
            {
                return _nZatr;
            }
            set
            {
                if (_nZatr != value)
                {
                    _nZatr = value;
                    OnPropertyChanged("nZatr");
                }
            }
        }
        private Nullable<decimal> _nPoluch;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<decimal> nPoluch
        {
            get
            {
                return _nPoluch;
            }
            set
            {
                if (_nPoluch != value)
                {
                    _nPoluch = value;
                    OnPropertyChanged("nPoluch");
                }
            }
        }
        private string _prinadId;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PrinadId
        {
            get
            {
                return _prinadId;
            }
            set
            {
                if (_prinadId != value)
                {
                    ChangeTracker.RecordOriginalValue("PrinadId", _prinadId);
                    if (!IsDeserializing)
                    {
                        if (this.Prinad != null && this.Prinad.id != value)
                        {
                            this.Prinad = null;
                        }
                    }
                    _prinadId = value;
                    OnPropertyChanged("PrinadId");
                }
            }
        }
        private Ter _ter1;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Ter Ter1
        {
            get
            {
                return _ter1;
            }
            set
            {
                if (!ReferenceEquals(_ter1, value))
                {
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Prinad _prinad;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Prinad Prinad
        {
            get
            {
                return _prinad;
            }
            set
            {
                if (!ReferenceEquals(_prinad, value))
                {
                    var previousValue = _prinad;
                    _prinad = value;
                    FixupPrinad(previousValue);
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            var handler = _propertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            var handler = _propertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        protected bool IsDeserializing { get; private set; }

        [global::System.Runtime.Serialization.OnDeserializing()]
        public void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [global::System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties() {
            Ter1 = null;
            this.Prinad = null;
        }

        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.table_7.Contains(this))
            {
                previousValue.table_7.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.table_7.Contains(this))
                {
                    Ter1.table_7.Add(this);
                }
                ter = Ter1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && ChangeTracker.OriginalValues["Ter1"] == Ter1)
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }
        private void FixupPrinad(Prinad previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.table_7.Contains(this))
            {
                previousValue.table_7.Remove(this);
            }
    
            if (this.Prinad != null)
            {
                if (!this.Prinad.table_7.Contains(this))
                {
                    this.Prinad.table_7.Add(this);
                }
                PrinadId = this.Prinad.id;
            }
            else if(!skipKeys)
            {
                PrinadId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && ChangeTracker.OriginalValues["Prinad"] == this.Prinad)
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                if (this.Prinad != null && !this.Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Prinad.StartTracking();
                }
            }
        }
    }

}
