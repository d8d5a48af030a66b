/*
 * Holds one row that links a message type to an abonent group, keyed by nMsgType, nAbonentGroup
 * and cSendParent, as a self-tracking entity serialized by data contract. Once tracking is on, the
 * key setters refuse changes unless the object is Added, and they drop a navigation reference
 * whose id no longer matches the new key. The navigation setters call a fixup that moves this
 * object between the related objects' C_MessageTypeAbonent collections, copies the related id into
 * the key and records the old reference in the change tracker. The tracker is created lazily and
 * clears both references when the object moves to Deleted.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true lets the serializer keep shared references and cycles between this row and
    /// the groups and message types that hold it, so each object is written once.
    /// </summary>
    [KnownType(typeof(C_MessageType))]
    [DataContract(IsReference=true)]
    [KnownType(typeof(C_AbonentGroup))]
    public class C_MessageTypeAbonent: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
        /// <summary>
        /// Key part matched against C_MessageType.id; an untracked or Added object may change it,
        /// any other tracked state throws.
        /// </summary>
        [DataMember]
        public short nMsgType
        {
            get { return _nMsgType; }
            set
            {
                if (_nMsgType != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'nMsgType' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Outside deserialization, a reference to a message type with another id is
                    // dropped before the new key is stored, so reference and key never disagree;
                    // setting it to null runs the fixup, which removes this row from that type's
                    // collection.
                    if (!IsDeserializing)
                    {
                        if (this.C_MessageType != null && this.C_MessageType.id != value)
                        {
                            this.C_MessageType = null;
                        }
                    }
                    _nMsgType = value;
                    OnPropertyChanged("nMsgType");
                }
            }
        }
        private short _nMsgType;
    
        /// <summary>
        /// Byte key part matched against C_AbonentGroup.id, with the same rules as nMsgType: locked
        /// while tracked unless Added, and a group with another id is dropped before the value is
        /// stored.
        /// </summary>
        [DataMember]
        public byte nAbonentGroup
        {
            get { return _nAbonentGroup; }
            set
            {
                if (_nAbonentGroup != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'nAbonentGroup' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    if (!IsDeserializing)
                    {
                        if (this.C_AbonentGroup != null && this.C_AbonentGroup.id != value)
                        {
                            this.C_AbonentGroup = null;
                        }
                    }
                    _nAbonentGroup = value;
                    OnPropertyChanged("nAbonentGroup");
                }
            }
        }
        private byte _nAbonentGroup;
    
        /// <summary>
        /// Third key part with no reference to keep in step, so it only applies the key lock;
        /// strings compare by value, so assigning an equal string does nothing.
        /// </summary>
        [DataMember]
        public string cSendParent
        {
            get { return _cSendParent; }
            set
            {
                if (_cSendParent != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'cSendParent' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _cSendParent = value;
                    OnPropertyChanged("cSendParent");
                }
            }
        }
        private string _cSendParent;
    
        /// <summary>
        /// Not part of the key, so it may change in any tracking state, but each real change still
        /// passes through OnPropertyChanged and can mark the object Modified.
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
        private string _id;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Principal end of an identifying relationship: while tracked and not Added, only a group
        /// whose id equals nAbonentGroup is accepted, so the fixup's write to nAbonentGroup changes
        /// nothing and never hits the key lock; null is always accepted.
        /// </summary>
        [DataMember]
        public C_AbonentGroup C_AbonentGroup
        {
            get { return _c_AbonentGroup; }
            set
            {
                if (!ReferenceEquals(_c_AbonentGroup, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && this.nAbonentGroup != value.id)
                    {
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    // The field is set before the fixup runs, so the fixup reads the new value
                    // from the property and gets the old one as its argument.
                    var previousValue = _c_AbonentGroup;
                    _c_AbonentGroup = value;
                    FixupC_AbonentGroup(previousValue);
                    OnNavigationPropertyChanged("C_AbonentGroup");
                }
            }
        }
        private C_AbonentGroup _c_AbonentGroup;
    
        /// <summary>
        /// Same rule as C_AbonentGroup, checked against nMsgType: with nMsgType 4 on a tracked
        /// Modified row, assigning a type with id 7 throws, while one with id 4 is accepted.
        /// </summary>
        [DataMember]
        public C_MessageType C_MessageType
        {
            get { return _c_MessageType; }
            set
            {
                if (!ReferenceEquals(_c_MessageType, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && this.nMsgType != value.id)
                    {
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    var previousValue = _c_MessageType;
                    _c_MessageType = value;
                    FixupC_MessageType(previousValue);
                    OnNavigationPropertyChanged("C_MessageType");
                }
            }
        }
        private C_MessageType _c_MessageType;
        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Scalar changes move the tracker to Modified unless it is Added or Deleted, so a pending
        /// insert or delete is not overwritten; then PropertyChanged is raised.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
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
        /// Raises only the event; reference changes reach the tracker through the fixups, not
        /// through the object state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly over a private event, so handlers can be added only through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Created on first read and wired to HandleObjectStateChanging; a replacement tracker
        /// receives the handler from the old one, and after setting null the next read creates a
        /// fresh tracker.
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
        /// On a change to Deleted both references are cleared, which through the fixups takes this
        /// row out of the related collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// True between OnDeserializing and OnDeserialized; while set, key setters keep references
        /// and the fixups return at once, so a graph being read is not rewritten while half built.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Tracking is switched on after every deserialization, so a received row records changes
        /// at once and its key is locked unless its state is Added.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Fits ObjectStateChanging; when the tracker it is attached to reports Deleted, this row
        /// is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Assigning null goes through each setter, so the fixups run and record the removed
        /// references.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.C_AbonentGroup = null;
            this.C_MessageType = null;
        }
    
        /// <summary>
        /// Keeps both ends in step: removes this row from the old group's collection, adds it to
        /// the new one once, and copies the group id into nAbonentGroup.
        /// </summary>
        private void FixupC_AbonentGroup(C_AbonentGroup previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.C_MessageTypeAbonent.Contains(this))
            {
                previousValue.C_MessageTypeAbonent.Remove(this);
            }
            if (this.C_AbonentGroup != null)
            {
                if (!this.C_AbonentGroup.C_MessageTypeAbonent.Contains(this))
                {
                    this.C_AbonentGroup.C_MessageTypeAbonent.Add(this);
                }
                this.nAbonentGroup = C_AbonentGroup.id;
            }
            // Going from group A to B records A as original; going back from B to A finds A stored
            // and removes the entry, so a reverted change leaves no trace.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_AbonentGroup") 
                    && ChangeTracker.OriginalValues["C_AbonentGroup"] == this.C_AbonentGroup)
                {
                    ChangeTracker.OriginalValues.Remove("C_AbonentGroup");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_AbonentGroup", previousValue);
                }
                // A newly linked group that is not yet tracking is started, so edits made through
                // it are recorded too.
                if (this.C_AbonentGroup != null && !this.C_AbonentGroup.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_AbonentGroup.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupC_AbonentGroup for the message type and its C_MessageTypeAbonent
        /// collection, copying the type's id into nMsgType.
        /// </summary>
        private void FixupC_MessageType(C_MessageType previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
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
                this.nMsgType = C_MessageType.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_MessageType") 
                    && ChangeTracker.OriginalValues["C_MessageType"] == this.C_MessageType)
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

        #endregion
    }
}
