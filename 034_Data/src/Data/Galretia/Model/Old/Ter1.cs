/*
 * Holds one territory row as a serializable, self-tracking entity. Scalar setters raise
 * PropertyChanged and mark the tracker Modified, while navigation properties keep both ends of
 * each relation in step. Setting ALO1 runs FixupALO1, which moves this object between the old and
 * new parent's Ter1 collections and copies the parent's id into id_alo; setting id_alo to a
 * different value drops ALO1 in turn. The four child collections are created on first read and
 * wired to handlers that set or clear each child's back-reference and log additions and removals
 * once tracking is on. IsDeserializing suppresses all fixup until OnDeserializedMethod turns
 * tracking on, and moving to Deleted empties every relation.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    #region Сущности
    /// <summary>
    /// Territory record.
    /// </summary>
    [DataContractAttribute(IsReference=true)]
    [KnownType(typeof(Ter1))]
    [KnownType(typeof(ALO1))]
    [KnownType(typeof(avia_21_Month))]
    [KnownType(typeof(avia_22_KrupFire))]
    [KnownType(typeof(Avia_23))]
    [KnownType(typeof(avia_21_day))]
    public class Ter1 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Примитивные свойства
    
        /// <summary>
        /// Plain scalar: the setter notifies only when the value actually differs, so assigning the
        /// same string leaves the tracker state alone; unlike id_alo it passes no original value to
        /// the tracker.
        /// </summary>
        [DataMemberAttribute()]
        public string cod
        {
            get
            {
                return _cod;
            }
            set
            {
                if (_cod != value)
                {
                    _cod = value;
                    OnPropertyChanged("cod");
                }
            }
        }
        private string _cod;
        private string _id_alo;

        /// <summary>
        /// Foreign key to the ALO1 parent. The old value goes to RecordOriginalValue before the
        /// change, and outside deserialization a loaded ALO1 whose id differs from the new value is
        /// dropped, so the key and the reference cannot disagree.
        /// </summary>
        [DataMemberAttribute()]
        public string id_alo
        {
            get
            {
                return _id_alo;
            }
            set
            {
                if (_id_alo != value)
                {
                    ChangeTracker.RecordOriginalValue("id_alo", _id_alo);
                    if (!IsDeserializing)
                    {
                        // Example: with ALO1.id "7" and id_alo set to "9", ALO1 = null runs
                        // FixupALO1, which detaches this from the old parent and re-enters this
                        // setter with null; when control returns, the outer call still stores "9",
                        // so the key wins over the reference.
                        if (ALO1 != null && ALO1.id != value)
                        {
                            ALO1 = null;
                        }
                    }
                    _id_alo = value;
                    OnPropertyChanged("id_alo");
                }
            }
        }
        private string _id_okrug;

        [DataMemberAttribute()]
        public string id_okrug
        {
            get
            {
                return _id_okrug;
            }
            set
            {
                if (_id_okrug != value)
                {
                    _id_okrug = value;
                    OnPropertyChanged("id_okrug");
                }
            }
        }
        private string _name;

        [DataMemberAttribute()]
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("name");
                }
            }
        }
        private Nullable<bool> _act;

        [DataMemberAttribute()]
        public Nullable<bool> act
        {
            get
            {
                return _act;
            }
            set
            {
                // Nullable comparisons are lifted, so null to null counts as no change, while null
                // to false is a change and marks the entity Modified.
                if (_act != value)
                {
                    _act = value;
                    OnPropertyChanged("act");
                }
            }
        }
        private string _id;

        [DataMemberAttribute()]
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    // Key guard: once tracking is on, id may change only while the entity is
                    // Added. For example, an object just deserialized (OnDeserializedMethod
                    // enables tracking) in any other state throws here.
                    if (ChangeTracker.ChangeTrackingEnabled && !(ChangeTracker.State == ObjectState.Added))
                    {
                        throw new InvalidOperationException("The property \'id\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private Nullable<decimal> _year;

        [DataMemberAttribute()]
        public Nullable<decimal> year
        {
            get
            {
                return _year;
            }
            set
            {
                // Lifted decimal comparison: null to 0 is a change, and 5.0 to 5.00 is not,
                // because decimal equality ignores scale.
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("year");
                }
            }
        }
        private Nullable<decimal> _nPl;

        [DataMemberAttribute()]
        public Nullable<decimal> nPl
        {
            get
            {
                return _nPl;
            }
            set
            {
                if (_nPl != value)
                {
                    _nPl = value;
                    OnPropertyChanged("nPl");
                }
            }
        }
        
        /// <summary>
        /// Compares entities by key unless the key is not set or the object is being deserialized.
        /// </summary>
        /// <returns>true if equal; false if not equal</returns>
        public override bool Equals( object obj )
        {
            // Key equality applies only between two Ter1 objects outside deserialization; anything
            // else, including a null argument, falls back to reference equality via base.Equals.
            var entity = obj as Ter1;
            if ( ( entity == null ) || ( IsDeserializing ) ) return base.Equals( obj );
            // With no id of its own the instance equals only itself, while a keyed instance never
            // equals one whose id is null; two separate objects that both have id "12" compare
            // equal.
            if ( ( id == null )) return base.Equals( obj );
            if ( ( entity.id == null ) ) return false;
            var entityKey = id;
            var otherKey = entity.id;
            return entityKey.Equals( otherKey );
        }

        /// <summary>
        /// Hash of the key, or of the object itself while the key is not set.
        /// </summary>
        /// <returns>Hash value</returns>
        public override int GetHashCode()
        {
            // Mirrors Equals: unkeyed objects hash by identity, keyed ones by the id string. The
            // hash therefore changes when id goes from null to a value, even if the instance
            // already sits in a hashed collection.
            if ( ( id == null )) return base.GetHashCode();
            return id.GetHashCode();
        }

        #endregion

        #region Свойства навигации

        /// <summary>
        /// Reference to the parent. Reassigning the same reference does nothing; otherwise the new
        /// value is stored before FixupALO1 runs, so the fixup reads the new parent from the
        /// property and gets the old one as its argument.
        /// </summary>
        [DataMemberAttribute()]
        public ALO1 ALO1
        {
            get
            {
                return _aLO1;
            }
            set
            {
                if (!ReferenceEquals(_aLO1, value))
                {
                    var previousValue = _aLO1;
                    _aLO1 = value;
                    FixupALO1(previousValue);
                    // Navigation changes raise PropertyChanged but, unlike scalar setters, do not
                    // themselves move the tracker to Modified.
                    OnNavigationPropertyChanged("ALO1");
                }
            }
        }
        private ALO1 _aLO1;
    
        [DataMemberAttribute()]
        public TrackableCollection<avia_21_Month> avia_21_Month
        {
            get
            {
                // Created on first read and subscribed to its handler, so the getter never returns
                // null and every later add or remove flows through Fixupavia_21_Month.
                if (_avia_21_Month == null)
                {
                    _avia_21_Month = new TrackableCollection<avia_21_Month>();
                    _avia_21_Month.CollectionChanged += Fixupavia_21_Month;
                }
                return _avia_21_Month;
            }
            set
            {
                if (!ReferenceEquals(_avia_21_Month, value))
                {
                    // Swapping in a whole new collection is allowed only before tracking starts;
                    // afterwards the existing instance has to be edited so each change passes
                    // through the fixup handler.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_21_Month != null)
                    {
                        // Unsubscribing from the outgoing collection keeps later edits to it from
                        // touching this entity; if the new value is null, the next read of the
                        // getter creates a fresh empty collection.
                        _avia_21_Month.CollectionChanged -= Fixupavia_21_Month;
                    }
                    _avia_21_Month = value;
                    if (_avia_21_Month != null)
                    {
                        _avia_21_Month.CollectionChanged += Fixupavia_21_Month;
                    }
                    OnNavigationPropertyChanged("avia_21_Month");
                }
            }
        }
        private TrackableCollection<avia_21_Month> _avia_21_Month;
    
        [DataMemberAttribute()]
        public TrackableCollection<avia_22_KrupFire> avia_22_KrupFire
        {
            get
            {
                // Same lazy creation and handler wiring as avia_21_Month, here tied to
                // Fixupavia_22_KrupFire.
                if (_avia_22_KrupFire == null)
                {
                    _avia_22_KrupFire = new TrackableCollection<avia_22_KrupFire>();
                    _avia_22_KrupFire.CollectionChanged += Fixupavia_22_KrupFire;
                }
                return _avia_22_KrupFire;
            }
            set
            {
                if (!ReferenceEquals(_avia_22_KrupFire, value))
                {
                    // Same rule: replacement only while tracking is off.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_22_KrupFire != null)
                    {
                        _avia_22_KrupFire.CollectionChanged -= Fixupavia_22_KrupFire;
                    }
                    _avia_22_KrupFire = value;
                    if (_avia_22_KrupFire != null)
                    {
                        _avia_22_KrupFire.CollectionChanged += Fixupavia_22_KrupFire;
                    }
                    OnNavigationPropertyChanged("avia_22_KrupFire");
                }
            }
        }
        private TrackableCollection<avia_22_KrupFire> _avia_22_KrupFire;
    
        [DataMemberAttribute()]
        public TrackableCollection<Avia_23> Avia_23
        {
            get
            {
                // Same lazy creation and handler wiring, tied to FixupAvia_23.
                if (_avia_23 == null)
                {
                    _avia_23 = new TrackableCollection<Avia_23>();
                    _avia_23.CollectionChanged += FixupAvia_23;
                }
                return _avia_23;
            }
            set
            {
                if (!ReferenceEquals(_avia_23, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_23 != null)
                    {
                        _avia_23.CollectionChanged -= FixupAvia_23;
                    }
                    _avia_23 = value;
                    if (_avia_23 != null)
                    {
                        _avia_23.CollectionChanged += FixupAvia_23;
                    }
                    OnNavigationPropertyChanged("Avia_23");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_23;
    
        [DataMemberAttribute()]
        public TrackableCollection<avia_21_day> avia_21_day
        {
            get
            {
                // Same lazy creation and handler wiring, tied to Fixupavia_21_day.
                if (_avia_21_day == null)
                {
                    _avia_21_day = new TrackableCollection<avia_21_day>();
                    _avia_21_day.CollectionChanged += Fixupavia_21_day;
                }
                return _avia_21_day;
            }
            set
            {
                if (!ReferenceEquals(_avia_21_day, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_21_day != null)
                    {
                        _avia_21_day.CollectionChanged -= Fixupavia_21_day;
                    }
                    _avia_21_day = value;
                    if (_avia_21_day != null)
                    {
                        _avia_21_day.CollectionChanged += Fixupavia_21_day;
                    }
                    OnNavigationPropertyChanged("avia_21_day");
                }
            }
        }
        private TrackableCollection<avia_21_day> _avia_21_day;
    
        /// <summary>
        /// Raised when a property is changed.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            // The event is implemented explicitly, so subscribers reach it through
            // INotifyPropertyChanged, and the handlers are kept in the private _propertyChanged
            // that the On...Changed methods invoke.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Any state other than Added or Deleted becomes Modified on a scalar change. Added and
            // Deleted are kept, so a new entity stays an insert and a deleted one stays a delete.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // With no subscribers the state update above still happens; only the notification is
            // skipped.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Raises the PropertyChanged event for a navigation property.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Tracks the state and the original values of this entity.
        /// </summary>
        [DataMemberAttribute]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created lazily so any setter can consult it. The state-changing handler is
                // attached here and moved across in the setter, so a switch to Deleted on the
                // current tracker reaches ClearNavigationProperties.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Detaching from the old tracker stops its state changes from clearing this
                // entity's relations once it has been replaced.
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
        /// Clears the navigation properties when the entity is being deleted.
        /// </summary>
        /// <param name="sender">The source of the event.</param> 
        /// <param name="e">Instance of <see cref="ObjectStateChangingEventArgs"/> with event data.</param>
        private void HandleObjectStateChanging( object sender, ObjectStateChangingEventArgs e )
        {
            // Only the transition to Deleted matters here: the entity is detached from its parent
            // and its child collections are emptied.
            if(e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Utility method used during deserialization to detect that the object graph is being deserialized from a serialized stream.
        /// </summary>
        protected bool IsDeserializing
        {
            // True between the serializer's OnDeserializing and OnDeserialized callbacks; setters
            // and fixup handlers check it to leave a half-built graph alone.
            get;
            private set;
        }
        
        /// <summary>
        /// Method invoked by the serializer before the object is deserialized.
        /// </summary>
        /// <param name="context">Serialization context (not used).</param> 
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before the serializer fills members, so property setters skip relationship
            // maintenance while the graph is incomplete.
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Method invoked by the serializer after the object was deserialized.
        /// </summary>
        /// <param name="context">Serialization context (not used).</param> 
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Order matters: the flag is cleared first and tracking is switched on second. Edits
            // made after deserialization are then recorded, and key changes are guarded.
            this.IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// This method is called by HandleObjectStateChanging when the state is Deleted to clear all reference properties.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Setting ALO1 to null runs FixupALO1, which removes this from the parent's Ter1 and,
            // since skipKeys is false, sets id_alo to null.
            this.ALO1 = null;
            this.avia_21_Month.Clear();
            this.avia_22_KrupFire.Clear();
            this.Avia_23.Clear();
            this.avia_21_day.Clear();
        }
        #endregion

        #region Fixup

        /// <summary>
        /// Runs after _aLO1 holds the new parent. It removes this from the old parent's Ter1, adds
        /// it to the new parent's Ter1 if absent, and syncs id_alo; skipKeys leaves id_alo
        /// unchanged when the parent becomes null.
        /// </summary>
        private void FixupALO1(ALO1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.Ter1.Contains(this))
            {
                previousValue.Ter1.Remove(this);
            }
            if (this.ALO1 != null)
            {
                if (!this.ALO1.Ter1.Contains(this))
                {
                    this.ALO1.Ter1.Add(this);
                }
                // Assigning id_alo re-enters its setter, but because the value now matches
                // ALO1.id, the reference just set is kept.
                id_alo = this.ALO1.id;
            }
            else if (!skipKeys)
            {
                id_alo = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original for ALO1 is the parent now being set, the relation is
                // back where it started and the entry is removed; otherwise the previous parent is
                // passed to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("ALO1") 
                    && ChangeTracker.OriginalValues["ALO1"] == ALO1)
                {
                    ChangeTracker.OriginalValues.Remove("ALO1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO1", previousValue);
                }
                // A newly attached parent starts tracking too, so changes on both ends of the
                // relation are recorded.
                if (ALO1 != null && !ALO1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Keeps each child's Ter1 back-reference in step with its membership in this collection
        /// and, while tracking, logs the membership change under "avia_21_Month".
        /// </summary>
        private void Fixupavia_21_Month(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            // A Move only reorders items, so membership and back-references stay as they are.
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (avia_21_Month item in e.NewItems)
                {
                    // Each added item is pointed at this territory; once tracking is on, it also
                    // starts tracking itself and is logged as an addition.
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_21_Month", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (avia_21_Month item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so an item
                    // already reassigned to another territory keeps its new parent.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_Month", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same rules as Fixupavia_21_Month, applied to avia_22_KrupFire items and logged under
        /// their own property name.
        /// </summary>
        private void Fixupavia_22_KrupFire(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (avia_22_KrupFire item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (avia_22_KrupFire item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same rules, applied to Avia_23 items.
        /// </summary>
        private void FixupAvia_23(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_23", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_23", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same rules, but these items link back through their Ter property rather than Ter1.
        /// </summary>
        private void Fixupavia_21_day(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (avia_21_day item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_21_day", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (avia_21_day item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_day", item);
                    }
                }
            }
        }

        #endregion
    }

    #endregion
}
