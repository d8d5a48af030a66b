/*
 * Okatok is a self-tracking entity for data-contract serialization. Each primitive setter reports
 * a changed value through OnPropertyChanged, which also moves the ChangeTracker to Modified, and
 * the OkatokId key refuses changes once tracking is on unless the object is Added. FixupRNK and
 * FixupFireHazard keep the RNK reference and the FireHazard collection consistent in both
 * directions, and they record original values and collection changes in the tracker. Between the
 * OnDeserializing and OnDeserialized callbacks, IsDeserializing suspends that fixup, and tracking
 * is switched on once deserialization ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(Okatok))]
    [KnownType(typeof(RNK))]
    [KnownType(typeof(FireHazard))]
    public partial class Okatok: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Each primitive setter compares first: an equal value is ignored, so writing the same
        /// value raises no PropertyChanged and does not mark the object Modified.
        /// </summary>
        [DataMember]
        public string code
        {
            get { return _code; }
            set
            {
                if (_code != value)
                {
                    _code = value;
                    OnPropertyChanged("code");
                }
            }
        }
        private string _code;
        
        [DataMember]
        public string prefix
        {
            get { return _prefix; }
            set
            {
                if (_prefix != value)
                {
                    _prefix = value;
                    OnPropertyChanged("prefix");
                }
            }
        }
        private string _prefix;
        
        [DataMember]
        public string name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("name");
                }
            }
        }
        private string _name;
        
        [DataMember]
        public Nullable<decimal> lon
        {
            get { return _lon; }
            set
            {
                if (_lon != value)
                {
                    _lon = value;
                    OnPropertyChanged("lon");
                }
            }
        }
        private Nullable<decimal> _lon;
        
        [DataMember]
        public Nullable<decimal> lat
        {
            get { return _lat; }
            set
            {
                if (_lat != value)
                {
                    _lat = value;
                    OnPropertyChanged("lat");
                }
            }
        }
        private Nullable<decimal> _lat;
        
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
        private global::System.DateTime _dateModify;

        /// <summary>
        /// Serialized under the member name TerId, so the data contract uses TerId while code uses
        /// TerCode. Renaming either side changes what the other end of the serialization reads.
        /// </summary>
        [DataMember(Name = "TerId")]
        public string TerCode
        {
            get { return _terCode; }
            set
            {
                if (_terCode != value)
                {
                    _terCode = value;
                    OnPropertyChanged("TerCode");
                }
            }
        }
        private string _terCode;

        [DataMember]
        public global::System.Guid OkatokId
        {
            get { return _okatokId; }
            set
            {
                if (_okatokId != value)
                {
                    // Key guard: with tracking enabled, a change throws in every state except
                    // Added, for example on a tracked Unchanged object. With tracking off, any new
                    // id is accepted.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'OkatokId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _okatokId = value;
                    OnPropertyChanged("OkatokId");
                }
            }
        }
        private global::System.Guid _okatokId;

        [DataMember]
        public Nullable<global::System.Guid> RnkId
        {
            get { return _rnkId; }
            set
            {
                if (_rnkId != value)
                {
                    // The old id is recorded before anything else changes. Outside
                    // deserialization, a RNK reference whose own RnkId differs from the new value
                    // is dropped, so the key and the reference cannot disagree.
                    ChangeTracker.RecordOriginalValue("RnkId", _rnkId);
                    if (!IsDeserializing)
                    {
                        if (RNK != null && RNK.RnkId != value)
                        {
                            // Worked trace: RNK.RnkId is A and RnkId is set to B. RNK = null runs
                            // FixupRNK, which removes this object from RNK.Okatok and, since RNK
                            // is now null, sets RnkId to null through this same setter. Control
                            // then returns here and _rnkId ends as B.
                            RNK = null;
                        }
                    }
                    _rnkId = value;
                    OnPropertyChanged("RnkId");
                }
            }
        }
        private Nullable<global::System.Guid> _rnkId;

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

        #endregion

        #region Navigation Properties

        [DataMember]
        public RNK RNK
        {
            get { return _rNK; }
            set
            {
                // Compared by reference, not by Equals, so assigning a different instance with the
                // same RnkId still runs the fixup. The field is set before FixupRNK so that the
                // fixup reads the new value through RNK.
                if (!ReferenceEquals(_rNK, value))
                {
                    var previousValue = _rNK;
                    _rNK = value;
                    FixupRNK(previousValue);
                    OnNavigationPropertyChanged("RNK");
                }
            }
        }
        private RNK _rNK;

        [DataMember]
        public TrackableCollection<FireHazard> FireHazard
        {
            // Created lazily with FixupFireHazard attached, so from first use every add or remove
            // on the collection also sets or clears the item's Okatok.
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
                    // Swapping the whole collection is allowed only while tracking is off. The
                    // handler moves from the old collection to the new one, so later changes to
                    // the old one no longer touch this object.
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

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted states are kept as they are, and any other state becomes Modified.
        /// Navigation changes go through OnNavigationPropertyChanged instead and leave the state
        /// alone.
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
    
        protected virtual void OnNavigationPropertyChanged(String propertyName)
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
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created on first access. Both accessors keep
            // HandleObjectStateChanging attached only to the current tracker, so a replaced
            // tracker can no longer clear this object's links.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // A move to Deleted detaches RNK and empties FireHazard, so the deleted entity keeps
            // no links to related objects.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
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
            IsDeserializing = false;
            // Tracking is turned on at the end. From then on the object records original values,
            // and changes to OkatokId throw unless its state is Added.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            // Setting RNK to null runs FixupRNK, which takes this object out of the old RNK.Okatok
            // and sets RnkId to null.
            RNK = null;
            FireHazard.Clear();
        }
    
        public override bool Equals(object obj)
        {
            var other = obj as Okatok;
            // Equality is by OkatokId. If the other object is not an Okatok, or while this one is
            // deserializing and its key may still be unset, it falls back to reference equality.
            if (other == null || IsDeserializing)
                return base.Equals(obj);
            
            return OkatokId.Equals(other.OkatokId);
        }
    
        public override int GetHashCode()
        {
            // The hash uses OkatokId even during deserialization, so an Okatok held in a hash set
            // or used as a dictionary key must not change its id while stored there.
            return OkatokId.GetHashCode();
        }

        #endregion
    
        #region Association Fixup
    
        private void FixupRNK(RNK previousValue, bool skipKeys = false)
        {
            // While deserializing, nothing is fixed up and no original value is recorded, so both
            // sides of the link stay as the serializer sets them.
            if (IsDeserializing)
            {
                return;
            }
    
            // The old parent drops this object first, so moving between RNK instances does not
            // leave it in both collections.
            if (previousValue != null && previousValue.Okatok.Contains(this))
            {
                previousValue.Okatok.Remove(this);
            }
    
            if (RNK != null)
            {
                if (!RNK.Okatok.Contains(this))
                {
                    RNK.Okatok.Add(this);
                }
    
                // Copying the key goes through the RnkId setter. Because RNK.RnkId now equals the
                // value, that setter keeps the reference. If skipKeys were true, RnkId would be
                // left as is when RNK is null.
                RnkId = RNK.RnkId;
            }
            else if (!skipKeys)
            {
                RnkId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Original-value bookkeeping, starting with no entry: going from A to B records A.
                // Going back from B to A finds A recorded, so the entry is removed because the
                // link is back to its original.
                if (ChangeTracker.OriginalValues.ContainsKey("RNK")
                    && (ChangeTracker.OriginalValues["RNK"] == (object)RNK))
                {
                    ChangeTracker.OriginalValues.Remove("RNK");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("RNK", previousValue);
                }
                if (RNK != null && !RNK.ChangeTracker.ChangeTrackingEnabled)
                {
                    RNK.StartTracking();
                }
            }
        }

        private void FixupFireHazard(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Move only reorders items, so it changes no link and is ignored.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems.Cast<FireHazard>())
                {
                    item.Okatok = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FireHazard", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems.Cast<FireHazard>())
                {
                    // The back-reference is cleared only if it still points here, so an item
                    // already given to another Okatok keeps its new owner.
                    if (ReferenceEquals(item.Okatok, this))
                    {
                        item.Okatok = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FireHazard", item);
                    }
                }
            }
        }

        #endregion

    }
}
