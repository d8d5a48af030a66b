/*
 * Defines two serializable entity classes, table_7_2012 and table_8, which hold scalar values plus
 * links to related Ter objects (and, for table_7_2012, Marka objects), and which report every edit
 * to a per-object ObjectChangeTracker and to PropertyChanged subscribers. Control runs from a
 * property setter into a Fixup method. The Fixup method moves this object between the related
 * objects' back collections, copies the related key into the matching string property and records
 * the replaced reference as an original value. Scalar setters move the tracker to Modified, while
 * navigation setters only raise the event. While the serializer fills an object, IsDeserializing
 * suspends all fixup, and tracking is switched on once it finishes.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// IsReference = true makes the serializer write each object once and refer back to it, so a
    /// Marka or Ter shared by several rows, and the cycle through their table_7_2012 collections,
    /// survive a round trip.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Marka))]
    [KnownType(typeof(Ter))]
    public class table_7_2012 : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // Reading ChangeTracker here creates a tracker if none exists. An id can
                    // therefore be changed freely until tracking is enabled, and after that only
                    // while the object is in the Added state.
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
        public string TerId
        {
            get { return _terId; }
            set
            {
                if (_terId != value)
                {
                    // The old key goes to RecordOriginalValue before anything changes, so the
                    // tracker sees the value this object held before this edit.
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    // A key that no longer matches the loaded Ter cuts the link. Setting Ter to
                    // null runs FixupTer, which removes this row from the old Ter's table_7_2012
                    // collection. Because Ter is then null, FixupTer does not write TerId back, so
                    // the new key below is not overwritten. This is skipped during
                    // deserialization, because the key and the reference may arrive in either
                    // order.
                    if (!IsDeserializing && this.Ter != null && this.Ter.id != value)
                    {
                        this.Ter = null;
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private string _terId;
    
        /// <summary>
        /// Year is not nullable, so a fresh object holds 0 until it is set.
        /// </summary>
        [DataMember]
        public decimal Year
        {
            get { return _year; }
            set
            {
                // Like every scalar setter here, an assignment of an equal value returns early, so
                // it neither marks the object Modified nor raises PropertyChanged.
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("Year");
                }
            }
        }
        private decimal _year;
    
        [DataMember]
        public string MarkaId
        {
            get { return _markaId; }
            set
            {
                if (_markaId != value)
                {
                    ChangeTracker.RecordOriginalValue("MarkaId", _markaId);
                    // Same rule as TerId. For example, if Marka.MarkaId is "A" and MarkaId is set
                    // to "B", Marka becomes null first and the row leaves that Marka's collection.
                    // Setting "A" again keeps the reference.
                    if (!IsDeserializing && this.Marka != null && this.Marka.MarkaId != value)
                    {
                        this.Marka = null;
                    }
                    _markaId = value;
                    OnPropertyChanged("MarkaId");
                }
            }
        }
        private string _markaId;
    
        [DataMember]
        public System.Nullable<short> VsTotalCount
        {
            get { return _vsTotalCount; }
            set
            {
                // Nullable comparison is lifted: null to null counts as equal and skips the
                // update, while null to a number, or a number to null, counts as a change.
                if (_vsTotalCount != value)
                {
                    _vsTotalCount = value;
                    OnPropertyChanged("VsTotalCount");
                }
            }
        }
        private Nullable<short> _vsTotalCount;
    
        [DataMember]
        public System.Nullable<short> VsOkayToAprilCount
        {
            get { return _vsOkayToAprilCount; }
            set
            {
                if (_vsOkayToAprilCount != value)
                {
                    _vsOkayToAprilCount = value;
                    OnPropertyChanged("VsOkayToAprilCount");
                }
            }
        }
        private Nullable<short> _vsOkayToAprilCount;
    
        [DataMember]
        public System.Nullable<short> VsUsedCount
        {
            get { return _vsUsedCount; }
            set
            {
                if (_vsUsedCount != value)
                {
                    _vsUsedCount = value;
                    OnPropertyChanged("VsUsedCount");
                }
            }
        }
        private Nullable<short> _vsUsedCount;
    
        [DataMember]
        public System.Nullable<decimal> HoursTotal
        {
            get { return _hoursTotal; }
            set
            {
                if (_hoursTotal != value)
                {
                    _hoursTotal = value;
                    OnPropertyChanged("HoursTotal");
                }
            }
        }
        private Nullable<decimal> _hoursTotal;
    
        [DataMember]
        public System.Nullable<decimal> HoursPatrol
        {
            get { return _hoursPatrol; }
            set
            {
                if (_hoursPatrol != value)
                {
                    _hoursPatrol = value;
                    OnPropertyChanged("HoursPatrol");
                }
            }
        }
        private Nullable<decimal> _hoursPatrol;
    
        [DataMember]
        public System.Nullable<decimal> HoursFireFight
        {
            get { return _hoursFireFight; }
            set
            {
                if (_hoursFireFight != value)
                {
                    _hoursFireFight = value;
                    OnPropertyChanged("HoursFireFight");
                }
            }
        }
        private Nullable<decimal> _hoursFireFight;
    
        [DataMember]
        public System.Nullable<decimal> HoursOther
        {
            get { return _hoursOther; }
            set
            {
                if (_hoursOther != value)
                {
                    _hoursOther = value;
                    OnPropertyChanged("HoursOther");
                }
            }
        }
        private Nullable<decimal> _hoursOther;
    
        [DataMember]
        public System.Nullable<short> VsOkayToOctoberCount
        {
            get { return _vsOkayToOctoberCount; }
            set
            {
                if (_vsOkayToOctoberCount != value)
                {
                    _vsOkayToOctoberCount = value;
                    OnPropertyChanged("VsOkayToOctoberCount");
                }
            }
        }
        private Nullable<short> _vsOkayToOctoberCount;

        [DataMember]
        public Marka Marka
        {
            get
            {
                return _marka;
            }
            set
            {
                // Equality is by reference, so assigning a different Marka object with the same
                // MarkaId still runs the fixup.
                if (!ReferenceEquals(_marka, value))
                {
                    var previousValue = _marka;
                    _marka = value;
                    // The field is written before the fixup runs, because FixupMarka reads the
                    // Marka property for the new side and receives the old value only as a
                    // parameter.
                    FixupMarka(previousValue);
                    // Navigation changes raise PropertyChanged without touching the tracker state.
                    // Any state change comes only from the MarkaId assignment inside the fixup.
                    OnNavigationPropertyChanged("Marka");
                }
            }
        }
        private Marka _marka;
    
        [DataMember]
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
        private Ter _ter;

        /// <summary>
        /// Runs after every scalar change. An Unchanged or Modified object becomes Modified. Added
        /// and Deleted objects keep their state, so a new row is not downgraded and a deleted row
        /// is not revived.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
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
    
        /// <summary>
        /// Only notifies listeners and leaves the tracker state alone. Original values for
        /// references are kept by the Fixup methods instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        #region INotifyPropertyChanged Members
    
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// The event is implemented explicitly, so listeners must subscribe through an
        /// INotifyPropertyChanged reference. The add and remove accessors forward to the private
        /// _propertyChanged delegate that the two On methods invoke.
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
    
        #endregion
    
        #region ChangeTracking
    
        /// <summary>
        /// The tracker is itself a data member, so the state and original values it holds travel
        /// with the object when it is serialized.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first access, so every path that reads ChangeTracker
                // (key checks, fixups, OnPropertyChanged) can assume it is non-null.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is detached from the outgoing tracker before it is replaced, so a
                // tracker this object no longer uses cannot clear this object's references by
                // moving to Deleted. Assigning null leaves no tracker attached until the getter
                // next creates one.
                if( _changeTracker != null )
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if( _changeTracker != null )
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a move to Deleted matters. Clearing the references runs each Fixup method,
            // which takes this row out of the related objects' collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion
    
        #region Association Fixup
    
        private void FixupMarka(Marka previousValue)
        {
            // During deserialization the related collections and keys may be only partly filled,
            // so no cross-object sync or original-value recording happens.
            if (IsDeserializing)
            {
                return;
            }
    
            // The old Marka loses this row, but only if it still lists it. That guard stops
            // repeated removals when the collection side started the change.
            if (previousValue != null && previousValue.table_7_2012.Contains(this))
            {
                previousValue.table_7_2012.Remove(this);
            }
    
            if (Marka != null)
            {
                // The Contains check keeps the back collection free of duplicates when the link is
                // set from both ends.
                if (!Marka.table_7_2012.Contains(this))
                {
                    Marka.table_7_2012.Add(this);
                }
    
                // The key is copied through the MarkaId setter. Because the values now match, that
                // setter keeps the reference, records the old key and marks a scalar change. For
                // example, if the new Marka has MarkaId "A", MarkaId becomes "A". When Marka is
                // set to null, MarkaId keeps its last value.
                MarkaId = Marka.MarkaId;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original already equals the reference now assigned, the change has
                // been undone and the entry is dropped. Otherwise the replaced reference is
                // recorded. For example, changing A to B stores A, and changing B back to A
                // removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("Marka")
                    && (ChangeTracker.OriginalValues["Marka"] == Marka))
                {
                    ChangeTracker.OriginalValues.Remove("Marka");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Marka", previousValue);
                }
                // A related object reached from a tracked row is switched to tracking as well, so
                // its changes are recorded too.
                if (Marka != null && !Marka.ChangeTracker.ChangeTrackingEnabled)
                {
                    Marka.StartTracking();
                }
            }
        }
    
        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.table_7_2012.Contains(this))
            {
                previousValue.table_7_2012.Remove(this);
            }
    
            // The same steps as FixupMarka, applied to the Ter reference, the Ter.table_7_2012
            // collection and the TerId key, which takes its value from Ter.id.
            if (Ter != null)
            {
                if (!Ter.table_7_2012.Contains(this))
                {
                    Ter.table_7_2012.Add(this);
                }
    
                TerId = Ter.id;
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
    
        #region Serialization Methods
    
        /// <summary>
        /// Runs before the serializer sets any member. It suspends the key-to-reference checks in
        /// the setters and all fixup work.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is turned on only after every member is in place. From then on the id key
            // is locked unless the state is Added.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// The setter is private, so only the two serialization callbacks can change this flag.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Clearing each reference through its property rather than its field sends it through the
        /// Fixup methods, so both ends of each link are updated.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Marka = null;
            Ter = null;
        }
        #endregion
    }
}

namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Like table_7_2012, with one link, Ter1, whose key is stored in the lowercase string property
    /// ter.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Ter))]
    public class table_8 : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // The same key rule as table_7_2012.id applies: once tracking is on, changing
                    // id throws unless the object is Added.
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
        /// The backing field _ter holds this string key, while _ter1 holds the Ter reference. The
        /// key is matched against Ter1.id.
        /// </summary>
        [DataMember]
        public string ter
        {
            get { return _ter; }
            set
            {
                if (_ter != value)
                {
                    // The old key is recorded before the reference check, so it is kept even when
                    // the check then clears Ter1.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    // A key that differs from Ter1.id drops the reference. FixupTer1 then removes
                    // this row from the old Ter's table_8 collection and leaves ter alone, because
                    // Ter1 is now null.
                    if (!IsDeserializing && Ter1 != null && Ter1.id != value)
                    {
                        this.Ter1 = null;
                    }
                    _ter = value;
                    OnPropertyChanged("ter");
                }
            }
        }
        private string _ter;
    
        /// <summary>
        /// nYear is not nullable and defaults to 0. The int? members below treat null and a number
        /// as different, and two nulls as equal.
        /// </summary>
        [DataMember]
        public decimal nYear
        {
            get { return _nYear; }
            set
            {
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }
        private decimal _nYear;
    
        [DataMember]
        public System.Nullable<int> nMot
        {
            get { return _nMot; }
            set
            {
                if (_nMot != value)
                {
                    _nMot = value;
                    OnPropertyChanged("nMot");
                }
            }
        }
        private Nullable<int> _nMot;
    
        [DataMember]
        public System.Nullable<int> nMEmk
        {
            get { return _nMEmk; }
            set
            {
                if (_nMEmk != value)
                {
                    _nMEmk = value;
                    OnPropertyChanged("nMEmk");
                }
            }
        }
        private Nullable<int> _nMEmk;
    
        [DataMember]
        public System.Nullable<int> nVodosliv
        {
            get { return _nVodosliv; }
            set
            {
                if (_nVodosliv != value)
                {
                    _nVodosliv = value;
                    OnPropertyChanged("nVodosliv");
                }
            }
        }
        private Nullable<int> _nVodosliv;
    
        [DataMember]
        public System.Nullable<int> nTr
        {
            get { return _nTr; }
            set
            {
                if (_nTr != value)
                {
                    _nTr = value;
                    OnPropertyChanged("nTr");
                }
            }
        }
        private Nullable<int> _nTr;
    
        [DataMember]
        public System.Nullable<int> nBuld
        {
            get { return _nBuld; }
            set
            {
                if (_nBuld != value)
                {
                    _nBuld = value;
                    OnPropertyChanged("nBuld");
                }
            }
        }
        private Nullable<int> _nBuld;
    
        [DataMember]
        public System.Nullable<int> nPm
        {
            get { return _nPm; }
            set
            {
                if (_nPm != value)
                {
                    _nPm = value;
                    OnPropertyChanged("nPm");
                }
            }
        }
        private Nullable<int> _nPm;
    
        [DataMember]
        public System.Nullable<int> nSostav
        {
            get { return _nSostav; }
            set
            {
                if (_nSostav != value)
                {
                    _nSostav = value;
                    OnPropertyChanged("nSostav");
                }
            }
        }
        private Nullable<int> _nSostav;
    
        [DataMember]
        public System.Nullable<int> nVhod
        {
            get { return _nVhod; }
            set
            {
                if (_nVhod != value)
                {
                    _nVhod = value;
                    OnPropertyChanged("nVhod");
                }
            }
        }
        private Nullable<int> _nVhod;
    
        [DataMember]
        public System.Nullable<int> nVduv
        {
            get { return _nVduv; }
            set
            {
                if (_nVduv != value)
                {
                    _nVduv = value;
                    OnPropertyChanged("nVduv");
                }
            }
        }
        private Nullable<int> _nVduv;
    
        [DataMember]
        public System.Nullable<int> nSam
        {
            get { return _nSam; }
            set
            {
                if (_nSam != value)
                {
                    _nSam = value;
                    OnPropertyChanged("nSam");
                }
            }
        }
        private Nullable<int> _nSam;
    
        [DataMember]
        public System.Nullable<int> nOsadki
        {
            get { return _nOsadki; }
            set
            {
                if (_nOsadki != value)
                {
                    _nOsadki = value;
                    OnPropertyChanged("nOsadki");
                }
            }
        }
        private Nullable<int> _nOsadki;
    
        [DataMember]
        public System.Nullable<int> nApp
        {
            get { return _nApp; }
            set
            {
                if (_nApp != value)
                {
                    _nApp = value;
                    OnPropertyChanged("nApp");
                }
            }
        }
        private Nullable<int> _nApp;
    
        [DataMember]
        public System.Nullable<int> nMotor
        {
            get { return _nMotor; }
            set
            {
                if (_nMotor != value)
                {
                    _nMotor = value;
                    OnPropertyChanged("nMotor");
                }
            }
        }
        private Nullable<int> _nMotor;
    
        [DataMember]
        public System.Nullable<int> nOther
        {
            get { return _nOther; }
            set
            {
                if (_nOther != value)
                {
                    _nOther = value;
                    OnPropertyChanged("nOther");
                }
            }
        }
        private Nullable<int> _nOther;

        [DataMember]
        public Ter Ter1
        {
            get
            {
                return _ter1;
            }
            set
            {
                // Compared by reference, like the Marka and Ter properties of table_7_2012.
                if (!ReferenceEquals(_ter1, value))
                {
                    var previousValue = _ter1;
                    _ter1 = value;
                    // _ter1 is set first so that FixupTer1 sees the new reference through Ter1 and
                    // gets the old one as previousValue.
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Same state rule as table_7_2012: only Unchanged or Modified objects become Modified,
            // and Added and Deleted are kept.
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
        /// Raised for Ter1 only. The state change for a new link comes from the ter assignment
        /// inside FixupTer1.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        #region INotifyPropertyChanged Members
    
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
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
    
        #endregion
    
        #region ChangeTracking
    
        private ObjectChangeTracker _changeTracker;
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first read and hooked to HandleObjectStateChanging, so a tracker
                // built by the getter also clears Ter1 on deletion.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is unhooked before the swap, so only the current tracker can trigger
                // ClearNavigationProperties.
                if( _changeTracker != null )
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if( _changeTracker != null )
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Moving to Deleted drops Ter1, which removes this row from that Ter's table_8
            // collection.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion
    
        #region Association Fixup
    
        private void FixupTer1(Ter previousValue)
        {
            // Skipped while members are still being filled in, because table_8 on the related Ter
            // may not be complete yet.
            if (IsDeserializing)
            {
                return;
            }
    
            // Removes this row from the previous Ter's table_8 collection, only if it is listed
            // there.
            if (previousValue != null && previousValue.table_8.Contains(this))
            {
                previousValue.table_8.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.table_8.Contains(this))
                {
                    Ter1.table_8.Add(this);
                }
    
                // Copies Ter1.id into ter. The values now match, so the ter setter keeps Ter1 and
                // records the old key. Clearing Ter1 leaves ter unchanged.
                ter = Ter1.id;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Undoing a change removes the stored original, and any other change records the
                // replaced reference. For example, X to Y stores X, and Y back to X clears the
                // entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && (ChangeTracker.OriginalValues["Ter1"] == Ter1))
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                // A newly linked Ter that is not yet tracked starts tracking, so it follows this
                // row.
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }
    
        #endregion
    
        #region Serialization Methods
    
        /// <summary>
        /// Set before members arrive, so neither the ter setter nor FixupTer1 acts on half-filled
        /// data.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking starts only after the object is complete, which then locks id outside the
            // Added state.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected bool IsDeserializing { get; private set; }
    
        protected virtual void ClearNavigationProperties()
        {
            // Assigning through the property runs FixupTer1, so the Ter side is updated as well.
            Ter1 = null;
        }
        #endregion
    }
}
