/*
 * Defines an entity with a Guid key, a Guid link to a Ter, two dates, two string codes and an
 * optional decimal, and keeps its link to one Ter and to collections of FireLiability and
 * FirePrevention items consistent from both sides. Every scalar setter that sees a real change
 * goes through OnPropertyChanged, which marks the object Modified unless it is Added or Deleted
 * and then raises PropertyChanged. Assigning Ter runs FixupTer, which copies the Ter's key into
 * TerId and records the prior reference. Adding to or removing from either collection runs a
 * handler that sets or clears the item's back-reference. These fixups are skipped while
 * deserializing, and moving the tracker to Deleted clears all navigation properties.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContractAttribute(IsReference=true)]
    [KnownType(typeof(Data.Galretia.Model.Old.FirePreventionLiability))]
    [KnownType(typeof(Data.Galretia.Model.Old.Ter))]
    [KnownType(typeof(Data.Galretia.Model.Old.FireLiability))]
    [KnownType(typeof(Data.Galretia.Model.Old.FirePrevention))]
    public class FirePreventionLiability : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public global::System.Guid FirePreventionLiabilityId
        {
            get
            {
                return _firePreventionLiabilityId;
            }
            set
            {
                if (_firePreventionLiabilityId != value)
                {
                    // Once tracking is on, the key may change only in the Added state, so a
                    // tracked Unchanged or Modified object throws here while an untracked one
                    // accepts any new Guid; reading ChangeTracker creates a tracker if none
                    // exists.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'FirePreventionLiabilityId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _firePreventionLiabilityId = value;
                    OnPropertyChanged("FirePreventionLiabilityId");
                }
            }
        }
        private global::System.Guid _firePreventionLiabilityId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public global::System.Guid TerId
        {
            get
            {
                return _terId;
            }
            set
            {
                if (_terId != value)
                {
                    // The old key is handed to the tracker before it is overwritten, so the value
                    // held before this change stays available.
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    // During deserialization the reference check is skipped, so the key and
                    // reference read in are left as they arrive.
                    if (!IsDeserializing)
                    {
                        // A loaded Ter whose key differs from the new value is dropped so the key
                        // and reference never disagree; setting TerId to the Ter's own key leaves
                        // Ter in place.
                        if (Ter != null && Ter.TerId != value)
                        {
                            // This runs FixupTer with Ter now null, which does not touch TerId, so
                            // the new key written next is the one kept.
                            Ter = null;
                        }
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private global::System.Guid _terId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public global::System.DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                // Only a real change raises the event and can mark the object Modified; assigning
                // the same DateTime again does nothing.
                if (_date != value)
                {
                    _date = value;
                    OnPropertyChanged("Date");
                }
            }
        }
        private global::System.DateTime _date;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public global::System.DateTime DateModify
        {
            get
            {
                return _dateModify;
            }
            set
            {
                if (_dateModify != value)
                {
                    _dateModify = value;
                    OnPropertyChanged("DateModify");
                }
            }
        }
        private global::System.DateTime _dateModify;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public global::System.String cod_ter
        {
            get
            {
                return _cod_ter;
            }
            set
            {
                // String inequality compares contents, so an equal string from elsewhere is no
                // change, and null to null is no change either.
                if (_cod_ter != value)
                {
                    _cod_ter = value;
                    OnPropertyChanged("cod_ter");
                }
            }
        }
        private global::System.String _cod_ter;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public global::System.String cod_leshoz
        {
            get
            {
                return _cod_leshoz;
            }
            set
            {
                if (_cod_leshoz != value)
                {
                    _cod_leshoz = value;
                    OnPropertyChanged("cod_leshoz");
                }
            }
        }
        private global::System.String _cod_leshoz;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<global::System.Decimal> Prinad
        {
            get
            {
                return _prinad;
            }
            set
            {
                // Lifted comparison treats null and 0 as different, so clearing a value of 0 to
                // null counts as a change, while null to null does not.
                if (_prinad != value)
                {
                    _prinad = value;
                    OnPropertyChanged("Prinad");
                }
            }
        }
        private Nullable<global::System.Decimal> _prinad;

        #endregion

        #region Object comparison
    
        /// <summary>
        /// Implementation of the logic necessary to compare current object with another object
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FirePreventionLiability;
            // Objects of another type fall back to object equality, which compares references, and
            // so does any comparison made while deserializing, when the key may not have been read
            // yet.
            if (other == null || IsDeserializing)
            {
                return base.Equals(obj);
            }
            // Two distinct instances with the same key compare equal, which matches GetHashCode
            // below.
            return FirePreventionLiabilityId.Equals(other.FirePreventionLiabilityId);
        }
    
        /// <summary>
        /// Implementation of the logic necessary to calculate the HashCode of an object
        /// </summary>
        public override int GetHashCode()
        {
            // The hash comes only from the key, so it changes only when FirePreventionLiabilityId
            // is reassigned.
            return FirePreventionLiabilityId.GetHashCode();
        }

        #endregion

        #region Navigation Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public Ter Ter
        {
            get
            {
                return _ter;
            }
            set
            {
                // Reference comparison means assigning a different Ter instance counts as a change
                // even if it has the same key.
                if (!ReferenceEquals(_ter, value))
                {
                    // The previous reference is kept so FixupTer can record it as the original
                    // value.
                    var previousValue = _ter;
                    _ter = value;
                    FixupTer(previousValue);
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<FireLiability> FireLiability
        {
            get
            {
                // Created on first read with the fixup handler attached, so the getter never
                // returns null and every add or remove goes through FixupFireLiability.
                if (_fireLiability == null)
                {
                    _fireLiability = new TrackableCollection<FireLiability>();
                    _fireLiability.CollectionChanged += FixupFireLiability;
                }
                return _fireLiability;
            }
            set
            {
                if (!ReferenceEquals(_fireLiability, value))
                {
                    // Swapping the whole collection is allowed only while tracking is off; once it
                    // is on, changes must be made through the existing collection.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The old collection is unhooked so its later changes no longer rewrite
                    // back-references on this object.
                    if (_fireLiability != null)
                    {
                        _fireLiability.CollectionChanged -= FixupFireLiability;
                    }
                    _fireLiability = value;
                    if (_fireLiability != null)
                    {
                        // Items already in the new collection raise no CollectionChanged on
                        // assignment, so their back-references are not set by this setter.
                        _fireLiability.CollectionChanged += FixupFireLiability;
                    }
                    OnNavigationPropertyChanged("FireLiability");
                }
            }
        }
        private TrackableCollection<FireLiability> _fireLiability;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<FirePrevention> FirePrevention
        {
            get
            {
                if (_firePrevention == null)
                {
                    // Same lazy creation as FireLiability, so reading never yields null and
                    // changes reach FixupFirePrevention.
                    _firePrevention = new TrackableCollection<FirePrevention>();
                    _firePrevention.CollectionChanged += FixupFirePrevention;
                }
                return _firePrevention;
            }
            set
            {
                if (!ReferenceEquals(_firePrevention, value))
                {
                    // Same rule as FireLiability: the collection can be replaced only while
                    // tracking is off.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_firePrevention != null)
                    {
                        _firePrevention.CollectionChanged -= FixupFirePrevention;
                    }
                    _firePrevention = value;
                    if (_firePrevention != null)
                    {
                        _firePrevention.CollectionChanged += FixupFirePrevention;
                    }
                    OnNavigationPropertyChanged("FirePrevention");
                }
            }
        }
        private TrackableCollection<FirePrevention> _firePrevention;
    
        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Backing delegate for PropertyChanged; both change methods raise it directly.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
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
    
        /// <summary>
        /// This method is called when a change is made to a scalar property
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed</param>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted states are kept as they are, so a new or deleted object is not
            // demoted to Modified; Unchanged or Modified becomes Modified.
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
        /// This method is called when a change is made to a navigation property
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed</param>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            // Navigation changes only notify and leave the state alone; their tracking is done in
            // the fixup methods through the original-value and collection records.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        #endregion

        #region Change Tracking
    
        /// <summary>
        /// The ObjectChangeTracker for this object is used to record original values, modified properties, and maintain state.
        /// </summary>
        [DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first access and subscribed at once, so a Deleted
                // transition always reaches HandleObjectStateChanging.
                if (_changeTracker == null) {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // When the tracker is replaced, the subscription moves with it, so only the
                // current tracker's state changes clear the navigation properties.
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
        /// This method is used to delegate changes to the appropriate method.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
             // Only a move to Deleted clears navigation properties; other state changes are
             // ignored here.
             if (e.NewState == ObjectState.Deleted)
             {
                ClearNavigationProperties();
             }
        }
    
        /// <summary>
        /// True is the object is in the process of being deserialized
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// DataContract Deserialization method that is called before the object is deserialized
        /// </summary>
        [OnDeserializingAttribute]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // While this flag is set, the fixups and the TerId reference check are skipped and
            // Equals compares references.
            IsDeserializing = true;
        }
    
        /// <summary>
        /// DataContract Deserialization method that is called after the object is deserialized
        /// </summary>
        [OnDeserializedAttribute]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on only after every member has been read, so the values set
            // during deserialization are not recorded as changes.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Nulls out all navigation properties, used when the object is deleted
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Setting Ter to null runs FixupTer, and each Clear goes through the collection's
            // change handler, so back-references and tracking records are updated in the same way
            // as for a manual change.
            Ter = null;
            FireLiability.Clear();
            FirePrevention.Clear();
        }

        #endregion
    
        #region Association Fixup
    
        private void FixupTer(Ter previousValue)
        {
            // During deserialization neither the key nor the tracker is touched, so the values
            // read in stay as they are.
            if (IsDeserializing)
            {
                return;
            }
    
            if (Ter != null)
            {
                // Copies the key from the new Ter, for example a Ter with TerId X sets TerId to X;
                // the TerId setter then finds Ter.TerId equal to X and keeps the reference.
                TerId = Ter.TerId;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference now assigned is the one recorded as original, the change has
                // been undone and the entry is removed; for example A to B records A, and B back
                // to A finds A there and drops it.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Ter"], Ter))
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                // A newly linked Ter is brought into tracking when this object is already tracked,
                // so changes on both sides are recorded.
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }

        private void FixupFireLiability(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Move only reorders items without changing membership, so it needs no
            // back-reference or tracking update.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (FireLiability item in e.NewItems)
                {
                    // Each added item is pointed back at this object so both ends of the link
                    // agree.
                    item.FirePreventionLiability = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The addition is recorded only when tracking is on; the item is started
                        // first so that it is tracked as well.
                        ChangeTracker.RecordAdditionToCollectionProperties("FireLiability", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (FireLiability item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so an item
                    // already moved to another owner keeps that owner.
                    if (ReferenceEquals(item.FirePreventionLiability, this))
                    {
                        item.FirePreventionLiability = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // The removal is recorded only when tracking is on, just as additions are.
                        ChangeTracker.RecordRemovalFromCollectionProperties("FireLiability", item);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors FixupFireLiability for FirePrevention items, with the same skip rules,
        /// back-reference handling and tracking records.
        /// </summary>
        private void FixupFirePrevention(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (FirePrevention item in e.NewItems)
                {
                    // Each added FirePrevention item has its FirePreventionLiability set to this
                    // object.
                    item.FirePreventionLiability = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FirePrevention", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (FirePrevention item in e.OldItems)
                {
                    // As with FireLiability, an item whose back-reference already points elsewhere
                    // is left unchanged.
                    if (ReferenceEquals(item.FirePreventionLiability, this))
                    {
                        item.FirePreventionLiability = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FirePrevention", item);
                    }
                }
            }
        }

        #endregion

        #endregion
    }

    #endregion
    
}
