/*
 * Keeps one part record of a queue as a self-tracking entity. Every scalar setter raises
 * PropertyChanged and moves the tracker to Modified. QueueID, nPartNumber and nChannelSubID form a
 * composite key that cannot change once the object is tracked and not in the Added state. The
 * C_Queue and C_ChannelSub references are kept in step with their key columns by the Fixup
 * methods. These move this part between the principals' C_QueuePart collections, copy the
 * principal id into the key and note original references on the tracker. While the serializer
 * fills the object, IsDeserializing switches that fixup off, and OnDeserializedMethod then turns
 * tracking on.
 */
namespace Data.Galretia.Model.Old
{
    using Torsalin.Common;
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true makes the data contract serializer write shared objects once and refer to
    /// them afterwards, which the two-way links between parts and their queue or channel
    /// collections need; the related types are listed as known types so they can appear in the
    /// graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(C_QueuePart))]
    [KnownType(typeof(C_ChannelSub))]
    [KnownType(typeof(C_Queue))]
    public class C_QueuePart : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        private string _queueID;

        /// <summary>
        /// Уникальный идентификатор очереди, часть которой представляет данная запись.
        /// </summary>
        [DataMember]
        public string QueueID
        {
            get { return _queueID; }
            set
            {
                // Assigning the current value again returns without the key check, without a
                // notification and without touching the tracker state.
                if (_queueID != value)
                {
                    // Key guard: once tracking is on, the key may only change while the object is
                    // still Added, so an Unchanged or Modified part throws here before anything is
                    // written.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'QueueID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Skipped during deserialization so that a C_Queue reference the serializer
                    // has already set is not dropped while the key fields are still being filled.
                    if (!IsDeserializing)
                    {
                        // A queue whose id no longer matches is detached; for example, with
                        // C_Queue.id "A", setting QueueID to "B" nulls C_Queue, and FixupC_Queue
                        // takes this part out of that queue's collection.
                        if (this.C_Queue != null && this.C_Queue.id != value)
                        {
                            this.C_Queue = null;
                        }
                    }
                    _queueID = value;
                    OnPropertyChanged("QueueID");
                }
            }
        }

        private string _cAbonent;

        /// <summary>
        /// Присвоенное абонентом имя сообщения
        /// </summary>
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

        private short _nPartNumber;

        /// <summary>
        /// Номер части.
        /// </summary>
        [DataMember]
        public short nPartNumber
        {
            get { return _nPartNumber; }
            set
            {
                if (_nPartNumber != value)
                {
                    // The part number has no reference behind it, so only the key guard applies.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'nPartNumber' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _nPartNumber = value;
                    OnPropertyChanged("nPartNumber");
                }
            }
        }

        private byte _nChannelSubID;

        /// <summary>
        /// Уникальный идентификатор абонента, отправившего сообщение, часть  которого представлена в таблице.  
        /// </summary>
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
                    if (!IsDeserializing)
                    {
                        // Same rule as QueueID: a channel reference whose id differs from the new
                        // value is released, and its fixup removes this part from the channel's
                        // collection.
                        if (this.C_ChannelSub != null && this.C_ChannelSub.id != value)
                        {
                            this.C_ChannelSub = null;
                        }
                    }
                    _nChannelSubID = value;
                    OnPropertyChanged("nChannelSubID");
                }
            }
        }

        private bool _lSent;

        /// <summary>
        /// Флаг отправки данной части.
        /// </summary>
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

        private string _id;

        /// <summary>
        /// Идентификатор части
        /// </summary>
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

        private byte _nPacketID;

        /// <summary>
        /// идентификатор пакета данных для монолита.
        /// </summary>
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

        private byte[] _packetData;

        /// <summary>
        /// Собственно данные.
        /// </summary>
        [DataMember]
        public byte[] PacketData
        {
            get { return _packetData; }
            set
            {
                // Arrays are compared by reference, so a new array with equal bytes still counts
                // as a change, while editing the current array in place raises nothing.
                if (_packetData != value)
                {
                    _packetData = value;
                    OnPropertyChanged("PacketData");
                }
            }
        }

        /// <summary>
        /// Two parts are equal when all three key fields match; for example, separate instances
        /// with QueueID "Q1", part 2 and channel 5 compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as C_QueuePart;
            // A null argument, an object of another type, or a call made during deserialization
            // falls back to reference equality.
            if (other == null || IsDeserializing)
            {
                return base.Equals(obj);
            }
            // Without a QueueID there is no usable key, so identity is used, which matches
            // GetHashCode.
            if (QueueID == null)
            {
                return base.Equals(obj);
            }
            return (QueueID.Equals(other.QueueID) && nPartNumber.Equals(other.nPartNumber) && nChannelSubID.Equals(other.nChannelSubID));
        }

        /// <summary>
        /// Uses the same three fields as Equals, so equal parts hash alike; with a null QueueID it
        /// uses the identity hash, in line with the reference fallback in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            if (QueueID == null)
            {
                return base.GetHashCode();
            }
            return QueueID.GetHashCode() ^ nPartNumber.GetHashCode() ^ nChannelSubID.GetHashCode();
        }

        private C_ChannelSub _c_ChannelSub;

        [DataMember]
        public C_ChannelSub C_ChannelSub
        {
            get { return _c_ChannelSub; }
            set
            {
                // References are compared by identity, so assigning an equal but distinct channel
                // still counts as a change.
                if (!ReferenceEquals(_c_ChannelSub, value))
                {
                    // This is an identifying relationship: for a tracked part that is not Added,
                    // the new channel's id must already equal nChannelSubID. For example, with
                    // nChannelSubID 5, assigning a channel with id 6 throws. Assigning null is
                    // allowed.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        if (value != null && nChannelSubID != value.id)
                        {
                            throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    // The old channel is kept so the fixup can take this part out of its
                    // collection.
                    var previousValue = _c_ChannelSub;
                    _c_ChannelSub = value;
                    FixupC_ChannelSub(previousValue);
                    // A reference change only notifies listeners; the tracker state is left as it
                    // is.
                    OnNavigationPropertyChanged("C_ChannelSub");
                }
            }
        }

        private C_Queue _c_Queue;

        [DataMember]
        public C_Queue C_Queue
        {
            get { return _c_Queue; }
            set
            {
                if (!ReferenceEquals(_c_Queue, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        if (value != null && QueueID != value.id)
                        {
                            throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    var previousValue = _c_Queue;
                    _c_Queue = value;
                    FixupC_Queue(previousValue);
                    OnNavigationPropertyChanged("C_Queue");
                }
            }
        }

        /// <summary>
        /// Added and Deleted states are kept as they are, and any other state becomes Modified, so
        /// the first scalar change on an Unchanged part marks it.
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

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Implemented explicitly, so handlers can only be attached through an
        /// INotifyPropertyChanged reference.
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

        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // Created on first access with the state-change handler attached, so every setter that
            // reads ChangeTracker works on a new object.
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
                // Replacing the tracker unhooks the handler from the old one, so that tracker no
                // longer clears this part's references.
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
            // When the part is about to become Deleted, its references are cleared, and the fixups
            // take it out of both principals' collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared before tracking starts, so later assignments run the fixup and
            // the key guards.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// When the object this handler is attached to moves to Deleted, this part is marked
        /// deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Since the inverse end is singular if it is an EntityReference this method will handle
        /// clearing all the previous references.  If it is a collection then the item being removed
        /// will be removed from the collection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.C_ChannelSub = null;
            this.C_Queue = null;
        }

        /// <summary>
        /// Called after _c_ChannelSub has been replaced. It updates the collections on both sides,
        /// then the key, then the tracker.
        /// </summary>
        private void FixupC_ChannelSub(C_ChannelSub previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            // Contains checks keep the collection calls from repeating work that the collection
            // side may already have done.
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
                // For a tracked part that is not Added, the setter has already required equal ids,
                // so this assignment changes nothing. In other states it updates the key, and
                // because the ids now match, nChannelSubID's own check keeps the reference.
                nChannelSubID = C_ChannelSub.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to the one first recorded removes the entry. For
                // example, changing A to B records A, and changing B back to A finds A and deletes
                // it, so the relationship no longer shows as changed.
                if (ChangeTracker.OriginalValues.ContainsKey("C_ChannelSub")
                    && ReferenceEquals(ChangeTracker.OriginalValues["C_ChannelSub"], C_ChannelSub))
                {
                    ChangeTracker.OriginalValues.Remove("C_ChannelSub");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_ChannelSub", previousValue);
                }
                // A newly attached channel that is not yet tracking is made to start tracking.
                if (C_ChannelSub != null && !C_ChannelSub.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_ChannelSub.StartTracking();
                }
            }
        }

        /// <summary>
        /// Mirrors FixupC_ChannelSub for the queue side, keyed on QueueID and the "C_Queue" entry
        /// in OriginalValues.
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
                    && ReferenceEquals(ChangeTracker.OriginalValues["C_Queue"], C_Queue))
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
    }
}
