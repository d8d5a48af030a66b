/*
 * Holds one resource-type row as a serializable self-tracking entity keyed by the decimal tip_kod.
 * Scalar setters raise PropertyChanged and mark the tracker Modified. FireFightingResourceId and
 * the FireFightingResource reference are kept consistent through FixupFireFightingResource and the
 * foreign-key setter. The PeopleType collection is created on first read, and its handler sets or
 * clears each item's Tip back-reference and logs additions and removals while tracking is on.
 * Deserialization suppresses fixup until OnDeserializedMethod enables tracking, and a move to
 * Deleted clears both relations.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    #region Сущности
    
    /// <summary>
    /// Resource type record.
    /// </summary>
    [DataContractAttribute(IsReference=true)]
    [KnownType(typeof(Tip))]
    [KnownType(typeof(PeopleType))]
    [KnownType(typeof(FireFightingResource))]
    public class Tip : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Примитивные свойства
    
        [DataMemberAttribute()]
        public decimal tip_kod
        {
            get
            {
                return _tip_kod;
            }
            set
            {
                if (_tip_kod != value)
                {
                    // Key guard: once tracking is enabled, tip_kod may change only in the Added
                    // state; an entity in any other tracked state throws rather than changing its
                    // identity.
                    if (ChangeTracker.ChangeTrackingEnabled && !(ChangeTracker.State == ObjectState.Added))
                    {
                        throw new InvalidOperationException("The property \'tip_kod\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _tip_kod = value;
                    OnPropertyChanged("tip_kod");
                }
            }
        }
        private decimal _tip_kod;
    
        [DataMemberAttribute()]
        public string tip_name
        {
            get
            {
                return _tip_name;
            }
            set
            {
                if (_tip_name != value)
                {
                    _tip_name = value;
                    OnPropertyChanged("tip_name");
                }
            }
        }
        private string _tip_name;
    
        [DataMemberAttribute()]
        public string tip_sokr
        {
            get
            {
                return _tip_sokr;
            }
            set
            {
                if (_tip_sokr != value)
                {
                    _tip_sokr = value;
                    OnPropertyChanged("tip_sokr");
                }
            }
        }
        private string _tip_sokr;
    
        [DataMemberAttribute()]
        public Nullable<decimal> act
        {
            get
            {
                return _act;
            }
            set
            {
                // Lifted comparison on a nullable decimal: null to 0 counts as a change, while 1.0
                // to 1.00 does not.
                if (_act != value)
                {
                    _act = value;
                    OnPropertyChanged("act");
                }
            }
        }
        private Nullable<decimal> _act;
    
        [DataMemberAttribute()]
        public Nullable<Guid> FireFightingResourceId
        {
            get
            {
                return _fireFightingResourceId;
            }
            set
            {
                if (_fireFightingResourceId != value)
                {
                    // The old key goes to RecordOriginalValue before anything else changes, so the
                    // value from before the call is what gets passed.
                    ChangeTracker.RecordOriginalValue("FireFightingResourceId", _fireFightingResourceId);
                    if (!IsDeserializing)
                    {
                        // Example: with the reference holding id A and the key set to B, the
                        // reference is nulled; its fixup re-enters this setter with null, and the
                        // outer call then stores B.
                        if (FireFightingResource != null && FireFightingResource.FireFightingResourceId != value)
                        {
                            FireFightingResource = null;
                        }
                    }
                    _fireFightingResourceId = value;
                    OnPropertyChanged("FireFightingResourceId");
                }
            }
        }
        private Nullable<Guid> _fireFightingResourceId;

        /// <summary>
        /// Compares entities by key unless the object is being deserialized.
        /// </summary>
        /// <returns>true if equal; false if not equal</returns>
        public override bool Equals( object obj )
        {
            var entity = obj as Tip;
            // Key comparison applies only between two Tip objects outside deserialization; any
            // other argument, including null, uses reference equality.
            if ( ( entity == null ) || ( IsDeserializing ) ) return base.Equals( obj );
            // There is no null-key branch, because tip_kod is a non-nullable decimal. Two new
            // objects still at 0 compare equal, and 1.0 matches 1.00 since decimal equality
            // ignores scale.
            var thisKey = tip_kod;
            var entityKey = entity.tip_kod;
            return thisKey.Equals( entityKey );
        }

        /// <summary>
        /// Hash of the key.
        /// </summary>
        /// <returns>Hash value</returns>
        public override int GetHashCode()
        {
            // The hash comes from the key alone, consistent with Equals, and it shifts if tip_kod
            // changes while the instance is held in a hashed collection.
            var key = tip_kod;
            return key.GetHashCode();
        }

        #endregion

        #region Свойства навигации
    
        [DataMemberAttribute()]
        public TrackableCollection<PeopleType> PeopleType
        {
            get
            {
                // Created on first read and subscribed to FixupPeopleType, so reads never return
                // null and every later membership change passes through the handler.
                if (_peopleType == null)
                {
                    _peopleType = new TrackableCollection<PeopleType>();
                    _peopleType.CollectionChanged += FixupPeopleType;
                }
                return _peopleType;
            }
            set
            {
                if (!ReferenceEquals(_peopleType, value))
                {
                    // Replacing the collection is possible only before tracking starts; after that
                    // the existing instance has to be edited.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_peopleType != null)
                    {
                        // Unsubscribing keeps later edits to the discarded collection from
                        // reaching this entity.
                        _peopleType.CollectionChanged -= FixupPeopleType;
                    }
                    _peopleType = value;
                    if (_peopleType != null)
                    {
                        _peopleType.CollectionChanged += FixupPeopleType;
                    }
                    OnNavigationPropertyChanged("PeopleType");
                }
            }
        }
        private TrackableCollection<PeopleType> _peopleType;
    
        [DataMemberAttribute()]
        public FireFightingResource FireFightingResource
        {
            get
            {
                return _fireFightingResource;
            }
            set
            {
                // Reassigning the same reference does nothing; otherwise the new value is stored
                // first so the fixup reads it, and the old one is passed in.
                if (!ReferenceEquals(_fireFightingResource, value))
                {
                    var previousValue = _fireFightingResource;
                    _fireFightingResource = value;
                    FixupFireFightingResource(previousValue);
                    OnNavigationPropertyChanged("FireFightingResource");
                }
            }
        }
        private FireFightingResource _fireFightingResource;
    
        /// <summary>
        /// Raised when a property is changed.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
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
            // Added and Deleted states are preserved; any other state becomes Modified on a scalar
            // change.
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
                // Created lazily with the Deleted handler attached; the setter moves that
                // subscription to a replacement tracker.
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
        /// Clears the navigation properties when the entity is being deleted.
        /// </summary>
        /// <param name="sender">The source of the event.</param> 
        /// <param name="e">Instance of <see cref="ObjectStateChangingEventArgs"/> with event data.</param>
        private void HandleObjectStateChanging( object sender, ObjectStateChangingEventArgs e )
        {
            // Only a switch to Deleted triggers clearing of the PeopleType collection and the
            // FireFightingResource reference.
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
            // Set before members are filled, so the key setter and fixup skip work on a half-built
            // graph.
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Method invoked by the serializer after the object was deserialized.
        /// </summary>
        /// <param name="context">Serialization context (not used).</param> 
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared before tracking is enabled, so post-load edits are recorded and
            // the key guard applies.
            this.IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// This method is called by HandleObjectStateChanging when the state is Deleted to clear all reference properties.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.PeopleType.Clear();
            // Nulling the reference runs FixupFireFightingResource, which also sets
            // FireFightingResourceId to null.
            this.FireFightingResource = null;
        }
        #endregion

        #region Fixup

        /// <summary>
        /// Syncs the foreign key and original-value tracking after the reference changes. Unlike
        /// FixupALO1 in the territory entity, it adds or removes nothing in any collection on the
        /// resource side.
        /// </summary>
        private void FixupFireFightingResource(FireFightingResource previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (FireFightingResource != null)
            {
                // Re-enters the FireFightingResourceId setter; the id now matches the reference,
                // so the reference is kept.
                FireFightingResourceId = FireFightingResource.FireFightingResourceId;
            }
            else if (!skipKeys)
            {
                FireFightingResourceId = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // A reference that returns to its recorded original drops that entry; any other
                // change passes the previous reference to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("FireFightingResource") 
                    && ChangeTracker.OriginalValues["FireFightingResource"] == FireFightingResource)
                {
                    ChangeTracker.OriginalValues.Remove("FireFightingResource");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FireFightingResource", previousValue);
                }
                // The attached resource starts tracking as well, so both ends record later
                // changes.
                if (FireFightingResource != null && !FireFightingResource.ChangeTracker.ChangeTrackingEnabled)
                {
                    FireFightingResource.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Keeps each PeopleType item's Tip back-reference in step with this collection and logs
        /// changes under "PeopleType" while tracking is on.
        /// </summary>
        private void FixupPeopleType(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            // A Move only reorders items, so there is nothing to fix.
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (PeopleType item in e.NewItems)
                {
                    // Added items are pointed at this Tip, then start tracking if needed and are
                    // logged as additions.
                    item.Tip = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PeopleType", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (PeopleType item in e.OldItems)
                {
                    // Removed items lose their back-reference only if it still points here, so an
                    // item already moved to another Tip keeps it.
                    if (ReferenceEquals(item.Tip, this))
                    {
                        item.Tip = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PeopleType", item);
                    }
                }
            }
        }

        #endregion
    }

    #endregion
}
