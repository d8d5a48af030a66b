/*
 * Represents one point of a flight plan as a self-tracking entity with a key, the owning plan's id
 * as a plain string, a sequence number and optional coordinates. There are no references to other
 * objects, so id_fplan is not kept in step with any plan and setting it only marks the point
 * Modified. Every scalar setter skips equal values and otherwise calls OnPropertyChanged, which
 * updates the lazily created tracker's state and raises PropertyChanged. Deletion reaches an empty
 * ClearNavigationProperties, and deserialization ends by turning tracking on.
 */
namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference=true keeps identity when one point object is reachable more than once in a
    /// serialized graph.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class BKPOFlightPlanPoint: IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key field: once tracking is on it may change only in the Added state; any other state
        /// makes the setter throw.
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
        /// Unlike BKPOFlight.id_fplan, this setter records no original value and checks no
        /// reference; it only compares, stores and marks Modified.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string id_fplan
        {
            get
            {
                return _id_fplan;
            }
            set
            {
                if (_id_fplan != value)
                {
                    _id_fplan = value;
                    OnPropertyChanged("id_fplan");
                }
            }
        }
        private string _id_fplan;
    
        /// <summary>
        /// Stored as a short, so values are limited to -32768 through 32767.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public short nNumber
        {
            get
            {
                return _nNumber;
            }
            set
            {
                if (_nNumber != value)
                {
                    _nNumber = value;
                    OnPropertyChanged("nNumber");
                }
            }
        }
        private short _nNumber;
    
        /// <summary>
        /// Lifted double comparison treats NaN as unequal to itself, so assigning NaN again raises
        /// a change and marks the point Modified each time.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<double> nLat
        {
            get
            {
                return _nLat;
            }
            set
            {
                if (_nLat != value)
                {
                    _nLat = value;
                    OnPropertyChanged("nLat");
                }
            }
        }
        private System.Nullable<double> _nLat;
    
        /// <summary>
        /// Same lifted comparison as nLat: null to null is no change, null to a number is one.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<double> nLon
        {
            get
            {
                return _nLon;
            }
            set
            {
                if (_nLon != value)
                {
                    _nLon = value;
                    OnPropertyChanged("nLon");
                }
            }
        }
        private System.Nullable<double> _nLon;

        #endregion
        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Unchanged or Modified becomes Modified; Added and Deleted keep their state so edits do
        /// not hide an insert or a delete.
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
        /// <summary>
        /// Created on first read with the delete handler attached, so state changes always reach
        /// HandleObjectStateChanging.
        /// </summary>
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
            // Moves the state-change subscription from the old tracker to the new one, so only the
            // current tracker calls back into this point.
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
        /// A move to Deleted calls ClearNavigationProperties, which does nothing here since the
        /// point holds no references.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
 
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// Set before members are restored and cleared after, matching the other entities'
        /// deserialization steps.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializingAttribute()]
        public void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        /// <summary>
        /// Tracking starts only after all members are restored, so the restored values are not
        /// recorded as edits.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Empty because the point has no references; it is virtual so a derived class can add its
        /// own clearing.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
        }

        #endregion
    }
}
