/*
 * Holds one row of a second 2012 record with many free-text fields, built on the same
 * self-tracking pattern as the other table classes. Scalar setters store a value only when it
 * differs, then call OnPropertyChanged, which raises PropertyChanged and marks the row Modified
 * unless it is Added or Deleted. Two associations are synchronised, Dolg through DolgId and Marka
 * through MarkaId: setting a reference runs a fixup that moves the row between table_26_2012
 * collections and copies the related key. A key string that stops matching the loaded reference
 * clears that reference. TerId is a plain value here, with no reference attached. During
 * deserialization IsDeserializing turns the synchronisation off, and tracking is enabled once the
 * load ends.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// Reference-preserving contract, needed because Dolg and Marka hold this row back in their
    /// collections; both types are declared known so the serializer can read them.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Dolg))]
    [KnownType(typeof(Marka))]
    public class table_26_2012 : IObjectWithChangeTracker, INotifyPropertyChanged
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
                    // A tracked row may take a new key only while it is Added; for an Unchanged or
                    // Modified row the setter throws before touching the field, and with tracking
                    // off any key is accepted.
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
        /// Unlike DolgId and MarkaId, this key has no navigation reference or original-value
        /// recording; a change only flags the row and notifies.
        /// </summary>
        [DataMember]
        public string TerId
        {
            get { return _terId; }
            set
            {
                if (_terId != value)
                {
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private string _terId;
    
        [DataMember]
        public short Year
        {
            get { return _year; }
            set
            {
                // Short comparison by value; writing the same year again leaves the tracker state
                // untouched.
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("Year");
                }
            }
        }
        private short _year;
    
        [DataMember]
        public string OrgName
        {
            get { return _orgName; }
            set
            {
                if (_orgName != value)
                {
                    _orgName = value;
                    OnPropertyChanged("OrgName");
                }
            }
        }
        private string _orgName;
    
        [DataMember]
        public string Location
        {
            get { return _location; }
            set
            {
                if (_location != value)
                {
                    _location = value;
                    OnPropertyChanged("Location");
                }
            }
        }
        private string _location;
    
        [DataMember]
        public System.DateTime AccidentTime
        {
            get { return _accidentTime; }
            set
            {
                // DateTime inequality looks at ticks, not Kind, so converting the same instant's
                // label alone is not a change.
                if (_accidentTime != value)
                {
                    _accidentTime = value;
                    OnPropertyChanged("AccidentTime");
                }
            }
        }
        private System.DateTime _accidentTime;
    
        [DataMember]
        public string MarkaId
        {
            get { return _markaId; }
            set
            {
                if (_markaId != value)
                {
                    // The previous MarkaId is passed to the tracker first, and this call is made
                    // during deserialization too.
                    ChangeTracker.RecordOriginalValue("MarkaId", _markaId);
                    if (!IsDeserializing)
                    {
                        // The match is made on Marka.MarkaId, not on an id property; if the loaded
                        // Marka carries another key it is cleared before the new key is stored,
                        // for example Marka M1 with MarkaId set to M2 ends with Marka null and
                        // MarkaId M2.
                        if (this.Marka != null && this.Marka.MarkaId != value)
                        {
                            this.Marka = null;
                        }
                    }
                    _markaId = value;
                    OnPropertyChanged("MarkaId");
                }
            }
        }
        private string _markaId;
    
        [DataMember]
        public string DescenderType
        {
            get { return _descenderType; }
            set
            {
                if (_descenderType != value)
                {
                    _descenderType = value;
                    OnPropertyChanged("DescenderType");
                }
            }
        }
        private string _descenderType;
    
        [DataMember]
        public string MeteoConditions
        {
            get { return _meteoConditions; }
            set
            {
                if (_meteoConditions != value)
                {
                    _meteoConditions = value;
                    OnPropertyChanged("MeteoConditions");
                }
            }
        }
        private string _meteoConditions;
    
        [DataMember]
        public string TrooperFIO
        {
            get { return _trooperFIO; }
            set
            {
                if (_trooperFIO != value)
                {
                    _trooperFIO = value;
                    OnPropertyChanged("TrooperFIO");
                }
            }
        }
        private string _trooperFIO;
    
        [DataMember]
        public System.DateTime Birthday
        {
            get { return _birthday; }
            set
            {
                // Full date comparison; unlike a year-only field, any change of day counts.
                if (_birthday != value)
                {
                    _birthday = value;
                    OnPropertyChanged("Birthday");
                }
            }
        }
        private System.DateTime _birthday;
    
        [DataMember]
        public string DolgId
        {
            get { return _dolgId; }
            set
            {
                if (_dolgId != value)
                {
                    // Records the old key before the reference check, as MarkaId does.
                    ChangeTracker.RecordOriginalValue("DolgId", _dolgId);
                    if (!IsDeserializing)
                    {
                        // Drops a Dolg whose id differs from the new key; the resulting FixupDolg
                        // call removes this row from that Dolg's collection and records the old
                        // reference.
                        if (this.Dolg != null && this.Dolg.id != value)
                        {
                            this.Dolg = null;
                        }
                    }
                    _dolgId = value;
                    OnPropertyChanged("DolgId");
                }
            }
        }
        private string _dolgId;
    
        [DataMember]
        public string DescendingCounts
        {
            get { return _descendingCounts; }
            set
            {
                // Stored as text, so the setter compares strings and does no numeric validation.
                if (_descendingCounts != value)
                {
                    _descendingCounts = value;
                    OnPropertyChanged("DescendingCounts");
                }
            }
        }
        private string _descendingCounts;
    
        [DataMember]
        public string DescendingPurpose
        {
            get { return _descendingPurpose; }
            set
            {
                if (_descendingPurpose != value)
                {
                    _descendingPurpose = value;
                    OnPropertyChanged("DescendingPurpose");
                }
            }
        }
        private string _descendingPurpose;
    
        [DataMember]
        public string VsSpeedAndHeight
        {
            get { return _vsSpeedAndHeight; }
            set
            {
                if (_vsSpeedAndHeight != value)
                {
                    _vsSpeedAndHeight = value;
                    OnPropertyChanged("VsSpeedAndHeight");
                }
            }
        }
        private string _vsSpeedAndHeight;
    
        [DataMember]
        public string Circumstances
        {
            get { return _circumstances; }
            set
            {
                // Plain text column: equal content gives no event and no state change, while a
                // null assigned over text, or text over null, counts as a change.
                if (_circumstances != value)
                {
                    _circumstances = value;
                    OnPropertyChanged("Circumstances");
                }
            }
        }
        private string _circumstances;
    
        [DataMember]
        public string Finding
        {
            get { return _finding; }
            set
            {
                if (_finding != value)
                {
                    _finding = value;
                    OnPropertyChanged("Finding");
                }
            }
        }
        private string _finding;
    
        [DataMember]
        public string Guilties
        {
            get { return _guilties; }
            set
            {
                if (_guilties != value)
                {
                    _guilties = value;
                    OnPropertyChanged("Guilties");
                }
            }
        }
        private string _guilties;
    
        [DataMember]
        public string Defects
        {
            get { return _defects; }
            set
            {
                if (_defects != value)
                {
                    _defects = value;
                    OnPropertyChanged("Defects");
                }
            }
        }
        private string _defects;
    
        [DataMember]
        public string FightMeasures
        {
            get { return _fightMeasures; }
            set
            {
                if (_fightMeasures != value)
                {
                    _fightMeasures = value;
                    OnPropertyChanged("FightMeasures");
                }
            }
        }
        private string _fightMeasures;
    
        [DataMember]
        public string Remedies
        {
            get { return _remedies; }
            set
            {
                if (_remedies != value)
                {
                    _remedies = value;
                    OnPropertyChanged("Remedies");
                }
            }
        }
        private string _remedies;
    
        [DataMember]
        public string Notes
        {
            get { return _notes; }
            set
            {
                if (_notes != value)
                {
                    _notes = value;
                    OnPropertyChanged("Notes");
                }
            }
        }
        private string _notes;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Dolg Dolg
        {
            get { return _dolg; }
            set
            {
                // Only a different object counts as a change; the new value is stored before the
                // fixup so the fixup reads it through Dolg.
                if (!ReferenceEquals(_dolg, value))
                {
                    var previousValue = _dolg;
                    _dolg = value;
                    FixupDolg(previousValue);
                    OnNavigationPropertyChanged("Dolg");
                }
            }
        }
        private Dolg _dolg;
    
        [DataMember]
        public Marka Marka
        {
            get { return _marka; }
            set
            {
                // Same identity test for Marka; FixupMarka receives the replaced object to detach
                // it.
                if (!ReferenceEquals(_marka, value))
                {
                    var previousValue = _marka;
                    _marka = value;
                    FixupMarka(previousValue);
                    // Only notifies; the Modified state comes from the MarkaId assignment that the
                    // fixup makes.
                    OnNavigationPropertyChanged("Marka");
                }
            }
        }
        private Marka _marka;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Keeps pending inserts and deletes as they are, and turns Unchanged into Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
                ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Separate from OnPropertyChanged so that replacing a reference by itself does not mark
        /// the row Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Subscribers reach this event only through the INotifyPropertyChanged interface.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Creates a tracker on first access and hooks the state handler, so code reading
                // ChangeTracker never sees null.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Moves the delete handler from the previous tracker to the new one; after a null
                // assignment the next read builds a fresh tracker.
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
            // Leaving the row attached after deletion would keep it in the related collections, so
            // both references are cleared here.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Virtual so that a subclass can clear additional references; each assignment runs the
        /// matching fixup.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Dolg = null;
            Marka = null;
        }
    
        private void FixupDolg(Dolg previousValue)
        {
            // Does nothing while the serializer rebuilds the graph.
            if (IsDeserializing)
            {
                return;
            }
    
            // Detaches the row from the Dolg it was moved away from, if that Dolg still lists it.
            if (previousValue != null && previousValue.table_26_2012.Contains(this))
            {
                previousValue.table_26_2012.Remove(this);
            }
    
            // Adds the row to the new Dolg once, then copies Dolg.id into DolgId, whose setter
            // sees a matching id and so keeps the reference; a null Dolg leaves DolgId as it was.
            if (Dolg != null)
            {
                if (!Dolg.table_26_2012.Contains(this))
                {
                    Dolg.table_26_2012.Add(this);
                }
                DolgId = Dolg.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // An original equal by reference to the current Dolg means the change has been
                // reversed, so the entry is removed; any other case sends previousValue to
                // RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Dolg")
                    && ChangeTracker.OriginalValues["Dolg"] == Dolg)
                {
                    ChangeTracker.OriginalValues.Remove("Dolg");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Dolg", previousValue);
                }
                // Starts tracking on a newly linked Dolg that is not yet tracked.
                if (Dolg != null && !Dolg.ChangeTracker.ChangeTrackingEnabled)
                {
                    Dolg.StartTracking();
                }
            }
        }
    
        private void FixupMarka(Marka previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Removes the row from the previous Marka's collection only if it is there.
            if (previousValue != null && previousValue.table_26_2012.Contains(this))
            {
                previousValue.table_26_2012.Remove(this);
            }
    
            if (Marka != null)
            {
                if (!Marka.table_26_2012.Contains(this))
                {
                    Marka.table_26_2012.Add(this);
                }
                // The key is copied from Marka.MarkaId; the MarkaId setter then finds the ids
                // equal and does not clear Marka again.
                MarkaId = Marka.MarkaId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Undo check by reference: Marka A to B records A, and B back to A deletes the
                // entry instead of recording again.
                if (ChangeTracker.OriginalValues.ContainsKey("Marka")
                    && ChangeTracker.OriginalValues["Marka"] == Marka)
                {
                    ChangeTracker.OriginalValues.Remove("Marka");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Marka", previousValue);
                }
                // A linked Marka with tracking off gets StartTracking, matching the Dolg side.
                if (Marka != null && !Marka.ChangeTracker.ChangeTrackingEnabled)
                {
                    Marka.StartTracking();
                }
            }
        }

        #endregion

        #region Deserialization Methods
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Marks the start of a load so the fixups and the key-to-reference checks stay idle
            // while members are assigned.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Clears the flag first and then enables tracking, so key guards and original-value
            // recording apply only to edits after the load.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Only the two callbacks above set this flag; subclasses can read it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        #endregion

    }
}
