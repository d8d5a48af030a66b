/*
 * Self-tracking record of one set of weather readings for a MeteoStation, holding nullable decimal
 * measurements, the dates dDate and dEdit, and the string cEdit. It joins its station through the
 * id_meteostation key and the MeteoStation reference, and the two are kept in step: changing the
 * key drops a station with another id, while setting the station adds this record to that
 * station's Meteo collection and copies the station id into the key. Every scalar change goes
 * through OnPropertyChanged, which moves the tracker state to Modified unless the entity is Added
 * or Deleted. A move to Deleted clears the station reference, and deserialization suppresses the
 * fixups until it finishes.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference lets the record and its station refer to each other in the serialized graph
    /// without being written twice; KnownType allows a MeteoStation instance to appear in the Meteo
    /// graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(MeteoStation))]
    public class Meteo : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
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
                    // The id is the key, so once tracking is on it may only change while the
                    // record is Added; changing it later throws, and the value and state stay as
                    // they were.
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
    
        [DataMember]
        public string id_meteostation
        {
            get { return _id_meteostation; }
            set
            {
                if (_id_meteostation != value)
                {
                    // Only the station key has its previous value passed to RecordOriginalValue;
                    // the measurement setters below simply change state.
                    ChangeTracker.RecordOriginalValue("id_meteostation", _id_meteostation);
                    if (!IsDeserializing)
                    {
                        // If the record is attached to station "S1" and the key becomes "S2", the
                        // reference is dropped, which removes the record from S1's Meteo
                        // collection; during deserialization this check is skipped, so key and
                        // reference can arrive in either order.
                        if (this.MeteoStation != null && this.MeteoStation.id != value)
                        {
                            this.MeteoStation = null;
                        }
                    }
                    _id_meteostation = value;
                    OnPropertyChanged("id_meteostation");
                }
            }
        }
        private string _id_meteostation;
    
        [DataMember]
        public Nullable<decimal> nKPP_Nesterov
        {
            get { return _nKPP_Nesterov; }
            set
            {
                // The comparison is lifted to Nullable, so null to null is no change, while null
                // to 0 or 0 to null is a change and raises notification.
                if (_nKPP_Nesterov != value)
                {
                    _nKPP_Nesterov = value;
                    OnPropertyChanged("nKPP_Nesterov");
                }
            }
        }
        private Nullable<decimal> _nKPP_Nesterov;
    
        [DataMember]
        public Nullable<decimal> nKPO_Nesterov
        {
            get { return _nKPO_Nesterov; }
            set
            {
                // Same rule as above: a value written again unchanged leaves the tracker state and
                // subscribers untouched.
                if (_nKPO_Nesterov != value)
                {
                    _nKPO_Nesterov = value;
                    OnPropertyChanged("nKPO_Nesterov");
                }
            }
        }
        private Nullable<decimal> _nKPO_Nesterov;
    
        [DataMember]
        public Nullable<decimal> nKPP_PV1
        {
            get { return _nKPP_PV1; }
            set
            {
                if (_nKPP_PV1 != value)
                {
                    _nKPP_PV1 = value;
                    OnPropertyChanged("nKPP_PV1");
                }
            }
        }
        private Nullable<decimal> _nKPP_PV1;
    
        [DataMember]
        public Nullable<decimal> nKPO_PV1
        {
            get { return _nKPO_PV1; }
            set
            {
                if (_nKPO_PV1 != value)
                {
                    _nKPO_PV1 = value;
                    OnPropertyChanged("nKPO_PV1");
                }
            }
        }
        private Nullable<decimal> _nKPO_PV1;
    
        [DataMember]
        public Nullable<decimal> nKPP_PV2
        {
            get { return _nKPP_PV2; }
            set
            {
                if (_nKPP_PV2 != value)
                {
                    _nKPP_PV2 = value;
                    OnPropertyChanged("nKPP_PV2");
                }
            }
        }
        private Nullable<decimal> _nKPP_PV2;
    
        [DataMember]
        public Nullable<decimal> nKPO_PV2
        {
            get { return _nKPO_PV2; }
            set
            {
                if (_nKPO_PV2 != value)
                {
                    _nKPO_PV2 = value;
                    OnPropertyChanged("nKPO_PV2");
                }
            }
        }
        private Nullable<decimal> _nKPO_PV2;
    
        [DataMember]
        public Nullable<decimal> nOsadki
        {
            get { return _nOsadki; }
            set
            {
                // Like every measurement here, a null means no value was stored, and clearing a
                // stored value to null still counts as a change.
                if (_nOsadki != value)
                {
                    _nOsadki = value;
                    OnPropertyChanged("nOsadki");
                }
            }
        }
        private Nullable<decimal> _nOsadki;
    
        [DataMember]
        public Nullable<decimal> nTemperatura
        {
            get { return _nTemperatura; }
            set
            {
                if (_nTemperatura != value)
                {
                    _nTemperatura = value;
                    OnPropertyChanged("nTemperatura");
                }
            }
        }
        private Nullable<decimal> _nTemperatura;
    
        [DataMember]
        public Nullable<decimal> nRosa
        {
            get { return _nRosa; }
            set
            {
                if (_nRosa != value)
                {
                    _nRosa = value;
                    OnPropertyChanged("nRosa");
                }
            }
        }
        private Nullable<decimal> _nRosa;
    
        [DataMember]
        public Nullable<System.DateTime> dEdit
        {
            get { return _dEdit; }
            set
            {
                // Nullable DateTime follows the same lifted comparison, so the setter runs only
                // when the date or its presence actually changes.
                if (_dEdit != value)
                {
                    _dEdit = value;
                    OnPropertyChanged("dEdit");
                }
            }
        }
        private Nullable<System.DateTime> _dEdit;
    
        [DataMember]
        public string cEdit
        {
            get { return _cEdit; }
            set
            {
                // Strings are compared by value with the string equality operator, so assigning an
                // equal but separate string instance does nothing.
                if (_cEdit != value)
                {
                    _cEdit = value;
                    OnPropertyChanged("cEdit");
                }
            }
        }
        private string _cEdit;
    
        [DataMember]
        public Nullable<System.DateTime> dDate
        {
            get { return _dDate; }
            set
            {
                // dDate is held apart from dEdit; each has its own setter and notification, and
                // neither sets the other.
                if (_dDate != value)
                {
                    _dDate = value;
                    OnPropertyChanged("dDate");
                }
            }
        }
        private Nullable<System.DateTime> _dDate;
    
        [DataMember]
        public Nullable<decimal> nVeter
        {
            get { return _nVeter; }
            set
            {
                // A change of nVeter alone is enough to move an Unchanged record to Modified.
                if (_nVeter != value)
                {
                    _nVeter = value;
                    OnPropertyChanged("nVeter");
                }
            }
        }
        private Nullable<decimal> _nVeter;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public MeteoStation MeteoStation
        {
            get { return _meteoStation; }
            set
            {
                // Only a different instance starts fixup; setting the same station object again
                // does nothing and raises no event.
                if (!ReferenceEquals(_meteoStation, value))
                {
                    var previousValue = _meteoStation;
                    _meteoStation = value;
                    // The fixup runs after the field is set, so it sees the new station through
                    // the property and the old one through previousValue.
                    FixupMeteoStation(previousValue);
                    OnNavigationPropertyChanged("MeteoStation");
                }
            }
        }
        private MeteoStation _meteoStation;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // State is changed before subscribers are told, so a PropertyChanged handler already
            // sees Modified when it reads ChangeTracker.State.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// A station change only notifies; the state change comes from the key write done inside
        /// the fixup.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The event is implemented explicitly, so subscribers reach it through
        /// INotifyPropertyChanged while the class raises it from the private backing event.
        /// </summary>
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
                // On replacing the tracker, the delete handler is unhooked from the old one first,
                // so a discarded tracker can no longer clear this record's station.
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
            // Clearing the station on delete runs FixupMeteoStation, so the station's Meteo
            // collection stops holding a deleted record.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region Serialization & Deserialization
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is reset before tracking is enabled, so reads of ChangeTracker here and any
            // later setter run normal fixup.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected bool IsDeserializing { get; private set; }
        #endregion
    
        #region Association Fixup
    
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                // Lets deletion of another object carry over to this record when the handler is
                // attached to that object's tracker.
                this.MarkAsDeleted();
            }
        }
    
        protected virtual void ClearNavigationProperties()
        {
            this.MeteoStation = null;
        }
        
        private void FixupMeteoStation(MeteoStation previousValue)
        {
            // While deserializing, the serializer fills both the key and the reference, so the
            // fixup would only duplicate or reorder work on partial data.
            if (IsDeserializing)
            {
                return;
            }
    
            // The record is taken out of its former station first so it never stays listed under
            // two stations.
            if (previousValue != null && previousValue.Meteo.Contains(this))
            {
                previousValue.Meteo.Remove(this);
            }
    
            if (MeteoStation != null)
            {
                // Adding only when missing keeps the collection free of duplicates if the station
                // already held this record.
                if (!MeteoStation.Meteo.Contains(this))
                {
                    MeteoStation.Meteo.Add(this);
                }
    
                // The station id is copied into the key even when they already match; the key
                // setter then does nothing because the values are equal.
                id_meteostation = MeteoStation.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the station now set is the one saved as original, the change has been undone
                // and the saved entry is removed rather than overwritten.
                if (ChangeTracker.OriginalValues.ContainsKey("MeteoStation") && ReferenceEquals(ChangeTracker.OriginalValues["MeteoStation"], MeteoStation))
                {
                    ChangeTracker.OriginalValues.Remove("MeteoStation");
                }
                else
                {
                    // Otherwise the previous station, possibly null, is passed to
                    // RecordOriginalValue under "MeteoStation".
                    ChangeTracker.RecordOriginalValue("MeteoStation", previousValue);
                }
                // A newly attached station that is not yet tracked is switched to tracking so its
                // own later edits are recorded too.
                if (MeteoStation != null && !MeteoStation.ChangeTracker.ChangeTrackingEnabled)
                {
                    MeteoStation.StartTracking();
                }
            }
        }

        #endregion
    }
}
