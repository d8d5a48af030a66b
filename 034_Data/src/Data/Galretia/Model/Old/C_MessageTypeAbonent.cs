/*
 * Holds one row that links a message type to an abonent group under a three-part key (nMsgType,
 * nAbonentGroup, cSendParent), and keeps the key fields, two navigation references and a change
 * tracker consistent. Assigning a navigation reference runs a fixup: it moves this row between the
 * parents' C_MessageTypeAbonent collections, copies the parent's id into the matching key field
 * and records the previous reference with the tracker. Assigning a key field does the reverse and
 * drops a reference whose id no longer matches. Once tracking is on, key fields can change only in
 * the Added state, and scalar changes move the state to Modified. Serialization callbacks suspend
 * fixups during deserialization and turn tracking on afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Data.Galretia.Model.Old
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(C_MessageTypeAbonent))]
    [KnownType(typeof(C_AbonentGroup))]
    [KnownType(typeof(C_MessageType))]
    public class C_MessageTypeAbonent: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        /// <summary>
        /// Key part that mirrors C_MessageType.id; FixupC_MessageType writes it whenever a message
        /// type is attached.
        /// </summary>
        private short _nMsgType;
        /// <summary>
        /// Key part that mirrors C_AbonentGroup.id; FixupC_AbonentGroup writes it whenever a group
        /// is attached.
        /// </summary>
        private byte _nAbonentGroup;
        /// <summary>
        /// Third key part; no navigation reference feeds it, so it changes only through its own
        /// setter.
        /// </summary>
        private string _cSendParent;
        /// <summary>
        /// Not part of the key: its setter has no state guard and Equals ignores it.
        /// </summary>
        private string _id;
        private C_AbonentGroup _c_AbonentGroup;
        private C_MessageType _c_MessageType;
        [DataMember]
        public short nMsgType
        {
            get { return _nMsgType; }
            set
            {
                // The equality test skips redundant notifications, and it makes the write-back
                // from FixupC_MessageType a no-op when the id already matches.
                if (_nMsgType != value)
                {
                    // A tracked row in any state other than Added throws here before any field is
                    // touched; an untracked row may change its key freely.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'nMsgType' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    // Skipped while deserializing, so restoring fields one by one cannot detach
                    // references. Otherwise a message type with id 5 is detached when the value
                    // becomes 7, and its fixup removes this row from that parent's collection.
                    if (!IsDeserializing)
                    {
                        if (this.C_MessageType != null)
                        {
                            if (this.C_MessageType.id != value)
                            {
                                this.C_MessageType = null;
                            }
                        }
                    }
                    _nMsgType = value;
                    // OnPropertyChanged also moves the tracker to Modified unless the row is Added
                    // or Deleted.
                    OnPropertyChanged("nMsgType");
                }
            }
        }
        [DataMember]
        public byte nAbonentGroup
        {
            get { return _nAbonentGroup; }
            set
            {
                if (_nAbonentGroup != value)
                {
                    // Same key rule as nMsgType: a tracked row may take a new group id only while
                    // Added.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'nAbonentGroup' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    // A group whose id differs from the new value is detached, which removes this
                    // row from that group's collection.
                    if (!IsDeserializing)
                    {
                        if (this.C_AbonentGroup != null)
                        {
                            if (this.C_AbonentGroup.id != value)
                            {
                                this.C_AbonentGroup = null;
                            }
                        }
                    }
                    _nAbonentGroup = value;
                    OnPropertyChanged("nAbonentGroup");
                }
            }
        }
        [DataMember]
        public string cSendParent
        {
            get { return _cSendParent; }
            set
            {
                if (_cSendParent != value)
                {
                    // Same key rule, but there is no navigation reference to detach afterwards.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'cSendParent' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _cSendParent = value;
                    OnPropertyChanged("cSendParent");
                }
            }
        }
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // Can change in any state, yet it still goes through OnPropertyChanged and so
                // marks a tracked row Modified.
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        /// <summary>
        /// Equality is by key: two rows are equal when all three key parts match. If the other
        /// object is not this type, or this row is mid-deserialization, it falls back to base
        /// (reference) equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as C_MessageTypeAbonent;
                
            if (other == null || this.IsDeserializing)
                return base.Equals(obj);
                
            // If either side has a null cSendParent, the comparison falls back to reference
            // equality, so a row without a full key is equal only to itself.
            if (this.nMsgType == null || other.nMsgType == null || this.nAbonentGroup == null || other.nAbonentGroup == null || this.cSendParent == null || other.cSendParent == null)
                return base.Equals(obj);
                
            return (this.nMsgType.Equals(other.nMsgType) && this.nAbonentGroup.Equals(other.nAbonentGroup) && this.cSendParent.Equals(other.cSendParent));
        }

        /// <summary>
        /// Combines the same three key parts with XOR, which keeps it consistent with Equals. If
        /// the key changes while the row sits in a hash-based collection, the row can no longer be
        /// found there.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.nMsgType == null || this.nAbonentGroup == null || this.cSendParent == null)
                return base.GetHashCode();
    
            return this.nMsgType.GetHashCode() ^ this.nAbonentGroup.GetHashCode() ^ this.cSendParent.GetHashCode();
        }
        [DataMember]
        public C_AbonentGroup C_AbonentGroup
        {
            get { return _c_AbonentGroup; }
            set
            {
                // The check is by reference, so assigning a different instance with the same id
                // still runs the fixup.
                if (!ReferenceEquals(_c_AbonentGroup, value))
                {
                    // For a tracked row that is not Added, a new group must carry the current key:
                    // nAbonentGroup 2 accepts only a group whose id is 2. Null is always accepted
                    // and only detaches.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null)
                    {
                        // need this check to maintain consistency in the face of relationship fixup and 
                        // since we can't set the FK to null as it is part of the PK (throws InvalidOperationException) 
                        if (this.nAbonentGroup != value.id)
                        {
                            throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    // The old reference is kept so the fixup can remove this row from that group's
                    // collection and record it as the original value.
                    var previousValue = this._c_AbonentGroup;
                    this._c_AbonentGroup = value;
                    FixupC_AbonentGroup(previousValue);
                    // Navigation changes notify listeners without setting Modified; the fixup
                    // records them in OriginalValues instead.
                    OnNavigationPropertyChanged("C_AbonentGroup");
                }
            }
        }
        [DataMember]
        public C_MessageType C_MessageType
        {
            get { return _c_MessageType; }
            set
            {
                if (!ReferenceEquals(_c_MessageType, value))
                {
                    // Same identity rule as for C_AbonentGroup, checked against nMsgType.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null)
                    {
                        // need this check to maintain consistency in the face of relationship fixup and 
                        // since we can't set the FK to null as it is part of the PK (throws InvalidOperationException) 
                        if (this.nMsgType != value.id)
                        {
                            throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    var previousValue = this._c_MessageType;
                    this._c_MessageType = value;
                    FixupC_MessageType(previousValue);
                    OnNavigationPropertyChanged("C_MessageType");
                }
            }
        }

        /// <summary>
        /// Scalar changes promote Unchanged or Modified rows to Modified. Added and Deleted keep
        /// their state, so a new row is not turned into an update.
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

        /// <summary>
        /// Created on first access and hooked to HandleObjectStateChanging, so a row moving to
        /// Deleted always clears its references.
        /// </summary>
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
                // The handler is moved from the old tracker to the new one, so only the current
                // tracker can trigger clearing.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        /// <summary>
        /// On deletion, clearing both references runs both fixups, which remove this row from its
        /// parents' collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Fixups were skipped while fields were restored; from here on every change is tracked.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// When subscribed to another object's ObjectStateChanging event, it calls MarkAsDeleted on
        /// this row as soon as that object moves to Deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Goes through the property setters so the fixups run; the key fields keep their values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.C_AbonentGroup = null;
            this.C_MessageType = null;
        }

        private void FixupC_AbonentGroup(C_AbonentGroup previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Removing from the old parent first means that, while the reference changes, the row
            // is in at most one of these group collections.
            if (previousValue != null && previousValue.C_MessageTypeAbonent.Contains(this))
            {
                previousValue.C_MessageTypeAbonent.Remove(this);
            }

            if (this.C_AbonentGroup != null)
            {
                // The Contains check stops a second insertion when the group's own collection
                // fixup added this row already.
                if (!this.C_AbonentGroup.C_MessageTypeAbonent.Contains(this))
                {
                    this.C_AbonentGroup.C_MessageTypeAbonent.Add(this);
                }
                // For a tracked, non-Added row the setter check has already made the ids equal, so
                // this write changes nothing.
                this.nAbonentGroup = this.C_AbonentGroup.id;
            }
            // Reverting to the original reference removes the recorded entry. Example: A to B
            // records A; B back to A finds A stored and removes the entry.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_AbonentGroup") 
                    && (ChangeTracker.OriginalValues["C_AbonentGroup"] == (this.C_AbonentGroup)))
                {
                    ChangeTracker.OriginalValues.Remove("C_AbonentGroup");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_AbonentGroup", previousValue);
                }
                // A newly attached group starts tracking too, so both ends of the link are tracked
                // together.
                if (this.C_AbonentGroup != null && !this.C_AbonentGroup.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_AbonentGroup.StartTracking();
                }
            }
        }

        private void FixupC_MessageType(C_MessageType previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Same steps as FixupC_AbonentGroup, applied to the message type's
            // C_MessageTypeAbonent collection and nMsgType.
            if (previousValue != null && previousValue.C_MessageTypeAbonent.Contains(this))
            {
                previousValue.C_MessageTypeAbonent.Remove(this);
            }

            if (this.C_MessageType != null)
            {
                if (!this.C_MessageType.C_MessageTypeAbonent.Contains(this))
                {
                    this.C_MessageType.C_MessageTypeAbonent.Add(this);
                }
                this.nMsgType = this.C_MessageType.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_MessageType") 
                    && (ChangeTracker.OriginalValues["C_MessageType"] == (this.C_MessageType)))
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
    }
}
