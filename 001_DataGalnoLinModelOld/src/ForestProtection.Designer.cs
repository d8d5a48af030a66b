using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    #region Entities
    [DataContractAttribute(IsReference=true)]
    [KnownType(typeof(Data.GalnoLin.Model.Old.Ter))]
    public class ForestProtection : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMemberAttribute()]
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
                        throw new InvalidOperationException("The property '" + "id" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        [DataMemberAttribute()]
        public string id_ter
        {
            get
            {
                return _id_ter;
            }
            set
            {
                if (_id_ter != value)
                {
                    ChangeTracker.RecordOriginalValue("id_ter", _id_ter);
                    if (!IsDeserializing)
                    {
                        if (this.Ter != null && this.Ter.id != value)
                        {
                            this.Ter = null;
                        }
                    }
                    _id_ter = value;
                    OnPropertyChanged("id_ter");
                }
            }
        }
        private string _id_ter;
    
        [DataMemberAttribute()]
        public byte type
        {
            get
            {
                return _type;
            }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged("type");
                }
            }
        }
        private byte _type;
    
        [DataMemberAttribute()]
        public decimal year
        {
            get
            {
                return _year;
            }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("year");
                }
            }
        }
        private decimal _year;
    
        [DataMemberAttribute()]
        public Nullable<byte> month
        {
            get
            {
                return _month;
            }
            set
            {
                if (_month != value)
                {
                    _month = value;
                    OnPropertyChanged("month");
                }
            }
        }
        private Nullable<byte> _month;
    
        [DataMemberAttribute()]
        public Nullable<byte> day
        {
            get
            {
                return _day;
            }
            set
            {
                if (_day != value)
                {
                    _day = value;
                    OnPropertyChanged("day");
                }
            }
        }
        private Nullable<byte> _day;
    
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> dEdit
        {
            get
            {
                return _dEdit;
            }
            set
            {
                if (_dEdit != value)
                {
                    _dEdit = value;
                    OnPropertyChanged("dEdit");
                }
            }
        }
        private Nullable<global::System.DateTime> _dEdit;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n1p
        {
            get
            {
                return _n1p;
            }
            set
            {
                if (_n1p != value)
                {
                    _n1p = value;
                    OnPropertyChanged("n1p");
                }
            }
        }
        private Nullable<decimal> _n1p;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n2p
        {
            get
            {
                return _n2p;
            }
            set
            {
                if (_n2p != value)
                {
                    _n2p = value;
                    OnPropertyChanged("n2p");
                }
            }
        }
        private Nullable<decimal> _n2p;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n3p
        {
            get
            {
                return _n3p;
            }
            set
            {
                if (_n3p != value)
                {
                    _n3p = value;
                    OnPropertyChanged("n3p");
                }
            }
        }
        private Nullable<decimal> _n3p;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n4p
        {
            get
            {
                return _n4p;
            }
            set
            {
                if (_n4p != value)
                {
                    _n4p = value;
                    OnPropertyChanged("n4p");
                }
            }
        }
        private Nullable<decimal> _n4p;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n5p
        {
            get
            {
                return _n5p;
            }
            set
            {
                if (_n5p != value)
                {
                    _n5p = value;
                    OnPropertyChanged("n5p");
                }
            }
        }
        private Nullable<decimal> _n5p;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n6p
        {
            get
            {
                return _n6p;
            }
            set
            {
                if (_n6p != value)
                {
                    _n6p = value;
                    OnPropertyChanged("n6p");
                }
            }
        }
        private Nullable<decimal> _n6p;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n7p
        {
            get
            {
                return _n7p;
            }
            set
            {
                if (_n7p != value)
                {
                    _n7p = value;
                    OnPropertyChanged("n7p");
                }
            }
        }
        private Nullable<decimal> _n7p;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n8p
        {
            get
            {
                return _n8p;
            }
            set
            {
                if (_n8p != value)
                {
                    _n8p = value;
                    OnPropertyChanged("n8p");
                }
            }
        }
        private Nullable<decimal> _n8p;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n9p
        {
            get
            {
                return _n9p;
            }
            set
            {
                if (_n9p != value)
                {
                    _n9p = value;
                    OnPropertyChanged("n9p");
                }
            }
        }
        private Nullable<decimal> _n9p;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n10p
        {
            get
            {
                return _n10p;
            }
            set
            {
                if (_n10p != value)
                {
                    _n10p = value;
                    OnPropertyChanged("n10p");
                }
            }
        }
        private Nullable<decimal> _n10p;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n11p
        {
            get
            {
                return _n11p;
            }
            set
            {
                if (_n11p != value)
                {
                    _n11p = value;
                    OnPropertyChanged("n11p");
                }
            }
        }
        private Nullable<decimal> _n11p;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n12p
        {
            get
            {
                return _n12p;
            }
            set
            {
                if (_n12p != value)
                {
                    _n12p = value;
                    OnPropertyChanged("n12p");
                }
            }
        }
        private Nullable<decimal> _n12p;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n1f
        {
            get
            {
                return _n1f;
            }
            set
            {
                if (_n1f != value)
                {
                    _n1f = value;
                    OnPropertyChanged("n1f");
                }
            }
        }
        private Nullable<decimal> _n1f;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n2f
        {
            get
            {
                return _n2f;
            }
            set
            {
                if (_n2f != value)
                {
                    _n2f = value;
                    OnPropertyChanged("n2f");
                }
            }
        }
        private Nullable<decimal> _n2f;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n3f
        {
            get
            {
                return _n3f;
            }
            set
            {
                if (_n3f != value)
                {
                    _n3f = value;
                    OnPropertyChanged("n3f");
                }
            }
        }
        private Nullable<decimal> _n3f;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n4f
        {
            get
            {
                return _n4f;
            }
            set
            {
                if (_n4f != value)
                {
                    _n4f = value;
                    OnPropertyChanged("n4f");
                }
            }
        }
        private Nullable<decimal> _n4f;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n5f
        {
            get
            {
                return _n5f;
            }
            set
            {
                if (_n5f != value)
                {
                    _n5f = value;
                    OnPropertyChanged("n5f");
                }
            }
        }
        private Nullable<decimal> _n5f;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n6f
        {
            get
            {
                return _n6f;
            }
            set
            {
                if (_n6f != value)
                {
                    _n6f = value;
                    OnPropertyChanged("n6f");
                }
            }
        }
        private Nullable<decimal> _n6f;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n7f
        {
            get
            {
                return _n7f;
            }
            set
            {
                if (_n7f != value)
                {
                    _n7f = value;
                    OnPropertyChanged("n7f");
                }
            }
        }
        private Nullable<decimal> _n7f;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n8f
        {
            get
            {
                return _n8f;
            }
            set
            {
                if (_n8f != value)
                {
                    _n8f = value;
                    OnPropertyChanged("n8f");
                }
            }
        }
        private Nullable<decimal> _n8f;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n9f
        {
            get
            {
                return _n9f;
            }
            set
            {
                if (_n9f != value)
                {
                    _n9f = value;
                    OnPropertyChanged("n9f");
                }
            }
        }
        private Nullable<decimal> _n9f;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n10f
        {
            get
            {
                return _n10f;
            }
            set
            {
                if (_n10f != value)
                {
                    _n10f = value;
                    OnPropertyChanged("n10f");
                }
            }
        }
        private Nullable<decimal> _n10f;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n11f
        {
            get
            {
                return _n11f;
            }
            set
            {
                if (_n11f != value)
                {
                    _n11f = value;
                    OnPropertyChanged("n11f");
                }
            }
        }
        private Nullable<decimal> _n11f;
    
        [DataMemberAttribute()]
        public Nullable<decimal> n12f
        {
            get
            {
                return _n12f;
            }
            set
            {
                if (_n12f != value)
                {
                    _n12f = value;
                    OnPropertyChanged("n12f");
                }
            }
        }
        private Nullable<decimal> _n12f;

        #endregion

        #region Navigation Properties
    
        [DataMemberAttribute()]
        public Data.GalnoLin.Model.Old.Ter Ter
        {
            get
            {
                return _Ter;
            }
            set
            {
                if (!ReferenceEquals(_Ter, value))
                {
                    var previousValue = _Ter;
                    _Ter = value;
                    FixupTer(previousValue);
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Data.GalnoLin.Model.Old.Ter _Ter;

        #endregion
        #region ChangeTracking
    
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
        private ObjectChangeTracker _changeTracker;
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            this.Ter = null;
        }
    
        private void FixupTer(Data.GalnoLin.Model.Old.Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ForestProtection.Contains(this))
            {
                previousValue.ForestProtection.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.ForestProtection.Contains(this))
                {
                    Ter.ForestProtection.Add(this);
                }
                id_ter = Ter.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && (ChangeTracker.OriginalValues["Ter"] == Ter))
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }

        #endregion
    }
    #endregion
    
}
