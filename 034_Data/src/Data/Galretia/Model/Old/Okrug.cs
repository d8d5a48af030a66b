/*
 * Okrug is a self-tracking entity for data-contract serialization with one navigation, the Ter
 * collection. Its primitive setters report changes through OnPropertyChanged, which marks the
 * tracker Modified, and its OkrugId key rejects changes once tracking is on unless the object is
 * Added. FixupTer sets each added Ter's Okrug to this object, clears it on removal, and records
 * both in the ChangeTracker. The IsDeserializing flag suspends that fixup until OnDeserialized,
 * which then enables tracking.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(Okrug))]
    [KnownType(typeof(Ter))]
    public class Okrug: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Like every primitive setter here, an unchanged value is ignored, so repeating a value
        /// raises no event and leaves the tracker state as it was.
        /// </summary>
        [DataMember]
        public string cod
        {
            get { return _cod; }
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
        public string sokr
        {
            get { return _sokr; }
            set
            {
                if (_sokr != value)
                {
                    _sokr = value;
                    OnPropertyChanged("sokr");
                }
            }
        }
        private string _sokr;
        
        /// <summary>
        /// act is a nullable bool, so null, true and false are three distinct values, and moving
        /// between any two of them marks the object Modified.
        /// </summary>
        [DataMember]
        public Nullable<bool> act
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
        private Nullable<bool> _act;
        
        /// <summary>
        /// year and nSort are nullable decimals, so a change from null to 0 counts as a change and
        /// raises PropertyChanged.
        /// </summary>
        [DataMember]
        public Nullable<decimal> year
        {
            get { return _year; }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("year");
                }
            }
        }
        private Nullable<decimal> _year;
        
        [DataMember]
        public Nullable<decimal> nSort
        {
            get { return _nSort; }
            set
            {
                if (_nSort != value)
                {
                    _nSort = value;
                    OnPropertyChanged("nSort");
                }
            }
        }
        private Nullable<decimal> _nSort;

        [DataMember]
        public global::System.Guid OkrugId
        {
            get { return _okrugId; }
            set
            {
                if (_okrugId != value)
                {
                    // With tracking on, any state except Added makes a key change throw. For
                    // example, an Unchanged Okrug after deserialization cannot take a new OkrugId,
                    // while an Added one can.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'OkrugId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _okrugId = value;
                    OnPropertyChanged("OkrugId");
                }
            }
        }
        private global::System.Guid _okrugId;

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

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<Ter> Ter
        {
            get
            {
                // Built on first read with FixupTer attached, so adding a Ter to this collection
                // also sets that Ter's Okrug.
                if (_ter == null)
                {
                    _ter = new TrackableCollection<Ter>();
                    _ter.CollectionChanged += FixupTer;
                }
                return _ter;
            }
            set
            {
                if (!ReferenceEquals(_ter, value))
                {
                    // Replacing the collection throws while tracking is on. Otherwise FixupTer
                    // moves from the old collection to the new one, and items already in the new
                    // collection are not fixed up, because no change event fires for them.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_ter != null)
                    {
                        _ter.CollectionChanged -= FixupTer;
                    }
                    _ter = value;
                    if (_ter != null)
                    {
                        _ter.CollectionChanged += FixupTer;
                    }
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private TrackableCollection<Ter> _ter;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted survive a property change, and any other state becomes Modified.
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
            get
            {
                // The tracker is created on first access, and both accessors keep
                // HandleObjectStateChanging attached only to the current tracker.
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
            // Entering Deleted calls ClearNavigationProperties, which empties Ter.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity supports the change-tracking and object-graph fix-up features of the Entity Framework. 
        // It is a POCO entity and does not inherit from any Entity Framework types.
    
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared before tracking is enabled, so later setters and collection
            // changes run the fixup and get recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            Ter.Clear();
        }
    
        public override bool Equals(object obj)
        {
            // Two Okrug instances with the same OkrugId are equal. If the other object is not an
            // Okrug, or while this one is deserializing, reference equality decides.
            var other = obj as Okrug;
            if (other == null || IsDeserializing)
                return base.Equals(obj);
            
            return OkrugId.Equals(other.OkrugId);
        }
    
        public override int GetHashCode()
        {
            // The hash matches Equals on OkrugId, so an Okrug must keep its id while it is stored
            // in a hash-based collection.
            return OkrugId.GetHashCode();
        }

        #endregion
    
        #region Fixup

        private void FixupTer(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Skipped during deserialization and for Move, which changes only order.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems.Cast<Ter>())
                {
                    // Setting item.Okrug gives the Ter its back-reference. With tracking on, an
                    // untracked Ter starts tracking first, and then the addition is recorded under
                    // Ter.
                    item.Okrug = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Ter", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems.Cast<Ter>())
                {
                    // Only a Ter still pointing here loses its Okrug, so one already moved to
                    // another Okrug keeps it. With tracking on, the removal is recorded either
                    // way.
                    if (ReferenceEquals(item.Okrug, this))
                    {
                        item.Okrug = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Ter", item);
                    }
                }
            }
        }

        #endregion

    }
}
