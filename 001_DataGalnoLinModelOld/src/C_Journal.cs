/*
 * Holds one journal record as a serializable entity with change tracking, made of plain columns,
 * foreign-key scalars and references or collections of related entities. Scalar setters act only
 * on a real change: they raise PropertyChanged and move the tracker to Modified, and a foreign-key
 * setter drops a related reference whose id no longer matches. Reference setters run a Fixup
 * method that updates the other side of the link, copies the related id into the matching scalar,
 * records original values and starts tracking on the related entity. The two collections report
 * edits through CollectionChanged to fixup handlers that set each item's back reference. Between
 * the OnDeserializing and OnDeserialized callbacks IsDeserializing is true, and the fixups skip
 * that linking work; once deserialization ends, tracking is switched on.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference = true makes the data-contract serializer write repeated objects as references,
    /// so the back references between this journal and its related entities do not recurse forever.
    /// The KnownType list names the related types that the navigation properties can hold.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(C_AuditExport))]
    [KnownType(typeof(C_JournalRecDiff))]
    [KnownType(typeof(C_MessageType))]
    [KnownType(typeof(C_JournalOperation))]
    [KnownType(typeof(C_JournalTemplate))]
    [KnownType(typeof(C_ReportLog))]
    [KnownType(typeof(C_JournalRecordGroup))]
    public class C_Journal : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Private Fields
    
        /// <summary>
        /// Key of the entity; once tracking is on, its setter lets it change only while the object
        /// is in the Added state.
        /// </summary>
        private string _id;
        private System.DateTime _dDate;
        private string _idAbonent;
        private Nullable<byte> _nChannelID;
        private string _cServerLoginID;
        /// <summary>
        /// Foreign-key scalar paired with _c_MessageType. The setters of this field and of
        /// nOperationType, nRecordGroup and cJournalTemplate keep each scalar equal to the id of
        /// its paired reference.
        /// </summary>
        private Nullable<short> _nMessageType;
        private Nullable<byte> _nQuality;
        private short _nOperationType;
        private byte _nRecordGroup;
        private string _cTableAliase;
        private string _cID;
        private string _cJournalTemplate;
        private string _cUserID;
        private string _cSessionID;
        private string _cMsg;
        /// <summary>
        /// Both collection fields stay null until their getter runs for the first time, and the
        /// getter then creates the collection and subscribes its fixup handler.
        /// </summary>
        private TrackableCollection<C_AuditExport> _c_AuditExport;
        private TrackableCollection<C_JournalRecDiff> _c_JournalRecDiff;
        /// <summary>
        /// Single references. Each setter hands the previous value to a Fixup method, so these
        /// fields are read again inside the fixup after the new value is stored.
        /// </summary>
        private C_ReportLog _c_ReportLog;
        private C_JournalOperation _c_JournalOperation;
        private C_JournalRecordGroup _c_JournalRecordGroup;
        private C_JournalTemplate _c_JournalTemplate;
        private C_MessageType _c_MessageType;

        #endregion
        #region Primitive Properties
    
        [DataMember()]
        public string id
        {
            get { return _id; }
            set
            {
                // Returning early on an equal value keeps the tracker state and PropertyChanged
                // untouched. For strings, != compares contents, not references.
                if (_id != value)
                {
                    // After OnDeserializedMethod has enabled tracking, changing the key of an
                    // Unchanged or Modified object throws. Changing it while tracking is disabled,
                    // or while the object is Added, is allowed.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        /// <summary>
        /// A plain column: no original value is recorded for it, so the change reaches the tracker
        /// only through the Modified state set in OnPropertyChanged.
        /// </summary>
        [DataMember()]
        public System.DateTime dDate
        {
            get { return _dDate; }
            set
            {
                if (_dDate != value)
                {
                    _dDate = value;
                    OnPropertyChanged("dDate");
                }
            }
        }
        [DataMember()]
        public string idAbonent
        {
            get { return _idAbonent; }
            set
            {
                if (_idAbonent != value)
                {
                    _idAbonent = value;
                    OnPropertyChanged("idAbonent");
                }
            }
        }
        [DataMember()]
        public Nullable<byte> nChannelID
        {
            get { return _nChannelID; }
            set
            {
                if (_nChannelID != value)
                {
                    _nChannelID = value;
                    OnPropertyChanged("nChannelID");
                }
            }
        }
        [DataMember()]
        public string cServerLoginID
        {
            get { return _cServerLoginID; }
            set
            {
                if (_cServerLoginID != value)
                {
                    _cServerLoginID = value;
                    OnPropertyChanged("cServerLoginID");
                }
            }
        }
        [DataMember()]
        public Nullable<short> nMessageType
        {
            get { return _nMessageType; }
            set
            {
                if (_nMessageType != value)
                {
                    // The old value is passed to the tracker before the field is overwritten,
                    // because after the assignment it would be lost.
                    ChangeTracker.RecordOriginalValue("nMessageType", _nMessageType);
                    // This check is skipped during deserialization, because members are then
                    // filled in any order and the reference may not be set yet.
                    if (!IsDeserializing)
                    {
                        // If the referenced type's id differs from the new key, the reference is
                        // dropped. Assigning null runs FixupC_MessageType with skipKeys false, and
                        // that call re-enters this setter with null; the field is then set to the
                        // requested value on the next line. Example: with key 3 and a reference
                        // whose id is 3, setting 5 nests a call that sets null, then stores 5 and
                        // leaves C_MessageType null.
                        if (this.C_MessageType != null && this.C_MessageType.id != value)
                        {
                            this.C_MessageType = null;
                        }
                    }
                    _nMessageType = value;
                    OnPropertyChanged("nMessageType");
                }
            }
        }
        [DataMember()]
        public Nullable<byte> nQuality
        {
            get { return _nQuality; }
            set
            {
                if (_nQuality != value)
                {
                    _nQuality = value;
                    OnPropertyChanged("nQuality");
                }
            }
        }
        [DataMember()]
        public short nOperationType
        {
            get { return _nOperationType; }
            set
            {
                if (_nOperationType != value)
                {
                    // Records the old operation code before the overwrite, as with the other
                    // foreign-key scalars.
                    ChangeTracker.RecordOriginalValue("nOperationType", _nOperationType);
                    if (!IsDeserializing)
                    {
                        // Drops an operation reference that no longer matches.
                        // FixupC_JournalOperation does not write the key when the reference
                        // becomes null, so here, unlike nMessageType, no nested setter call takes
                        // place.
                        if (this.C_JournalOperation != null && this.C_JournalOperation.id != value)
                        {
                            this.C_JournalOperation = null;
                        }
                    }
                    _nOperationType = value;
                    OnPropertyChanged("nOperationType");
                }
            }
        }
        [DataMember()]
        public byte nRecordGroup
        {
            get { return _nRecordGroup; }
            set
            {
                if (_nRecordGroup != value)
                {
                    ChangeTracker.RecordOriginalValue("nRecordGroup", _nRecordGroup);
                    if (!IsDeserializing)
                    {
                        // Same matching rule for the record group. The key is a non-nullable byte,
                        // so clearing the reference leaves the last group id in place.
                        if (this.C_JournalRecordGroup != null && this.C_JournalRecordGroup.id != value)
                        {
                            this.C_JournalRecordGroup = null;
                        }
                    }
                    _nRecordGroup = value;
                    OnPropertyChanged("nRecordGroup");
                }
            }
        }
        [DataMember()]
        public string cTableAliase
        {
            get { return _cTableAliase; }
            set
            {
                if (_cTableAliase != value)
                {
                    _cTableAliase = value;
                    OnPropertyChanged("cTableAliase");
                }
            }
        }
        [DataMember()]
        public string cID
        {
            get { return _cID; }
            set
            {
                if (_cID != value)
                {
                    _cID = value;
                    OnPropertyChanged("cID");
                }
            }
        }
        [DataMember()]
        public string cJournalTemplate
        {
            get { return _cJournalTemplate; }
            set
            {
                if (_cJournalTemplate != value)
                {
                    ChangeTracker.RecordOriginalValue("cJournalTemplate", _cJournalTemplate);
                    if (!IsDeserializing)
                    {
                        // String ids are compared by value here. A null template key against a
                        // template whose id is non-null also counts as a mismatch and drops the
                        // reference.
                        if (this.C_JournalTemplate != null && this.C_JournalTemplate.id != value)
                        {
                            this.C_JournalTemplate = null;
                        }
                    }
                    _cJournalTemplate = value;
                    OnPropertyChanged("cJournalTemplate");
                }
            }
        }
        [DataMember()]
        public string cUserID
        {
            get { return _cUserID; }
            set
            {
                if (_cUserID != value)
                {
                    _cUserID = value;
                    OnPropertyChanged("cUserID");
                }
            }
        }
        [DataMember()]
        public string cSessionID
        {
            get { return _cSessionID; }
            set
            {
                if (_cSessionID != value)
                {
                    _cSessionID = value;
                    OnPropertyChanged("cSessionID");
                }
            }
        }
        [DataMember()]
        public string cMsg
        {
            get { return _cMsg; }
            set
            {
                if (_cMsg != value)
                {
                    _cMsg = value;
                    OnPropertyChanged("cMsg");
                }
            }
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// The getter never returns null: the first read creates an empty collection that is
        /// already wired to FixupC_AuditExport.
        /// </summary>
        [DataMember()]
        public TrackableCollection<C_AuditExport> C_AuditExport
        {
            get
            {
                if (_c_AuditExport == null)
                {
                    _c_AuditExport = new TrackableCollection<C_AuditExport>();
                    _c_AuditExport.CollectionChanged += FixupC_AuditExport;
                }
                return _c_AuditExport;
            }
            set
            {
                // Replacing the whole collection is allowed only while tracking is disabled, for
                // example while the object is being built or deserialized. With tracking on, edits
                // must go through the existing collection so that its fixup handler records them.
                if (!ReferenceEquals(_c_AuditExport, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Moving the CollectionChanged subscription from the old collection to the new
                    // one stops the old collection from still changing this journal afterwards.
                    if (_c_AuditExport != null)
                    {
                        _c_AuditExport.CollectionChanged -= FixupC_AuditExport;
                    }
                    _c_AuditExport = value;
                    if (_c_AuditExport != null)
                    {
                        _c_AuditExport.CollectionChanged += FixupC_AuditExport;
                    }
                    OnNavigationPropertyChanged("C_AuditExport");
                }
            }
        }
        /// <summary>
        /// Works like C_AuditExport, and in addition keeps each member's HandleCascadeDelete
        /// attached to this journal's tracker.
        /// </summary>
        [DataMember()]
        public TrackableCollection<C_JournalRecDiff> C_JournalRecDiff
        {
            get
            {
                if (_c_JournalRecDiff == null)
                {
                    _c_JournalRecDiff = new TrackableCollection<C_JournalRecDiff>();
                    _c_JournalRecDiff.CollectionChanged += FixupC_JournalRecDiff;
                }
                return _c_JournalRecDiff;
            }
            set
            {
                if (!ReferenceEquals(_c_JournalRecDiff, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_c_JournalRecDiff != null)
                    {
                        _c_JournalRecDiff.CollectionChanged -= FixupC_JournalRecDiff;
                        // The old members stop listening to this journal's state changes, so
                        // deleting the journal no longer cascades to them.
                        foreach (var item in _c_JournalRecDiff)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_JournalRecDiff = value;
                    if (_c_JournalRecDiff != null)
                    {
                        _c_JournalRecDiff.CollectionChanged += FixupC_JournalRecDiff;
                        // The new members start listening, so marking this journal Deleted also
                        // deletes each of them through HandleCascadeDelete.
                        foreach (var item in _c_JournalRecDiff)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_JournalRecDiff");
                }
            }
        }
        /// <summary>
        /// The field must be assigned before FixupC_ReportLog runs, because the fixup reads
        /// this.C_ReportLog as the new value and takes the old one only from previousValue.
        /// </summary>
        [DataMember()]
        public C_ReportLog C_ReportLog
        {
            get { return _c_ReportLog; }
            set
            {
                if (!ReferenceEquals(_c_ReportLog, value))
                {
                    var previousValue = _c_ReportLog;
                    _c_ReportLog = value;
                    FixupC_ReportLog(previousValue);
                    OnNavigationPropertyChanged("C_ReportLog");
                }
            }
        }
        /// <summary>
        /// Setter pattern for a reference on the many-to-one side; the fixup adds this journal to
        /// the new operation's C_Journal collection.
        /// </summary>
        [DataMember()]
        public C_JournalOperation C_JournalOperation
        {
            get { return _c_JournalOperation; }
            set
            {
                if (!ReferenceEquals(_c_JournalOperation, value))
                {
                    var previousValue = _c_JournalOperation;
                    _c_JournalOperation = value;
                    FixupC_JournalOperation(previousValue);
                    OnNavigationPropertyChanged("C_JournalOperation");
                }
            }
        }
        [DataMember()]
        public C_JournalRecordGroup C_JournalRecordGroup
        {
            get { return _c_JournalRecordGroup; }
            set
            {
                if (!ReferenceEquals(_c_JournalRecordGroup, value))
                {
                    var previousValue = _c_JournalRecordGroup;
                    _c_JournalRecordGroup = value;
                    FixupC_JournalRecordGroup(previousValue);
                    OnNavigationPropertyChanged("C_JournalRecordGroup");
                }
            }
        }
        [DataMember()]
        public C_JournalTemplate C_JournalTemplate
        {
            get { return _c_JournalTemplate; }
            set
            {
                if (!ReferenceEquals(_c_JournalTemplate, value))
                {
                    var previousValue = _c_JournalTemplate;
                    _c_JournalTemplate = value;
                    FixupC_JournalTemplate(previousValue);
                    OnNavigationPropertyChanged("C_JournalTemplate");
                }
            }
        }
        [DataMember()]
        public C_MessageType C_MessageType
        {
            get { return _c_MessageType; }
            set
            {
                if (!ReferenceEquals(_c_MessageType, value))
                {
                    var previousValue = _c_MessageType;
                    _c_MessageType = value;
                    FixupC_MessageType(previousValue);
                    OnNavigationPropertyChanged("C_MessageType");
                }
            }
        }

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// An object in the Added state stays Added and a Deleted one stays Deleted; Unchanged or
        /// Modified becomes Modified. PropertyChanged is raised after the state update.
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
        /// Reference changes leave State as it is, because the fixup methods already record them as
        /// original values.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Subscribers added through INotifyPropertyChanged are stored on the private
        /// _propertyChanged event that both On…Changed methods raise.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged +=value; }
            remove { _propertyChanged -= value; }
        }
        
         // Explicit implementation of the PropertyChanged event is used to help enforce use of the ChangeTracker property
        // to start change-tracking, which is essential for making sure that the object works properly when using change-tracking.
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        
        /// <summary>
        /// The getter always returns a tracker, creating one on first use, so the setters and
        /// fixups can call ChangeTracker without null checks. The setter moves the
        /// HandleObjectStateChanging subscription to the new tracker; after null is assigned, the
        /// next read creates a fresh tracker.
        /// </summary>
        [DataMember()]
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
        
        /// <summary>
        /// When this journal is about to become Deleted, every reference and collection is cleared,
        /// so the related entities no longer point back at it.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Set only by the two serialization callbacks below; the setters and fixups read it to
        /// skip linking work.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        /// <summary>
        /// The serializer calls this before any DataMember is filled, so the property setters that
        /// populate the members see IsDeserializing as true.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after all members are filled. From here on, scalar edits are tracked, key changes
        /// are refused and whole collections can no longer be replaced.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Attached to another tracker's ObjectStateChanging event. When that tracker's object goes
        /// to Deleted, this journal is marked deleted too; this file attaches the same handler of
        /// C_ReportLog and C_JournalRecDiff entities to this journal's tracker.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Each null assignment runs its fixup, which detaches this journal from the related
        /// entity. Clearing C_MessageType also sets nMessageType to null, while nOperationType,
        /// nRecordGroup and cJournalTemplate keep their last values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.C_AuditExport.Clear();
            this.C_JournalRecDiff.Clear();
            this.C_ReportLog = null;
            this.C_JournalOperation = null;
            this.C_JournalRecordGroup = null;
            this.C_JournalTemplate = null;
            this.C_MessageType = null;
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// The cascade subscription is moved before the deserialization check, so a report log
        /// attached during deserialization is still deleted together with this journal.
        /// </summary>
        private void FixupC_ReportLog(C_ReportLog previousValue)
        {
            if (previousValue != null)
            {
                ChangeTracker.ObjectStateChanging -= previousValue.HandleCascadeDelete;
            }
        
            if (this.C_ReportLog != null)
            {
                ChangeTracker.ObjectStateChanging += this.C_ReportLog.HandleCascadeDelete;
            }
        
            if (IsDeserializing)
            {
                return;
            }
        
            // The back reference is cleared only if it still points at this journal, so a report
            // log already attached to another journal is left alone.
            if (previousValue != null && ReferenceEquals(previousValue.C_Journal, this))
            {
                previousValue.C_Journal = null;
            }
        
            if (this.C_ReportLog != null)
            {
                this.C_ReportLog.C_Journal = this;
            }
        
            // Undo check: if the new value equals the original already recorded, the entry is
            // removed. Otherwise the previous value is recorded and, unless it was only just
            // Added, marked deleted. Example: going from log A to log B records A and deletes A;
            // setting A back later removes the entry.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_ReportLog")
                    && (ChangeTracker.OriginalValues["C_ReportLog"] == this.C_ReportLog))
                {
                    ChangeTracker.OriginalValues.Remove("C_ReportLog");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_ReportLog", previousValue);
                    if (previousValue != null && previousValue.ChangeTracker.State != ObjectState.Added)
                    {
                        previousValue.MarkAsDeleted();
                    }
                }
                if (this.C_ReportLog != null && !this.C_ReportLog.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_ReportLog.StartTracking();
                }
            }
        }

        /// <summary>
        /// The Contains checks on both the old and the new C_Journal collection keep this journal
        /// from being removed from a collection it is not in, or added to one twice.
        /// </summary>
        private void FixupC_JournalOperation(C_JournalOperation previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            if (previousValue != null && previousValue.C_Journal.Contains(this))
            {
                previousValue.C_Journal.Remove(this);
            }
        
            if (this.C_JournalOperation != null)
            {
                if (!this.C_JournalOperation.C_Journal.Contains(this))
                {
                    this.C_JournalOperation.C_Journal.Add(this);
                }
                // Copies the related id into the key. The nOperationType setter then finds that
                // the id matches the reference, so it keeps the reference.
                nOperationType = this.C_JournalOperation.id;
            }
            // Records the previous reference unless the change returns to the recorded original.
            // The related operation is started in tracking so that its own changes are recorded
            // too.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_JournalOperation")
                    && (ChangeTracker.OriginalValues["C_JournalOperation"] == this.C_JournalOperation))
                {
                    ChangeTracker.OriginalValues.Remove("C_JournalOperation");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_JournalOperation", previousValue);
                }
                if (this.C_JournalOperation != null && !this.C_JournalOperation.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_JournalOperation.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupC_JournalOperation for the record group. Its key is a byte, so
        /// clearing the reference leaves nRecordGroup unchanged.
        /// </summary>
        private void FixupC_JournalRecordGroup(C_JournalRecordGroup previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            if (previousValue != null && previousValue.C_Journal.Contains(this))
            {
                previousValue.C_Journal.Remove(this);
            }
        
            if (this.C_JournalRecordGroup != null)
            {
                if (!this.C_JournalRecordGroup.C_Journal.Contains(this))
                {
                    this.C_JournalRecordGroup.C_Journal.Add(this);
                }
                nRecordGroup = this.C_JournalRecordGroup.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_JournalRecordGroup")
                    && (ChangeTracker.OriginalValues["C_JournalRecordGroup"] == this.C_JournalRecordGroup))
                {
                    ChangeTracker.OriginalValues.Remove("C_JournalRecordGroup");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_JournalRecordGroup", previousValue);
                }
                if (this.C_JournalRecordGroup != null && !this.C_JournalRecordGroup.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_JournalRecordGroup.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps for the template, with the string key cJournalTemplate.
        /// </summary>
        private void FixupC_JournalTemplate(C_JournalTemplate previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            if (previousValue != null && previousValue.C_Journal.Contains(this))
            {
                previousValue.C_Journal.Remove(this);
            }
        
            if (this.C_JournalTemplate != null)
            {
                if (!this.C_JournalTemplate.C_Journal.Contains(this))
                {
                    this.C_JournalTemplate.C_Journal.Add(this);
                }
                cJournalTemplate = this.C_JournalTemplate.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_JournalTemplate")
                    && (ChangeTracker.OriginalValues["C_JournalTemplate"] == this.C_JournalTemplate))
                {
                    ChangeTracker.OriginalValues.Remove("C_JournalTemplate");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_JournalTemplate", previousValue);
                }
                if (this.C_JournalTemplate != null && !this.C_JournalTemplate.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_JournalTemplate.StartTracking();
                }
            }
        }

        /// <summary>
        /// When skipKeys is false and the reference becomes null, the nullable key is also cleared.
        /// No call in this class passes true, so clearing the reference always clears nMessageType.
        /// </summary>
        private void FixupC_MessageType(C_MessageType previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            if (previousValue != null && previousValue.C_Journal.Contains(this))
            {
                previousValue.C_Journal.Remove(this);
            }
        
            if (this.C_MessageType != null)
            {
                if (!this.C_MessageType.C_Journal.Contains(this))
                {
                    this.C_MessageType.C_Journal.Add(this);
                }
                nMessageType = this.C_MessageType.id;
            }
            else if (!skipKeys)
            {
                nMessageType = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_MessageType")
                    && (ChangeTracker.OriginalValues["C_MessageType"] == this.C_MessageType))
                {
                    ChangeTracker.OriginalValues.Remove("C_MessageType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_MessageType", previousValue);
                }
                if (this.C_MessageType != null && !this.C_MessageType.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_MessageType.StartTracking();
                }
            }
        }

        /// <summary>
        /// New items get this journal as their back reference and, if tracking is on, are put into
        /// tracking and recorded as added. Removed items lose the back reference only if it still
        /// points here. Unlike C_JournalRecDiff, removed audit exports are not marked deleted.
        /// </summary>
        private void FixupC_AuditExport(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (C_AuditExport item in e.NewItems)
                {
                    item.C_Journal = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_AuditExport", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (C_AuditExport item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_Journal, this))
                    {
                        item.C_Journal = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_AuditExport", item);
                    }
                }
            }
        }

        /// <summary>
        /// Works like FixupC_AuditExport, with two additions: items removed while tracking is on
        /// are marked deleted unless they were only just Added, and the cascade-delete subscription
        /// is added or removed with each item, whether or not tracking is on.
        /// </summary>
        private void FixupC_JournalRecDiff(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (C_JournalRecDiff item in e.NewItems)
                {
                    item.C_Journal = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_JournalRecDiff", item);
                    }
                    // Attaching the item's handler to this journal's tracker means a later delete
                    // of this journal marks this item deleted too.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if (e.OldItems != null)
            {
                foreach (C_JournalRecDiff item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_Journal, this))
                    {
                        item.C_Journal = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_JournalRecDiff", item);
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    // The handler is detached whether or not tracking is on, so a removed item no
                    // longer follows this journal's deletion.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
        
        #endregion
    }
}
