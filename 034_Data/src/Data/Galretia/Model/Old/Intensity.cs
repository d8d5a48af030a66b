/*
 * Describes an intensity level as a self-tracking data-contract entity with a string key, a name
 * and a colour, plus two collections of records that refer to it. Adding a record to either
 * collection sets that record's Intensity to this object and subscribes the record to this
 * object's tracker, so the record is marked deleted when the intensity is. For a Dinamika, that
 * assignment runs its FixupIntensity, which fills the record's IntensityId. Scalar edits set
 * Modified, a change to Deleted empties both collections, and deserialization skips all fixup and
 * enables tracking at the end.
 */
using System;
using Torsalin.Common.Attributes;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(Data.Galretia.Model.Old.Intensity))]
    [KnownType(typeof(Data.Galretia.Model.Old.Dinamika))]
    [KnownType(typeof(Data.Galretia.Model.Old.DinamikaKvartal))]
    [KnownType(typeof(Data.Galretia.Model.Old.Fires))]
    [KnownType(typeof(Data.Galretia.Model.Old.Nevisad))]
    [KnownType(typeof(Data.Galretia.Model.Old.Plhar))]
    [KnownType(typeof(Data.Galretia.Model.Old.Pstate))]
    [KnownType(typeof(Data.Galretia.Model.Old.Pvid))]
    [KnownType(typeof(Data.Galretia.Model.Old.PeopleWork))]
    [KnownType(typeof(Data.Galretia.Model.Old.TechnicWork))]
    public partial class Intensity : IObjectWithChangeTracker, INotifyPropertyChanged
    {
    	#region Primitive Properties
    
        /// <summary>
        /// Key. After tracking starts it can change only in state Added; otherwise the setter
        /// throws. Dinamika.IntensityId copies this value when a record is linked.
        /// </summary>
        [DataMember]
        public string IntensityId
        {
            get { return _intensityId; }
            set
            {
                if (_intensityId != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IntensityId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _intensityId = value;
                    OnPropertyChanged("IntensityId");
                }
            }
        }
        private string _intensityId;
    
        [DataMember]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        private string _name;
    
        [DataMember]
        public string Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    OnPropertyChanged("Color");
                }
            }
        }
        private string _color;

        /// <summary>
        /// Equal when both objects have the same IntensityId; identity is used while deserializing
        /// or when IntensityId is null. Example: two instances loaded separately with IntensityId H
        /// are equal and hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Intensity;
            if (other == null || this.IsDeserializing)
                return base.Equals(obj);
            if (this.IntensityId == null)
                return base.Equals(obj);
            return IntensityId.Equals(other.IntensityId);
        }

        /// <summary>
        /// The hash follows IntensityId when it is present, so set the key before storing the
        /// object in a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            if (IntensityId == null)
                return base.GetHashCode();
            else
                return IntensityId.GetHashCode();
        }
        #endregion
    
    	#region Navigation Properties
    
        /// <summary>
        /// Records linked to this intensity. The first read creates the collection with
        /// FixupDinamika attached. Replacing it is allowed only with tracking off, and it moves
        /// handlers and cascade subscriptions to the new items without setting their Intensity.
        /// </summary>
        [DataMember]
        public TrackableCollection<Dinamika> Dinamika
        {
            get
            {
                if (_dinamika == null)
                {
                    _dinamika = new TrackableCollection<Dinamika>();
                    _dinamika.CollectionChanged += FixupDinamika;
                }
                return _dinamika;
            }
            set
            {
                if (!ReferenceEquals(_dinamika, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_dinamika != null)
                    {
                        _dinamika.CollectionChanged -= FixupDinamika;
                        foreach (var dinamika in _dinamika)
                        {
                            ChangeTracker.ObjectStateChanging -= dinamika.HandleCascadeDelete;
                        }
                    }
                    _dinamika = value;
                    if (_dinamika != null)
                    {
                        _dinamika.CollectionChanged += FixupDinamika;
                        foreach (var dinamika in _dinamika)
                        {
                            ChangeTracker.ObjectStateChanging += dinamika.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("Dinamika");
                }
            }
        }
        private TrackableCollection<Dinamika> _dinamika;
    
        /// <summary>
        /// The same rules apply to DinamikaKvartal items, handled by FixupDinamikaKvartal.
        /// </summary>
        [DataMember]
        public TrackableCollection<DinamikaKvartal> DinamikaKvartal
        {
            get
            {
                if (_dinamikaKvartal == null)
                {
                    _dinamikaKvartal = new TrackableCollection<DinamikaKvartal>();
                    _dinamikaKvartal.CollectionChanged += FixupDinamikaKvartal;
                }
                return _dinamikaKvartal;
            }
            set
            {
                if (!ReferenceEquals(_dinamikaKvartal, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_dinamikaKvartal != null)
                    {
                        _dinamikaKvartal.CollectionChanged -= FixupDinamikaKvartal;
                        foreach (var dinamikaKvartal in _dinamikaKvartal)
                        {
                            ChangeTracker.ObjectStateChanging -= dinamikaKvartal.HandleCascadeDelete;
                        }
                    }
                    _dinamikaKvartal = value;
                    if (_dinamikaKvartal != null)
                    {
                        _dinamikaKvartal.CollectionChanged += FixupDinamikaKvartal;
                        foreach (var dinamikaKvartal in _dinamikaKvartal)
                        {
                            ChangeTracker.ObjectStateChanging += dinamikaKvartal.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("DinamikaKvartal");
                }
            }
        }
        private TrackableCollection<DinamikaKvartal> _dinamikaKvartal;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted states are kept; otherwise a scalar change marks the intensity
        /// Modified before listeners are told.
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

        /// <summary>
        /// Created lazily and subscribed to HandleObjectStateChanging; the setter moves the
        /// subscription when another tracker is assigned.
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
        /// When the state changes to Deleted, both collections are emptied through
        /// ClearNavigationProperties.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
          	if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

    	/// <summary>
    	/// While this is true, both collection handlers return at once and Equals falls back to
    	/// identity.
    	/// </summary>
    	protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Ends the deserializing window and switches tracking on for the received object.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Marks this intensity deleted when the tracker it is subscribed to reports Deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Clears both collections; the records' own links are reset by the collection handlers,
        /// not here.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Dinamika.Clear();
            DinamikaKvartal.Clear();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Handler on the Dinamika collection. Moves are ignored, and a Replace runs both loops.
        /// </summary>
        private void FixupDinamika(object sender, NotifyCollectionChangedEventArgs e)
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
                foreach (Dinamika item in e.NewItems)
                {
                    // Setting the record's Intensity runs Dinamika.FixupIntensity, which copies
                    // IntensityId into the record and records the change on the record's tracker.
                    // The ReferenceEquals guard in that setter makes this a no-op if the record
                    // already points here.
                    item.Intensity = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Dinamika", item);
                    }
                    // The subscription is made even with tracking off, so deleting the intensity
                    // marks every record in this collection deleted.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Dinamika item in e.OldItems)
                {
                    // Only a record that still points here is unlinked. Setting its Intensity to
                    // null runs FixupIntensity, which also clears its IntensityId.
                    if (ReferenceEquals(item.Intensity, this))
                    {
                        item.Intensity = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Dinamika", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Takes the same steps for DinamikaKvartal items, recorded under DinamikaKvartal.
        /// </summary>
        private void FixupDinamikaKvartal(object sender, NotifyCollectionChangedEventArgs e)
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
                foreach (DinamikaKvartal item in e.NewItems)
                {
                    item.Intensity = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("DinamikaKvartal", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (DinamikaKvartal item in e.OldItems)
                {
                    if (ReferenceEquals(item.Intensity, this))
                    {
                        item.Intensity = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("DinamikaKvartal", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion           
    }
    
}
