/*
 * Models a subscriber group that forms a tree: ParentId and C_AbonentGroup2 point to the parent,
 * C_AbonentGroup1 holds the children, and the group also owns C_Abonent and C_MessageTypeAbonent
 * collections. Each collection is a TrackableCollection whose CollectionChanged event runs a Fixup
 * handler; the handler sets the item's back-reference, starts tracking the item and records the
 * addition or removal in the ChangeTracker. The parent reference fixup keeps ParentId and the
 * parent's child collection in step. Message-type entries follow this group's deletion through
 * HandleCascadeDelete subscriptions and are marked deleted when removed. IsDeserializing suspends
 * all fixups until OnDeserializedMethod enables tracking.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true lets the serializer carry the parent and child cycles of the tree by
    /// writing each group once and referring back to it.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(C_AbonentGroup))]
    [KnownType(typeof(C_Abonent))]
    [KnownType(typeof(C_AbonentGroup))]
    [KnownType(typeof(C_MessageTypeAbonent))]
    public class C_AbonentGroup: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Primary key. Any real change throws once tracking is on and the object is not Added. The
        /// default value 0 also marks a group as unsaved for Equals.
        /// </summary>
        [DataMember]
        public byte id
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
        private byte _id;
    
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
    
        /// <summary>
        /// The comparison on Nullable&lt;bool&gt; is lifted, so a move from null to false counts as
        /// a change and marks the object Modified.
        /// </summary>
        [DataMember]
        public Nullable<bool> bMoving
        {
            get { return _bMoving; }
            set
            {
                if (_bMoving != value)
                {
                    _bMoving = value;
                    OnPropertyChanged("bMoving");
                }
            }
        }
        private Nullable<bool> _bMoving;

        /// <summary>
        /// The inequality compares array references only: assigning a new array with the same bytes
        /// counts as a change, while editing the current array's elements in place raises no
        /// notification and leaves the state unchanged.
        /// </summary>
        [DataMember]
        public Byte[] imgImage
        {
            get
            {
                return _imgImage;
            }
            set
            {
                if (_imgImage != value)
                {
                    _imgImage = value;
                    OnPropertyChanged("imgImage");
                }
            }
        }
        private Byte[] _imgImage;
    
        /// <summary>
        /// Foreign key to the parent group. The old value is recorded before any other step. With
        /// value null, C_AbonentGroup2.id != value is true, so a loaded parent is always dropped.
        /// </summary>
        [DataMember]
        public Nullable<byte> ParentId
        {
            get { return _parentId; }
            set
            {
                if (_parentId != value)
                {
                    ChangeTracker.RecordOriginalValue("ParentId", _parentId);
					if (!IsDeserializing)
					{
					    // Dropping the parent runs FixupC_AbonentGroup2, which sets ParentId to
					    // null through this setter; control then returns here and stores value.
					    // For example, going from 5 to 7 with parent 5 loaded passes through null
					    // and ends at 7.
					    if (C_AbonentGroup2 != null && C_AbonentGroup2.id != value)
						{
						    C_AbonentGroup2 = null;
						}
					}
                    _parentId = value;
                    OnPropertyChanged("ParentId");
                }
            }
        }
        private Nullable<byte> _parentId;

        #endregion

        #region Equality
        
        /// <summary>
        /// Equality uses id alone, except that two groups that both have the default id 0 are
        /// compared by reference, so unsaved groups do not collide in sets and Contains.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as C_AbonentGroup;
            
            // A null or foreign obj and calls during deserialization fall back to reference
            // equality.
            if (other == null || IsDeserializing || (id == default(byte) && other.id == default(byte)))
            {
                return base.Equals(obj);
            }

            return id.Equals(other.id);
        }
        
        /// <summary>
        /// Every group hashes to its id, since byte.GetHashCode returns the byte itself. Groups
        /// that compare equal therefore always share a hash; unsaved groups all hash to 0 but still
        /// stay apart through reference Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return id.GetHashCode();
        }
        
        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// The getter creates the collection on first read and wires FixupC_Abonent. Replacing it
        /// is only allowed while tracking is off, which covers deserialization. No
        /// CollectionChanged event is raised on replacement, so the items of the old or new
        /// collection get no fixup.
        /// </summary>
        [DataMember]
        public TrackableCollection<C_Abonent> C_Abonent
        {
            get
            {
                if (_c_Abonent == null)
                {
                    _c_Abonent = new TrackableCollection<C_Abonent>();
                    _c_Abonent.CollectionChanged += FixupC_Abonent;
                }
                return _c_Abonent;
            }
            set
            {
                if (!ReferenceEquals(_c_Abonent, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_c_Abonent != null)
                    {
                        _c_Abonent.CollectionChanged -= FixupC_Abonent;
                    }
                    _c_Abonent = value;
                    if (_c_Abonent != null)
                    {
                        _c_Abonent.CollectionChanged += FixupC_Abonent;
                    }
                    OnNavigationPropertyChanged("C_Abonent");
                }
            }
        }
        private TrackableCollection<C_Abonent> _c_Abonent;
    
        /// <summary>
        /// Child groups. Adding a group here makes this group its parent through
        /// FixupC_AbonentGroup1; replacing the collection follows the same rules as C_Abonent.
        /// </summary>
        [DataMember]
        public TrackableCollection<C_AbonentGroup> C_AbonentGroup1
        {
            get
            {
                if (_c_AbonentGroup1 == null)
                {
                    _c_AbonentGroup1 = new TrackableCollection<C_AbonentGroup>();
                    _c_AbonentGroup1.CollectionChanged += FixupC_AbonentGroup1;
                }
                return _c_AbonentGroup1;
            }
            set
            {
                if (!ReferenceEquals(_c_AbonentGroup1, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_c_AbonentGroup1 != null)
                    {
                        _c_AbonentGroup1.CollectionChanged -= FixupC_AbonentGroup1;
                    }
                    _c_AbonentGroup1 = value;
                    if (_c_AbonentGroup1 != null)
                    {
                        _c_AbonentGroup1.CollectionChanged += FixupC_AbonentGroup1;
                    }
                    OnNavigationPropertyChanged("C_AbonentGroup1");
                }
            }
        }
        private TrackableCollection<C_AbonentGroup> _c_AbonentGroup1;
    
        /// <summary>
        /// Parent reference. ParentId is not part of the key, so unlike the key check in the link
        /// class any group or null is accepted in every state; FixupC_AbonentGroup2 keeps ParentId
        /// and the parent's children in step.
        /// </summary>
        [DataMember]
        public C_AbonentGroup C_AbonentGroup2
        {
            get { return _c_AbonentGroup2; }
            set
            {
                if (!ReferenceEquals(_c_AbonentGroup2, value))
                {
                    var previousValue = _c_AbonentGroup2;
                    _c_AbonentGroup2 = value;
                    FixupC_AbonentGroup2(previousValue);
                    OnNavigationPropertyChanged("C_AbonentGroup2");
                }
            }
        }
        private C_AbonentGroup _c_AbonentGroup2;
    
        /// <summary>
        /// Besides moving the fixup handler, the setter moves each item's HandleCascadeDelete
        /// subscription from the old collection's items to the new one's. This way, deleting this
        /// group reaches whatever entries the collection holds after a wholesale replacement.
        /// </summary>
        [DataMember]
        public TrackableCollection<C_MessageTypeAbonent> C_MessageTypeAbonent
        {
            get
            {
                if (_c_MessageTypeAbonent == null)
                {
                    _c_MessageTypeAbonent = new TrackableCollection<C_MessageTypeAbonent>();
                    _c_MessageTypeAbonent.CollectionChanged += FixupC_MessageTypeAbonent;
                }
                return _c_MessageTypeAbonent;
            }
            set
            {
                if (!ReferenceEquals(_c_MessageTypeAbonent, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_c_MessageTypeAbonent != null)
                    {
                        _c_MessageTypeAbonent.CollectionChanged -= FixupC_MessageTypeAbonent;
                        foreach (var item in _c_MessageTypeAbonent)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_MessageTypeAbonent = value;
                    if (_c_MessageTypeAbonent != null)
                    {
                        _c_MessageTypeAbonent.CollectionChanged += FixupC_MessageTypeAbonent;
                        foreach (var item in _c_MessageTypeAbonent)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_MessageTypeAbonent");
                }
            }
        }
        private TrackableCollection<C_MessageTypeAbonent> _c_MessageTypeAbonent;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted states are kept as they are; any other state becomes Modified before
        /// listeners are notified.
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
    
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Collection and parent reference changes raise the event without touching
        /// ChangeTracker.State; the fixups record them separately.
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
        event PropertyChangedEventHandler _propertyChanged;


        #endregion

		#region ChangeTracking
 		
        /// <summary>
        /// Created on first read so it is never null. The setter moves the
        /// HandleObjectStateChanging subscription to the new tracker, and it also stays the source
        /// that message-type entries listen to for cascade deletion.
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
		
	    /// <summary>
	    /// On a move to Deleted, every relationship is cleared through ClearNavigationProperties.
	    /// </summary>
	    private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
		#endregion
        #region Deserialization Methods
              
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after all members are restored: fixups resume, and the collection setters start
        /// throwing because tracking is now enabled.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected bool IsDeserializing { get; private set; }
    
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Setting C_AbonentGroup2 to null goes through its setter, so this group leaves its
        /// parent's children and ParentId becomes null.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.C_Abonent.Clear();
            this.C_AbonentGroup1.Clear();
            this.C_AbonentGroup2 = null;
            this.C_MessageTypeAbonent.Clear();
        }
        
        /// <summary>
        /// skipKeys only matters when the parent is null: true would keep ParentId, false clears
        /// it. The setter, the only caller here, leaves it false.
        /// </summary>
        private void FixupC_AbonentGroup2(C_AbonentGroup previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            // This group leaves its old parent's children and joins the new parent's children
            // once; the Contains checks stop a second Add when the collection fixup and this one
            // call each other.
            if (previousValue != null && previousValue.C_AbonentGroup1.Contains(this))
            {
                previousValue.C_AbonentGroup1.Remove(this);
            }
        
            if (C_AbonentGroup2 != null)
            {
                if (!C_AbonentGroup2.C_AbonentGroup1.Contains(this))
                {
                    C_AbonentGroup2.C_AbonentGroup1.Add(this);
                }
                // The comparison is lifted to Nullable<byte>. The parent is already stored, so the
                // ParentId setter sees equal ids and keeps the reference.
                if (ParentId != C_AbonentGroup2.id)
                {
                    ParentId = C_AbonentGroup2.id;
                }
            }
            else if (!skipKeys)
            {
                ParentId = null;
            }
        
            // Going back to the parent held as the original removes the entry: after A to B, and
            // then B back to A, the A entry is dropped. Any other change records previousValue.
            // The new parent is then put under tracking.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_AbonentGroup2")
                    && ChangeTracker.OriginalValues["C_AbonentGroup2"] == C_AbonentGroup2)
                {
                    ChangeTracker.OriginalValues.Remove("C_AbonentGroup2");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_AbonentGroup2", previousValue);
                }
                if (C_AbonentGroup2 != null && !C_AbonentGroup2.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_AbonentGroup2.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Handles changes to the C_AbonentGroup member list. Move events are ignored because
        /// membership does not change.
        /// </summary>
        private void FixupC_Abonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
        
            // Each added subscriber is pointed at this group. Under tracking, the subscriber is
            // put under tracking first and the addition is then recorded.
            if (e.NewItems != null)
            {
                foreach (C_Abonent item in e.NewItems)
                {
                    item.C_AbonentGroup = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_Abonent", item);
                    }
                }
            }
        
            if (e.OldItems != null)
            {
                foreach (C_Abonent item in e.OldItems)
                {
                    // The back-reference is reset only if it still points here, so a subscriber
                    // that has already been assigned to another group keeps that assignment.
                    if (ReferenceEquals(item.C_AbonentGroup, this))
                    {
                        item.C_AbonentGroup = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_Abonent", item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Setting item.C_AbonentGroup2 runs the child's FixupC_AbonentGroup2, which takes it out
        /// of its previous parent's children and sets its ParentId to this id. Its Contains check
        /// finds it already in this collection, so it is not added twice.
        /// </summary>
        private void FixupC_AbonentGroup1(object sender, NotifyCollectionChangedEventArgs e)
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
                foreach (C_AbonentGroup item in e.NewItems)
                {
                    item.C_AbonentGroup2 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_AbonentGroup1", item);
                    }
                }
            }
        
            if (e.OldItems != null)
            {
                foreach (C_AbonentGroup item in e.OldItems)
                {
                    // A child that now points to another parent keeps it; only a child still
                    // pointing here is detached, and detaching sets its ParentId to null.
                    if (ReferenceEquals(item.C_AbonentGroup2, this))
                    {
                        item.C_AbonentGroup2 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_AbonentGroup1", item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Entries are bound to this group's lifetime: each added entry subscribes
        /// HandleCascadeDelete to this group's tracker, whether or not tracking is enabled.
        /// </summary>
        private void FixupC_MessageTypeAbonent(object sender, NotifyCollectionChangedEventArgs e)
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
                foreach (C_MessageTypeAbonent item in e.NewItems)
                {
                    item.C_AbonentGroup = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_MessageTypeAbonent", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
        
            if (e.OldItems != null)
            {
                foreach (C_MessageTypeAbonent item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_AbonentGroup, this))
                    {
                        item.C_AbonentGroup = null;
                    }
                    // Under tracking, removing an entry records the removal and marks it deleted;
                    // an entry still in Added is only dropped, since it has never been stored.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_MessageTypeAbonent", item);
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    // The subscription is removed in every case, so a detached entry no longer
                    // follows this group's deletion.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
        
        #endregion
    }
}
