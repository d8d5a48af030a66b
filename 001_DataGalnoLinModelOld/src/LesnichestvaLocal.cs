/*
 * Holds one record with string keys, a name, two code strings and a year, plus links to a parent
 * Lesnichestva, a parent Prinad, and four child collections. Every setter feeds an
 * ObjectChangeTracker: scalar changes mark the record Modified, and reference and collection
 * changes record original values or additions and removals. The fixup methods keep both ends of
 * each link in step. They set key ids from a newly assigned parent, add or remove this record in
 * the parent's LesnichestvaLocal collection, and point children back at this record. While the
 * serializer is filling the object, IsDeserializing switches the fixups off, and
 * OnDeserializedMethod then turns tracking on.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// IsReference=true makes the DataContractSerializer keep object identity, so the two-way links
    /// between this record, its parents and its children serialize without duplication or endless
    /// recursion; the KnownType list lets it resolve the related entity types in the graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Fires_temp))]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(burning_DetailPlan))]
    [KnownType(typeof(burning_SvodPlan))]
    [KnownType(typeof(Fires))]
    [KnownType(typeof(Lesnichestva))]
    public class LesnichestvaLocal : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property: it can be changed freely while tracking is off or the record is Added, and
        /// any other change throws.
        /// </summary>
        [DataMember]
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                if(_id != value)
                {
                    // Example: a record loaded as Unchanged with tracking enabled throws here on
                    // any new id, while a fresh Added record accepts it.
                    if(ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                        
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// Foreign key to the parent Lesnichestva; changing it can detach the loaded parent object
        /// so that reference and key never disagree.
        /// </summary>
        [DataMember]
        public string LesnichestvaId
        {
            get
            {
                return _lesnichestvaId;
            }
            set
            {
                if(_lesnichestvaId != value)
                {
                    // The old key is handed to the tracker before it is overwritten, so the prior
                    // value is still available.
                    ChangeTracker.RecordOriginalValue("LesnichestvaId", _lesnichestvaId);
                    // During deserialization the reference and key arrive separately in any order,
                    // so the mismatch check is skipped to avoid dropping a parent that is still
                    // being filled in.
                    if(!IsDeserializing)
                    {
                        // A parent whose id differs from the new key is detached; assigning null
                        // runs FixupLesnichestva, which removes this record from the old parent's
                        // LesnichestvaLocal collection.
                        if (Lesnichestva != null && Lesnichestva.id != value)
                        {
                            Lesnichestva = null;
                        }
                    }
                    _lesnichestvaId = value;
                    OnPropertyChanged("LesnichestvaId");
                }
            }
        }
        private string _lesnichestvaId;
    
        [DataMember]
        public string PrinadId
        {
            get
            {
                return _prinadId;
            }
            set
            {
                if(_prinadId != value)
                {
                    // Same pattern as LesnichestvaId, applied to the Prinad link.
                    ChangeTracker.RecordOriginalValue("PrinadId", _prinadId);
                    if(!IsDeserializing)
                    {
                        // Example: with Prinad.id "A", setting PrinadId to "B" nulls Prinad.
                        // FixupPrinad then sets PrinadId to null through this same setter
                        // re-entrantly, and after that returns, the outer call stores "B".
                        if (Prinad != null && Prinad.id != value)
                        {
                            Prinad = null;
                        }
                    }
                    _prinadId = value;
                    OnPropertyChanged("PrinadId");
                }
            }
        }
        private string _prinadId;
    
        /// <summary>
        /// Plain scalar: it only raises change notification, and through OnPropertyChanged it marks
        /// the record Modified.
        /// </summary>
        [DataMember]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if(_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        private string _name;
    
        [DataMember]
        public string kod_LV_uch
        {
            get
            {
                return _kod_LV_uch;
            }
            set
            {
                if(_kod_LV_uch != value)
                {
                    _kod_LV_uch = value;
                    OnPropertyChanged("kod_LV_uch");
                }
            }
        }
        private string _kod_LV_uch;
    
        [DataMember]
        public string kod_LV_unikalniy_uch
        {
            get
            {
                return _kod_LV_unikalniy_uch;
            }
            set
            {
                if(_kod_LV_unikalniy_uch != value)
                {
                    _kod_LV_unikalniy_uch = value;
                    OnPropertyChanged("kod_LV_unikalniy_uch");
                }
            }
        }
        private string _kod_LV_unikalniy_uch;
    
        /// <summary>
        /// Value-type field, so it defaults to 0 until set; like the string scalars, a change marks
        /// the record Modified.
        /// </summary>
        [DataMember]
        public int Year
        {
            get
            {
                return _year;
            }
            set
            {
                if(_year != value)
                {
                    _year = value;
                    OnPropertyChanged("Year");
                }
            }
        }
        private int _year;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Child collection, created on first read with Fixupburning_DetailPlan attached, so
        /// reading it never returns null.
        /// </summary>
        [DataMember]
        public TrackableCollection<burning_DetailPlan> burning_DetailPlan
        {
            get
            {
                if (_burning_DetailPlan == null)
                {
                    _burning_DetailPlan = new TrackableCollection<burning_DetailPlan>();
                    _burning_DetailPlan.CollectionChanged += Fixupburning_DetailPlan;
                }
                return _burning_DetailPlan;
            }
            set
            {
                if (!ReferenceEquals(_burning_DetailPlan, value))
                {
                    // Replacing the whole collection is refused while tracking is on, because the
                    // tracker only sees item-level additions and removals raised through
                    // CollectionChanged.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    // The handler is moved from the old collection to the new one so that edits to
                    // a discarded collection no longer touch this record.
                    if (_burning_DetailPlan != null)
                    {
                        _burning_DetailPlan.CollectionChanged -= Fixupburning_DetailPlan;
                    }
                    _burning_DetailPlan = value;
                    if (_burning_DetailPlan != null)
                    {
                        _burning_DetailPlan.CollectionChanged += Fixupburning_DetailPlan;
                    }
                    OnNavigationPropertyChanged("burning_DetailPlan");
                }
            }
        }
        private TrackableCollection<burning_DetailPlan> _burning_DetailPlan;
    
        [DataMember]
        public TrackableCollection<burning_SvodPlan> burning_SvodPlan
        {
            get
            {
                if (_burning_SvodPlan == null)
                {
                    _burning_SvodPlan = new TrackableCollection<burning_SvodPlan>();
                    _burning_SvodPlan.CollectionChanged += Fixupburning_SvodPlan;
                }
                return _burning_SvodPlan;
            }
            set
            {
                if (!ReferenceEquals(_burning_SvodPlan, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_burning_SvodPlan != null)
                    {
                        _burning_SvodPlan.CollectionChanged -= Fixupburning_SvodPlan;
                    }
                    _burning_SvodPlan = value;
                    if (_burning_SvodPlan != null)
                    {
                        _burning_SvodPlan.CollectionChanged += Fixupburning_SvodPlan;
                    }
                    OnNavigationPropertyChanged("burning_SvodPlan");
                }
            }
        }
        private TrackableCollection<burning_SvodPlan> _burning_SvodPlan;
    
        [DataMember]
        public TrackableCollection<Fires> Fires
        {
            get
            {
                if (_fires == null)
                {
                    _fires = new TrackableCollection<Fires>();
                    _fires.CollectionChanged += FixupFires;
                }
                return _fires;
            }
            set
            {
                if (!ReferenceEquals(_fires, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_fires != null)
                    {
                        _fires.CollectionChanged -= FixupFires;
                    }
                    _fires = value;
                    if (_fires != null)
                    {
                        _fires.CollectionChanged += FixupFires;
                    }
                    OnNavigationPropertyChanged("Fires");
                }
            }
        }
        private TrackableCollection<Fires> _fires;
    
        /// <summary>
        /// Reference to the parent Lesnichestva; the setter keeps the previous value so that
        /// FixupLesnichestva can unlink it.
        /// </summary>
        [DataMember]
        public Lesnichestva Lesnichestva
        {
            get
            {
                return _lesnichestva;
            }
            set
            {
                if (!ReferenceEquals(_lesnichestva, value))
                {
                    var previousValue = _lesnichestva;
                    _lesnichestva = value;
                    FixupLesnichestva(previousValue);
                    OnNavigationPropertyChanged("Lesnichestva");
                }
            }
        }
        private Lesnichestva _lesnichestva;
    
        /// <summary>
        /// Reference to the parent Prinad, handled like Lesnichestva but through FixupPrinad, which
        /// also clears PrinadId when set to null.
        /// </summary>
        [DataMember]
        public Prinad Prinad
        {
            get
            {
                return _prinad;
            }
            set
            {
                if (!ReferenceEquals(_prinad, value))
                {
                    var previousValue = _prinad;
                    _prinad = value;
                    FixupPrinad(previousValue);
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        private Prinad _prinad;
    
        /// <summary>
        /// Child collection handled the same way as burning_DetailPlan, through FixupFires_temp.
        /// </summary>
        [DataMember]
        public TrackableCollection<Fires_temp> Fires_temp
        {
            get
            {
                if (_fires_temp == null)
                {
                    _fires_temp = new TrackableCollection<Fires_temp>();
                    _fires_temp.CollectionChanged += FixupFires_temp;
                }
                return _fires_temp;
            }
            set
            {
                if (!ReferenceEquals(_fires_temp, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_fires_temp != null)
                    {
                        _fires_temp.CollectionChanged -= FixupFires_temp;
                    }
                    _fires_temp = value;
                    if (_fires_temp != null)
                    {
                        _fires_temp.CollectionChanged += FixupFires_temp;
                    }
                    OnNavigationPropertyChanged("Fires_temp");
                }
            }
        }
        private TrackableCollection<Fires_temp> _fires_temp;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Used by scalar setters: an Unchanged or Modified record becomes Modified, and Added or
        /// Deleted stay as they are, so a new row is still inserted and a deleted one still
        /// removed.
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
        /// Navigation changes only notify listeners and leave the state alone; they are tracked
        /// instead through original values and collection records in the fixups.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit interface implementation backed by a private event, so handlers are reached
        /// only through an INotifyPropertyChanged reference.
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
    
        /// <summary>
        /// Lazily created tracker, so a new object starts with a default tracker that has its
        /// state-changing handler attached.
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
            // The setter also runs when the serializer supplies a tracker, and it moves the
            // Deleted handler onto whichever tracker is current.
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
        /// When the record moves to Deleted, all links are cut first, so parents and children no
        /// longer reference it.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; every fixup and the
        /// key-mismatch checks return early while it is set.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// After the graph is filled, fixups run normally again and the record starts tracking, so
        /// edits made after receiving it are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Event handler for a related object's ObjectStateChanging; when that object becomes
        /// Deleted, this record is marked deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// Empties each child collection through Clear and nulls both parent references; nulling
        /// the parents runs their fixups, and Clear goes through each collection's
        /// CollectionChanged handling.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            burning_DetailPlan.Clear();
            burning_SvodPlan.Clear();
            Fires.Clear();
            Lesnichestva = null;
            Prinad = null;
            Fires_temp.Clear();
        }
        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Brings the other side and the tracker in line after Lesnichestva has changed from
        /// previousValue to its current value.
        /// </summary>
        private void FixupLesnichestva(Lesnichestva previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The old parent's collection is checked before removing, so the call is a no-op when
            // the record was already taken out from that side.
            if (previousValue != null && previousValue.LesnichestvaLocal.Contains(this))
            {
                previousValue.LesnichestvaLocal.Remove(this);
            }
    
            if (Lesnichestva != null)
            {
                // The Contains guard keeps the record from being added twice when the parent's
                // collection already triggered this assignment.
                if (!Lesnichestva.LesnichestvaLocal.Contains(this))
                {
                    Lesnichestva.LesnichestvaLocal.Add(this);
                }

                // The key follows the new parent's id; unlike FixupPrinad, a null parent leaves
                // LesnichestvaId as it was.
                LesnichestvaId = Lesnichestva.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: changing A to B records A as the original; changing back to A finds A
                // stored and drops the entry, so a reverted link leaves no change behind.
                if (ChangeTracker.OriginalValues.ContainsKey("Lesnichestva")
                    && ChangeTracker.OriginalValues["Lesnichestva"] == Lesnichestva)
                {
                    ChangeTracker.OriginalValues.Remove("Lesnichestva");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Lesnichestva", previousValue);
                }
                // A parent that was not yet tracking starts tracking when linked to a tracked
                // record, so later edits to it are also recorded.
                if (Lesnichestva != null && !Lesnichestva.ChangeTracker.ChangeTrackingEnabled)
                {
                    Lesnichestva.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupLesnichestva for Prinad; with skipKeys false, which is the default, a
        /// null Prinad also sets PrinadId to null.
        /// </summary>
        private void FixupPrinad(Prinad previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.LesnichestvaLocal.Contains(this))
            {
                previousValue.LesnichestvaLocal.Remove(this);
            }
    
            if (Prinad != null)
            {
                if (!Prinad.LesnichestvaLocal.Contains(this))
                {
                    Prinad.LesnichestvaLocal.Add(this);
                }

                PrinadId = Prinad.id;
            }
            else if (!skipKeys)
            {
                // Assigning through the property rather than the field records the old key and
                // raises notification.
                PrinadId = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Reverted links drop their original-value entry, and other changes record
                // previousValue, as in FixupLesnichestva.
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && ChangeTracker.OriginalValues["Prinad"] == Prinad)
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Runs on every CollectionChanged of burning_DetailPlan and points added items at this
        /// record and removed items away from it.
        /// </summary>
        private void Fixupburning_DetailPlan(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
				return;
			}
    
            // A Replace event carries both NewItems and OldItems, so both blocks can run for one
            // event.
            if (e.NewItems != null)
            {
                foreach (burning_DetailPlan item in e.NewItems)
                {
                    // Setting the child's back-reference lets the child's own fixup update its key
                    // and owner; it does not change the child's State.
                    item.LesnichestvaLocal = this;
                    // With tracking on, an untracked child starts tracking before the addition is
                    // recorded, so its later edits are captured too.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("burning_DetailPlan", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (burning_DetailPlan item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, because a child
                    // moved to another owner may already have been re-pointed.
                    if (ReferenceEquals(item.LesnichestvaLocal, this))
                    {
                        item.LesnichestvaLocal = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("burning_DetailPlan", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling as Fixupburning_DetailPlan for the burning_SvodPlan collection, recorded
        /// under the name "burning_SvodPlan".
        /// </summary>
        private void Fixupburning_SvodPlan(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
				return;
			}
    
            if (e.NewItems != null)
            {
                foreach (burning_SvodPlan item in e.NewItems)
                {
                    item.LesnichestvaLocal = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("burning_SvodPlan", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (burning_SvodPlan item in e.OldItems)
                {
                    if (ReferenceEquals(item.LesnichestvaLocal, this))
                    {
                        item.LesnichestvaLocal = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("burning_SvodPlan", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling as Fixupburning_DetailPlan for the Fires collection, recorded under the
        /// name "Fires".
        /// </summary>
        private void FixupFires(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
				return;
			}
    
            if (e.NewItems != null)
            {
                foreach (Fires item in e.NewItems)
                {
                    item.LesnichestvaLocal = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Fires", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Fires item in e.OldItems)
                {
                    if (ReferenceEquals(item.LesnichestvaLocal, this))
                    {
                        item.LesnichestvaLocal = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling as Fixupburning_DetailPlan for the Fires_temp collection, recorded under
        /// the name "Fires_temp".
        /// </summary>
        private void FixupFires_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
				return;
			}
    
            if (e.NewItems != null)
            {
                foreach (Fires_temp item in e.NewItems)
                {
                    item.LesnichestvaLocal = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Fires_temp", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Fires_temp item in e.OldItems)
                {
                    if (ReferenceEquals(item.LesnichestvaLocal, this))
                    {
                        item.LesnichestvaLocal = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires_temp", item);
                    }
                }
            }
        }

        #endregion

    }
}
