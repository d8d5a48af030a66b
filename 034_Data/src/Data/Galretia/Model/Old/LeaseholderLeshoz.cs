/*
 * Models a record that links one leaseholder to two Leshoz references, each mirrored into a key:
 * Leaseholder into LeaseholderId, Leshoz into LeshozId, and Leshoz1 into the nullable LesvoId.
 * Each reference setter runs a fixup that moves this record between the matching collections on
 * the old and new targets, copies the key and records the change. Each key setter drops a
 * reference whose key no longer matches. The Leaseholder side works with
 * Leaseholder.FixupLeaseholderLeshoz, so a link can be made either by setting the reference or by
 * adding to the collection. During deserialization the fixups do nothing, and tracking is switched
 * on at the end.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    [KnownType(typeof(LeaseholderLeshoz))]
    [KnownType(typeof(Leshoz))]
    [KnownType(typeof(Leaseholder))]
    public class LeaseholderLeshoz: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public System.Guid LeaseholderLeshozId
        {
            get { return _leaseholderLeshozId; }
            set
            {
                if (_leaseholderLeshozId != value)
                {
                    // While tracked in any state but Added, a different key throws; an equal value
                    // returns early.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'LeaseholderLeshozId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _leaseholderLeshozId = value;
                    OnPropertyChanged("LeaseholderLeshozId");
                }
            }
        }
        private System.Guid _leaseholderLeshozId;
    
        [DataMember]
        public System.Guid LeaseholderId
        {
            get { return _leaseholderId; }
            set
            {
                if (_leaseholderId != value)
                {
                    ChangeTracker.RecordOriginalValue("LeaseholderId", _leaseholderId);
                    if (!IsDeserializing)
                    {
                        // Example: with Leaseholder.LeaseholderId = A, setting LeaseholderId = B
                        // sets Leaseholder to null, and FixupLeaseholder then removes this record
                        // from that leaseholder's LeaseholderLeshoz collection.
                        if (Leaseholder != null && Leaseholder.LeaseholderId != value)
                        {
                            Leaseholder = null;
                        }
                    }
                    _leaseholderId = value;
                    OnPropertyChanged("LeaseholderId");
                }
            }
        }
        private System.Guid _leaseholderId;
    
        [DataMember]
        public System.Guid LeshozId
        {
            get { return _leshozId; }
            set
            {
                if (_leshozId != value)
                {
                    ChangeTracker.RecordOriginalValue("LeshozId", _leshozId);
                    if (!IsDeserializing)
                    {
                        // A Leshoz whose key differs from the new LeshozId is dropped the same way
                        // and leaves its LeaseholderLeshoz collection.
                        if (Leshoz != null && Leshoz.LeshozId != value)
                        {
                            Leshoz = null;
                        }
                    }
                    _leshozId = value;
                    OnPropertyChanged("LeshozId");
                }
            }
        }
        private System.Guid _leshozId;
    
        [DataMember]
        public Nullable<System.Guid> LesvoId
        {
            get { return _lesvoId; }
            set
            {
                if (_lesvoId != value)
                {
                    ChangeTracker.RecordOriginalValue("LesvoId", _lesvoId);
                    if (!IsDeserializing)
                    {
                        // The comparison is lifted over the nullable key. Setting LesvoId to null
                        // while Leshoz1 is set makes Leshoz1.LeshozId != null true, so Leshoz1 is
                        // dropped. Setting it to Leshoz1's own key keeps the reference.
                        if (Leshoz1 != null && Leshoz1.LeshozId != value)
                        {
                            Leshoz1 = null;
                        }
                    }
                    _lesvoId = value;
                    OnPropertyChanged("LesvoId");
                }
            }
        }
        private Nullable<System.Guid> _lesvoId;

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public Leshoz Leshoz
        {
            get { return _leshoz; }
            set
            {
                // The comparison is by reference, so a different instance with an equal key still
                // counts as a change.
                if (!ReferenceEquals(_leshoz, value))
                {
                    var previousValue = _leshoz;
                    _leshoz = value;
                    FixupLeshoz(previousValue);
                    OnNavigationPropertyChanged("Leshoz");
                }
            }
        }
        private Leshoz _leshoz;
    
        [DataMember]
        public Leshoz Leshoz1
        {
            get { return _leshoz1; }
            set
            {
                if (!ReferenceEquals(_leshoz1, value))
                {
                    var previousValue = _leshoz1;
                    _leshoz1 = value;
                    FixupLeshoz1(previousValue);
                    OnNavigationPropertyChanged("Leshoz1");
                }
            }
        }
        private Leshoz _leshoz1;
    
        [DataMember]
        public Leaseholder Leaseholder
        {
            get { return _leaseholder; }
            set
            {
                // Assigning the same leaseholder again is a no-op;
                // Leaseholder.FixupLeaseholderLeshoz relies on this when it sets the reference on
                // an added item.
                if (!ReferenceEquals(_leaseholder, value))
                {
                    var previousValue = _leaseholder;
                    _leaseholder = value;
                    FixupLeaseholder(previousValue);
                    OnNavigationPropertyChanged("Leaseholder");
                }
            }
        }
        private Leaseholder _leaseholder;

        #endregion
        #region ChangeTracking
        
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept; any other state becomes Modified on a scalar change.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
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
        /// The event is implemented explicitly, so it is reachable only through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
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
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily and wired to HandleObjectStateChanging, so it is
                // never null when read.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler moves from the old tracker to the assigned one, so only the current
                // tracker can clear the references.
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
            if (e.NewState == ObjectState.Deleted)
            {
                // On Deleted all three references are cleared, which takes this record out of each
                // target's collection. LesvoId becomes null through FixupLeshoz1, while LeshozId
                // and LeaseholderId keep their values.
                ClearNavigationProperties();
            }
        }
        
        public override bool Equals(object obj)
        {
            var other = obj as LeaseholderLeshoz;
            // Reference equality is used during deserialization and while the key is still empty.
            if (other == null || this.IsDeserializing || LeaseholderLeshozId == Guid.Empty)
            {
                return base.Equals(obj);
            }

            return LeaseholderLeshozId.Equals(other.LeaseholderLeshozId);
        }

        public override int GetHashCode()
        {
            // The hash follows the key, matching Equals whenever the key is set.
            return LeaseholderLeshozId.GetHashCode();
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
            // Tracking starts only after all members are read, so later key, reference and
            // collection edits report to the tracker.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected virtual void ClearNavigationProperties()
        {
            Leshoz = null;
            Leshoz1 = null;
            Leaseholder = null;
        }

        #endregion
        #region Association Fixup
        
        private void FixupLeshoz(Leshoz previousValue)
        {
            // While deserializing, no collection, key or tracker entry is touched.
            if (IsDeserializing)
            {
                return;
            }
            
            // This fixup uses the target's LeaseholderLeshoz collection, and FixupLeshoz1 uses
            // LeaseholderLeshoz1. The two references therefore land in separate collections even
            // when both point at one instance.
            if (previousValue != null && previousValue.LeaseholderLeshoz.Contains(this))
            {
                previousValue.LeaseholderLeshoz.Remove(this);
            }
            
            if (Leshoz != null)
            {
                if (!Leshoz.LeaseholderLeshoz.Contains(this))
                {
                    Leshoz.LeaseholderLeshoz.Add(this);
                }
                // The key is copied after _leshoz is stored, so the LeshozId setter sees matching
                // keys and keeps Leshoz.
                LeshozId = Leshoz.LeshozId;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original Leshoz is the instance now assigned, the change is undone
                // and the entry removed; otherwise the previous one goes to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Leshoz")
                    && ChangeTracker.OriginalValues["Leshoz"] == Leshoz)
                {
                    ChangeTracker.OriginalValues.Remove("Leshoz");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Leshoz", previousValue);
                }
                if (Leshoz != null && !Leshoz.ChangeTracker.ChangeTrackingEnabled)
                {
                    Leshoz.StartTracking();
                }
            }
        }
        
        private void FixupLeshoz1(Leshoz previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            // The record leaves the old target's LeaseholderLeshoz1 collection and joins the new
            // one's at most once, thanks to the Contains checks.
            if (previousValue != null && previousValue.LeaseholderLeshoz1.Contains(this))
            {
                previousValue.LeaseholderLeshoz1.Remove(this);
            }
            
            if (Leshoz1 != null)
            {
                if (!Leshoz1.LeaseholderLeshoz1.Contains(this))
                {
                    Leshoz1.LeaseholderLeshoz1.Add(this);
                }
                LesvoId = Leshoz1.LeshozId;
            }
            else if (!skipKeys)
            {
                // With skipKeys false, as when called from the Leshoz1 setter, a null Leshoz1 also
                // empties LesvoId. The LesvoId setter then finds Leshoz1 already null and only
                // records the old key and raises the change. The other fixups lack this branch
                // because their keys are not nullable.
                LesvoId = null;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Undoing a change removes the original-value entry; any other change records the
                // previous Leshoz1.
                if (ChangeTracker.OriginalValues.ContainsKey("Leshoz1")
                    && ChangeTracker.OriginalValues["Leshoz1"] == Leshoz1)
                {
                    ChangeTracker.OriginalValues.Remove("Leshoz1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Leshoz1", previousValue);
                }
                // A linked Leshoz1 that is not yet tracking is started along with this record.
                if (Leshoz1 != null && !Leshoz1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Leshoz1.StartTracking();
                }
            }
        }
        
        private void FixupLeaseholder(Leaseholder previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            // Moving from L1 to L2 first removes this record from L1.LeaseholderLeshoz. L1's fixup
            // leaves the reference alone, since it already names L2. Adding to
            // L2.LeaseholderLeshoz then runs L2's fixup, which assigns the same L2 again and so
            // changes nothing.
            if (previousValue != null && previousValue.LeaseholderLeshoz.Contains(this))
            {
                previousValue.LeaseholderLeshoz.Remove(this);
            }
            
            if (Leaseholder != null)
            {
                if (!Leaseholder.LeaseholderLeshoz.Contains(this))
                {
                    Leaseholder.LeaseholderLeshoz.Add(this);
                }
                // The key follows the new leaseholder. Clearing Leaseholder leaves LeaseholderId
                // unchanged, because the key is not nullable.
                LeaseholderId = Leaseholder.LeaseholderId;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original leaseholder is the one now assigned, the entry is dropped
                // as undone; otherwise the previous leaseholder is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Leaseholder")
                    && ChangeTracker.OriginalValues["Leaseholder"] == Leaseholder)
                {
                    ChangeTracker.OriginalValues.Remove("Leaseholder");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Leaseholder", previousValue);
                }
                if (Leaseholder != null && !Leaseholder.ChangeTracker.ChangeTrackingEnabled)
                {
                    Leaseholder.StartTracking();
                }
            }
        }

        #endregion
    }
}
