namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContractAttribute(IsReference=true)]
    [KnownTypeAttribute(typeof(Prinad1))]
    [KnownTypeAttribute(typeof(avia_21_Month))]
    [KnownTypeAttribute(typeof(avia_22_KrupFire))]
    [KnownTypeAttribute(typeof(Avia_23))]
    [KnownTypeAttribute(typeof(avia_21_day))]
    public class Prinad1 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public decimal cod
        {
            get
            {
                return _cod;
            }
            set
            {
                if (_cod != value)
                {
                    _cod = value;
                    OnPropertyChanged("cod");
                }
            }
        }
        private decimal _cod;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("name");
                }
            }
        }
        private string _name;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public string sokr
        {
            get
            {
                return _sokr;
            }
            set
            {
                if (_sokr != value)
                {
                    _sokr = value;
                    OnPropertyChanged("sokr");
                }
            }
        }
        private string _sokr;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<bool> act
        {
            get
            {
                return _act;
            }
            set
            {
                if (_act != value)
                {
                    _act = value;
                    OnPropertyChanged("act");
                }
            }
        }
        private Nullable<bool> _act;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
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
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<decimal> year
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
        private Nullable<decimal> _year;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public string name_god
        {
            get
            {
                return _name_god;
            }
            set
            {
                if (_name_god != value)
                {
                    _name_god = value;
                    OnPropertyChanged("name_god");
                }
            }
        }
        private string _name_god;

        #endregion

        #region Object-level Equality Overrides

        public override bool Equals(object obj)
        {
            Prinad1 entity = obj as Prinad1;

            if ((entity == null) || IsDeserializing) return base.Equals(obj);
            if (this.id == null) return base.Equals(obj);
            return this.id.Equals(entity.id);
        }

        public override int GetHashCode()
        {
            if (this.id == null) return base.GetHashCode();
            return this.id.GetHashCode();
        }

        #endregion
        #region Navigation Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_21_Month> avia_21_Month
        {
            get
            {
                if ((_avia_21_Month == null))
                {
                    _avia_21_Month = new TrackableCollection<avia_21_Month>();
                    _avia_21_Month.CollectionChanged += new NotifyCollectionChangedEventHandler(Fixupavia_21_Month);
                }
                return _avia_21_Month;
            }
            set
            {
                if (!ReferenceEquals(_avia_21_Month, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((_avia_21_Month != null))
                    {
                        _avia_21_Month.CollectionChanged -= new NotifyCollectionChangedEventHandler(Fixupavia_21_Month);
                    }
                    _avia_21_Month = value;
                    if ((_avia_21_Month != null))
                    {
                        _avia_21_Month.CollectionChanged += new NotifyCollectionChangedEventHandler(Fixupavia_21_Month);
                    }
                    OnNavigationPropertyChanged("avia_21_Month");
                }
            }
        }
        private TrackableCollection<avia_21_Month> _avia_21_Month;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_22_KrupFire> avia_22_KrupFire
        {
            get
            {
                if ((_avia_22_KrupFire == null))
                {
                    _avia_22_KrupFire = new TrackableCollection<avia_22_KrupFire>();
                    _avia_22_KrupFire.CollectionChanged += new NotifyCollectionChangedEventHandler(Fixupavia_22_KrupFire);
                }
                return _avia_22_KrupFire;
            }
            set
            {
                if (!ReferenceEquals(_avia_22_KrupFire, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((_avia_22_KrupFire != null))
                    {
                        _avia_22_KrupFire.CollectionChanged -= new NotifyCollectionChangedEventHandler(Fixupavia_22_KrupFire);
                    }
                    _avia_22_KrupFire = value;
                    if ((_avia_22_KrupFire != null))
                    {
                        _avia_22_KrupFire.CollectionChanged += new NotifyCollectionChangedEventHandler(Fixupavia_22_KrupFire);
                    }
                    OnNavigationPropertyChanged("avia_22_KrupFire");
                }
            }
        }
        private TrackableCollection<avia_22_KrupFire> _avia_22_KrupFire;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<Avia_23> Avia_23
        {
            get
            {
                if ((_avia_23 == null))
                {
                    _avia_23 = new TrackableCollection<Avia_23>();
                    _avia_23.CollectionChanged += new NotifyCollectionChangedEventHandler(FixupAvia_23);
                }
                return _avia_23;
            }
            set
            {
                if (!ReferenceEquals(_avia_23, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((_avia_23 != null))
                    {
                        _avia_23.CollectionChanged -= new NotifyCollectionChangedEventHandler(FixupAvia_23);
                    }
                    _avia_23 = value;
                    if ((_avia_23 != null))
                    {
                        _avia_23.CollectionChanged += new NotifyCollectionChangedEventHandler(FixupAvia_23);
                    }
                    OnNavigationPropertyChanged("Avia_23");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_23;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_21_day> avia_21_day
        {
            get
            {
                if ((_avia_21_day == null))
                {
                    _avia_21_day = new TrackableCollection<avia_21_day>();
                    _avia_21_day.CollectionChanged += new NotifyCollectionChangedEventHandler(Fixupavia_21_day);
                }
                return _avia_21_day;
            }
            set
            {
                if (!ReferenceEquals(_avia_21_day, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((_avia_21_day != null))
                    {
                        _avia_21_day.CollectionChanged -= new NotifyCollectionChangedEventHandler(Fixupavia_21_day);
                    }
                    _avia_21_day = value;
                    if ((_avia_21_day != null))
                    {
                        _avia_21_day.CollectionChanged += new NotifyCollectionChangedEventHandler(Fixupavia_21_day);
                    }
                    OnNavigationPropertyChanged("avia_21_day");
                }
            }
        }
        private TrackableCollection<avia_21_day> _avia_21_day;

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raises the PropertyChanged event with the provided arguments
        /// and marks the object as modified unless it is added or deleted.
        /// </summary>
        /// <param name="propertyName">Name of the property for which changes are being notified.</param>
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

        /// <summary>
        /// Raises the PropertyChanged event with the provided arguments.
        /// This is used when a navigation property changes.
        /// </summary>
        /// <param name="propertyName">Name of the property for which changes are being notified.</param>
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

        #region ObjectChangeTracker

        /// <summary>
        /// Holds change-tracking metadata for this object, which includes information about
        /// original values, changes, and navigations marked as altered.
        /// </summary>
        [DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if ((_changeTracker == null))
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                if ((_changeTracker != null))
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if ((_changeTracker != null))
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Clears the navigation properties when the object is being deleted.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region Deserialization Methods

        /// <summary>
        /// Indicates if object graph is being deserialized.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Method called before this object is deserialized.
        /// </summary>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            this.IsDeserializing = true;
        }
    
        /// <summary>
        /// Method called after this object has been deserialized.
        /// Resets the ChangeTracker to start tracking changes.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            this.IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion
        #region Fixup Methods
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.avia_21_Month.Clear();
            this.avia_22_KrupFire.Clear();
            this.Avia_23.Clear();
            this.avia_21_day.Clear();
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private void Fixupavia_21_Month(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (avia_21_Month item in e.NewItems)
                {
                    item.Prinad1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_21_Month", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (avia_21_Month item in e.OldItems)
                {
                    if (ReferenceEquals(item.Prinad1, this))
                    {
                        item.Prinad1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_Month", item);
                    }
                }
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private void Fixupavia_22_KrupFire(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (avia_22_KrupFire item in e.NewItems)
                {
                    item.Prinad1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (avia_22_KrupFire item in e.OldItems)
                {
                    if (ReferenceEquals(item.Prinad1, this))
                    {
                        item.Prinad1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private void FixupAvia_23(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Prinad1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_23", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Prinad1, this))
                    {
                        item.Prinad1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_23", item);
                    }
                }
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private void Fixupavia_21_day(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (avia_21_day item in e.NewItems)
                {
                    item.Prinad = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_21_day", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (avia_21_day item in e.OldItems)
                {
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_day", item);
                    }
                }
            }
        }

        #endregion

    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContractAttribute(IsReference=true)]
    [KnownTypeAttribute(typeof(Radiogram))]
    [KnownTypeAttribute(typeof(DinRadiogram))]
    public class Radiogram : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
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
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public string cName
        {
            get
            {
                return _cName;
            }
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
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<bool> lAct
        {
            get
            {
                return _lAct;
            }
            set
            {
                if (_lAct != value)
                {
                    _lAct = value;
                    OnPropertyChanged("lAct");
                }
            }
        }
        private Nullable<bool> _lAct;

        #endregion

        #region Object-level Equality Overrides

        public override bool Equals(object obj)
        {
            Radiogram entity = obj as Radiogram;

            if ((entity == null) || IsDeserializing) return base.Equals(obj);
            if (this.id == null) return base.Equals(obj);
            return this.id.Equals(entity.id);
        }

        public override int GetHashCode()
        {
            if (this.id == null) return base.GetHashCode();
            return this.id.GetHashCode();
        }

        #endregion
        #region Navigation Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<DinRadiogram> DinRadiogram
        {
            get
            {
                if ((_dinRadiogram == null))
                {
                    _dinRadiogram = new TrackableCollection<DinRadiogram>();
                    _dinRadiogram.CollectionChanged += new NotifyCollectionChangedEventHandler(FixupDinRadiogram);
                }
                return _dinRadiogram;
            }
            set
            {
                if (!ReferenceEquals(_dinRadiogram, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((_dinRadiogram != null))
                    {
                        _dinRadiogram.CollectionChanged -= new NotifyCollectionChangedEventHandler(FixupDinRadiogram);
                    }
                    _dinRadiogram = value;
                    if ((_dinRadiogram != null))
                    {
                        _dinRadiogram.CollectionChanged += new NotifyCollectionChangedEventHandler(FixupDinRadiogram);
                    }
                    OnNavigationPropertyChanged("DinRadiogram");
                }
            }
        }
        private TrackableCollection<DinRadiogram> _dinRadiogram;

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raises the PropertyChanged event with the provided arguments
        /// and marks the object as modified unless it is added or deleted.
        /// </summary>
        /// <param name="propertyName">Name of the property for which changes are being notified.</param>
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

        /// <summary>
        /// Raises the PropertyChanged event with the provided arguments.
        /// This is used when a navigation property changes.
        /// </summary>
        /// <param name="propertyName">Name of the property for which changes are being notified.</param>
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

        #region ObjectChangeTracker

        /// <summary>
        /// Holds change-tracking metadata for this object, which includes information about
        /// original values, changes, and navigations marked as altered.
        /// </summary>
        [DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if ((_changeTracker == null))
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                if ((_changeTracker != null))
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if ((_changeTracker != null))
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Clears the navigation properties when the object is being deleted.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region Deserialization Methods

        /// <summary>
        /// Indicates if object graph is being deserialized.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Method called before this object is deserialized.
        /// </summary>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            this.IsDeserializing = true;
        }
    
        /// <summary>
        /// Method called after this object has been deserialized.
        /// Resets the ChangeTracker to start tracking changes.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            this.IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion
        #region Fixup Methods
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.DinRadiogram.Clear();
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private void FixupDinRadiogram(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (DinRadiogram item in e.NewItems)
                {
                    item.Radiogram = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("DinRadiogram", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (DinRadiogram item in e.OldItems)
                {
                    if (ReferenceEquals(item.Radiogram, this))
                    {
                        item.Radiogram = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("DinRadiogram", item);
                    }
                }
            }
        }

        #endregion

    }
}
