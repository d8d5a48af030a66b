namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// There are no comments for Les in the schema.
    /// </summary>
    [DataContractAttribute(IsReference=true)]
    [KnownType(typeof(avia_22_KrupFire))]
    [KnownType(typeof(DependenceSpecialPurposeByCategory))]
    [KnownType(typeof(avia_22_KrupFire_temp))]
    [KnownType(typeof(Avia_23))]
    [KnownType(typeof(Fires_temp))]
    [KnownType(typeof(Fires))]
    public class Les : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property cod in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public decimal cod
        {
            get
            {
                return _cod;
            }
            set
            {
                // Assigning an equal value does nothing, so it neither marks the entity Modified
                // nor raises PropertyChanged.
                if (_cod != value)
                {
                    _cod = value;
                    OnPropertyChanged("cod");
                }
            }
        }
        private decimal _cod;
    
        /// <summary>
        /// There are no comments for Property name in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public global::System.String name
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
        private global::System.String _name;
    
        /// <summary>
        /// There are no comments for Property sokr in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public global::System.String sokr
        {
            get
            {
                return _sokr;
            }
            set
            {
                if (_sokr != value)
                {
                    _sokr = value;
                    OnPropertyChanged("sokr");
                }
            }
        }
        private global::System.String _sokr;
    
        /// <summary>
        /// There are no comments for Property act in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> act
        {
            get
            {
                return _act;
            }
            set
            {
                // For the nullable flag, null and false count as different values. Moving between
                // them marks the entity Modified.
                if (_act != value)
                {
                    _act = value;
                    OnPropertyChanged("act");
                }
            }
        }
        private Nullable<global::System.Boolean> _act;

        /// <summary>
        /// There are no comments for Property id in the schema.
        /// </summary>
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
                    // The id is the entity key. Once tracking is on, it may change only while the
                    // entity is Added, because the key of a stored row cannot be changed. If
                    // tracking is off, any value may be assigned.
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
    
        /// <summary>
        /// There are no comments for Property year in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<decimal> year
        {
            get
            {
                return _year;
            }
            set
            {
                // The nullable year follows the same rule: null and zero are different values, so
                // a change between them marks the entity Modified.
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("year");
                }
            }
        }
        private Nullable<decimal> _year;
    
        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// There are no comments for avia_22_KrupFire in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_22_KrupFire> avia_22_KrupFire
        {
            get
            {
                // The collection is created on first read and hooked to its fixup handler straight
                // away. Items added to it are therefore always fixed up, and the getter never
                // returns null.
                if ((this._avia_22_KrupFire == null))
                {
                    this._avia_22_KrupFire = new TrackableCollection<avia_22_KrupFire>();
                    this._avia_22_KrupFire.CollectionChanged += this.Fixupavia_22_KrupFire;
                }
                return this._avia_22_KrupFire;
            }
            set
            {
                if ((!ReferenceEquals(this._avia_22_KrupFire, value)))
                {
                    // A collection may be swapped only while tracking is off. With tracking on,
                    // replacing the instance would lose the additions and removals already
                    // recorded for the old collection.
                    if ((this.ChangeTracker.ChangeTrackingEnabled == true))
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((this._avia_22_KrupFire != null))
                    {
                        // The handler is detached from the old collection so that its later
                        // changes no longer fix up this entity. It is then attached to the new
                        // collection, and a null value leaves no handler at all.
                        this._avia_22_KrupFire.CollectionChanged -= this.Fixupavia_22_KrupFire;
                    }
                    this._avia_22_KrupFire = value;
                    if ((this._avia_22_KrupFire != null))
                    {
                        this._avia_22_KrupFire.CollectionChanged += this.Fixupavia_22_KrupFire;
                    }
                    this.OnNavigationPropertyChanged("avia_22_KrupFire");
                }
            }
        }
        private TrackableCollection<avia_22_KrupFire> _avia_22_KrupFire;

        /// <summary>
        /// There are no comments for avia_22_KrupFire_temp in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_22_KrupFire_temp> avia_22_KrupFire_temp
        {
            get
            {
                if ((this._avia_22_KrupFire_temp == null))
                {
                    this._avia_22_KrupFire_temp = new TrackableCollection<avia_22_KrupFire_temp>();
                    this._avia_22_KrupFire_temp.CollectionChanged += this.Fixupavia_22_KrupFire_temp;
                }
                return this._avia_22_KrupFire_temp;
            }
            set
            {
                if ((!ReferenceEquals(this._avia_22_KrupFire_temp, value)))
                {
                    if ((this.ChangeTracker.ChangeTrackingEnabled == true))
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((this._avia_22_KrupFire_temp != null))
                    {
                        this._avia_22_KrupFire_temp.CollectionChanged -= this.Fixupavia_22_KrupFire_temp;
                    }
                    this._avia_22_KrupFire_temp = value;
                    if ((this._avia_22_KrupFire_temp != null))
                    {
                        this._avia_22_KrupFire_temp.CollectionChanged += this.Fixupavia_22_KrupFire_temp;
                    }
                    this.OnNavigationPropertyChanged("avia_22_KrupFire_temp");
                }
            }
        }
        private TrackableCollection<avia_22_KrupFire_temp> _avia_22_KrupFire_temp;

        /// <summary>
        /// There are no comments for Avia_23 in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<Avia_23> Avia_23
        {
            get
            {
                if ((this._Avia_23 == null))
                {
                    this._Avia_23 = new TrackableCollection<Avia_23>();
                    this._Avia_23.CollectionChanged += this.FixupAvia_23;
                }
                return this._Avia_23;
            }
            set
            {
                if ((!ReferenceEquals(this._Avia_23, value)))
                {
                    if ((this.ChangeTracker.ChangeTrackingEnabled == true))
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((this._Avia_23 != null))
                    {
                        this._Avia_23.CollectionChanged -= this.FixupAvia_23;
                    }
                    this._Avia_23 = value;
                    if ((this._Avia_23 != null))
                    {
                        this._Avia_23.CollectionChanged += this.FixupAvia_23;
                    }
                    this.OnNavigationPropertyChanged("Avia_23");
                }
            }
        }
        private TrackableCollection<Avia_23> _Avia_23;

        /// <summary>
        /// There are no comments for Fires in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<Fires> Fires
        {
            get
            {
                if ((this._Fires == null))
                {
                    this._Fires = new TrackableCollection<Fires>();
                    this._Fires.CollectionChanged += this.FixupFires;
                }
                return this._Fires;
            }
            set
            {
                if ((!ReferenceEquals(this._Fires, value)))
                {
                    if ((this.ChangeTracker.ChangeTrackingEnabled == true))
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((this._Fires != null))
                    {
                        this._Fires.CollectionChanged -= this.FixupFires;
                    }
                    this._Fires = value;
                    if ((this._Fires != null))
                    {
                        this._Fires.CollectionChanged += this.FixupFires;
                    }
                    this.OnNavigationPropertyChanged("Fires");
                }
            }
        }
        private TrackableCollection<Fires> _Fires;

        /// <summary>
        /// There are no comments for Fires_temp in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<Fires_temp> Fires_temp
        {
            get
            {
                if ((this._Fires_temp == null))
                {
                    this._Fires_temp = new TrackableCollection<Fires_temp>();
                    this._Fires_temp.CollectionChanged += this.FixupFires_temp;
                }
                return this._Fires_temp;
            }
            set
            {
                if ((!ReferenceEquals(this._Fires_temp, value)))
                {
                    if ((this.ChangeTracker.ChangeTrackingEnabled == true))
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((this._Fires_temp != null))
                    {
                        this._Fires_temp.CollectionChanged -= this.FixupFires_temp;
                    }
                    this._Fires_temp = value;
                    if ((this._Fires_temp != null))
                    {
                        this._Fires_temp.CollectionChanged += this.FixupFires_temp;
                    }
                    this.OnNavigationPropertyChanged("Fires_temp");
                }
            }
        }
        private TrackableCollection<Fires_temp> _Fires_temp;

        /// <summary>
        /// There are no comments for DependenceSpecialPurposeByCategory in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<DependenceSpecialPurposeByCategory> DependenceSpecialPurposeByCategory
        {
            get
            {
                if ((this._DependenceSpecialPurposeByCategory == null))
                {
                    this._DependenceSpecialPurposeByCategory = new TrackableCollection<DependenceSpecialPurposeByCategory>();
                    this._DependenceSpecialPurposeByCategory.CollectionChanged += this.FixupDependenceSpecialPurposeByCategory;
                }
                return this._DependenceSpecialPurposeByCategory;
            }
            set
            {
                if ((!ReferenceEquals(this._DependenceSpecialPurposeByCategory, value)))
                {
                    if ((this.ChangeTracker.ChangeTrackingEnabled == true))
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((this._DependenceSpecialPurposeByCategory != null))
                    {
                        this._DependenceSpecialPurposeByCategory.CollectionChanged -= this.FixupDependenceSpecialPurposeByCategory;
                    }
                    this._DependenceSpecialPurposeByCategory = value;
                    if ((this._DependenceSpecialPurposeByCategory != null))
                    {
                        this._DependenceSpecialPurposeByCategory.CollectionChanged += this.FixupDependenceSpecialPurposeByCategory;
                    }
                    this.OnNavigationPropertyChanged("DependenceSpecialPurposeByCategory");
                }
            }
        }
        private TrackableCollection<DependenceSpecialPurposeByCategory> _DependenceSpecialPurposeByCategory;
        #endregion
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// The event is implemented explicitly over a private field, so subscribers attach through
        /// INotifyPropertyChanged. OnPropertyChanged and OnNavigationPropertyChanged raise it only
        /// when the field is not null.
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
        
        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Only Unchanged and Modified entities move to Modified. An Added entity has to stay
            // Added so it is inserted rather than updated, and a Deleted one has to stay Deleted.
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
        /// Raises the NavigationPropertyChange event.
        /// </summary>
        /// <param name="propertyName">The name of the navigation property that changed.</param>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            // A navigation property change raises the event but does not mark the entity Modified.
            // Relationship changes are recorded separately through the collection add and remove
            // records.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// The tracker is serialized with the entity, so its state and recorded collection changes
        /// travel between tiers. It is created lazily, and on a new tracker the state-change
        /// handler is wired before anything else is done.
        /// </summary>
        [DataMemberAttribute()]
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
                // The handler is moved from the old tracker to the new one, so only the current
                // tracker can trigger the delete-time clearing.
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
        /// Handles the notification when the state of the object is changing.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // When the entity is marked Deleted, all six link collections are emptied. Each Clear
            // raises Reset or Remove events through the fixup handlers, which null the items' Les
            // references and record the removals.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // This flag makes every fixup handler return early. Collections filled during
            // deserialization then do not reassign Les or record additions, since the graph
            // already carries both ends of each link.
            IsDeserializing = true;
        }
        
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on only after the whole graph has been read. Fixup and state
            // changes are therefore suppressed while the data contract serializer fills the fields
            // and collections.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Since the inverse of this navigation property has not been loaded, clear the values of the other navigation properties.
        /// This ensures that the full graph will be reloaded when the query is executed.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Every collection is read through its getter, which creates it if it is missing.
            // Clearing therefore never meets a null collection, and an empty one raises no
            // removals that matter.
            this.avia_22_KrupFire.Clear();
            this.avia_22_KrupFire_temp.Clear();
            this.Avia_23.Clear();
            this.Fires.Clear();
            this.Fires_temp.Clear();
            this.DependenceSpecialPurposeByCategory.Clear();
        }
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// This handler returns early during deserialization. Otherwise it keeps each
        /// avia_22_KrupFire's Les in step with membership and records the change for saving while
        /// tracking is on.
        /// </summary>
        private void Fixupavia_22_KrupFire(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (avia_22_KrupFire item in e.NewItems)
                {
                    // Assigning Les on the child keeps the other side of the link in step. Adding
                    // an item here and setting item.Les both produce the same pair of references.
                    item.Les = this;
                    if (ChangeTracker.ChangeTrackingEnabled) // this is equivalent to a relationship FIXUP (when the FK is set to this instance)
                    {
                        // StartTracking is called only on an item that is not yet tracked. Calling
                        // it on an item already being tracked would walk its graph again.
                        if (!item.ChangeTracker.ChangeTrackingEnabled) // startTracking Will recursively attach items in the graph so only call it if the root item not being tracked 
                            item.StartTracking();
                        // The addition is recorded against the collection name so that the link
                        // can be saved as a new relationship on the other tier.
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (avia_22_KrupFire item in e.OldItems)
                {
                    // The reference is cleared only if the item still points here. If the item was
                    // moved to another Les before this removal event, its new link must not be
                    // wiped.
                    if (ReferenceEquals(item.Les, this))
                    {
                        item.Les = null;
                    }
                    // Removals are recorded only while tracking is on. When the entity is
                    // untracked, only the back-reference is adjusted.
                    if (ChangeTracker.ChangeTrackingEnabled) // this is equivalent to Relationship Fixup (when the FK is set to NULL)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }
        }

        /// <summary>
        /// This handler follows the same fixup rules as the others, here for avia_22_KrupFire_temp
        /// items.
        /// </summary>
        private void Fixupavia_22_KrupFire_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (avia_22_KrupFire_temp item in e.NewItems)
                {
                    item.Les = this;
                    if (ChangeTracker.ChangeTrackingEnabled) // this is equivalent to a relationship FIXUP (when the FK is set to this instance)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled) // startTracking Will recursively attach items in the graph so only call it if the root item not being tracked 
                            item.StartTracking();
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_22_KrupFire_temp", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (avia_22_KrupFire_temp item in e.OldItems)
                {
                    if (ReferenceEquals(item.Les, this))
                    {
                        item.Les = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled) // this is equivalent to Relationship Fixup (when the FK is set to NULL)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire_temp", item);
                    }
                }
            }
        }

        /// <summary>
        /// Fixup method for links from Les to Avia_23.
        /// This will fixup the inverse navigation(s) to the other end(s) of the relationship as needed.
        /// </summary>
        /// <param name="sender">The collection in the Les that changed.</param>
        /// <param name="e">Describes the changes(add/remove) performed on the collection.</param>
        private void FixupAvia_23(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Les = this;
                    if (ChangeTracker.ChangeTrackingEnabled) // this is equivalent to a relationship FIXUP (when the FK is set to this instance)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled) // startTracking Will recursively attach items in the graph so only call it if the root item not being tracked 
                            item.StartTracking();
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_23", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Les, this))
                    {
                        item.Les = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled) // this is equivalent to Relationship Fixup (when the FK is set to NULL)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_23", item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Fixup method for links from Les to Fires.
        /// This will fixup the inverse navigation(s) to the other end(s) of the relationship as needed.
        /// </summary>
        /// <param name="sender">The collection in the Les that changed.</param>
        /// <param name="e">Describes the changes(add/remove) performed on the collection.</param>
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
                    item.Les = this;
                    if (ChangeTracker.ChangeTrackingEnabled) // this is equivalent to a relationship FIXUP (when the FK is set to this instance)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled) // startTracking Will recursively attach items in the graph so only call it if the root item not being tracked 
                            item.StartTracking();
                        ChangeTracker.RecordAdditionToCollectionProperties("Fires", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (Fires item in e.OldItems)
                {
                    if (ReferenceEquals(item.Les, this))
                    {
                        item.Les = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled) // this is equivalent to Relationship Fixup (when the FK is set to NULL)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires", item);
                    }
                }
            }
        }

        /// <summary>
        /// This handler follows the same fixup rules, here for Fires_temp items.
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
                    item.Les = this;
                    if (ChangeTracker.ChangeTrackingEnabled) // this is equivalent to a relationship FIXUP (when the FK is set to this instance)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled) // startTracking Will recursively attach items in the graph so only call it if the root item not being tracked 
                            item.StartTracking();
                        ChangeTracker.RecordAdditionToCollectionProperties("Fires_temp", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (Fires_temp item in e.OldItems)
                {
                    if (ReferenceEquals(item.Les, this))
                    {
                        item.Les = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled) // this is equivalent to Relationship Fixup (when the FK is set to NULL)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires_temp", item);
                    }
                }
            }
        }

        /// <summary>
        /// Fixup method for links from Les to DependenceSpecialPurposeByCategory.
        /// This will fixup the inverse navigation(s) to the other end(s) of the relationship as needed.
        /// </summary>
        /// <param name="sender">The collection in the Les that changed.</param>
        /// <param name="e">Describes the changes(add/remove) performed on the collection.</param>
        private void FixupDependenceSpecialPurposeByCategory(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (DependenceSpecialPurposeByCategory item in e.NewItems)
                {
                    item.Les = this;
                    if (ChangeTracker.ChangeTrackingEnabled) // this is equivalent to a relationship FIXUP (when the FK is set to this instance)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled) // startTracking Will recursively attach items in the graph so only call it if the root item not being tracked 
                            item.StartTracking();
                        ChangeTracker.RecordAdditionToCollectionProperties("DependenceSpecialPurposeByCategory", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (DependenceSpecialPurposeByCategory item in e.OldItems)
                {
                    if (ReferenceEquals(item.Les, this))
                    {
                        item.Les = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled) // this is equivalent to Relationship Fixup (when the FK is set to NULL)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("DependenceSpecialPurposeByCategory", item);
                    }
                }
            }
        }

        #endregion
    }
}
