/*
 * Holds one part record of a queue as a self-tracking entity. It is keyed by QueueID, nPartNumber
 * and nChannelSubID, carries a sent flag and a byte payload, and points to a C_Queue and a
 * C_ChannelSub whose C_QueuePart collections list it. Primitive setters raise PropertyChanged and
 * push the lazily created ObjectChangeTracker to Modified. Navigation setters call fixup methods
 * that move the part between parent collections, copy the parent's id into the matching key and
 * record original values. Fixups and key-driven clearing pause during deserialization, and a move
 * to Deleted clears both references.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so a queue, a
    /// channel sub and their parts can refer to each other in one graph without being written
    /// twice; the KnownType attributes let it handle the two related types reached through the
    /// navigation properties.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(C_Queue))]
    [KnownType(typeof(C_ChannelSub))]
    public class C_QueuePart : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string QueueID
        {
            get { return _queueID; }
            set
            {
                // The key guard and parent clearing only run on a real change; assigning an equal
                // string (compared by value) does nothing and raises no event.
                if (_queueID != value)
                {
                    // Key fields may only change while tracking is off or the part is still Added;
                    // for a tracked Unchanged or Modified part this throws before any field is
                    // touched.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'QueueID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // While the serializer is filling fields the parent reference is left alone,
                    // so a half-filled object does not drop its queue.
                    if (!IsDeserializing)
                    {
                        // A parent queue whose id no longer matches the new key is detached;
                        // setting C_Queue to null runs FixupC_Queue with the old parent, which
                        // removes this part from its C_QueuePart collection.
                        if (C_Queue != null && C_Queue.id != value)
                        {
                            C_Queue = null;
                        }
                    }
                    _queueID = value;
                    OnPropertyChanged("QueueID");
                }
            }
        }
        private string _queueID;

        [DataMember]
        public string cAbonent
        {
            get { return _cAbonent; }
            set
            {
                if (_cAbonent != value)
                {
                    _cAbonent = value;
                    OnPropertyChanged("cAbonent");
                }
            }
        }
        private string _cAbonent;

        [DataMember]
        public short nPartNumber
        {
            get { return _nPartNumber; }
            set
            {
                if (_nPartNumber != value)
                {
                    // Same key guard as QueueID; nPartNumber has no navigation property, so
                    // nothing else is adjusted.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'nPartNumber' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _nPartNumber = value;
                    OnPropertyChanged("nPartNumber");
                }
            }
        }
        private short _nPartNumber;

        [DataMember]
        public byte nChannelSubID
        {
            get { return _nChannelSubID; }
            set
            {
                if (_nChannelSubID != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'nChannelSubID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // As with QueueID, a channel sub whose id differs from the new value is
                    // detached, except while deserializing.
                    if (!IsDeserializing)
                    {
                        if (C_ChannelSub != null && C_ChannelSub.id != value)
                        {
                            C_ChannelSub = null;
                        }
                    }
                    _nChannelSubID = value;
                    OnPropertyChanged("nChannelSubID");
                }
            }
        }
        private byte _nChannelSubID;

        [DataMember]
        public bool lSent
        {
            get { return _lSent; }
            set
            {
                if (_lSent != value)
                {
                    _lSent = value;
                    OnPropertyChanged("lSent");
                }
            }
        }
        private bool _lSent;

        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;

        [DataMember]
        public byte nPacketID
        {
            get { return _nPacketID; }
            set
            {
                if (_nPacketID != value)
                {
                    _nPacketID = value;
                    OnPropertyChanged("nPacketID");
                }
            }
        }
        private byte _nPacketID;

        [DataMember]
        public byte[] PacketData
        {
            get { return _packetData; }
            set
            {
                // Arrays compare by reference: assigning a new array with equal bytes counts as a
                // change and marks the part Modified, while editing the current array in place
                // raises nothing.
                if (_packetData != value)
                {
                    _packetData = value;
                    OnPropertyChanged("PacketData");
                }
            }
        }
        private byte[] _packetData;

        #endregion
        #region Navigation Properties

        [DataMember]
        public C_ChannelSub C_ChannelSub
        {
            get { return _c_ChannelSub; }
            set
            {
                if (!ReferenceEquals(_c_ChannelSub, value))
                {
                    // Only a non-null parent with a different key is rejected; null passes, and so
                    // does any value while tracking is off or the part is Added.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && nChannelSubID != value.id)
                    {
                        // This the dependent end of an identifying relationship, so the principal end cannot be changed if it is already set,
                        // otherwise it can only be set to an entity with a matching key.
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    // The field is assigned before fixup so FixupC_ChannelSub reads the new parent
                    // through the property and gets the old one as its argument.
                    var previousValue = _c_ChannelSub;
                    _c_ChannelSub = value;
                    FixupC_ChannelSub(previousValue);
                    OnNavigationPropertyChanged("C_ChannelSub");
                }
            }
        }
        private C_ChannelSub _c_ChannelSub;

        [DataMember]
        public C_Queue C_Queue
        {
            get { return _c_Queue; }
            set
            {
                if (!ReferenceEquals(_c_Queue, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && QueueID != value.id)
                    {
                        // This the dependent end of an identifying relationship, so the principal end cannot be changed if it is already set,
                        // otherwise it can only be set to an entity with a matching key.
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    var previousValue = _c_Queue;
                    _c_Queue = value;
                    FixupC_Queue(previousValue);
                    OnNavigationPropertyChanged("C_Queue");
                }
            }
        }
        private C_Queue _c_Queue;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Any primitive change moves an Unchanged or Modified tracker to Modified and leaves Added
        /// and Deleted as they are; reading ChangeTracker here creates the tracker if none exists
        /// yet.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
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
        /// Reference changes only notify listeners and do not touch the tracker state themselves.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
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
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first read and hooked to HandleObjectStateChanging, so a part always
                // has a tracker even when none was deserialized or assigned.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Swapping trackers moves the ObjectStateChanging subscription from the old
                // tracker to the new one, so only the current tracker's Deleted transition clears
                // this part; assigning null leaves the next read to build a fresh tracker.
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
            // On a move to Deleted both parent references are set to null, which through the
            // fixups takes this part out of the parents' collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Association Fixup

        /// <summary>
        /// Keeps both sides of the channel sub link in step after the reference changes: the part
        /// leaves the old parent's collection, joins the new one (the Contains check stops
        /// duplicates) and takes the new parent's id as nChannelSubID.
        /// </summary>
        private void FixupC_ChannelSub(C_ChannelSub previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.C_QueuePart.Contains(this))
            {
                previousValue.C_QueuePart.Remove(this);
            }
    
            if (C_ChannelSub != null)
            {
                if (!C_ChannelSub.C_QueuePart.Contains(this))
                {
                    C_ChannelSub.C_QueuePart.Add(this);
                }
                // This goes through the key setter; for a tracked, non-Added part the identifying
                // check in C_ChannelSub's setter has already required a matching id, so the
                // assignment is a no-op there and does not throw.
                nChannelSubID = C_ChannelSub.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // With tracking on, a reference set back to the value already held in
                // OriginalValues drops that entry; otherwise the previous parent is recorded.
                // Example: once parent A is held after A→B, a later B→A finds A under the key and
                // removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("C_ChannelSub")
                    && ChangeTracker.OriginalValues["C_ChannelSub"] == C_ChannelSub)
                {
                    ChangeTracker.OriginalValues.Remove("C_ChannelSub");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_ChannelSub", previousValue);
                }
                // A newly attached parent that is not yet tracked is started as well, so its
                // changes are recorded alongside this part's.
                if (C_ChannelSub != null && !C_ChannelSub.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_ChannelSub.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupC_ChannelSub for the queue link, with QueueID taking the queue's id.
        /// </summary>
        private void FixupC_Queue(C_Queue previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.C_QueuePart.Contains(this))
            {
                previousValue.C_QueuePart.Remove(this);
            }
    
            if (C_Queue != null)
            {
                if (!C_Queue.C_QueuePart.Contains(this))
                {
                    C_Queue.C_QueuePart.Add(this);
                }
                QueueID = C_Queue.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_Queue")
                    && ChangeTracker.OriginalValues["C_Queue"] == C_Queue)
                {
                    ChangeTracker.OriginalValues.Remove("C_Queue");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_Queue", previousValue);
                }
                if (C_Queue != null && !C_Queue.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_Queue.StartTracking();
                }
            }
        }

        #endregion

        #region Deserialization Methods
    
        /// <summary>
        /// Called by the serializer before fields are filled; the flag makes key setters skip
        /// parent clearing and makes fixups return at once, so the incoming graph is taken as is.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Runs after the object is filled: the flag is cleared before tracking is switched on,
            // so changes made from then on are guarded and recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected bool IsDeserializing { get; private set; }

        #endregion
        #region Ef Support

        /// <summary>
        /// Its signature fits ObjectStateChanging; when the object raising the event goes to
        /// Deleted, this part is marked deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Setting each reference to null runs its fixup, so the part leaves both parents'
        /// collections and, with tracking on, each old parent is recorded as an original value.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            C_ChannelSub = null;
            C_Queue = null;
        }

        #endregion
    }
    
}
