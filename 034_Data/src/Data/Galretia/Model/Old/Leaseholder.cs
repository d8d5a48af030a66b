/*
 * Models a leaseholder record whose scalar fields, two tracked child collections and Ter reference
 * are kept in step with each other and with a per-object change tracker. Each scalar setter
 * ignores an equal value, then calls OnPropertyChanged, which raises PropertyChanged and marks the
 * tracker Modified unless the object is Added or Deleted. Assigning Ter or editing either tracked
 * collection runs a fixup. The fixup updates the other end of the link, copies keys and reports
 * the change to the tracker. During data-contract deserialization IsDeserializing suppresses those
 * fixups, and tracking is switched on once the object has been read.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Torsalin.Common.Attributes;

    /// <summary>
    /// IsReference = true writes each shared instance once and refers back to it, so the cyclic
    /// graph made by the back-links, such as a Ter holding this leaseholder in its Leaseholder
    /// collection, can be serialized.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Leaseholder))]
    [KnownType(typeof(LeaseholderLeaseType))]
    [KnownType(typeof(LeaseholderLeshoz))]
    [KnownType(typeof(Ter))]
    public class Leaseholder: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public System.Guid LeaseholderId
        {
            get { return _leaseholderId; }
            set
            {
                if (_leaseholderId != value)
                {
                    // The key may change while tracking is off or while the object is Added; in
                    // any other tracked state a different Guid throws. Assigning the current value
                    // returns before this check and never throws.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'LeaseholderId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _leaseholderId = value;
                    OnPropertyChanged("LeaseholderId");
                }
            }
        }
        private System.Guid _leaseholderId;
    
        [DataMember]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        private string _name;
    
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
        public System.DateTime DateModify
        {
            get { return _dateModify; }
            set
            {
                if (_dateModify != value)
                {
                    _dateModify = value;
                    OnPropertyChanged("DateModify");
                }
            }
        }
        private System.DateTime _dateModify;
    
        [DataMember]
        public System.Guid TerId
        {
            get { return _terId; }
            set
            {
                if (_terId != value)
                {
                    // The old key is passed to RecordOriginalValue before it is overwritten, even
                    // during deserialization.
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    if (!IsDeserializing)
                    {
                        // A loaded Ter whose own key no longer matches is dropped. For example,
                        // with Ter.TerId = A, setting TerId = B sets Ter to null, and FixupTer
                        // takes this record out of that Ter's Leaseholder collection. The check is
                        // skipped while deserializing so keys read from the stream do not drop
                        // references being restored.
                        if (Ter != null && Ter.TerId != value)
                        {
                            Ter = null;
                        }
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private System.Guid _terId;

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public TrackableCollection<LeaseholderLeaseType> LeaseholderLeaseType
        {
            get
            {
                // The collection is created on first read and wired to FixupLeaseholderLeaseType,
                // so callers never see null and every add or remove passes through the fixup.
                if (_leaseholderLeaseType == null)
                {
                    _leaseholderLeaseType = new TrackableCollection<LeaseholderLeaseType>();
                    _leaseholderLeaseType.CollectionChanged += FixupLeaseholderLeaseType;
                }
                return _leaseholderLeaseType;
            }
            set
            {
                if (!ReferenceEquals(_leaseholderLeaseType, value))
                {
                    // Replacing the whole collection is allowed only while tracking is off; with
                    // tracking on, callers must add and remove items so each change is recorded.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handlers move with the items: the old collection and its members stop
                    // listening and the new ones start, so cascade deletes reach only items in the
                    // current set. Items in a replacing collection do not get their LeaseholderId
                    // set here.
                    if (_leaseholderLeaseType != null)
                    {
                        _leaseholderLeaseType.CollectionChanged -= FixupLeaseholderLeaseType;
                            foreach (var item in _leaseholderLeaseType)
                            {
                                ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                            }
                    }
                    _leaseholderLeaseType = value;
                    if (_leaseholderLeaseType != null)
                    {
                        _leaseholderLeaseType.CollectionChanged += FixupLeaseholderLeaseType;
                            foreach (var item in _leaseholderLeaseType)
                            {
                                ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                            }
                    }
                    OnNavigationPropertyChanged("LeaseholderLeaseType");
                }
            }
        }
        private TrackableCollection<LeaseholderLeaseType> _leaseholderLeaseType;
    
        /// <summary>
        /// The setter is private, so only this class or the serializer can replace the collection.
        /// It has no CollectionChanged handler, so adding items changes neither their keys nor the
        /// tracker.
        /// </summary>
        [DataMember]
        [NotVisibleForAudit(true)]  //Exclude this property from Audit logging
        public TrackableCollection<Fires> Fires { get; private set; }
    
        [DataMember]
        public TrackableCollection<LeaseholderLeshoz> LeaseholderLeshoz
        {
            get
            {
                if (_leaseholderLeshoz == null)
                {
                    _leaseholderLeshoz = new TrackableCollection<LeaseholderLeshoz>();
                    _leaseholderLeshoz.CollectionChanged += FixupLeaseholderLeshoz;
                }
                return _leaseholderLeshoz;
            }
            set
            {
                // Same replacement rule as LeaseholderLeaseType. Here only the CollectionChanged
                // handler moves with the collection, because these items are linked through their
                // Leaseholder reference rather than cascade-delete subscriptions.
                if (!ReferenceEquals(_leaseholderLeshoz, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_leaseholderLeshoz != null)
                    {
                        _leaseholderLeshoz.CollectionChanged -= FixupLeaseholderLeshoz;
                    }
                    _leaseholderLeshoz = value;
                    if (_leaseholderLeshoz != null)
                    {
                        _leaseholderLeshoz.CollectionChanged += FixupLeaseholderLeshoz;
                    }
                    OnNavigationPropertyChanged("LeaseholderLeshoz");
                }
            }
        }
        private TrackableCollection<LeaseholderLeshoz> _leaseholderLeshoz;
    
        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set
            {
                // The comparison is by reference, so another instance with the same key still
                // counts as a change and reruns the fixup.
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    _ter = value;
                    // The fixup runs before the notification, so listeners already see TerId and
                    // the back-link updated.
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
            // Added and Deleted are kept. Any other state becomes Modified on a scalar change,
            // even if the value is later set back.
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
        /// Navigation changes leave the state alone; the fixups report them to the tracker through
        /// OriginalValues and the collection records instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged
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
                // The tracker is created on first access and subscribed to
                // HandleObjectStateChanging, so a move to Deleted on it clears this object's
                // links.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // A tracker assigned from outside, for example by the serializer through
                // DataMember, takes over the handler from the old one. Only the current tracker
                // can then trigger ClearNavigationProperties.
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
            // Only a move to Deleted cuts the links; other state changes are ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        public override bool Equals(object obj)
        {
            var other = obj as Leaseholder;
            // During deserialization the key may not be set yet. Reference equality is used then,
            // so collections being filled do not merge distinct records whose Guids are still
            // empty.
            // A record whose key is still empty, such as a newly created one, is also compared by
            // reference, so distinct new records are not treated as one.
            if (other == null || this.IsDeserializing || LeaseholderId == Guid.Empty)
            {
                return base.Equals(obj);
            }

            return LeaseholderId.Equals(other.LeaseholderId);
        }

        public override int GetHashCode()
        {
            // The hash follows the key, so two records with the same non-empty key fall into one
            // bucket, as key-based Equals requires.
            return LeaseholderId.GetHashCode();
        }
        
        /// <summary>
        /// True from OnDeserializingMethod until OnDeserializedMethod. The fixups and the
        /// key-driven reference clearing check it so the half-read object is left as read.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking starts only after every member is read. From then on, key edits, reference
            // fixups and collection changes report to the tracker.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected virtual void ClearNavigationProperties()
        {
            LeaseholderLeaseType.Clear();
            LeaseholderLeshoz.Clear();
            // Setting Ter to null runs FixupTer, which removes this record from that Ter's
            // Leaseholder collection. TerId keeps its last value, because only a non-null Ter
            // writes it.
            Ter = null;
        }

        #endregion
        #region Association Fixup
        
        private void FixupTer(Ter previousValue)
        {
            // While deserializing, the fixup returns without touching back-links, keys or the
            // tracker.
            if (IsDeserializing)
            {
                return;
            }
            
            // Example: moving from T1 to T2 removes this record from T1.Leaseholder, adds it to
            // T2.Leaseholder if it is not already there, and sets TerId to T2.TerId. The Contains
            // checks stop a repeated call from adding the record twice.
            if (previousValue != null && previousValue.Leaseholder.Contains(this))
            {
                previousValue.Leaseholder.Remove(this);
            }
            
            if (Ter != null)
            {
                if (!Ter.Leaseholder.Contains(this))
                {
                    Ter.Leaseholder.Add(this);
                }
                // The key is copied after _ter is stored, so the TerId setter sees matching keys
                // and does not clear Ter again.
                TerId = Ter.TerId;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original Ter is the instance now assigned, the edit has been
                // undone and the entry is dropped; otherwise the previous Ter is recorded. For
                // example, T1 to T2 passes T1 to RecordOriginalValue; if that leaves T1 stored,
                // going back to T1 removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && ChangeTracker.OriginalValues["Ter"] == Ter)
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                // A newly linked Ter that is not yet tracking is started, so tracking spreads
                // across the graph as objects are linked.
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }
        
        private void FixupLeaseholderLeaseType(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Move only reorders items and changes no membership or keys, so it is ignored.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (LeaseholderLeaseType item in e.NewItems)
                {
                    // Only the key is copied, because LeaseholderLeaseType holds no reference back
                    // to this object.
                    item.LeaseholderId = LeaseholderId;
                    // With tracking on, an untracked item is started and the addition is recorded
                    // under the property name. The cascade subscription below is made either way.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("LeaseholderLeaseType", item);
                    }
                    // Once subscribed, a move to Deleted on this leaseholder's tracker calls the
                    // item's HandleCascadeDelete, which marks the item Deleted as well.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
                
            // Removed items are recorded and unsubscribed, so deleting this leaseholder no longer
            // cascades to them. Their LeaseholderId keeps the old value.
            if (e.OldItems != null)
            {
                foreach (LeaseholderLeaseType item in e.OldItems)
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("LeaseholderLeaseType", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
        
        private void FixupLeaseholderLeshoz(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (LeaseholderLeshoz item in e.NewItems)
                {
                    // Setting item.Leaseholder runs the item's FixupLeaseholder. That takes the
                    // item out of any previous leaseholder's collection, finds it already in this
                    // one, and copies LeaseholderId, so the key follows the collection.
                    item.Leaseholder = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("LeaseholderLeshoz", item);
                    }
                }
            }
                
            if (e.OldItems != null)
            {
                foreach (LeaseholderLeshoz item in e.OldItems)
                {
                    // The reference is cleared only if it still names this record. When an item is
                    // moved by setting item.Leaseholder to another record, FixupLeaseholder
                    // removes it from this collection while the reference already names the new
                    // owner, which must be kept.
                    if (ReferenceEquals(item.Leaseholder, this))
                    {
                        item.Leaseholder = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("LeaseholderLeshoz", item);
                    }
                }
            }
        }

        #endregion
    }
}
