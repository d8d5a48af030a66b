/*
 * Defines a serializable entity with change tracking. It holds scalar values, a reference to one
 * Okrug, and three collections of dependents (ALO, FireHazard, Leaseholder). Property setters
 * record changes in an ObjectChangeTracker and raise PropertyChanged. The Okrug reference and its
 * OkrugId key are kept in step with each other and with the Okrug's Ter collection. Collection
 * handlers point each added or removed dependent's Ter back at this object. While data contract
 * deserialization runs, IsDeserializing suppresses fixup, and tracking is switched on once it
 * finishes.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference=true keeps shared and cyclic references as single instances when serialized,
    /// since dependents refer back here through their Ter property and this object refers back
    /// through Okrug.Ter. The KnownType list names every entity type reachable from the navigation
    /// properties.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(ALO))]
    [KnownType(typeof(Okrug))]
    [KnownType(typeof(FireHazard))]
    [KnownType(typeof(Leaseholder))]
    public class Ter : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string ter1
        {
            get { return _ter1; }
            set
            {
                // Assigning an equal value does nothing, so the object is not marked Modified and
                // no event fires; the other scalar setters follow the same pattern.
                if (_ter1 != value)
                {
                    _ter1 = value;
                    OnPropertyChanged("ter1");
                }
            }
        }
        private string _ter1;
    
        [DataMember]
        public string name_ter
        {
            get { return _name_ter; }
            set
            {
                if (_name_ter != value)
                {
                    _name_ter = value;
                    OnPropertyChanged("name_ter");
                }
            }
        }
        private string _name_ter;
    
        [DataMember]
        public Nullable<decimal> act
        {
            get { return _act; }
            set
            {
                if (_act != value)
                {
                    _act = value;
                    OnPropertyChanged("act");
                }
            }
        }
        private Nullable<decimal> _act;
    
        [DataMember]
        public System.Guid TerId
        {
            get { return _terId; }
            set
            {
                if (_terId != value)
                {
                    // Once tracking is on, the key may change only while the object is Added; for
                    // example, a tracked Unchanged or Modified entity throws here, while an
                    // untracked one or a freshly Added one accepts the new Guid.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'TerId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
            
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private System.Guid _terId;
    
        /// <summary>
        /// Year is a 16-bit value, so it holds years up to 32767 only.
        /// </summary>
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
    
        /// <summary>
        /// On the wire this value travels under the member name "OkrugIdNew", not the property
        /// name, so both serializing peers must use that name.
        /// </summary>
        [DataMember(Name="OkrugIdNew")]
        public Nullable<System.Guid> OkrugId
        {
            get { return _okrugId; }
            set
            {
                if (_okrugId != value)
                {
                    // The old key is handed to the tracker before it is overwritten, so the
                    // pre-change value is still available.
                    ChangeTracker.RecordOriginalValue("OkrugId", _okrugId);
                    // During deserialization the Okrug reference may arrive before or after this
                    // key, so the mismatch check is skipped to avoid dropping a reference that is
                    // valid.
                    if (!IsDeserializing)
                    {
                        // Setting a key that differs from the loaded Okrug's key detaches the
                        // reference, which runs FixupOkrug and removes this object from that
                        // Okrug's Ter collection. A key equal to the current Okrug's key keeps the
                        // reference.
                        if (this.Okrug != null && this.Okrug.OkrugId != value)
                        {
                            this.Okrug = null;
                        }
                    }
                    _okrugId = value;
                    OnPropertyChanged("OkrugId");
                }
            }
        }
        private Nullable<System.Guid> _okrugId;
    
        [DataMember]
        public Nullable<decimal> ForestFondSquare
        {
            get { return _forestFondSquare; }
            set
            {
                if (_forestFondSquare != value)
                {
                    _forestFondSquare = value;
                    OnPropertyChanged("ForestFondSquare");
                }
            }
        }
        private Nullable<decimal> _forestFondSquare;
    
        [DataMember]
        public Nullable<System.DateTime> FireDangerousPeriodBegin
        {
            get { return _fireDangerousPeriodBegin; }
            set
            {
                if (_fireDangerousPeriodBegin != value)
                {
                    _fireDangerousPeriodBegin = value;
                    OnPropertyChanged("FireDangerousPeriodBegin");
                }
            }
        }
        private Nullable<System.DateTime> _fireDangerousPeriodBegin;
    
        [DataMember]
        public Nullable<System.DateTime> FireDangerousPeriodEnd
        {
            get { return _fireDangerousPeriodEnd; }
            set
            {
                if (_fireDangerousPeriodEnd != value)
                {
                    _fireDangerousPeriodEnd = value;
                    OnPropertyChanged("FireDangerousPeriodEnd");
                }
            }
        }
        private Nullable<System.DateTime> _fireDangerousPeriodEnd;
    
        /// <summary>
        /// This setter does not stamp the time itself; callers must assign DateModify.
        /// </summary>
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
        public string Oktmo
        {
            get { return _oktmo; }
            set
            {
                if (_oktmo != value)
                {
                    _oktmo = value;
                    OnPropertyChanged("Oktmo");
                }
            }
        }
        private string _oktmo;

        /// <summary>
        /// Equality is by TerId once the object has a real key and is not mid-deserialization;
        /// otherwise it falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
    		var other = obj as Ter;
    		// For example, two distinct instances that both carry the same non-empty TerId compare
    		// equal, but two new instances with Guid.Empty compare equal only if they are the same
    		// object.
    		if (other != null && !this.IsDeserializing && this.TerId != Guid.Empty)
    			return this.TerId.Equals(other.TerId);
    
    		return base.Equals(obj);
    	}
    
        /// <summary>
        /// The hash uses only TerId, so every instance whose key is still Guid.Empty shares one
        /// hash value.
        /// </summary>
        public override int GetHashCode()
        {
            return this.TerId.GetHashCode();
        }        
        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// The collection is created on first read and wired to FixupALO, so reading ALO never
        /// returns null.
        /// </summary>
        [DataMember]
        public TrackableCollection<ALO> ALO
        {
            get
            {
                if (_aLO == null)
                {
                    _aLO = new TrackableCollection<ALO>();
                    _aLO.CollectionChanged += FixupALO;
                }
                return _aLO;
            }
            set
            {
                // Replacing the whole collection is allowed only while tracking is off, such as
                // during deserialization; once tracking is on, callers must add or remove items
                // instead.
                if (!ReferenceEquals(_aLO, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_aLO != null)
                    {
                        // The handler is detached from the old collection so that later edits to
                        // it no longer change this object's dependents.
                        _aLO.CollectionChanged -= FixupALO;
                    }
                    _aLO = value;
                    if (_aLO != null)
                    {
                        _aLO.CollectionChanged += FixupALO;
                    }
                    OnNavigationPropertyChanged("ALO");
                }
            }
        }
        private TrackableCollection<ALO> _aLO;
    
        /// <summary>
        /// Assigning a new Okrug stores it first and then calls FixupOkrug with the old one, so the
        /// fixup sees both values.
        /// </summary>
        [DataMember]
        public Okrug Okrug
        {
            get { return _okrug; }
            set
            {
                if (!ReferenceEquals(_okrug, value))
                {
                    var previousValue = _okrug;
                    _okrug = value;
                    FixupOkrug(previousValue);
                    OnNavigationPropertyChanged("Okrug");
                }
            }
        }
        private Okrug _okrug;
    
        /// <summary>
        /// Lazily created and wired to FixupFireHazard in the same way as ALO; the same rule
        /// applies to replacing it while tracking is on.
        /// </summary>
        [DataMember]
        public TrackableCollection<FireHazard> FireHazard
        {
            get
            {
                if (_fireHazard == null)
                {
                    _fireHazard = new TrackableCollection<FireHazard>();
                    _fireHazard.CollectionChanged += FixupFireHazard;
                }
                return _fireHazard;
            }
            set
            {
                if (!ReferenceEquals(_fireHazard, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_fireHazard != null)
                    {
                        _fireHazard.CollectionChanged -= FixupFireHazard;
                    }
                    _fireHazard = value;
                    if (_fireHazard != null)
                    {
                        _fireHazard.CollectionChanged += FixupFireHazard;
                    }
                    OnNavigationPropertyChanged("FireHazard");
                }
            }
        }
        private TrackableCollection<FireHazard> _fireHazard;
    
        /// <summary>
        /// Lazily created and wired to FixupLeaseholder in the same way as ALO and FireHazard.
        /// </summary>
        [DataMember]
        public TrackableCollection<Leaseholder> Leaseholder
        {
            get
            {
                if (_leaseholder == null)
                {
                    _leaseholder = new TrackableCollection<Leaseholder>();
                    _leaseholder.CollectionChanged += FixupLeaseholder;
                }
                return _leaseholder;
            }
            set
            {
                if (!ReferenceEquals(_leaseholder, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_leaseholder != null)
                    {
                        _leaseholder.CollectionChanged -= FixupLeaseholder;
                    }
                    _leaseholder = value;
                    if (_leaseholder != null)
                    {
                        _leaseholder.CollectionChanged += FixupLeaseholder;
                    }
                    OnNavigationPropertyChanged("Leaseholder");
                }
            }
        }
        private TrackableCollection<Leaseholder> _leaseholder;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Any scalar change moves an Unchanged or Modified object to Modified, while Added and
        /// Deleted objects keep their state. For example, editing name_ter on a new Added object
        /// leaves it Added.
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
        /// Navigation changes only notify listeners; the effect on tracking is recorded by the
        /// fixup methods, not by a state change here.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is exposed only through the interface, so subscribers must cast to
        /// INotifyPropertyChanged.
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

        /// <summary>
        /// The tracker is serialized with the entity, so its state and original values survive a
        /// round trip. On first read it is created lazily so it is never null.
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
                // Swapping trackers moves the Deleted-state handler to the new tracker, so the old
                // one no longer clears this object's navigation properties.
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
        /// When the tracker is about to mark this object Deleted, all of its relationships are
        /// cleared first.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// This flag is true between the two serialization callbacks below and is read by the Okrug
        /// key setter, by Equals and by every fixup handler.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// The serializer calls this before it assigns any members, so property setters that run
        /// during deserialization skip fixup.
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
            // Tracking starts only after all members are in place, so values loaded from the
            // stream are not recorded as changes. From then on, the key guard and the collection
            // replacement guard apply.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        protected virtual void ClearNavigationProperties()
        {
            // Each step goes through the normal handlers: clearing a collection raises
            // CollectionChanged, and setting Okrug to null runs FixupOkrug, which takes this
            // object out of the old Okrug's Ter and nulls OkrugId.
            ALO.Clear();
            Okrug = null;
            FireHazard.Clear();
            Leaseholder.Clear();
        }

        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// This keeps three things consistent after Okrug changes: the previous Okrug's Ter
        /// collection, the new Okrug's Ter collection, and the OkrugId key. It then records the
        /// change for tracking.
        /// </summary>
        private void FixupOkrug(Okrug previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                // This is to prevent a dependent having a non-null principal at the end of 
                // deserialization when its principal has a null key pointing to it rather 
                // than null for the navigation property.
                return;
            }

            // This object is first detached from the Okrug it used to belong to, so it does not
            // stay listed under two principals.
            if (previousValue != null && previousValue.Ter.Contains(this))
            {
                previousValue.Ter.Remove(this);
            }
            
            if (Okrug != null)
            {
                // The Contains check stops this object from being added twice when the fixup is
                // entered again from the other side of the relationship.
                if (!Okrug.Ter.Contains(this))
                {
                    Okrug.Ter.Add(this);
                }
                // The key is copied from the new principal. Because the two now match, the OkrugId
                // setter does not clear Okrug again.
                OkrugId = Okrug.OkrugId;
            }
            else if (!skipKeys)
            {
                // With skipKeys false, removing the reference also clears the foreign key; a
                // caller passing true keeps the old key.
                OkrugId = null;
            }

            // The first reassignment records the previous Okrug as the original value. If a later
            // reassignment restores that same original, the entry is dropped, because nothing has
            // changed. Example: A to B records A; B back to A removes the entry.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Okrug")
                    && ChangeTracker.OriginalValues["Okrug"] == Okrug)
                {
                    ChangeTracker.OriginalValues.Remove("Okrug");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Okrug", previousValue);
                }
                // A principal reached through a tracked dependent is switched into tracking too,
                // so its later edits are recorded.
                if (Okrug != null && !Okrug.ChangeTracker.ChangeTrackingEnabled)
                {
                    Okrug.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// This handler runs on every change to the ALO collection and keeps each item's Ter
        /// pointing here while it is in the collection.
        /// </summary>
        private void FixupALO(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                // This is to prevent a collection of dependents having null principals at the end
                // of deserialization when their principal has a null key pointing to it rather than
                // being added to the collection and setting the navigation property.
                return;
            }
    
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                // Moves do not change the content of the collection and so can be ignored for fixup.
                return;
            }
    
            // Each added item is pointed at this object. When tracking is on, the item is also
            // started on tracking and the addition is recorded under "ALO".
            if (e.NewItems != null)
            {
                foreach (ALO item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ALO", item);
                    }
                }
            }
            // Each removed item loses its back-reference only if it still points here. An item
            // already reassigned to another Ter keeps its new owner.
            if (e.OldItems != null)
            {
                foreach (ALO item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ALO", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same fixup as FixupALO, applied to the FireHazard collection and recorded under
        /// "FireHazard".
        /// </summary>
        private void FixupFireHazard(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                // This is to prevent a collection of dependents having null principals at the end
                // of deserialization when their principal has a null key pointing to it rather than
                // being added to the collection and setting the navigation property.
                return;
            }
    
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                // Moves do not change the content of the collection and so can be ignored for fixup.
                return;
            }
    
            if (e.NewItems != null)
            {
                // Each added hazard is pointed at this object and, while tracking is on, is
                // started on tracking and recorded.
                foreach (FireHazard item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FireHazard", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (FireHazard item in e.OldItems)
                {
                    // The ReferenceEquals check leaves alone a hazard that has already been moved
                    // to another Ter.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FireHazard", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same fixup as FixupALO, applied to the Leaseholder collection and recorded under
        /// "Leaseholder".
        /// </summary>
        private void FixupLeaseholder(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                // This is to prevent a collection of dependents having null principals at the end
                // of deserialization when their principal has a null key pointing to it rather than
                // being added to the collection and setting the navigation property.
                return;
            }
    
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                // Moves do not change the content of the collection and so can be ignored for fixup.
                return;
            }
    
            if (e.NewItems != null)
            {
                // Each added leaseholder is pointed at this object and, while tracking is on, is
                // started on tracking and recorded as an addition.
                foreach (Leaseholder item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Leaseholder", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Leaseholder item in e.OldItems)
                {
                    // A removed leaseholder is detached only if its Ter is still this object; the
                    // removal is recorded either way while tracking is on.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Leaseholder", item);
                    }
                }
            }
        }

        #endregion
    
    }
}
