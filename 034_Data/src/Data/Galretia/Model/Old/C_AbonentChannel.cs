/*
 * Models a link between a subscriber (C_Abonent) and a sub-channel (C_ChannelSub), keyed by the
 * pair idAbonent and nSubChannel, as an entity that records its own changes in an
 * ObjectChangeTracker and is serialized by data contract. Changing a key property drops a loaded
 * navigation reference whose id no longer matches. Setting a navigation reference runs a Fixup
 * method that keeps the other side's C_AbonentChannel collection in step, copies the principal's
 * id into the key and records the previous reference. Primitive changes mark the object Modified,
 * while navigation changes only raise PropertyChanged. IsDeserializing suspends fixups until
 * OnDeserializedMethod turns tracking on.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// With IsReference=true the DataContractSerializer writes shared objects once and refers back
    /// to them, so the cycle between this link and its principals' C_AbonentChannel collections can
    /// be serialized.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(C_AbonentChannel))]
    [KnownType(typeof(C_ChannelSub))]
    [KnownType(typeof(C_Abonent))]
    public class C_AbonentChannel: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// First half of the composite key. Once tracking is enabled and the object is not Added,
        /// any real change throws. Otherwise a loaded C_Abonent with a different id is set to null,
        /// and that runs FixupC_Abonent, which takes this link out of the old subscriber's
        /// collection, so key and reference never disagree. The check is skipped while
        /// deserializing, when members are still being restored.
        /// </summary>
        [DataMember]
        public string idAbonent
        {
            get { return _idAbonent; }
            set
            {
                if (_idAbonent != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'idAbonent' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
    				if (!IsDeserializing)
					{
					    if (this.C_Abonent != null && this.C_Abonent.id != value)
						{
						    this.C_Abonent = null;
						}
					}
                    _idAbonent = value;
                    OnPropertyChanged("idAbonent");
                }
            }
        }
        private string _idAbonent;
    
        /// <summary>
        /// Not part of the key, so it may change in any state; a real change marks the object
        /// Modified unless it is Added or Deleted.
        /// </summary>
        [DataMember]
        public string cOptions
        {
            get { return _cOptions; }
            set
            {
                if (_cOptions != value)
                {
                    _cOptions = value;
                    OnPropertyChanged("cOptions");
                }
            }
        }
        private string _cOptions;
    
        /// <summary>
        /// Second half of the key, kept under the same rules as idAbonent but checked against
        /// C_ChannelSub; as a byte it holds 0 to 255.
        /// </summary>
        [DataMember]
        public byte nSubChannel
        {
            get { return _nSubChannel; }
            set
            {
                if (_nSubChannel != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'nSubChannel' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
    				if (!IsDeserializing)
					{
					    if (this.C_ChannelSub != null && this.C_ChannelSub.id != value)
						{
						    this.C_ChannelSub = null;
						}
					}
                    _nSubChannel = value;
                    OnPropertyChanged("nSubChannel");
                }
            }
        }
        private byte _nSubChannel;

        #endregion

        #region Composite Key Equality
        
        /// <summary>
        /// Once past the fallbacks, two links are equal when both key parts match: for example two
        /// separate Unchanged instances with idAbonent "A1" and nSubChannel 3 compare equal. The
        /// string comparison is ordinal and case-sensitive. A null or foreign obj, or a call during
        /// deserialization, falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as C_AbonentChannel;
            
            if (other == null || IsDeserializing)
            {
                return base.Equals(obj);
            }
        
            // A link that is still Added or has no subscriber key has no settled identity yet and
            // falls back to reference equality. GetHashCode makes the same choice so the two stay
            // consistent.
            if (idAbonent == null || ChangeTracker.State == ObjectState.Added
                || other.ChangeTracker.State == ObjectState.Added)
            {
                return base.Equals(other);
            }
        
            return idAbonent.Equals(other.idAbonent) && nSubChannel.Equals(other.nSubChannel);
        }
        
        /// <summary>
        /// Combines both key parts with XOR; byte.GetHashCode returns the byte itself, so
        /// nSubChannel 3 flips the low two bits of the string's hash. Links that compare equal by
        /// key therefore always share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (idAbonent == null || ChangeTracker.State == ObjectState.Added)
            {
                return base.GetHashCode();
            }
        
            return idAbonent.GetHashCode() ^ nSubChannel.GetHashCode();
        }
        
        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Setting null is always allowed. The new reference is stored before FixupC_ChannelSub
        /// runs, so the fixup reads the new value through the property and receives the old one as
        /// previousValue.
        /// </summary>
        [DataMember]
        public C_ChannelSub C_ChannelSub
        {
            get { return _c_ChannelSub; }
            set
            {
                if (!ReferenceEquals(_c_ChannelSub, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null)
                    {
                        // This the dependent end of an identifying relationship, so the principal end cannot be changed if it is already set,
                        // otherwise it can only be set to an entity with a primary key that matches the dependent's foreign key.
                        if (nSubChannel != value.id)
                        {
                            throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    var previousValue = _c_ChannelSub;
                    _c_ChannelSub = value;
                    FixupC_ChannelSub(previousValue);
                    OnNavigationPropertyChanged("C_ChannelSub");
                }
            }
        }
        private C_ChannelSub _c_ChannelSub;
    
        /// <summary>
        /// Same rules as C_ChannelSub, checked against idAbonent; the fixup detaches this link from
        /// the old subscriber and attaches it to the new one.
        /// </summary>
        [DataMember]
        public C_Abonent C_Abonent
        {
            get { return _c_Abonent; }
            set
            {
                if (!ReferenceEquals(_c_Abonent, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null)
                    {
                        // This the dependent end of an identifying relationship, so the principal end cannot be changed if it is already set,
                        // otherwise it can only be set to an entity with a primary key that matches the dependent's foreign key.
                        if (idAbonent != value.id)
                        {
                            throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    var previousValue = _c_Abonent;
                    _c_Abonent = value;
                    FixupC_Abonent(previousValue);
                    OnNavigationPropertyChanged("C_Abonent");
                }
            }
        }
        private C_Abonent _c_Abonent;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted are left as they are, so a new object is still inserted and a deleted
        /// one still removed; any other state becomes Modified before listeners are notified.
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
    
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raises the event without changing ChangeTracker.State; reference changes are recorded as
        /// original values by the Fixup methods.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Implemented explicitly, so handlers can only be attached through an
        /// INotifyPropertyChanged reference; they are stored in the private _propertyChanged event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        event PropertyChangedEventHandler _propertyChanged;


        #endregion

		#region ChangeTracking
 		
        /// <summary>
        /// The getter creates a tracker on first read, so reads never return null. The setter moves
        /// the HandleObjectStateChanging subscription from the old tracker to the new one, so the
        /// deletion hook always follows the attached tracker.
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
        private ObjectChangeTracker _changeTracker;
		
	    /// <summary>
	    /// When the tracker reports a move to Deleted, both references are cleared; through the
	    /// fixups this link leaves both principals' C_AbonentChannel collections.
	    /// </summary>
	    private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
		#endregion
        #region Deserialization Methods
              
        /// <summary>
        /// The serializer calls this before any member is restored, so property setters and fixups
        /// that run during deserialization see IsDeserializing as true.
        /// </summary>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after all members are restored; enabling tracking here means that later edits are
        /// recorded and that key properties throw on change unless the object is Added.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected bool IsDeserializing { get; private set; }
    
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Meant to be attached to a principal's ObjectStateChanging event; when that principal
        /// moves to Deleted, this link is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// Each assignment goes through its setter, so both fixups run and detach this link from
        /// its principals.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.C_ChannelSub = null;
            this.C_Abonent = null;
        }
        
        /// <summary>
        /// Runs after C_ChannelSub has been stored: leaves the old principal's collection, joins
        /// the new one once, copies its id into nSubChannel and records the change.
        /// </summary>
        private void FixupC_ChannelSub(C_ChannelSub previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            // The Contains checks keep the back-collection free of duplicates when the fixup runs
            // more than once for the same change.
            if (previousValue != null && previousValue.C_AbonentChannel.Contains(this))
            {
                previousValue.C_AbonentChannel.Remove(this);
            }
        
            if (C_ChannelSub != null)
            {
                if (!C_ChannelSub.C_AbonentChannel.Contains(this))
                {
                    C_ChannelSub.C_AbonentChannel.Add(this);
                }
                // The reference is already stored, so the nSubChannel setter finds matching ids
                // and keeps it. A mismatch can only reach this point when tracking is off or the
                // object is Added, because the C_ChannelSub setter throws on a mismatch in any
                // other state.
                if (nSubChannel != C_ChannelSub.id)
                {
                    nSubChannel = C_ChannelSub.id;
                }
            }
        
            // If the reference goes back to the value held as the original, the entry is removed
            // so no net change remains: after A to B the original entry is A, and after B back to
            // A that entry is dropped. The new principal is then put under tracking too.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_ChannelSub")
                    && ChangeTracker.OriginalValues["C_ChannelSub"] == C_ChannelSub)
                {
                    ChangeTracker.OriginalValues.Remove("C_ChannelSub");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_ChannelSub", previousValue);
                }
                if (C_ChannelSub != null && !C_ChannelSub.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_ChannelSub.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Same steps as FixupC_ChannelSub for the subscriber side: detach from the old subscriber,
        /// attach to the new one, copy its id into idAbonent and record the original reference.
        /// </summary>
        private void FixupC_Abonent(C_Abonent previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            if (previousValue != null && previousValue.C_AbonentChannel.Contains(this))
            {
                previousValue.C_AbonentChannel.Remove(this);
            }
        
            if (C_Abonent != null)
            {
                if (!C_Abonent.C_AbonentChannel.Contains(this))
                {
                    C_Abonent.C_AbonentChannel.Add(this);
                }
                // The reference was stored first, so the idAbonent setter sees equal ids and does
                // not clear C_Abonent again.
                if (idAbonent != C_Abonent.id)
                {
                    idAbonent = C_Abonent.id;
                }
            }
        
            // Same original-value bookkeeping as for C_ChannelSub: going back to the recorded
            // original removes the entry; otherwise previousValue is recorded.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_Abonent")
                    && ChangeTracker.OriginalValues["C_Abonent"] == C_Abonent)
                {
                    ChangeTracker.OriginalValues.Remove("C_Abonent");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_Abonent", previousValue);
                }
                if (C_Abonent != null && !C_Abonent.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_Abonent.StartTracking();
                }
            }
        }
        
        #endregion
    }
}
