/*
 * A serializable row with a string key, two string foreign keys, a year and nullable per-year
 * counts, plus references to a Ter and a ParachuteProp. Scalar setters act only on a real change:
 * they raise PropertyChanged and move the change tracker to Modified unless it is Added or
 * Deleted. Foreign-key and reference setters keep each other in step. A key that no longer matches
 * the held reference drops that reference, and a new reference has its key and parent collection
 * set by the fixup methods. Serialization callbacks mark the deserialization window and turn
 * change tracking on when it ends.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
namespace Data.GalnoLin.Model.Old	
{
	/// <summary>
    /// No Metadata Documentation available.
    /// </summary>
	[DataContract(IsReference = true)]
	[KnownType(typeof(Ter))]
	[KnownType(typeof(ParachuteProp))]
    public partial class table_13_2012: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // The key rule is checked only when the value actually differs, so assigning the
                // current id is always allowed.
                if (_id != value)
                {
                    // A tracked row may change its key only while its state is Added. Once it is
                    // Unchanged, Modified or Deleted with tracking on, any change throws and the
                    // field keeps its old value.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        [DataMember]
        public string TerId
        {
            get { return _terId; }
            set
            {
                if (_terId != value)
                {
                    // The old key is handed to the tracker before the field is overwritten.
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    // During deserialization the mismatch check is skipped, so a key read from the
                    // stream doesn't clear a Ter already read into the object.
                    if (!IsDeserializing)
                    {
                        // Example: Ter has id "A" and TerId is set to "B". Ter becomes null, and
                        // FixupTer removes this row from that Ter's collection. Only then is
                        // _terId set to "B", because with Ter null the fixup copies no key.
                        if (Ter != null && Ter.id != value)
                        {
                            Ter = null;
                        }
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private string _terId;
    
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
        public string ParachutePropId
        {
            get { return _parachutePropId; }
            set
            {
                // Uses plain string comparison, so null and an empty string count as different
                // values and switching between them records a change.
                if (_parachutePropId != value)
                {
                    ChangeTracker.RecordOriginalValue("ParachutePropId", _parachutePropId);
                    if (!IsDeserializing)
                    {
                        // Same rule as TerId: a key that no longer matches the held ParachuteProp
                        // clears the reference, which through FixupParachuteProp also removes the
                        // row from that parent's collection.
                        if (ParachuteProp != null && ParachuteProp.ParachutePropId != value)
                        {
                            ParachuteProp = null;
                        }
                    }
                    _parachutePropId = value;
                    OnPropertyChanged("ParachutePropId");
                }
            }
        }
        private string _parachutePropId;
    
        [DataMember]
        public Nullable<short> Count1998
        {
            get { return _count1998; }
            set
            {
                // Both values are boxed and compared by the structural comparer. Two nulls count
                // as equal, so no event is raised, but null and 0 differ, so setting 0 on an empty
                // count marks the row Modified.
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count1998, value) == false)
                {
                    _count1998 = value;
                    OnPropertyChanged("Count1998");
                }
            }
        }
        private Nullable<short> _count1998;
    
        [DataMember]
        public Nullable<short> Count1999
        {
            get { return _count1999; }
            set
            {
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count1999, value) == false)
                {
                    _count1999 = value;
                    OnPropertyChanged("Count1999");
                }
            }
        }
        private Nullable<short> _count1999;
    
        [DataMember]
        public Nullable<short> Count2000
        {
            get { return _count2000; }
            set
            {
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count2000, value) == false)
                {
                    _count2000 = value;
                    OnPropertyChanged("Count2000");
                }
            }
        }
        private Nullable<short> _count2000;
    
        [DataMember]
        public Nullable<short> Count2001
        {
            get { return _count2001; }
            set
            {
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count2001, value) == false)
                {
                    _count2001 = value;
                    OnPropertyChanged("Count2001");
                }
            }
        }
        private Nullable<short> _count2001;
    
        [DataMember]
        public Nullable<short> Count2002
        {
            get { return _count2002; }
            set
            {
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count2002, value) == false)
                {
                    _count2002 = value;
                    OnPropertyChanged("Count2002");
                }
            }
        }
        private Nullable<short> _count2002;
    
        [DataMember]
        public Nullable<short> Count2003
        {
            get { return _count2003; }
            set
            {
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count2003, value) == false)
                {
                    _count2003 = value;
                    OnPropertyChanged("Count2003");
                }
            }
        }
        private Nullable<short> _count2003;
    
        [DataMember]
        public Nullable<short> Count2004
        {
            get { return _count2004; }
            set
            {
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count2004, value) == false)
                {
                    _count2004 = value;
                    OnPropertyChanged("Count2004");
                }
            }
        }
        private Nullable<short> _count2004;
    
        [DataMember]
        public Nullable<short> Count2005
        {
            get { return _count2005; }
            set
            {
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count2005, value) == false)
                {
                    _count2005 = value;
                    OnPropertyChanged("Count2005");
                }
            }
        }
        private Nullable<short> _count2005;
    
        [DataMember]
        public Nullable<short> Count2006
        {
            get { return _count2006; }
            set
            {
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count2006, value) == false)
                {
                    _count2006 = value;
                    OnPropertyChanged("Count2006");
                }
            }
        }
        private Nullable<short> _count2006;
    
        [DataMember]
        public Nullable<short> Count2007
        {
            get { return _count2007; }
            set
            {
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count2007, value) == false)
                {
                    _count2007 = value;
                    OnPropertyChanged("Count2007");
                }
            }
        }
        private Nullable<short> _count2007;
    
        [DataMember]
        public Nullable<short> Count2008
        {
            get { return _count2008; }
            set
            {
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count2008, value) == false)
                {
                    _count2008 = value;
                    OnPropertyChanged("Count2008");
                }
            }
        }
        private Nullable<short> _count2008;
    
        [DataMember]
        public Nullable<short> Count2009
        {
            get { return _count2009; }
            set
            {
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count2009, value) == false)
                {
                    _count2009 = value;
                    OnPropertyChanged("Count2009");
                }
            }
        }
        private Nullable<short> _count2009;
    
        [DataMember]
        public Nullable<short> Count2010
        {
            get { return _count2010; }
            set
            {
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count2010, value) == false)
                {
                    _count2010 = value;
                    OnPropertyChanged("Count2010");
                }
            }
        }
        private Nullable<short> _count2010;
    
        [DataMember]
        public Nullable<short> Count2011
        {
            get { return _count2011; }
            set
            {
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count2011, value) == false)
                {
                    _count2011 = value;
                    OnPropertyChanged("Count2011");
                }
            }
        }
        private Nullable<short> _count2011;
    
        [DataMember]
        public Nullable<short> Count2012
        {
            get { return _count2012; }
            set
            {
                if (StructuralComparisons.StructuralEqualityComparer.Equals(_count2012, value) == false)
                {
                    _count2012 = value;
                    OnPropertyChanged("Count2012");
                }
            }
        }
        private Nullable<short> _count2012;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public ParachuteProp ParachuteProp
        {
            get { return _parachuteProp; }
            set
            {
                // Compares by reference, so assigning the same instance does nothing. The field is
                // written before the fixup runs because the fixup reads the property to find the
                // new parent.
                if (!ReferenceEquals(_parachuteProp, value))
                {
                    var previousValue = _parachuteProp;
                    _parachuteProp = value;
                    FixupParachuteProp(previousValue);
                    // Reference changes raise PropertyChanged without touching the object state;
                    // the tracker learns of them through the fixup's recorded original values.
                    OnNavigationPropertyChanged("ParachuteProp");
                }
            }
        }
        private ParachuteProp _parachuteProp;
    
        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set
            {
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    _ter = value;
                    FixupTer(previousValue);
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;

        #endregion

        #region Change Tracking
    
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Added and Deleted are left alone, so editing a new row keeps it new and a deleted
            // row stays deleted.
            if(ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Declared as an explicit interface member, so handlers can be attached only through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created on first use and subscribed at once, so deletion handling
            // works even when no tracker was ever assigned.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // The handler is unsubscribed from the old tracker before the swap, so only the
            // current tracker can clear this row's references. Assigning null leaves the field
            // empty, and the next get then creates a fresh tracker.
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
        /// Moving to Deleted clears both references. Through the setters and fixups, this takes the
        /// row out of its parents' collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if(e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Set only by the two serialization callbacks below. While true, it stops the fixups and
        /// the foreign-key mismatch checks from changing the graph as it is read.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Runs after all members are read, so every deserialized row comes back with change
        /// tracking on, whatever its state was before.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Setting each reference to null goes through the normal setters, so fixups and change
        /// events run just as they would for a manual clear.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ParachuteProp = null;
            Ter = null;
        }

        #endregion

    }

}
