/*
 * Holds one row of a 2012 record, keyed by a string id, as a self-tracking entity that can be sent
 * through DataContract serialization. Each scalar setter stores a value only when it differs and
 * then calls OnPropertyChanged, which raises PropertyChanged and moves the tracker to Modified
 * unless the row is Added or Deleted. The key strings DolgId and TerId are kept in step with the
 * Dolg and Ter references. Assigning a reference runs a Fixup method that moves this row between
 * the related objects' table_25_2012 collections, copies the related id into the key string and
 * records original values. Assigning a key string that no longer matches the loaded reference
 * drops that reference. The deserialization callbacks set IsDeserializing for the length of the
 * load so that none of this fixup runs on a half-built graph, and then switch change tracking on.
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
    /// IsReference=true makes the serializer keep object identity, which this graph needs because
    /// the row points at Dolg and Ter and each of them holds the row again in its collection;
    /// KnownType names those related types for the serializer.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Dolg))]
    [KnownType(typeof(Ter))]
    public class table_25_2012 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // String != compares contents, so assigning an equal id does nothing and never
                // throws, even on a tracked row.
                if (_id != value)
                {
                    // Key guard: while tracking is on, id may change only in the Added state; for
                    // example an Unchanged row given a new id throws, while a freshly Added row
                    // accepts it, and with tracking off any id is accepted.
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
    
        [DataMember]
        public string TerId
        {
            get { return _terId; }
            set
            {
                if (_terId != value)
                {
                    // The old key goes to the tracker before the field changes, and this call runs
                    // even while deserializing, unlike the reference check below.
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    if (!IsDeserializing)
                    {
                        // A loaded Ter with a different id is dropped before the new key is
                        // stored, which runs FixupTer and takes this row out of that Ter's
                        // collection; for example Ter.id T1 and TerId set to T2 ends with Ter null
                        // and TerId T2. When FixupTer itself assigns TerId from Ter.id the ids
                        // match, so the two setters stop after one round.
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
        private string _terId;
    
        [DataMember]
        public short Year
        {
            get { return _year; }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("Year");
                }
            }
        }
        private short _year;
    
        [DataMember]
        public string FIO
        {
            get { return _fIO; }
            set
            {
                if (_fIO != value)
                {
                    _fIO = value;
                    OnPropertyChanged("FIO");
                }
            }
        }
        private string _fIO;
    
        [DataMember]
        public short BirthdayYear
        {
            get { return _birthdayYear; }
            set
            {
                if (_birthdayYear != value)
                {
                    _birthdayYear = value;
                    OnPropertyChanged("BirthdayYear");
                }
            }
        }
        private short _birthdayYear;
    
        [DataMember]
        public string DolgId
        {
            get { return _dolgId; }
            set
            {
                if (_dolgId != value)
                {
                    // Same key/reference pairing as TerId, checked against Dolg.id.
                    ChangeTracker.RecordOriginalValue("DolgId", _dolgId);
                    if (!IsDeserializing)
                    {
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
        public decimal WorkDuration
        {
            get { return _workDuration; }
            set
            {
                // Decimal != ignores scale, so 1.0 replaced by 1.00 counts as equal and raises no
                // change.
                if (_workDuration != value)
                {
                    _workDuration = value;
                    OnPropertyChanged("WorkDuration");
                }
            }
        }
        private decimal _workDuration;
    
        [DataMember]
        public Nullable<byte> MaritalStatus
        {
            get { return _maritalStatus; }
            set
            {
                // Lifted comparison on the nullable byte: null to a value or a value to null
                // counts as a change, while null to null does not.
                if (_maritalStatus != value)
                {
                    _maritalStatus = value;
                    OnPropertyChanged("MaritalStatus");
                }
            }
        }
        private Nullable<byte> _maritalStatus;
    
        [DataMember]
        public string ChildrenInfo
        {
            get { return _childrenInfo; }
            set
            {
                if (_childrenInfo != value)
                {
                    _childrenInfo = value;
                    OnPropertyChanged("ChildrenInfo");
                }
            }
        }
        private string _childrenInfo;
    
        [DataMember]
        public System.DateTime AccidentDate
        {
            get { return _accidentDate; }
            set
            {
                // DateTime != compares ticks only, so a value that differs only in its Kind is
                // treated as unchanged.
                if (_accidentDate != value)
                {
                    _accidentDate = value;
                    OnPropertyChanged("AccidentDate");
                }
            }
        }
        private System.DateTime _accidentDate;
    
        [DataMember]
        public string AccidentLocation
        {
            get { return _accidentLocation; }
            set
            {
                if (_accidentLocation != value)
                {
                    _accidentLocation = value;
                    OnPropertyChanged("AccidentLocation");
                }
            }
        }
        private string _accidentLocation;
    
        [DataMember]
        public string AccidentResult
        {
            get { return _accidentResult; }
            set
            {
                if (_accidentResult != value)
                {
                    _accidentResult = value;
                    OnPropertyChanged("AccidentResult");
                }
            }
        }
        private string _accidentResult;
    
        [DataMember]
        public string Contacts
        {
            get { return _contacts; }
            set
            {
                if (_contacts != value)
                {
                    _contacts = value;
                    OnPropertyChanged("Contacts");
                }
            }
        }
        private string _contacts;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Dolg Dolg
        {
            get { return _dolg; }
            set
            {
                // Reference identity, not Equals, decides whether anything changed; the field is
                // written before FixupDolg so that Dolg already returns the new object and
                // previousValue holds the old one.
                if (!ReferenceEquals(_dolg, value))
                {
                    var previousValue = _dolg;
                    _dolg = value;
                    FixupDolg(previousValue);
                    // This notification leaves tracker state alone; the row becomes Modified only
                    // through the DolgId assignment made inside the fixup.
                    OnNavigationPropertyChanged("Dolg");
                }
            }
        }
        private Dolg _dolg;
    
        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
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
        private Ter _ter;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are left as they are, so a pending insert or delete is never
            // turned into an update; any other state becomes Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
                ChangeTracker.State = ObjectState.Modified;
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
    
        /// <summary>
        /// Explicit implementation, so handlers can attach only through an INotifyPropertyChanged
        /// reference.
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
                // Lazy creation means this getter never returns null, which every setter and fixup
                // relies on when it reads ChangeTracker.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is moved from the old tracker to the new one, so only the current
                // tracker can trigger the delete-time clearing.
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
            // On the move to Deleted both references are set to null, and through the fixups this
            // removes the row from the Dolg and Ter collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region Association Fixup
    
        protected virtual void ClearNavigationProperties()
        {
            Dolg = null;
            Ter = null;
        }
    
        private void FixupDolg(Dolg previousValue)
        {
            // The serializer fills fields and collections itself, so the fixup skips all of its
            // work during a load.
            if (IsDeserializing)
            {
                return;
            }
    
            // Only a row that is actually present is removed from the old Dolg's collection.
            if (previousValue != null && previousValue.table_25_2012.Contains(this))
            {
                previousValue.table_25_2012.Remove(this);
            }
    
            // The row is added only when it is absent, which keeps the collection free of
            // duplicates, and then DolgId follows the new Dolg. A null Dolg leaves DolgId
            // unchanged.
            if (Dolg != null)
            {
                if (!Dolg.table_25_2012.Contains(this))
                {
                    Dolg.table_25_2012.Add(this);
                }
                DolgId = Dolg.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Compares by reference: if the recorded original is the new Dolg, the change has
                // been undone and the entry is dropped (A to B records A, then B back to A removes
                // it); otherwise previousValue goes to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Dolg")
                    && ChangeTracker.OriginalValues["Dolg"] == Dolg)
                {
                    ChangeTracker.OriginalValues.Remove("Dolg");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Dolg", previousValue);
                }
                // A related Dolg whose tracking is off gets StartTracking, so both ends of the
                // association are tracked.
                if (Dolg != null && !Dolg.ChangeTracker.ChangeTrackingEnabled)
                {
                    Dolg.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupDolg, applied to Ter, its table_25_2012 collection and TerId.
        /// </summary>
        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.table_25_2012.Contains(this))
            {
                previousValue.table_25_2012.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.table_25_2012.Contains(this))
                {
                    Ter.table_25_2012.Add(this);
                }
                TerId = Ter.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && ChangeTracker.OriginalValues["Ter"] == Ter)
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

        #region Deserialization Methods
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // The flag stays set while the serializer assigns members, so the key setters skip
            // their reference checks and both fixups return early.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on only after the load, so from here on key changes are guarded
            // and reference changes record original values.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected bool IsDeserializing { get; private set; }

        #endregion

    }
}
