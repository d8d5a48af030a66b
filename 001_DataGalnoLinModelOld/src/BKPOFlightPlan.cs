/*
 * Represents a flight plan as a self-tracking entity with a key, creation date, name and the list
 * of flights that use it. The list is a TrackableCollection whose CollectionChanged event drives
 * FixupBKPOFlight, which points each added flight at this plan and detaches removed ones, while
 * the flight side adds or removes itself from this list when its own reference changes. Both sides
 * check before acting, so a change started from either end settles after one round trip.
 */
namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference=true preserves shared instances, and the KnownType entry lets the serializer
    /// read the flights held in the list.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BKPOFlight))]
    public class BKPOFlightPlan: IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key field: while tracking is on it can change only in the Added state; otherwise the
        /// setter throws.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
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
                        throw new System.InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// Not nullable, so an unset plan holds DateTime's default value instead of null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime dDateCreate
        {
            get
            {
                return _dDateCreate;
            }
            set
            {
                if (_dDateCreate != value)
                {
                    _dDateCreate = value;
                    OnPropertyChanged("dDateCreate");
                }
            }
        }
        private System.DateTime _dDateCreate;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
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

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Created on first read with the fixup handler attached, so flights added through the
        /// getter are always wired back to this plan.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<BKPOFlight> BKPOFlight
        {
            get
            {
                if (_bKPOFlight == null)
                {
                    _bKPOFlight = new TrackableCollection<BKPOFlight>();
                    _bKPOFlight.CollectionChanged += FixupBKPOFlight;
                }
                return _bKPOFlight;
            }
            set
            {
                if (!ReferenceEquals(_bKPOFlight, value))
                {
                    // Replacing the whole list is allowed only while tracking is off, because the
                    // swap would bypass the per-item fixup and change recording.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new System.InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_bKPOFlight != null)
                    {
                        _bKPOFlight.CollectionChanged -= FixupBKPOFlight;
                    }
                    _bKPOFlight = value;
                    if (_bKPOFlight != null)
                    {
                        _bKPOFlight.CollectionChanged += FixupBKPOFlight;
                    }
                    // Replacing the list raises PropertyChanged but does not mark the plan
                    // Modified.
                    OnNavigationPropertyChanged("BKPOFlight");
                }
            }
        }
        private TrackableCollection<BKPOFlight> _bKPOFlight;

        #endregion
        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Unchanged or Modified becomes Modified; Added and Deleted are kept.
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
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        /// <summary>
        /// When the plan moves to Deleted its flight list is emptied through
        /// ClearNavigationProperties.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
 
        protected bool IsDeserializing { get; private set; }
        [System.Runtime.Serialization.OnDeserializingAttribute()]
        public void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Empties the list through the collection, so any detaching of flights happens in
        /// FixupBKPOFlight as the collection reports the change.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            BKPOFlight.Clear();
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Example of adding flight F: the handler sets F.BKPOFlightPlan to this plan, whose fixup
        /// finds F already listed and only copies the plan id into F.id_fplan; then, if the plan is
        /// tracked, F is made tracked and the addition is recorded.
        /// </summary>
        private void FixupBKPOFlight(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (BKPOFlight item in e.NewItems)
                {
                    item.BKPOFlightPlan = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("BKPOFlight", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (BKPOFlight item in e.OldItems)
                {
                    // A removed flight is cleared only if it still points here; if it was moved to
                    // another plan first, that plan's fixup already removed it, and resetting it
                    // would undo the move.
                    if (ReferenceEquals(item.BKPOFlightPlan, this))
                    {
                        item.BKPOFlightPlan = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("BKPOFlight", item);
                    }
                }
            }
        }

        #endregion
    }
}
