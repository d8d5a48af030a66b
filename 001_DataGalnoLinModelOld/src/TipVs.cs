/*
 * Holds one record with an int key id and a name cName, plus a table_10 collection whose items
 * point back through table_10.TipVs. Setters raise PropertyChanged only on a real change, and
 * cName or id changes move the ChangeTracker to Modified unless the object is Added or Deleted.
 * The collection is created on first read and wired to Fixuptable_10, which keeps each item's
 * TipVs back-reference in step and records adds and removals while tracking is on. Deserialization
 * callbacks mute that handler while the graph loads and enable tracking afterwards, and a move to
 * Deleted empties the collection.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Runtime.Serialization;
    using System.Collections.Specialized;
    using System.ComponentModel;
    
    [DataContract(IsReference=true)]
    [KnownType(typeof(table_10))]
    public partial class TipVs : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property: with tracking on, it changes only in the Added state. Example: a tracked
        /// Unchanged object with id 5 throws when set to 6, while setting 5 again does nothing
        /// because the outer comparison fails first.
        /// </summary>
        [DataMember]
        public int id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private int _id;
    
        /// <summary>
        /// String contents are compared, so re-assigning equal text raises no event and leaves the
        /// state alone.
        /// </summary>
        [DataMember]
        public string cName
        {
            get { return _cName; }
            set
            {
                if (_cName != value)
                {
                    _cName = value;
                    OnPropertyChanged("cName");
                }
            }
        }
        private string _cName;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// The getter never returns null, because the first read creates the collection and
        /// subscribes Fixuptable_10.
        /// </summary>
        [DataMember]
        public TrackableCollection<table_10> table_10
        {
            get
            {
                if (_table_10 == null)
                {
                    _table_10 = new TrackableCollection<table_10>();
                    _table_10.CollectionChanged += Fixuptable_10;
                }
                return _table_10;
            }
            set
            {
                // The setter throws while tracking is on. Otherwise it moves Fixuptable_10 from
                // the old collection to the new one, and items already in the new collection are
                // not fixed up.
                if (!ReferenceEquals(_table_10, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_table_10 != null)
                    {
                        _table_10.CollectionChanged -= Fixuptable_10;
                    }
                    _table_10 = value;
                    if (_table_10 != null)
                    {
                        _table_10.CollectionChanged += Fixuptable_10;
                    }
                    OnNavigationPropertyChanged("table_10");
                }
            }
        }
        private TrackableCollection<table_10> _table_10;

        #endregion
        #region ChangeTracking
    
        #region INotifyPropertyChanged
    
        /// <summary>
        /// Added and Deleted survive later edits, and any other state becomes Modified. Reading
        /// ChangeTracker creates a tracker if needed.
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
        /// Used for collection swaps: listeners are notified without touching the state.
        /// </summary>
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
    
        #endregion
    
        #region IObjectWithChangeTracker Members
        /// <summary>
        /// The getter creates the tracker on first read. The setter moves the
        /// HandleObjectStateChanging subscription, so only the current tracker can trigger
        /// clearing.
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
    
        #endregion
   
        /// <summary>
        /// On a move to Deleted, the table_10 collection is emptied; other transitions do nothing.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        /// <summary>
        /// Set only by the two serializer callbacks below. Fixuptable_10 returns early while it is
        /// true.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// After loading, fixups resume and tracking turns on, so later key edits outside Added and
        /// collection swaps throw.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            table_10.Clear();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Added items get TipVs pointed here and, if this object is tracked, start tracking
        /// themselves before the addition is recorded under "table_10". Removed items lose TipVs
        /// only if it still points here, and the removal is recorded while tracking is on.
        /// </summary>
        private void Fixuptable_10(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_10 item in e.NewItems)
                {
                    item.TipVs = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_10", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_10 item in e.OldItems)
                {
                    if (ReferenceEquals(item.TipVs, this))
                    {
                        item.TipVs = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_10", item);
                    }
                }
            }
        }

        #endregion
    }
}
